/*
 * TIFF compression choices numbered 0 to 8.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TiffCompressionType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Group3 = 1,
        [EnumMember]
        Group4 = 2,
        [EnumMember]
        Jpeg = 3,
        [EnumMember]
        PackBits = 4,
        [EnumMember]
        Deflate = 5,
        [EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lzw", Justification = "ok")]
        Lzw = 6,
        [EnumMember]
        ModifiedHuffman = 7,
        /// <summary>
        /// Default is 8, not 0, so a zero-initialized value means None rather than Default.
        /// </summary>
        [EnumMember]
        Default = 8
    }
}
