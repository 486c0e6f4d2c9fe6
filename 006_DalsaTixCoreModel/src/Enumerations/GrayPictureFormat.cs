/*
 * Output formats for gray images, implicitly numbered JPEG 0, JPEG2000 1 and LZW 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum GrayPictureFormat
    {
        [EnumMember]
        JPEG,
        [EnumMember]
        JPEG2000,
        [EnumMember]
        LZW
    }
}
