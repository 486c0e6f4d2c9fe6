namespace DalsaTix.Core.Model.Document
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Linq;

    /// <summary>
    /// Word constants.
    /// </summary>
    public static class Word
    {
        /// <summary>
        /// W10 path.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XNamespace W10Path = "urn:schemas-microsoft-com:office:word";

        /// <summary>
        /// Tag for wrap.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Wrap = Word.W10Path + "wrap";
    }
}
