namespace DalsaTix.Core.Model.Document
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Linq;

    /// <summary>
    /// DrawingXmlNoNamespace
    /// </summary>
    public static class DrawingXmlNoNamespace
    {
        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Val", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "val", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Val = (XName)"val";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName LastClr = (XName)"lastClr";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName LT1 = (XName)"lt1";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Typeface = (XName)"typeface";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Script = (XName)"script";
    }
}
