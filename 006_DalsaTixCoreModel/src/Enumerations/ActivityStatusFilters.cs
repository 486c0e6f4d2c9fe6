namespace DalsaTix.Core.Model.Enumerations
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;


    /// <summary>
    /// The activity status filters bitflags enum
    /// </summary>
    [Flags]
    [DataContract]
    public enum ActivityStatusFilters
    {
        /// <summary>
        /// No filtering on the activity status
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Only show the pending activities in the queue
        /// </summary>
        [EnumMember]
        Pending = 1 << 0,

        /// <summary>
        /// Only show the active activities in the queue
        /// </summary>
        [EnumMember]
        Active = 1 << 1,

        /// <summary>
        /// Hide the suspended activities in the queue
        /// </summary>
        [EnumMember]
        Suspended = 1 << 2,

        /// <summary>
        /// Show or hide the offered activities in the queue
        /// </summary>
        [EnumMember]
        Offered = 1 << 3,

        /// <summary>
        /// Hide the on hold activities in the queue
        /// </summary>
        [EnumMember]
        OnHold = 1 << 4,

        /// <summary>
        /// Only show the pending and active activities in the queue
        /// </summary>
        [EnumMember]
        ActiveButNotAwaitingEvents = 1 << 5,

        /// <summary>
        /// Only show the awaiting allocation activities in the queue
        /// </summary>
        [EnumMember]
        AwaitingAllocation = 1 << 6,

        /// <summary>
        /// The awaiting events in the the activity status queue filter
        /// </summary>
        [EnumMember]
        AwaitingEvents = 1 << 7,

        /// <summary>
        /// The saved state in the the activity status queue filter
        /// </summary>
        [EnumMember]
        Saved = 1 << 8,

        /// <summary>
        /// The active activity pending completion in the activity status queue filter
        /// </summary>
        [EnumMember]
        ActiveActivityPendingCompletion = 1 << 9,

        /// <summary>
        /// Only show the completed activities in the queue
        /// </summary>
        [EnumMember]
        [Description("Completed")]
        Completed = 1 << 10,

        /// <summary>
        /// Only show the evaluation failed activities in the queue
        /// </summary>
        [EnumMember]
        [Description("Evaluation Failed")]
        EvaluationFailed = 1 << 11,

        /// <summary>
        /// Only show the locked activities in the queue
        /// </summary>
        [EnumMember]
        [Description("Locked")]
        Locked = 1 << 12,
        [EnumMember]
        All = 14,
        [EnumMember]
        FilterOutCompleted = 15,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AvailableForAssignment = 8192,
        [EnumMember]
        AvailableForPlanning = 16384,
        [EnumMember]
        AvailableForPreSchedule = 32768,
        [EnumMember]
        Closed = 65536,
        [EnumMember]
        Confirmed = 131072,
        [EnumMember]
        Dispatched = 262144,
        [EnumMember]
        Dispatching = 524288,
        [EnumMember]
        Event = AwaitingEvents,
        [EnumMember]
        Exception = 2097152,
        [EnumMember]
        InProgress = 4194304,
        [EnumMember]
        PreSchedule = 8388608,
        [EnumMember]
        ReadyForArrival = 16777216,
        [EnumMember]
        Scheduled = 33554432,
        [EnumMember]
        Unknown = 67108864,
        [EnumMember]
        ShowUntouchedActivitiesOnly = Pending,
        [EnumMember]
        ExecutingActivities = Active,
        [EnumMember]
        Normal = 134217730,
    }
}
