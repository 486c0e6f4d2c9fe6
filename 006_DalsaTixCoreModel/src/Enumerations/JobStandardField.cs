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
        ActivityScoreField = 24,
        CaseReference = 25,
        CreatorResourceId = 26,
        CurrentNodeName = 27,
        JobId = 28,
        JobStatus = 29,
        MetadataValues = 30,
        OwnerResourceId = 31,
        Priority = 32,
        ProcessId = 33,
        ProcessName = 34,
        ProcessVersion = 35,
        SlaColor = 36,
        Type = 37,
        WorkTypeName = 38,
    }
}
