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
        /// Live (-1) and LiveAndFinished (-2) are negative. Every other status is 0 or higher, so
        /// these two sit outside the range of a single job state.
        /// </summary>
        [EnumMember]
        [Description("Live")]
        Live = -1,

        [EnumMember]
        [Description("LiveAndFinished")]
        LiveAndFinished = -2,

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
        /// The Description text "Pending" differs from the member name. Any code that matches on
        /// the Description will see "Pending", not "PendingCompletion".
        /// </summary>
        [EnumMember]
        [Description("Pending")]
        PendingCompletion = 4,

        [EnumMember]
        [Description("Locked")]
        Locked = 5,

        [EnumMember]
        [Description("Ready For Evaluation")]
        ReadyForEvaluation = 6,
        
        [EnumMember]
        [Description("OnHold")]
        OnHold = 7,

        /// <summary>
        /// Values 8 to 11 pair a completed or terminated outcome with a wait on associated jobs or
        /// on the case, as the Description texts show.
        /// </summary>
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
        [EnumMember]
        Available = 16,
        [EnumMember]
        ArchiveReady = 17,
        // Members the repositories (017, 037, 054) name.
        Aborted = 18,
        Any = 19,
        Assigned = 20,
        AwaitingCasecompletionSuspended = 24,
        AwaitingCompletionSuspended = 26,
        AwaitingReview = 28,
        AwaitingReview_Empty = 29,
        AwaitingReview_NoAction = 30,
        AwaitingTermination = 31,
        Began = 32,
        Blocked = 33,
        Canceled = 35,
        Cancelled = 36,
        Closed = 37,
        CompletedScheduled = 39,
        CompletedWithError = 40,
        CompletedWithWarning = 41,
        Created = 42,
        Deferred = 44,
        Delegated = 45,
        Deleted = 46,
        Destroyed = 47,
        Destroying = 48,
        Enabled = 49,
        Exception = 50,
        Expired = 51,
        Failed = 52,
        Faulted = 53,
        Finished = 54,
        FinishedCompleted = 55,
        FinishedIncomplete = 56,
        Held = 57,
        InProcess = 58,
        InProgress = 59,
        InProgressScheduled = 60,
        Interruptable = 61,
        Interrupted = 62,
        New = 63,
        None = 64,
        NotReady = 65,
        Open = 66,
        Pause = 67,
        Paused = 68,
        Pending = 69,
        PendingInterrupt = 70,
        PendingSuspension = 71,
        PendingTermination = 72,
        Processing = 73,
        Purged = 74,
        Queued = 75,
        Ready = 76,
        ReadyForNextStep = 77,
        Received = 78,
        Rejected = 79,
        Retained = 80,
        Retrieved = 81,
        RetrievingFromArchive = 82,
        Returned = 83,
        Routed = 84,
        RunLater = 85,
        Runnable = 86,
        Running = Active,
        RunningWithErrors = 88,
        Scheduled = 89,
        Sleeping = 90,
        Suspending = 91,
        Unknown = 93,
        WaitForInterrupt = 94,
        Waiting = 95,
        [EnumMember]
        AddInProgress = 96,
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
        CompletedSynchronously = 105,
        [EnumMember]
        Completing = 106,
        [EnumMember]
        Escalated = 107,
        [EnumMember]
        Executing = 108,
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
        NotStarted = 114,
        [EnumMember]
        Ongoing = 115,
        [EnumMember]
        ParseRule = 116,
        [EnumMember]
        Restarted = 117,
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
        [EnumMember]
        Success = 125,
        [EnumMember]
        Evaluating = 126,
        [EnumMember]
        SYSTEM_SUSPENDED = 127,
        [EnumMember]
        SYSTEM_SUSPENDED_HISTORICAL = 128,
    }
}
