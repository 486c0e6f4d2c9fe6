/*
 * Thumbnail viewer layouts; Horizontal is 0, the default value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ThumbnailViewerLayout
    {
        [EnumMember]
        Horizontal = 0,
        [EnumMember]
        Vertical = 1
    }
}
