/*
 * Status criteria for job queries. The JobCriteria-prefixed members run implicitly from
 * JobCriteriaActive 0 to JobCriteriaTerminating 16. The rest either alias one of those or take an
 * explicit value from 19 upward.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum JobCriteriaStatus
    {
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
        [EnumMember]
        Aborted = JobCriteriaTerminated,
        /// <summary>
        /// Values 17, 18, 21, 25, 28, 35, 36 and 38 have no member. A member added after
        /// JobCriteriaTerminating without a value would take 17.
        /// </summary>
        [EnumMember]
        Blocked = 19,
        [EnumMember]
        Cancelled = 20,
        [EnumMember]
        Current = 22,
        [EnumMember]
        Expired = 23,
        [EnumMember]
        Faulted = 24,
        [EnumMember]
        Interruptable = 26,
        [EnumMember]
        IsOver = 27,
        [EnumMember]
        Locked = 29,
        [EnumMember]
        LockedOrNotStarted = 30,
        [EnumMember]
        PendingInterrupt = 31,
        [EnumMember]
        Queued = 32,
        [EnumMember]
        Retrieved = 33,
        [EnumMember]
        RunLater = 34,
        /// <summary>
        /// Running aliases JobCriteriaActive (0), and likewise Aborted aliases
        /// JobCriteriaTerminated (8) and SuspendedByUser aliases JobCriteriaSuspended (7).
        /// </summary>
        [EnumMember]
        Running = JobCriteriaActive,
        [EnumMember]
        Suspending = 37,
        [EnumMember]
        WaitForInterrupt = 39,
        /// <summary>
        /// Active is 40 and distinct from JobCriteriaActive, which is 0; only Running shares that
        /// 0.
        /// </summary>
        [EnumMember]
        Active = 40,
        [EnumMember]
        Pending = 41,
        [EnumMember]
        SuspendedByUser = JobCriteriaSuspended,
    }
}
