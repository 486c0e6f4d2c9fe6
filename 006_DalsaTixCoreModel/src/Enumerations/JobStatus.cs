/*
 * Lists the states a job can be in, with description text for the first ones, and widens the set
 * with many extra names. Most later members have their own number, but a large share are aliases
 * of earlier states. Equal values, not names, therefore decide which state a job holds. Live and
 * LiveAndFinished are negative and sit apart from the states numbered from 0.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;


    /// <summary>
    /// Represent the status of the live job
    /// </summary>
    [DataContract]
    public enum JobStatus
    {
        /// <summary>
        /// Negative, like LiveAndFinished, so it never equals any state numbered 0 and up.
        /// </summary>
        [EnumMember]
        [Description("Live")]
        Live = -1,

        [EnumMember]
        [Description("LiveAndFinished")]
        LiveAndFinished = -2,

        /// <summary>
        /// Active is 0, so a JobStatus that was never set reads as Active. None, New, Ready,
        /// Running, Processing, InProcess, Ongoing and Executing all hold this same value.
        /// </summary>
        [EnumMember]
        [Description("Active")]
        Active = 0,

        [EnumMember]
        [Description("Completed")]
        Completed = 1,

        [EnumMember]
        [Description("Terminated")]
        Terminated = 2,

        [EnumMember]
        [Description("Suspended")]
        Suspended = 3,

        /// <summary>
        /// The description text is Pending while the name is PendingCompletion. The member named
        /// Pending further down is 6, not 4.
        /// </summary>
        [EnumMember]
        [Description("Pending")]
        PendingCompletion = 4,

        [EnumMember]
        [Description("Locked")]
        Locked = 5,

        /// <summary>
        /// Began, Created, Pending, AddInProgress, NotStarted, Restarted and Evaluating are all
        /// aliases of this value, 6.
        /// </summary>
        [EnumMember]
        [Description("Ready For Evaluation")]
        ReadyForEvaluation = 6,
        
        [EnumMember]
        [Description("OnHold")]
        OnHold = 7,

        [EnumMember]
        [Description("Completed Awaiting Associated Jobs Completion")]
        AwaitingCompletion = 8,

        [EnumMember]
        [Description("Completed Awaiting Associated Case Completion")]
        AwaitingCaseCompletion = 9,

        [EnumMember]
        [Description("Terminated Awaiting Associated Jobs Completion")]
        AwaitingCompletionTerminated = 10,

        [EnumMember]
        [Description("Terminated Awaiting Case Completion")]
        AwaitingCaseCompletionTerminated = 11,

        [EnumMember]
        [Description("Job Evaluation Failed")]
        EvaluationFailed = 12,

        [EnumMember]
        [Description("Archiving Job")]
        Archiving = 13,

        [EnumMember]
        [Description("Terminating Job")]
        Terminating = 14,

        [EnumMember]
        [Description("DeArchiving Job")]
        DeArchiving = 15,
        /// <summary>
        /// Available and ArchiveReady carry no description attribute, unlike the states before
        /// them.
        /// </summary>
        [EnumMember]
        Available = 16,
        [EnumMember]
        ArchiveReady = 17,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Aborted = Terminated,
        /// <summary>
        /// Aborted just above equals Terminated, 2, while Any has its own value, 19.
        /// </summary>
        [EnumMember]
        Any = 19,
        [EnumMember]
        Assigned = 20,
        /// <summary>
        /// AwaitingCasecompletionSuspended (24) and AwaitingCompletionSuspended (26) are separate
        /// values from AwaitingCaseCompletion (9) and AwaitingCompletion (8).
        /// </summary>
        [EnumMember]
        AwaitingCasecompletionSuspended = 24,
        [EnumMember]
        AwaitingCompletionSuspended = 26,
        [EnumMember]
        AwaitingReview = 28,
        [EnumMember]
        AwaitingReview_Empty = 29,
        [EnumMember]
        AwaitingReview_NoAction = 30,
        [EnumMember]
        AwaitingTermination = 31,
        [EnumMember]
        Began = ReadyForEvaluation,
        [EnumMember]
        Blocked = 33,
        /// <summary>
        /// Canceled (35) and Cancelled (36) differ only in spelling and are different values.
        /// </summary>
        [EnumMember]
        Canceled = 35,
        [EnumMember]
        Cancelled = 36,
        [EnumMember]
        Closed = 37,
        [EnumMember]
        CompletedScheduled = 39,
        [EnumMember]
        CompletedWithError = 40,
        [EnumMember]
        CompletedWithWarning = 41,
        [EnumMember]
        Created = ReadyForEvaluation,
        [EnumMember]
        Deferred = 44,
        [EnumMember]
        Delegated = 45,
        [EnumMember]
        Deleted = 46,
        [EnumMember]
        Destroyed = 47,
        [EnumMember]
        Destroying = 48,
        [EnumMember]
        Enabled = 49,
        [EnumMember]
        Exception = 50,
        [EnumMember]
        Expired = 51,
        /// <summary>
        /// Failed and Faulted both equal EvaluationFailed, 12.
        /// </summary>
        [EnumMember]
        Failed = EvaluationFailed,
        [EnumMember]
        Faulted = EvaluationFailed,
        [EnumMember]
        Finished = 54,
        [EnumMember]
        FinishedCompleted = 55,
        [EnumMember]
        FinishedIncomplete = 56,
        [EnumMember]
        Held = OnHold,
        [EnumMember]
        InProcess = Active,
        [EnumMember]
        InProgress = 59,
        [EnumMember]
        InProgressScheduled = 60,
        [EnumMember]
        Interruptable = 61,
        [EnumMember]
        Interrupted = 62,
        [EnumMember]
        New = Active,
        [EnumMember]
        None = Active,
        [EnumMember]
        NotReady = 65,
        [EnumMember]
        Open = 66,
        [EnumMember]
        Pause = 67,
        [EnumMember]
        Paused = 68,
        /// <summary>
        /// Pending is defined through Created, which is itself ReadyForEvaluation, so it resolves
        /// to 6.
        /// </summary>
        [EnumMember]
        Pending = Created,
        [EnumMember]
        PendingInterrupt = 70,
        /// <summary>
        /// Equals Suspended, 3. Suspending below is 91, a separate value.
        /// </summary>
        [EnumMember]
        PendingSuspension = Suspended,
        [EnumMember]
        PendingTermination = 72,
        [EnumMember]
        Processing = Active,
        [EnumMember]
        Purged = 74,
        [EnumMember]
        Queued = 75,
        [EnumMember]
        Ready = Active,
        [EnumMember]
        ReadyForNextStep = 77,
        [EnumMember]
        Received = 78,
        [EnumMember]
        Rejected = 79,
        [EnumMember]
        Retained = 80,
        [EnumMember]
        Retrieved = 81,
        [EnumMember]
        RetrievingFromArchive = 82,
        [EnumMember]
        Returned = 83,
        [EnumMember]
        Routed = 84,
        [EnumMember]
        RunLater = 85,
        [EnumMember]
        Runnable = 86,
        [EnumMember]
        Running = Active,
        [EnumMember]
        RunningWithErrors = 88,
        [EnumMember]
        Scheduled = 89,
        [EnumMember]
        Sleeping = 90,
        [EnumMember]
        Suspending = 91,
        [EnumMember]
        Unknown = 93,
        [EnumMember]
        WaitForInterrupt = 94,
        [EnumMember]
        Waiting = 95,
        [EnumMember]
        AddInProgress = ReadyForEvaluation,
        [EnumMember]
        Archived = 97,
        [EnumMember]
        ArchivedSuspended = 98,
        [EnumMember]
        ArchivedTerminated = 99,
        [EnumMember]
        AwaitingCancellation = 100,
        [EnumMember]
        Cancelling = 101,
        [EnumMember]
        CaseClosurePending = 102,
        [EnumMember]
        CaseClosurePendingReviewFailed = 103,
        [EnumMember]
        Cloned = 104,
        [EnumMember]
        CompletedSynchronously = Completed,
        [EnumMember]
        Completing = 106,
        [EnumMember]
        Escalated = 107,
        /// <summary>
        /// Executing is defined through Ready, which equals Active, so it is 0.
        /// </summary>
        [EnumMember]
        Executing = Ready,
        [EnumMember]
        Failing = 109,
        [EnumMember]
        ForceClosed = 110,
        [EnumMember]
        Incomplete = 111,
        [EnumMember]
        MovedToFuture = 112,
        [EnumMember]
        MovedToPast = 113,
        [EnumMember]
        NotStarted = ReadyForEvaluation,
        [EnumMember]
        Ongoing = Active,
        [EnumMember]
        ParseRule = 116,
        [EnumMember]
        Restarted = ReadyForEvaluation,
        [EnumMember]
        StartSubJob = 118,
        [EnumMember]
        Test = 119,
        [EnumMember]
        Undefined = 120,
        [EnumMember]
        Wait = 121,
        [EnumMember]
        ErrorInBusinessRule = 122,
        [EnumMember]
        FinishedWithError = 123,
        [EnumMember]
        NotSet = 124,
        /// <summary>
        /// Success and CompletedSynchronously both equal Completed, 1.
        /// </summary>
        [EnumMember]
        Success = Completed,
        [EnumMember]
        Evaluating = ReadyForEvaluation,
        [EnumMember]
        SYSTEM_SUSPENDED = 127,
        [EnumMember]
        SYSTEM_SUSPENDED_HISTORICAL = 128,
    }
}
