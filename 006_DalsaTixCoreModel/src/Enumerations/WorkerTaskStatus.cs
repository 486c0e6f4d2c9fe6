namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the status of tasks.
    /// </summary>
    [DataContract]
    public enum WorkerTaskStatus
    {
        /// <summary>
        /// Represents active status.
        /// </summary>
        [EnumMember, System.ComponentModel.Description("Active")]
        Active = 0,

        /// <summary>
        /// Represents a processor picked up the task and working on it type.
        /// </summary>
        [EnumMember, System.ComponentModel.Description("Taken")]
        Taken = 1,

        /// <summary>
        /// Represents failed status.
        /// </summary>
        [EnumMember, System.ComponentModel.Description("Failed")]
        Failed = 2,

        /// <summary>
        /// To indicate the task is upgraded.
        /// </summary>
        [EnumMember, System.ComponentModel.Description("Upgrade")]
        Upgrade = 3,

        /// <summary>
        /// Represents completed status.
        /// </summary>
        [EnumMember, System.ComponentModel.Description("Completed")]
        Completed = 4,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Due = 6,
        [EnumMember]
        Executing = 8,
        [EnumMember]
        New = Active,
        [EnumMember]
        None = 11,
        [EnumMember]
        NotStarted = 12,
        [EnumMember]
        Pending = 13,
        [EnumMember]
        Queued = 14,
        [EnumMember]
        Running = 15,
        [EnumMember]
        Suspended = 16,
        [EnumMember]
        Waiting = Active,
        [EnumMember]
        ReadyToRun = 19,
        [EnumMember]
        EntryAdded = 20,
        [EnumMember]
        InProgress = 21,
        [EnumMember]
        PasstoAzure = 22,
    }
}
