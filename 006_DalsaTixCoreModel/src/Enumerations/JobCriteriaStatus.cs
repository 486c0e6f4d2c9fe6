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
        // Members the repositories (017, 037, 054) name.
        Aborted = 17,
        Blocked = 19,
        Cancelled = 20,
        Current = 22,
        Expired = 23,
        Faulted = 24,
        Interruptable = 26,
        IsOver = 27,
        Locked = 29,
        LockedOrNotStarted = 30,
        PendingInterrupt = 31,
        Queued = 32,
        Retrieved = 33,
        RunLater = 34,
        Running = JobCriteriaActive,
        Suspending = 37,
        WaitForInterrupt = 39,
        Active = 40,
        Pending = 41,
        SuspendedByUser = JobCriteriaSuspended,
    }
}
