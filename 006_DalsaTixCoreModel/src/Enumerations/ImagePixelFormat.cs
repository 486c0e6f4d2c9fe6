using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// NotSpecified is -1 so that Binary starts at 0; the default value 0 is therefore Binary, not
    /// NotSpecified.
    /// </summary>
    [DataContract]
    public enum ImagePixelFormat
    {
        [EnumMember]
        NotSpecified = -1,
        [EnumMember]
        Binary,
        [EnumMember]
        Gray,
        [EnumMember]
        Color,
        [EnumMember]
        Indexed,
        /// <summary>
        /// The pixel format of the source image is kept.
        /// </summary>
        [EnumMember]
        DontChange,
    }
}
