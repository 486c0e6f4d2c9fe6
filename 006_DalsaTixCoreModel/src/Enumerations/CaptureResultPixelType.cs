using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the resulting pixel type of an image
    /// </summary>
    [DataContract]
    public enum CaptureResultPixelType
    {
        /// <summary>
        /// Automatic
        /// </summary>
        [EnumMember]
        Automatic = -2, // must be < -1
        /// <summary>
        /// Bin by VRS 
        /// </summary>
        [EnumMember]
        BinarizedByVrs = -1,
        /// <summary>
        /// 1 Bit
        /// </summary>
        [EnumMember]
        BW1Bit = 0,
        /// <summary>
        /// 8 Bit
        /// </summary>
        [EnumMember]
        Gray8Bit = 1,
        /// <summary>
        /// 24 Bit
        /// </summary>
        [EnumMember]
        Color24Bit = 2
    }
}
