/*
 * Lists the states of a live activity, each with display text in a description attribute. Numbers
 * are either explicit or one more than the previous member, and they are plain codes, not bits.
 * Later names add new states or alias earlier ones. Aliases repeat the description of the state
 * they stand for, so the display text stays the same whichever name is used.
 */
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
        /// None is -1, so the default value 0 is Pending, not None.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("None")]
        None = -1,

        [EnumMember]
        [System.ComponentModel.Description("Pending")]
        Pending = 0,
        
        /// <summary>
        /// Active is shown as Taken. Taken and TakenForProcessing below are aliases of it, with the
        /// value 1.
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
        /// No member uses 6. OnHold is 7, and Held is its alias.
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
        /// A jump to 128. EvaluationFailed and Completed have no numbers, so they follow InHistory
        /// as 130 and 131.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("All Live Activities")]
        AllLiveActivities = 128,

        [EnumMember]
        [System.ComponentModel.Description("In History")]
        InHistory = 129,

        [EnumMember]
        [System.ComponentModel.Description("Evaluation Failed")]
        EvaluationFailed,

        [EnumMember]
        [System.ComponentModel.Description("Completed")]
        Completed,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Aborted = 133,
        [EnumMember]
        All = 142,
        [EnumMember]
        Allocated = 143,
        [EnumMember]
        Cancelled = 144,
        /// <summary>
        /// Done and Started both equal Completed, 131.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Completed")]
        Done = Completed,
        [EnumMember]
        Executing = 147,
        [EnumMember]
        [System.ComponentModel.Description("On Hold")]
        Held = OnHold,
        [EnumMember]
        InCompleted = 149,
        [EnumMember]
        InProgress = 150,
        /// <summary>
        /// New, Queued, Available, Free, Untouched and Ready all equal Pending, 0.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Pending")]
        New = Pending,
        [EnumMember]
        Open = 152,
        [EnumMember]
        [System.ComponentModel.Description("Pending")]
        Queued = Pending,
        [EnumMember]
        [System.ComponentModel.Description("Completed")]
        Started = Completed,
        [EnumMember]
        [System.ComponentModel.Description("Taken")]
        Taken = Active,
        [EnumMember]
        [System.ComponentModel.Description("Taken")]
        TakenForProcessing = Active,
        /// <summary>
        /// TimedOut is 159. Timedout at the end differs only in letter case and is an alias of it.
        /// </summary>
        [EnumMember]
        TimedOut = 159,
        [EnumMember]
        Undefined = 160,
        /// <summary>
        /// Unknown equals Undefined, 160.
        /// </summary>
        [EnumMember]
        Unknown = Undefined,
        [EnumMember]
        [System.ComponentModel.Description("Pending")]
        Available = Pending,
        [EnumMember]
        AvailableForPlanning = 163,
        [EnumMember]
        AvailableForPreSchedule = 164,
        [EnumMember]
        Dispatched = 165,
        [EnumMember]
        Dispatching = 166,
        [EnumMember]
        Exception = 167,
        [EnumMember]
        PreScheduled = 168,
        [EnumMember]
        ReadyForArrival = 169,
        /// <summary>
        /// Disabled equals AwaitingEvent, 8, and carries its description.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Awaiting Event")]
        Disabled = AwaitingEvent,
        [EnumMember]
        Error = 172,
        [EnumMember]
        [System.ComponentModel.Description("Pending")]
        Free = Pending,
        [EnumMember]
        NotSet = 175,
        /// <summary>
        /// Paused equals Locked, 4, not a separate paused state.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Locked")]
        Paused = Locked,
        [EnumMember]
        SYSTEM_SUSPENDED_HISTORICAL = 177,
        [EnumMember]
        [System.ComponentModel.Description("Pending")]
        Untouched = Pending,
        [EnumMember]
        AcceptedNotTaken = 179,
        [EnumMember]
        AcceptedTaken = 180,
        [EnumMember]
        AcceptedTakenOffered = 181,
        /// <summary>
        /// Assigned equals AwaitingAllocation, 9.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Awaiting Allocation")]
        Assigned = AwaitingAllocation,
        [EnumMember]
        Faulted = 183,
        [EnumMember]
        NoLongerOnProcessFlow = 184,
        [EnumMember]
        NotAccepted = 185,
        [EnumMember]
        PendingPending = 186,
        [EnumMember]
        Processing = 187,
        [EnumMember]
        [System.ComponentModel.Description("Pending")]
        Ready = Pending,
        [EnumMember]
        Retasked = 189,
        [EnumMember]
        Test = 190,
        [EnumMember]
        Timedout = TimedOut,
        /// <summary>
        /// UnprocessedSavedActivity is 191, separate from Saved, which is 10.
        /// </summary>
        [EnumMember]
        UnprocessedSavedActivity = 191,
    }
}
