namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Default values
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DefaultWorkQueueColumn
    {
        /// <summary>
        /// Node name
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NodeName = 0,

        /// <summary>
        /// Job Id
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JobId = 1,

        /// <summary>
        /// Process Name
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ProcessName = 2,

        /// <summary>
        /// Process version
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ProcessVersion = 3,

        /// <summary>
        /// WorkPriority
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        WorkPriority = 4,

        /// <summary>
        /// Date of the Due Column
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DueDate = 5,

        /// <summary>
        /// Resource Name
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ResourceName = 6,

        /// <summary>
        /// Job SLA status
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JobSlaStatus = 7,

        /// <summary>
        /// Job Activity SLA status
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ActivitySlaStatus = 8,

        /// <summary>
        /// JobState
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JobState = 9,

        /// <summary>
        /// Custom Data
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CustomData = 10,

        /// <summary>
        /// HelpText
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        HelpText = 11,

        /// <summary>
        /// Actions
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Actions = 12,

        /// <summary>
        /// Case Reference
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaseReference = 13,
        [System.Runtime.Serialization.EnumMember]
        Epc = 14,
    }
}
