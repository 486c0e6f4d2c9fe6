using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Text eport mode
    /// </summary>
    [DataContract]
    public enum CaptureTextExportMode
    {
        /// <summary>
        /// Image only
        /// </summary>
        [EnumMember]
        ImageOnly,
        /// <summary>
        /// Text and image
        /// </summary>
        [EnumMember]
        TextAndImages,
    }
}
