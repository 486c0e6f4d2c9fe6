using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Represent the restart type of the JobItem.
    /// </summary>
    [DataContract]
    public enum RestartType
    {
        /// <summary>
        /// Represent job should be restarted at specified date/time.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [EnumMember]
        RestartAt = 0,

        /// <summary>
        /// Represent job should be restarted after certain days/hours/minutes.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [EnumMember]
        RestartAfter = 1,
        [EnumMember]
        AnyParent = 2,
        [EnumMember]
        Default = 3,
        [EnumMember]
        RestartCase = 4,
        [EnumMember]
        RestartCurrentStage = 5,
        [EnumMember]
        RestartFromBeginning = 6,
        [EnumMember]
        TaskOnly = 7,
    }
}
