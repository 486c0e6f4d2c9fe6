using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Pdf Compression Modes
    /// </summary>
    [DataContract]
    public enum PdfCompressionMode
    {
        /// <summary>
        /// The none.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// The standard.
        /// </summary>
        [EnumMember]
        Standard,

        /// <summary>
        /// The enhanced.
        /// </summary>
        [EnumMember]
        Enhanced
    }
}
