/*
 * Exported image file types with explicit values 0 to 5. PDF is a second name for Pdf (0), while
 * Jpg (5) and Jpeg (3) are separate values.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Required")]
    public enum ExportImageType
    {
        [EnumMember]
        Pdf = 0,
        [EnumMember]
        Tiff  = 1,
        /// <summary>
        /// .BMP.
        /// </summary>
        [EnumMember]
        Bmp = 2,
        [EnumMember]
        Jpeg = 3,
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pcx", Justification = "ok")]
        [EnumMember]
        Pcx = 4,
        [EnumMember]
        Jpg = 5,
        /// <summary>
        /// Because PDF equals Pdf, Enum.GetValues returns 0 twice.
        /// </summary>
        [EnumMember]
        PDF = Pdf,
    }
}
