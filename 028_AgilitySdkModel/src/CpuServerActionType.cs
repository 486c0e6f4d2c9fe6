using System.Runtime.Serialization;

namespace Agility.Sdk.Model
{
    /// <summary>
    /// An enum containing the CPU server action types
    /// </summary>
    [DataContract]
    public enum CpuServerActionType
    {
        /// <summary>
        /// Extraction capture
        /// </summary>
        [EnumMember]
        ExtractionCapture = 0,

        /// <summary>
        /// Separation and classification capture
        /// </summary>
        [EnumMember]
        SeparationClassificationCapture = 1,

        /// <summary>
        /// Image processing capture
        /// </summary>
        [EnumMember]
        ImageProcessingCapture = 2
    }
}
