using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Web Capture Action Button Themes
    /// </summary>
    [DataContract]
    public enum WebCaptureButtonTheme
    {
        /// <summary>
        /// Standard Theme
        /// </summary>
        [EnumMember]
        Default,

        /// <summary>
        /// Custom buttons
        /// </summary>
        [EnumMember]
        Custom,
        [EnumMember]
        Theme1,
    }
}
