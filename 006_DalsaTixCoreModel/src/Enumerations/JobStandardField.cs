using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enum defined for the Standard Header Field of the JobMessage
    /// </summary>
    [DataContract]
    public enum JobStandardField
    {

        /// <summary>
        /// 0 marks a field slot that is not in use. It is also the default value of the enum.
        /// </summary>
        [EnumMember]
        JobFieldNotUsed = 0,
        [EnumMember]
        JobStatusField = 1,
        [EnumMember]
        JobCreationTimeField = 2,
        [EnumMember]
        JobCreatorField = 3,
        [EnumMember]
        JobFinishTimeField = 4,
        [EnumMember]
        JobIDField = 5,
        [EnumMember]
        JobProcessNameField = 6,
        [EnumMember]
        JobProcessVersionField = 7,
        [EnumMember]
        JobPriorityField = 8,
        [EnumMember]
        StateField = 9,
        [EnumMember]
        SlaField = 10,
        [EnumMember]
        CaseRefField = 11,
        [EnumMember]
        JobOwnerField = 12,
        /// <summary>
        /// XmlSerializer writes this member as "Type". DataContractSerializer still writes
        /// "JobType", so the two formats use different names.
        /// </summary>
        [EnumMember]
        [System.Xml.Serialization.XmlEnum("Type")]
        JobType = 13,
        [EnumMember]
        Score = 14,
        /// <summary>
        /// WorkType (15) and WorkTypeField (16) are separate members with separate values.
        /// </summary>
        [EnumMember]
        WorkType = 15,
        [EnumMember]
        WorkTypeField = 16,
        [EnumMember]
        SupportingInfo = 17,
        [EnumMember]
        ExpectedFinishTime = 18,
        [EnumMember]
        StatePercentage = 19,
        [EnumMember]
        StartDate = 20,
        [EnumMember]
        SuspendReason = 21,
        [EnumMember]
        JobProcessIdField = 22,
        /// <summary>
        /// This is the highest value, 23. Add new members above it.
        /// </summary>
        [EnumMember]
        JobDueDateField = 23,
        // Members the repositories (017, 037, 054) name.
        ActiveUserName = 24,
        CaseReference = 25,
        CreationDate = 26,
        CustomerData = 27,
        DeploymentPackageName = 28,
        DueDate = 29,
        FinishDate = 30,
        FinishTime = 31,
        HumanWorker = 32,
        ID = 33,
        Id = 34,
        JobOwner = 35,
        Metadata = 36,
        MileStone = 37,
        None = 38,
        OwnerName = 39,
        OwnerResource = 40,
        OwnerUserName = 41,
        Priority = 42,
        Process = 43,
        ProcessCompletionPercentage = 44,
        ProcessName = 45,
        ProcessState = 46,
        Resource = 47,
        ResourceName = 48,
        SLAState = 49,
        StartTime = 50,
        State = 51,
        Status = 52,
        Version = 53,
        WorkQueue = 54,
        WorkQueueField = 55,
        WorkQueueMetaData = 56,
        WorkTypeIcon = 57,
        ActivityScoreField = 58,
        CreatorResourceId = 59,
        CurrentNodeName = 60,
        JobId = 61,
        JobStatus = 62,
        MetadataValues = 63,
        OwnerResourceId = 64,
        ProcessId = 65,
        ProcessVersion = 66,
        SlaColor = 67,
        Type = 68,
        WorkTypeName = 69,
        [EnumMember]
        CreatedBy = 70,
        [EnumMember]
        CreationDateTime = 71,
        [EnumMember]
        Creator = 72,
        [EnumMember]
        FinishDateTime = 73,
        [EnumMember]
        HasFailed = 74,
        [EnumMember]
        IsLocked = 75,
        [EnumMember]
        JobName = 76,
        [EnumMember]
        LastModifiedDate = 77,
        [EnumMember]
        ReceivedDate = 78,
        [EnumMember]
        ReceivedDayOfWeek = 79,
        [EnumMember]
        ReceivedHour = 80,
        [EnumMember]
        ReceivedMonth = 81,
        [EnumMember]
        ReceivedWeek = 82,
        [EnumMember]
        ReceivedYear = 83,
        [EnumMember]
        ScheduledDate = 84,
        [EnumMember]
        ScheduledDayOfWeek = 85,
        [EnumMember]
        ScheduledHour = 86,
        [EnumMember]
        ScheduledMonth = 87,
        [EnumMember]
        ScheduledWeek = 88,
        [EnumMember]
        ScheduledYear = 89,
        [EnumMember]
        SlaStatus = 90,
    }
}
