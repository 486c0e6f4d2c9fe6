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

        /// <summary>
        /// The highest value is 15.
        /// </summary>
        [EnumMember]
        [Description("DeArchiving Job")]
        DeArchiving = 15,
        // Members the repositories (017, 037, 054) name.
        Aborted = 16,
        Any = 17,
        Assigned = 18,
        AwaitingCaseCompletionWhileTerminated = 19,
        AwaitingCaseCompletion_terminated = 20,
        AwaitingCasecompletion = 21,
        AwaitingCasecompletionSuspended = 22,
        AwaitingCasecompletionTerminated = 23,
        AwaitingCompletionSuspended = 24,
        AwaitingCompletionWhileTerminated = 25,
        AwaitingReview = 26,
        AwaitingReview_Empty = 27,
        AwaitingReview_NoAction = 28,
        AwaitingTermination = 29,
        Began = 30,
        Blocked = 31,
        COMPLETED = 32,
        Canceled = 33,
        Cancelled = 34,
        Closed = 35,
        Complete = 36,
        CompletedScheduled = 37,
        CompletedWithError = 38,
        CompletedWithWarning = 39,
        Created = 40,
        Dearchiving = 41,
        Deferred = 42,
        Delegated = 43,
        Deleted = 44,
        Destroyed = 45,
        Destroying = 46,
        Enabled = 47,
        Exception = 48,
        Expired = 49,
        Failed = 50,
        Faulted = 51,
        Finished = 52,
        FinishedCompleted = 53,
        FinishedIncomplete = 54,
        Held = 55,
        InProcess = 56,
        InProgress = 57,
        InProgressScheduled = 58,
        Interruptable = 59,
        Interrupted = 60,
        New = 61,
        None = 62,
        NotReady = 63,
        Open = 64,
        Pause = 65,
        Paused = 66,
        Pending = 67,
        PendingInterrupt = 68,
        PendingSuspension = 69,
        PendingTermination = 70,
        Processing = 71,
        Purged = 72,
        Queued = 73,
        Ready = 74,
        ReadyForNextStep = 75,
        Received = 76,
        Rejected = 77,
        Retained = 78,
        Retrieved = 79,
        RetrievingFromArchive = 80,
        Returned = 81,
        Routed = 82,
        RunLater = 83,
        Runnable = 84,
        Running = 85,
        RunningWithErrors = 86,
        Scheduled = 87,
        Sleeping = 88,
        Suspending = 89,
        TERMINATED = 90,
        Unknown = 91,
        WaitForInterrupt = 92,
        Waiting = 93,
    }
}
