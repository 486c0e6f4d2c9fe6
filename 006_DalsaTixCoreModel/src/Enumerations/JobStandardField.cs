/*
 * Names the standard header fields of a job message, each with an explicit number. Many later
 * members reuse an earlier field's number, so several names can stand for one field and a switch
 * over this type can list only one name from each group. Names that look related can still be
 * different numbers, such as WorkType and WorkTypeField.
 */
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
        /// 0 marks a field slot that is not used, and it is also the default value of the type.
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
        /// XmlSerializer reads and writes this member as the text Type. The member named Type
        /// further down has the same value, 13.
        /// </summary>
        [EnumMember]
        [System.Xml.Serialization.XmlEnum("Type")]
        JobType = 13,
        [EnumMember]
        Score = 14,
        [EnumMember]
        WorkType = 15,
        /// <summary>
        /// 16, a separate value from WorkType (15). WorkTypeIcon and WorkTypeName are aliases of
        /// WorkType, not of this member.
        /// </summary>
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
        [EnumMember]
        JobDueDateField = 23,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ActiveUserName = 24,
        [EnumMember]
        CustomerData = 27,
        [EnumMember]
        DeploymentPackageName = 28,
        /// <summary>
        /// HumanWorker, Resource and CreatorResourceId all equal JobCreatorField, 3.
        /// </summary>
        [EnumMember]
        HumanWorker = JobCreatorField,
        [EnumMember]
        Metadata = 36,
        /// <summary>
        /// MileStone and CurrentNodeName equal StateField, 9. OwnerUserName and OwnerResourceId
        /// equal JobOwnerField, 12.
        /// </summary>
        [EnumMember]
        MileStone = StateField,
        [EnumMember]
        OwnerResource = 40,
        [EnumMember]
        OwnerUserName = JobOwnerField,
        [EnumMember]
        Process = JobProcessNameField,
        [EnumMember]
        ProcessCompletionPercentage = StatePercentage,
        [EnumMember]
        ProcessState = 46,
        [EnumMember]
        Resource = JobCreatorField,
        [EnumMember]
        ResourceName = 48,
        [EnumMember]
        WorkQueue = 54,
        [EnumMember]
        WorkQueueField = 55,
        [EnumMember]
        WorkQueueMetaData = 56,
        [EnumMember]
        WorkTypeIcon = WorkType,
        [EnumMember]
        ActivityScoreField = Score,
        [EnumMember]
        CreatorResourceId = JobCreatorField,
        [EnumMember]
        CurrentNodeName = StateField,
        [EnumMember]
        MetadataValues = 63,
        [EnumMember]
        OwnerResourceId = JobOwnerField,
        [EnumMember]
        SlaColor = SlaField,
        [EnumMember]
        Type = JobType,
        [EnumMember]
        WorkTypeName = WorkType,
        [EnumMember]
        HasFailed = 74,
        [EnumMember]
        IsLocked = 75,
        [EnumMember]
        JobName = 76,
        [EnumMember]
        LastModifiedDate = 77,
        /// <summary>
        /// The received and scheduled date parts run from 78 to 89 in the same order for each:
        /// date, day of week, hour, month, week and year.
        /// </summary>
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
    }
}
