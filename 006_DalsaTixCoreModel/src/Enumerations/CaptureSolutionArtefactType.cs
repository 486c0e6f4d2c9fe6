using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the artifact type.
    /// </summary>
    [DataContract]
    public enum CaptureSolutionArtefactType
    {
        /// <summary>
        /// Process
        /// </summary>
        [EnumMember]
        Process,

        /// <summary>
        /// Form
        /// </summary>
        [EnumMember]
        Form,

        /// <summary>
        /// Classification group
        /// </summary>
        [EnumMember]
        ClassificationGroup,

        /// <summary>
        /// Extraction group
        /// </summary>
        [EnumMember]
        ExtractionGroup,

        /// <summary>
        /// Capture Solution
        /// </summary>
        [EnumMember]
        CaptureSolution,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        BusinessProcess,
        [EnumMember]
        DocumentGroup,
        [EnumMember]
        BusinessRule,
        [EnumMember]
        CaptureProject,
        [EnumMember]
        TransformationProject,
        [EnumMember]
        ClassificationGroupDefinition,
        [EnumMember]
        FormDefinition,
        [EnumMember]
        FormIdentity,
        [EnumMember]
        ProcessDefinition,
        [EnumMember]
        ProcessIdentity,
        [EnumMember]
        QuickClassification,
    }
}
