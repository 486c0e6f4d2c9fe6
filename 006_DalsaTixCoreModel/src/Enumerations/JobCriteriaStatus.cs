using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum JobCriteriaStatus
    {
        /// <summary>
        /// Implicitly numbered from 0 in declaration order, JobCriteriaActive being the default.
        /// These are filter criteria; some members group several job states, such as
        /// AllLiveAndFinished. Append only.
        /// </summary>
        [EnumMember]
        JobCriteriaActive = 0,
        [EnumMember]
        JobCriteriaAllLiveAndFinished,
        [EnumMember]
        JobCriteriaAllFinished,
        [EnumMember]
        JobCriteriaAllLive,
        [EnumMember]
        JobCriteriaCompleted,
        [EnumMember]
        JobCriteriaReadyForEvaluation,
        [EnumMember]
        JobCriteriaPendingCompletion,
        [EnumMember]
        JobCriteriaSuspended,
        [EnumMember]
        JobCriteriaTerminated,
        [EnumMember]
        JobCriteriaOnHold,
        [EnumMember]
        JobCriteriaAwaitingCompletion,
        [EnumMember]
        JobCriteriaAwaitingCaseCompletion,
        [EnumMember]
        JobCriteriaTerminatedAwaitingCompletion,
        [EnumMember]
        JobCriteriaTerminatedAwaitingCaseCompletion,
        [EnumMember]
        JobCriteriaEvaluationFailed,
        [EnumMember]
        JobCriteriaArchiving,
        [EnumMember]
        JobCriteriaTerminating,
        Active = 17,
        Pending = 18,
        SuspendedByUser = 19,
    }
}
