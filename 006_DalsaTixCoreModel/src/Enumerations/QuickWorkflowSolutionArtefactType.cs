using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Quick workflow solution artefact types
    /// </summary>
    [DataContract]
    public enum QuickWorkflowSolutionArtefactType
    {
        /// <summary>
        /// Quick workflow process artefact type
        /// </summary>
        [EnumMember]
        Process,

        /// <summary>
        /// Work type artefact type
        /// </summary>
        [EnumMember]
        WorkType,
        [EnumMember]
        WORKQUEUEDEFINITION,
    }
}
