using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    ///  Specifies CPU Server action type
    /// </summary>
    [DataContract]
    public enum CpuServerActionType
    {
        /// <summary>
        /// Extraction capture
        /// </summary>
        [EnumMember]
        ExtractionCapture,

        /// <summary>
        /// Sep class capture
        /// </summary>
        [EnumMember]
        SeparationClassificationCapture,

        /// <summary>
        /// Image processing capture
        /// </summary>
        [EnumMember]
        ImageProcessingCapture,

        [EnumMember]
        AutomaticVerification,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        SystemSeparation,
        [EnumMember]
        Classification,
        [EnumMember]
        Scanning,
    }
}
