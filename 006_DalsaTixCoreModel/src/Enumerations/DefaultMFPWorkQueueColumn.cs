namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Default values
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
    [System.Runtime.Serialization.DataContract]
    public enum DefaultMFPWorkQueueColumn
    {
        /// <summary>
        /// Job Activity SLA status
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ActivitySlaStatus = 0,

        /// <summary>
        /// Node name
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NodeName = 1,

        /// <summary>
        /// Case Reference
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaseReference = 2,

        /// <summary>
        /// Process Name
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ProcessName = 3,

        /// <summary>
        /// Resource Name
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ResourceName = 4,

        /// <summary>
        /// Date of the Due Column
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DueDate = 5,

        /// <summary>
        /// Custom Data
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CustomData = 6,

        /// <summary>
        /// Job Id
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JobId = 7,

        /// <summary>
        /// Process version
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ProcessVersion = 8,

        /// <summary>
        /// WorkPriority
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        WorkPriority = 9,

        /// <summary>
        /// Job SLA status
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JobSlaStatus = 10,

        /// <summary>
        /// JobState
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JobState = 11,

        /// <summary>
        /// HelpText
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        HelpText = 12,

        /// <summary>
        /// Actions
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Actions = 13,
        [System.Runtime.Serialization.EnumMember]
        AlternateSelect = 14,
        [System.Runtime.Serialization.EnumMember]
        Check = 15,
        [System.Runtime.Serialization.EnumMember]
        Currentuser = 16,
        [System.Runtime.Serialization.EnumMember]
        LastModifiedBy = 17,
        [System.Runtime.Serialization.EnumMember]
        LockedBy = 18,
        [System.Runtime.Serialization.EnumMember]
        Status = 19,
    }
}
