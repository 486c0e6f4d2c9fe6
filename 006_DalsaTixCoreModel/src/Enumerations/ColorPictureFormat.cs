using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates different picture formats.
    /// </summary>
    [DataContract]
    public enum ColorPictureFormat
    {
        /// <summary>
        /// JPEG
        /// </summary>
        [EnumMember]
        JPEG,
        /// <summary>
        /// JPEG 2000
        /// </summary>
        [EnumMember]
        JPEG2000,
        /// <summary>
        /// LZW
        /// </summary>
        [EnumMember]
        LZW,
    }
}
