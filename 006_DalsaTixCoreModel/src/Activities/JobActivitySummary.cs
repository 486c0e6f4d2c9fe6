/*
 * Carries one activity of a job across service calls as a flat set of properties: which node of
 * which process it is, the resource who may do or did the work, and its counts, timings and SLA
 * figures. It holds no logic. Every property is a DataMember, so the data contract serializer
 * writes and reads each one, and a property left unset travels with its type's default: null,
 * zero, or DateTime.MinValue for the dates.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Only members marked DataMember are serialized under DataContract, so a new property without
    /// the attribute never reaches the other side of a call.
    /// </summary>
    [DataContract]
    public class JobActivitySummary
    {
        /// <summary>
        /// No DataMember here sets an Order, so the serializer writes the members in alphabetical
        /// order and moving a property in this file does not change the message.
        /// </summary>
        [DataMember]
        public short Priority { get; set; }

        [DataMember]
        public string NodeName { get; set; }

        [DataMember]
        public string AssociatedFile { get; set; }

        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// NodeId and SubNodeId are shorts, so node numbers above 32,767 cannot be held.
        /// </summary>
        [DataMember]
        public short NodeId { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string ResourceId { get; set; }

        [DataMember]
        public string ResourceName { get; set; }

        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// DueDate is not nullable, so a job without a due date arrives as DateTime.MinValue rather
        /// than null.
        /// </summary>
        [DataMember]
        public DateTime DueDate { get; set; }

        [DataMember]
        public bool MultipleResources { get; set; }

        // What the work queue and activity lists read besides the above.
        [DataMember]
        public string HelpText { get; set; }

        [DataMember]
        public string DataProcessId { get; set; }

        [DataMember]
        public short SubNodeId { get; set; }

        [DataMember]
        public short NodeType { get; set; }

        [DataMember]
        public Enumerations.ActivityType ActivityType { get; set; }

        [DataMember]
        public Enumerations.LiveActivityType LiveActivityType { get; set; }

        [DataMember]
        public Enumerations.LiveActivityStatus LiveActivityStatus { get; set; }

        [DataMember]
        public Enumerations.AllocationAlgorithm AllocationAlgorithm { get; set; }

        /// <summary>
        /// PendingTime and CompletedDate arrive as DateTime.MinValue too when they are unset, for
        /// example for an activity that is still pending.
        /// </summary>
        [DataMember]
        public DateTime PendingTime { get; set; }

        [DataMember]
        public DateTime CompletedDate { get; set; }

        [DataMember]
        public string CompletedById { get; set; }

        [DataMember]
        public string CompletedByName { get; set; }

        [DataMember]
        public Enumerations.ResourceType CompletedByType { get; set; }

        [DataMember]
        public bool CompletedByDigitalAssistant { get; set; }

        [DataMember]
        public Enumerations.ResourceType ResourceType { get; set; }

        [DataMember]
        public string ResourceProfilePictureName { get; set; }

        [DataMember]
        public string ResourceProcessSkill { get; set; }

        [DataMember]
        public short SecurityLevel { get; set; }

        [DataMember]
        public short SkillLevel { get; set; }

        [DataMember]
        public short Score { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string JobState { get; set; }

        [DataMember]
        public string SuspendReason { get; set; }

        [DataMember]
        public string CustomData { get; set; }

        [DataMember]
        public string WorkQueueDefinitionName { get; set; }

        /// <summary>
        /// Both counts are shorts and top out at 32,767 documents or pages.
        /// </summary>
        [DataMember]
        public short DocumentCount { get; set; }

        [DataMember]
        public short PageCount { get; set; }

        [DataMember]
        public int ActivityExpectedDuration { get; set; }

        [DataMember]
        public TimePeriod TargetDuration { get; set; }

        [DataMember]
        public TimePeriod TimeSpentInSeconds { get; set; }

        [DataMember]
        public TimePeriod TimePendingInSeconds { get; set; }

        [DataMember]
        public TimePeriod TimeSavedByDigitalAssistant { get; set; }

        [DataMember]
        public Server.SLAStatus JobSlaStatus { get; set; }

        [DataMember]
        public Server.SLAStatus ActivitySlaStatus { get; set; }

        // What the versioned SDK activity infos read.
        [DataMember]
        public short AdvancedWorkflow { get; set; }

        [DataMember]
        public bool Library { get; set; }

        [DataMember]
        public short Status { get; set; }

        /// <summary>
        /// Unlike the other times, StartTime is plain text; its format is whatever the code that
        /// fills it writes.
        /// </summary>
        [DataMember]
        public string StartTime { get; set; }

        /// <summary>
        /// A reference-type collection, so it stays null unless it is set.
        /// </summary>
        [DataMember]
        public Resources.ResourceIdentityCollection UsableResources { get; set; }

        /// <summary>The work queue definition fields read with the activity.</summary>
        [DataMember]
        public WorkQueueDefinitions.WorkQueueDefinitionFieldCollection Fields { get; set; }

        /// <summary>The case the activity's job belongs to, by its reference.</summary>
        [DataMember]
        public CaseProcesses.CaseIdentity AssociatedCase { get; set; }

        /// <summary>The module (custom service group) name shown for the activity's node type.</summary>
        [DataMember]
        public string CustomServiceGroup { get; set; }
    }
}
