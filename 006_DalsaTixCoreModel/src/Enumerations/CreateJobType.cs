using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Defines job type
    /// </summary>
    [DataContract]
    public enum CreateJobType
    {
        /// <summary>
        /// A new job is to be created.
        /// </summary>
        [EnumMember]
        CreateNewJob,
        /// <summary>
        /// A new case is to be created.
        /// </summary>
        [EnumMember]
        CreateNewCase,
        /// <summary>
        /// A new case is to be created. The job is to be created in the new case.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "This is a valid term for us")]
        CreateJobInCase,
        [EnumMember]
        PartOfCaseWithReference,
        [EnumMember]
        FindExistingCaseOrCreateNewJob,
        [EnumMember]
        NewStagingJobForExistingCase,
    }
}
