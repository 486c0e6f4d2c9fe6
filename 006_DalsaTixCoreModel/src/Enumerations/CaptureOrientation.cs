using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the document orientation
    /// </summary>
    [DataContract]
    public enum CaptureOrientation
    {
        /// <summary>
        /// Any
        /// </summary>
        [EnumMember]
        Any = -1,
        /// <summary>
        /// Portrait
        /// </summary>
        [EnumMember]
        Portrait = 0,
        /// <summary>
        /// Landscape
        /// </summary>
        [EnumMember]
        Landscape = 1
    }
}
