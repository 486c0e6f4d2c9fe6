namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Live activity status
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "This is not a bitwise flag enum")]
    public enum LiveActivityStatus
    {
        /// <summary>
        /// None is -1, not 0, so default(LiveActivityStatus) is Pending (0).
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("None")]
        None = -1,

        [EnumMember]
        [System.ComponentModel.Description("Pending")]
        Pending = 0,
        
        /// <summary>
        /// The Description is "Taken", not "Active". The same applies to value 5.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Taken")]
        Active = 1,

        [EnumMember]
        [System.ComponentModel.Description("Offered")]
        Offered = 2,

        [EnumMember]
        [System.ComponentModel.Description("Suspended")]
        Suspended = 3,

        [EnumMember]
        [System.ComponentModel.Description("Locked")]
        Locked = 4,

        [EnumMember]
        [System.ComponentModel.Description("Taken Activity Pending Completion")]
        ActiveActivityPendingCompletion = 5, 
        
        /// <summary>
        /// The number 6 is not used.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("On Hold")]
        OnHold = 7,
        
        [EnumMember]
        [System.ComponentModel.Description("Awaiting Event")]
        AwaitingEvent = 8,
        
        [EnumMember]
        [System.ComponentModel.Description("Awaiting Allocation")]
        AwaitingAllocation = 9,

        [EnumMember]
        [System.ComponentModel.Description("Saved")]
        Saved = 10,

        /// <summary>
        /// Values from 128 upward are grouping and filter values. They sit apart from the
        /// single-state values 0 to 10.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("All Live Activities")]
        AllLiveActivities = 128,

        [EnumMember]
        [System.ComponentModel.Description("In History")]
        InHistory = 129,

        /// <summary>
        /// These have no explicit value, so they follow 129: EvaluationFailed is 130 and Completed
        /// is 131.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Evaluation Failed")]
        EvaluationFailed,

        [EnumMember]
        [System.ComponentModel.Description("Completed")]
        Completed,
        ACTIVE = 132,
        All = 133,
        Disabled = 134,
        Error = 135,
        Free = 136,
        Hold = 137,
        NotSet = 138,
        Paused = 139,
        SYSTEM_SUSPENDED_HISTORICAL = 140,
        Taken = 141,
        Untouched = 142,
    }
}
