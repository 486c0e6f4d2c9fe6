using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Skins;

namespace SPPBusinessProcess
{
    /// <summary>
    /// The property data of a skin, as held in legacy (pre 7.1) skin XML.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SkinPropertyDataEntity
    {
        [DataMember]
        public string DurationEntityModified { get; set; }

        [DataMember]
        public string BpEscalationEntityModified { get; set; }

        [DataMember]
        public string ExpectedCostModified { get; set; }

        [DataMember]
        public string RagSettingModified { get; set; }

        [DataMember]
        public string ProcessOwnerModified { get; set; }

        [DataMember]
        public double? ExpectedCost { get; set; }

        [DataMember]
        public DurationEntity DurationEntity { get; set; }

        [DataMember]
        public BusinessProcessEscalationEntity[] BusinessProcessEscalationEntity { get; set; }

        [DataMember]
        public ResourceRefEntity ProcessOwner { get; set; }

        [DataMember]
        public RAGEntity RAG { get; set; }
    }

    /// <summary>
    /// The RAG (SLA status) thresholds of a legacy skin.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RAGEntity
    {
        [DataMember]
        public DurationEntity SLAStatus2Threshold { get; set; }

        [DataMember]
        public DurationEntity SLAStatus3Threshold { get; set; }

        [DataMember]
        public DurationEntity SLAStatus4Threshold { get; set; }

        [DataMember]
        public DurationEntity SLAStatus5Threshold { get; set; }
    }

    /// <summary>
    /// A static, variable or milestone based duration, as held in legacy data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DurationEntity
    {
        [DataMember]
        public Int16 Days { get; set; }

        [DataMember]
        public Int16 Hours { get; set; }

        [DataMember]
        public Int16 Mins { get; set; }

        [DataMember]
        public Int16 Secs { get; set; }

        [DataMember]
        public bool UseNegative { get; set; }

        [DataMember]
        public bool Negative { get; set; }

        [DataMember]
        public bool ShowSecs { get; set; }

        [DataMember]
        public VariableRefEntity DynamicVariable { get; set; }

        [DataMember]
        public MilestoneRefEntity Milestone { get; set; }
    }

    /// <summary>
    /// Reference to a variable, as held in legacy data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VariableRefEntity
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string OwnerID { get; set; }

        [DataMember]
        public double Version { get; set; }
    }

    /// <summary>
    /// Reference to a milestone, as held in legacy data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MilestoneRefEntity
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public short Scope { get; set; }
    }

    /// <summary>
    /// An escalation of a legacy business process: the trigger it refers to, its tolerance and type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BusinessProcessEscalationEntity
    {
        [DataMember]
        public EscalationRefEntity Ref { get; set; }

        [DataMember]
        public int Tolerance { get; set; }

        [DataMember]
        public short Type { get; set; }
    }

    /// <summary>
    /// The trigger data of a legacy escalation.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EscalationRefEntity
    {
        [DataMember]
        public short ID { get; set; }

        [DataMember]
        public int TimeInSeconds { get; set; }

        [DataMember]
        public ProcessRefEntity ExceptionMap { get; set; }

        [DataMember]
        public AlertTaskDetailsEntity AlertTaskDetails { get; set; }
    }

    /// <summary>
    /// Reference to a process (map), as held in legacy data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProcessRefEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// The alert task of a legacy escalation; element names are lower case in the stored XML.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AlertTaskDetailsEntity
    {
        [DataMember]
        public string taskname { get; set; }

        [DataMember]
        public string tasknamevarid { get; set; }

        [DataMember]
        public string description { get; set; }

        [DataMember]
        public string descriptionvarid { get; set; }

        [DataMember]
        public int duedateinseconds { get; set; }

        [DataMember]
        public string duedatevarid { get; set; }

        [DataMember]
        public string milestone { get; set; }

        [DataMember]
        public short priority { get; set; }

        [DataMember]
        public string priorityvarid { get; set; }

        [DataMember]
        public string resourceid { get; set; }

        [DataMember]
        public short resourcetype { get; set; }

        [DataMember]
        public string resourcevarid { get; set; }

        [DataMember]
        public string associatedfile { get; set; }
    }
}
