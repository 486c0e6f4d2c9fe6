using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The pdf image encoding.
    /// </summary>
    [DataContract]
    public enum PdfImageEncoding
    {
        /// <summary>
        /// The unchanged.
        /// </summary>
        [EnumMember]
        Unchanged,

        /// <summary>
        /// The JPEG encoding.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "JPEG", Justification = "This is correct")]
        [EnumMember]
        JPEG,

        /// <summary>
        /// The zip encoding.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Flate", Justification = "This is not a misspelling")]
        [EnumMember]
        Flate,

        /// <summary>
        /// The JPEG2000 encoding.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "JPEG", Justification = "This is also correct")]
        [EnumMember]
        JPEG2000
    }
}
