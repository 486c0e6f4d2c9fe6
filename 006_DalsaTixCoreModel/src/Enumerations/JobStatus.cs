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
        ArchiveReady = 17
    }
}
