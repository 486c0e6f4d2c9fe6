/*
 * Carries one ordinary activity node across the service boundary as a data contract of 102
 * optional members, and converts it to and from the core OrdinaryActivity. ConvertToCoreModel
 * builds a new core object from this instance, and ConvertFromCoreModel fills this instance from a
 * core object. Both walk the members in the same order. Value members are copied directly, and
 * numeric codes sent as Int16 or int are cast to and from core enums. Nested SDK objects and
 * collections convert through their own methods, so a single call converts the whole object graph
 * below the activity. ExtensionData stays on the SDK side and is never passed to the core object.
 */
namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.OrdinaryActivity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "OrdinaryActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class OrdinaryActivity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.OrdinaryActivity>
    {
        /// <summary>
        /// Gets or sets the use previous user.
        /// </summary>
        [DataMember(Name = "UsePreviousUser", Order = 1, IsRequired = false)]
        public bool UsePreviousUser { get; set; }

        /// <summary>
        /// Gets or sets the skill level.
        /// </summary>
        [DataMember(Name = "SkillLevel", Order = 2, IsRequired = false)]
        public short SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the security level.
        /// </summary>
        [DataMember(Name = "SecurityLevel", Order = 3, IsRequired = false)]
        public short SecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets the target duration.
        /// </summary>
        [DataMember(Name = "TargetDuration", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration TargetDuration { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [DataMember(Name = "Priority", Order = 5, IsRequired = false)]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the automatic.
        /// </summary>
        [DataMember(Name = "Automatic", Order = 6, IsRequired = false)]
        public bool Automatic { get; set; }

        /// <summary>
        /// Gets or sets the lag duration.
        /// </summary>
        [DataMember(Name = "LagDuration", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration LagDuration { get; set; }

        /// <summary>
        /// Gets or sets the fixed cost.
        /// </summary>
        [DataMember(Name = "FixedCost", Order = 8, IsRequired = false)]
        public double FixedCost { get; set; }

        /// <summary>
        /// Gets or sets the expected cost.
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 9, IsRequired = false)]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the associated file.
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 10, IsRequired = false)]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 11, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the runtime setting.
        /// </summary>
        [DataMember(Name = "RuntimeSetting", Order = 12, IsRequired = false)]
        public int RuntimeSetting { get; set; }

        /// <summary>
        /// Gets or sets the negative duration.
        /// </summary>
        [DataMember(Name = "NegativeDuration", Order = 13, IsRequired = false)]
        public bool NegativeDuration { get; set; }

        /// <summary>
        /// Gets or sets the target time varied.
        /// </summary>
        [DataMember(Name = "TargetTimeVaried", Order = 14, IsRequired = false)]
        public string TargetTimeVaried { get; set; }

        /// <summary>
        /// Gets or sets the rag.
        /// </summary>
        [DataMember(Name = "Rag", Order = 15, IsRequired = false)]
        public Agility.Sdk.Model.Processes.RagStatus Rag { get; set; }

        /// <summary>
        /// Gets or sets the has due date triggers.
        /// </summary>
        [DataMember(Name = "HasDueDateTriggers", Order = 16, IsRequired = false)]
        public bool HasDueDateTriggers { get; set; }

        /// <summary>
        /// Gets or sets the use due date varied.
        /// </summary>
        [DataMember(Name = "UseDueDateVaried", Order = 17, IsRequired = false)]
        public bool UseDueDateVaried { get; set; }

        /// <summary>
        /// Gets or sets the precondition text.
        /// </summary>
        [DataMember(Name = "PreconditionText", Order = 18, IsRequired = false)]
        public string PreconditionText { get; set; }

        /// <summary>
        /// Gets or sets the form.
        /// </summary>
        [DataMember(Name = "Form", Order = 19, IsRequired = false)]
        public string Form { get; set; }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        [DataMember(Name = "Resources", Order = 20, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ActivityResources Resources { get; set; }

        /// <summary>
        /// Gets or sets the thread pool.
        /// </summary>
        [DataMember(Name = "ThreadPool", Order = 21, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ThreadPoolIdentity ThreadPool { get; set; }

        /// <summary>
        /// Gets or sets the notification.
        /// </summary>
        [DataMember(Name = "Notification", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.Activities.ActivityNotification Notification { get; set; }

        /// <summary>
        /// Gets or sets the precondition inputs.
        /// </summary>
        [DataMember(Name = "PreconditionInputs", Order = 23, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.ActivityPreconditionCollection PreconditionInputs { get; set; }

        /// <summary>
        /// Gets or sets the due date triggers.
        /// </summary>
        [DataMember(Name = "DueDateTriggers", Order = 24, IsRequired = false)]
        public Agility.Sdk.Model.Triggers.TriggerCollection DueDateTriggers { get; set; }

        /// <summary>
        /// Gets or sets the business events.
        /// </summary>
        [DataMember(Name = "BusinessEvents", Order = 25, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.BusinessEventCollection BusinessEvents { get; set; }

        /// <summary>
        /// Gets or sets the input variables.
        /// </summary>
        [DataMember(Name = "InputVariables", Order = 26, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the output variables.
        /// </summary>
        [DataMember(Name = "OutputVariables", Order = 27, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection OutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        [DataMember(Name = "CreationDate", Order = 28, IsRequired = false)]
        public System.DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the use same as previous.
        /// </summary>
        [DataMember(Name = "UseSameAsPrevious", Order = 29, IsRequired = false)]
        public bool UseSameAsPrevious { get; set; }

        /// <summary>
        /// Gets or sets the append associated file.
        /// </summary>
        [DataMember(Name = "AppendAssociatedFile", Order = 30, IsRequired = false)]
        public bool AppendAssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the use same as previous type.
        /// </summary>
        [DataMember(Name = "UseSameAsPreviousType", Order = 31, IsRequired = false)]
        public bool UseSameAsPreviousType { get; set; }

        /// <summary>
        /// Gets or sets the purpose.
        /// </summary>
        [DataMember(Name = "Purpose", Order = 32, IsRequired = false)]
        public string Purpose { get; set; }

        /// <summary>
        /// Gets or sets the task id.
        /// </summary>
        [DataMember(Name = "TaskId", Order = 33, IsRequired = false)]
        public short TaskId { get; set; }

        /// <summary>
        /// Gets or sets the awaiting event.
        /// </summary>
        [DataMember(Name = "AwaitingEvent", Order = 34, IsRequired = false)]
        public bool AwaitingEvent { get; set; }

        /// <summary>
        /// Gets or sets the settings xml.
        /// </summary>
        [DataMember(Name = "SettingsXml", Order = 35, IsRequired = false)]
        public string SettingsXml { get; set; }

        /// <summary>
        /// Gets or sets the activity settings.
        /// </summary>
        [DataMember(Name = "ActivitySettings", Order = 36, IsRequired = false)]
        public Agility.Sdk.Model.Activities.ActivitySettings ActivitySettings { get; set; }

        /// <summary>
        /// Gets or sets the dependant node name.
        /// </summary>
        [DataMember(Name = "DependantNodeName", Order = 37, IsRequired = false)]
        public string DependantNodeName { get; set; }

        /// <summary>
        /// Gets or sets the previous node name.
        /// </summary>
        [DataMember(Name = "PreviousNodeName", Order = 38, IsRequired = false)]
        public string PreviousNodeName { get; set; }

        /// <summary>
        /// Gets or sets the next node name.
        /// </summary>
        [DataMember(Name = "NextNodeName", Order = 39, IsRequired = false)]
        public string NextNodeName { get; set; }

        /// <summary>
        /// Gets or sets the reset limit.
        /// </summary>
        [DataMember(Name = "ResetLimit", Order = 40, IsRequired = false)]
        public short ResetLimit { get; set; }

        /// <summary>
        /// Gets or sets the activity timed out action.
        /// </summary>
        [DataMember(Name = "ActivityTimedOutAction", Order = 41, IsRequired = false)]
        public Int16 ActivityTimedOutAction { get; set; }

        /// <summary>
        /// Gets or sets the mFPready.
        /// </summary>
        [DataMember(Name = "MFPReady", Order = 42, IsRequired = false)]
        public Int16 MFPReady { get; set; }

        /// <summary>
        /// Gets or sets the suspend reason text.
        /// </summary>
        [DataMember(Name = "SuspendReasonText", Order = 43, IsRequired = false)]
        public string SuspendReasonText { get; set; }

        /// <summary>
        /// Gets or sets the suspend reason var id.
        /// </summary>
        [DataMember(Name = "SuspendReasonVarId", Order = 44, IsRequired = false)]
        public string SuspendReasonVarId { get; set; }

        /// <summary>
        /// Gets or sets the digital assistant rule data.
        /// </summary>
        [DataMember(Name = "DigitalAssistantRuleData", Order = 45, IsRequired = false)]
        public Agility.Sdk.Model.BusinessRules.DigitalAssistantRuleData DigitalAssistantRuleData { get; set; }

        /// <summary>
        /// Gets or sets the design info.
        /// </summary>
        [DataMember(Name = "DesignInfo", Order = 46, IsRequired = false)]
        public string DesignInfo { get; set; }

        /// <summary>
        /// Gets or sets the pending delay duration.
        /// </summary>
        [DataMember(Name = "PendingDelayDuration", Order = 47, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration PendingDelayDuration { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 48, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 49, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessSummary Process { get; set; }

        /// <summary>
        /// Gets or sets the node type.
        /// </summary>
        [DataMember(Name = "NodeType", Order = 50, IsRequired = false)]
        public Int16 NodeType { get; set; }

        /// <summary>
        /// Gets or sets the origins.
        /// </summary>
        [DataMember(Name = "Origins", Order = 51, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeSummaryCollection Origins { get; set; }

        /// <summary>
        /// Gets or sets the dependants.
        /// </summary>
        [DataMember(Name = "Dependants", Order = 52, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeSummaryCollection Dependants { get; set; }

        /// <summary>
        /// Gets or sets the destinations.
        /// </summary>
        [DataMember(Name = "Destinations", Order = 53, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeSummaryCollection Destinations { get; set; }

        /// <summary>
        /// Gets or sets the milestone available.
        /// </summary>
        [DataMember(Name = "MilestoneAvailable", Order = 54, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneSummary MilestoneAvailable { get; set; }

        /// <summary>
        /// Gets or sets the milestone completed.
        /// </summary>
        [DataMember(Name = "MilestoneCompleted", Order = 55, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneSummary MilestoneCompleted { get; set; }

        /// <summary>
        /// Gets or sets the due date milestone.
        /// </summary>
        [DataMember(Name = "DueDateMilestone", Order = 56, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneSummary DueDateMilestone { get; set; }

        /// <summary>
        /// Gets or sets the design time settings xml.
        /// </summary>
        [DataMember(Name = "DesignTimeSettingsXml", Order = 57, IsRequired = false)]
        public string DesignTimeSettingsXml { get; set; }

        /// <summary>
        /// Gets or sets the states.
        /// </summary>
        [DataMember(Name = "States", Order = 58, IsRequired = false)]
        public Agility.Sdk.Model.States.StateSummaryCollection States { get; set; }

        /// <summary>
        /// Gets or sets the available fire event.
        /// </summary>
        [DataMember(Name = "AvailableFireEvent", Order = 59, IsRequired = false)]
        public Agility.Sdk.Model.Events.EventIdentity AvailableFireEvent { get; set; }

        /// <summary>
        /// Gets or sets the completed fire event.
        /// </summary>
        [DataMember(Name = "CompletedFireEvent", Order = 60, IsRequired = false)]
        public Agility.Sdk.Model.Events.EventIdentity CompletedFireEvent { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 61, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the is after start node.
        /// </summary>
        [DataMember(Name = "IsAfterStartNode", Order = 62, IsRequired = false)]
        public bool IsAfterStartNode { get; set; }

        /// <summary>
        /// Gets or sets the embedded process count.
        /// </summary>
        [DataMember(Name = "EmbeddedProcessCount", Order = 63, IsRequired = false)]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Gets or sets the embedded name.
        /// </summary>
        [DataMember(Name = "EmbeddedName", Order = 64, IsRequired = false)]
        public string EmbeddedName { get; set; }

        /// <summary>
        /// Gets or sets the simulation id.
        /// </summary>
        [DataMember(Name = "SimulationId", Order = 65, IsRequired = false)]
        public string SimulationId { get; set; }

        /// <summary>
        /// Gets or sets the path id.
        /// </summary>
        [DataMember(Name = "PathId", Order = 66, IsRequired = false)]
        public int PathId { get; set; }

        /// <summary>
        /// Gets or sets the help text.
        /// </summary>
        [DataMember(Name = "HelpText", Order = 67, IsRequired = false)]
        public string HelpText { get; set; }

        /// <summary>
        /// Gets or sets the track variable changes.
        /// </summary>
        [DataMember(Name = "TrackVariableChanges", Order = 68, IsRequired = false)]
        public bool TrackVariableChanges { get; set; }

        /// <summary>
        /// Gets or sets the branching rules.
        /// </summary>
        [DataMember(Name = "BranchingRules", Order = 69, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.BranchingRules BranchingRules { get; set; }

        /// <summary>
        /// Gets or sets the is library item.
        /// </summary>
        [DataMember(Name = "IsLibraryItem", Order = 70, IsRequired = false)]
        public bool IsLibraryItem { get; set; }

        /// <summary>
        /// Gets or sets the library item name.
        /// </summary>
        [DataMember(Name = "LibraryItemName", Order = 71, IsRequired = false)]
        public string LibraryItemName { get; set; }

        /// <summary>
        /// Gets or sets the activation probability.
        /// </summary>
        [DataMember(Name = "ActivationProbability", Order = 72, IsRequired = false)]
        public short ActivationProbability { get; set; }

        /// <summary>
        /// Gets or sets the title position.
        /// </summary>
        [DataMember(Name = "TitlePosition", Order = 73, IsRequired = false)]
        public Int16 TitlePosition { get; set; }

        /// <summary>
        /// Gets or sets the node description.
        /// </summary>
        [DataMember(Name = "NodeDescription", Order = 74, IsRequired = false)]
        public string NodeDescription { get; set; }

        /// <summary>
        /// Gets or sets the text position.
        /// </summary>
        [DataMember(Name = "TextPosition", Order = 75, IsRequired = false)]
        public Int16 TextPosition { get; set; }

        /// <summary>
        /// Gets or sets the condition path description.
        /// </summary>
        [DataMember(Name = "ConditionPathDescription", Order = 76, IsRequired = false)]
        public string ConditionPathDescription { get; set; }

        /// <summary>
        /// Gets or sets the should evaluate score when available.
        /// </summary>
        [DataMember(Name = "ShouldEvaluateScoreWhenAvailable", Order = 77, IsRequired = false)]
        public bool ShouldEvaluateScoreWhenAvailable { get; set; }

        /// <summary>
        /// Gets or sets the should evaluate score when completed.
        /// </summary>
        [DataMember(Name = "ShouldEvaluateScoreWhenCompleted", Order = 78, IsRequired = false)]
        public bool ShouldEvaluateScoreWhenCompleted { get; set; }

        /// <summary>
        /// Gets or sets the colour.
        /// </summary>
        [DataMember(Name = "Colour", Order = 79, IsRequired = false)]
        public string Colour { get; set; }

        /// <summary>
        /// Gets or sets the inherit node group color from system.
        /// </summary>
        [DataMember(Name = "InheritNodeGroupColorFromSystem", Order = 80, IsRequired = false)]
        public bool InheritNodeGroupColorFromSystem { get; set; }

        /// <summary>
        /// Gets or sets the node color group.
        /// </summary>
        [DataMember(Name = "NodeColorGroup", Order = 81, IsRequired = false)]
        public Int16 NodeColorGroup { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 82, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 83, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the xposition.
        /// </summary>
        [DataMember(Name = "XPosition", Order = 84, IsRequired = false)]
        public double XPosition { get; set; }

        /// <summary>
        /// Gets or sets the yposition.
        /// </summary>
        [DataMember(Name = "YPosition", Order = 85, IsRequired = false)]
        public double YPosition { get; set; }

        /// <summary>
        /// Gets or sets the allocate.
        /// </summary>
        [DataMember(Name = "Allocate", Order = 86, IsRequired = false)]
        public bool Allocate { get; set; }

        /// <summary>
        /// Gets or sets the mobile friendly.
        /// </summary>
        [DataMember(Name = "MobileFriendly", Order = 87, IsRequired = false)]
        public bool MobileFriendly { get; set; }

        /// <summary>
        /// Gets or sets the runtime settings.
        /// </summary>
        [DataMember(Name = "RuntimeSettings", Order = 88, IsRequired = false)]
        public short RuntimeSettings { get; set; }

        /// <summary>
        /// Gets or sets the start node event type.
        /// </summary>
        [DataMember(Name = "StartNodeEventType", Order = 89, IsRequired = false)]
        public Int16 StartNodeEventType { get; set; }

        /// <summary>
        /// Gets or sets the end node event type.
        /// </summary>
        [DataMember(Name = "EndNodeEventType", Order = 90, IsRequired = false)]
        public Int16 EndNodeEventType { get; set; }

        /// <summary>
        /// Gets or sets the annotations.
        /// </summary>
        [DataMember(Name = "Annotations", Order = 91, IsRequired = false)]
        public Agility.Sdk.Model.Annotations.AnnotationCollection Annotations { get; set; }

        /// <summary>
        /// Gets or sets the attachments.
        /// </summary>
        [DataMember(Name = "Attachments", Order = 92, IsRequired = false)]
        public Agility.Sdk.Model.Attachments.AttachmentCollection Attachments { get; set; }

        /// <summary>
        /// Gets or sets the swim lane.
        /// </summary>
        [DataMember(Name = "SwimLane", Order = 93, IsRequired = false)]
        public Agility.Sdk.Model.SwimLanes.SwimLaneIdentity SwimLane { get; set; }

        /// <summary>
        /// Gets or sets the collaboration nodes.
        /// </summary>
        [DataMember(Name = "CollaborationNodes", Order = 94, IsRequired = false)]
        public Agility.Sdk.Model.CollaborationNodes.CollaborationNodeCollection CollaborationNodes { get; set; }

        /// <summary>
        /// Gets or sets the group artifacts.
        /// </summary>
        [DataMember(Name = "GroupArtifacts", Order = 95, IsRequired = false)]
        public Agility.Sdk.Model.GroupArtifacts.GroupArtifactCollection GroupArtifacts { get; set; }

        /// <summary>
        /// Gets or sets the skin identity.
        /// </summary>
        [DataMember(Name = "SkinIdentity", Order = 96, IsRequired = false)]
        public Agility.Sdk.Model.Skins.SkinIdentity SkinIdentity { get; set; }

        /// <summary>
        /// Gets or sets the include in analytics.
        /// </summary>
        [DataMember(Name = "IncludeInAnalytics", Order = 97, IsRequired = false)]
        public bool IncludeInAnalytics { get; set; }

        /// <summary>
        /// Gets or sets the partial completion.
        /// </summary>
        [DataMember(Name = "PartialCompletion", Order = 98, IsRequired = false)]
        public bool PartialCompletion { get; set; }

        /// <summary>
        /// Gets or sets the design time type.
        /// </summary>
        [DataMember(Name = "DesignTimeType", Order = 99, IsRequired = false)]
        public short DesignTimeType { get; set; }

        /// <summary>
        /// Gets or sets the debug mode.
        /// </summary>
        [DataMember(Name = "DebugMode", Order = 100, IsRequired = false)]
        public bool DebugMode { get; set; }

        /// <summary>
        /// Gets or sets the is import or upgrade.
        /// </summary>
        [DataMember(Name = "IsImportOrUpgrade", Order = 101, IsRequired = false)]
        public bool IsImportOrUpgrade { get; set; }

        /// <summary>
        /// Gets or sets the is quick workflow solution publish.
        /// </summary>
        [DataMember(Name = "IsQuickWorkflowSolutionPublish", Order = 102, IsRequired = false)]
        public bool IsQuickWorkflowSolutionPublish { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.OrdinaryActivity ConvertToCoreModel()
        {
            // A new core instance is built on every call, so two calls give two separate roots.
            // Any member skipped below because its SDK value is null keeps whatever the core
            // constructor gives it. Nothing in this method assigns to this object's own members;
            // it only reads them.
            var coreModelObject = new DalsaTix.Core.Model.Activities.OrdinaryActivity();
            // The assignments run in DataMember Order from 1 to 102, and ConvertFromCoreModel uses
            // the same sequence, so the two methods can be compared line by line when a member is
            // added. Apart from the create-then-fill pairs for collections, no step depends on an
            // earlier one.
            coreModelObject.UsePreviousUser = this.UsePreviousUser;
            // SkillLevel and SecurityLevel are shorts copied with no range check. A caller that
            // sends -1 produces -1 on the core object unchanged.
            coreModelObject.SkillLevel = this.SkillLevel;
            coreModelObject.SecurityLevel = this.SecurityLevel;
            // Every member is declared with IsRequired false, so a request that omits
            // TargetDuration deserializes with the property null. Calling ConvertToCoreModel on
            // that null would throw a NullReferenceException, which this guard prevents. When the
            // guard skips, the core TargetDuration keeps its constructor value.
            if (this.TargetDuration != null)
            {
                // The nested Duration converts itself through its own ConvertToCoreModel, so any
                // rules for durations live in that type and not here.
                coreModelObject.TargetDuration = this.TargetDuration.ConvertToCoreModel();
            }
            // Priority is a short copied as is. It is not related to the LockedActivity or filter
            // ordering values elsewhere in this namespace.
            coreModelObject.Priority = this.Priority;
            coreModelObject.Automatic = this.Automatic;
            // LagDuration has the same Duration type as TargetDuration and PendingDelayDuration,
            // so all three go through one conversion routine with the same null handling.
            if (this.LagDuration != null)
            {
                coreModelObject.LagDuration = this.LagDuration.ConvertToCoreModel();
            }
            // FixedCost and ExpectedCost are doubles copied bit for bit. No rounding or sign check
            // is applied, so NaN, infinity or a negative cost reaches the core object unchanged.
            coreModelObject.FixedCost = this.FixedCost;
            coreModelObject.ExpectedCost = this.ExpectedCost;
            // Strings are copied by reference. .NET strings are immutable, so a later reassignment
            // on one side cannot show up on the other. A null string stays null, and no guard is
            // needed because nothing is called on it.
            coreModelObject.AssociatedFile = this.AssociatedFile;
            coreModelObject.Description = this.Description;
            // The SDK keeps RuntimeSetting as an int and casts it straight to the core enum. C#
            // does not check that the number names a defined member, so 7 becomes
            // (ActivityRuntimeSetting)7 even if no member has that value. This member differs from
            // RuntimeSettings at Order 88, which is a short copied with no cast.
            coreModelObject.RuntimeSetting = (DalsaTix.Core.Model.Enumerations.ActivityRuntimeSetting)this.RuntimeSetting;
            coreModelObject.NegativeDuration = this.NegativeDuration;
            // TargetTimeVaried is a string passed through without parsing, so whatever format it
            // holds is left for the core side to read.
            coreModelObject.TargetTimeVaried = this.TargetTimeVaried;
            // Rag is a RagStatus object, not an enum code. It therefore takes the null-guard path,
            // while Status and NodeType take the cast path.
            if (this.Rag != null)
            {
                coreModelObject.Rag = this.Rag.ConvertToCoreModel();
            }
            // HasDueDateTriggers is copied as a plain flag, independently of the DueDateTriggers
            // collection converted further down. A true flag with a null collection passes through
            // as it is, because nothing here makes the two agree.
            coreModelObject.HasDueDateTriggers = this.HasDueDateTriggers;
            coreModelObject.UseDueDateVaried = this.UseDueDateVaried;
            // PreconditionText is a string kept apart from the PreconditionInputs collection. Each
            // is copied on its own and neither is derived from the other.
            coreModelObject.PreconditionText = this.PreconditionText;
            // Form is a plain string copied as is. No lookup or validation of the form happens
            // during conversion.
            coreModelObject.Form = this.Form;
            // Resources, ThreadPool and Notification are single nested objects. Each is converted
            // only when present, and a missing one leaves the core member at its constructor
            // value.
            if (this.Resources != null)
            {
                coreModelObject.Resources = this.Resources.ConvertToCoreModel();
            }
            if (this.ThreadPool != null)
            {
                coreModelObject.ThreadPool = this.ThreadPool.ConvertToCoreModel();
            }
            // Notification converts through ActivityNotification's own ConvertToCoreModel,
            // following the same null-guarded pattern as the other single nested objects.
            if (this.Notification != null)
            {
                coreModelObject.Notification = this.Notification.ConvertToCoreModel();
            }
            // Collections follow a different pattern from single objects. The core collection is
            // created first and then passed to ConvertCollectionToCoreModel as the target, so the
            // new instance must exist before that call. A null SDK collection leaves the core
            // member untouched, while an empty SDK collection still produces a new core collection
            // instance, so null and empty stay distinct.
            if (this.PreconditionInputs != null)
            {
                coreModelObject.PreconditionInputs = new DalsaTix.Core.Model.Nodes.ActivityPreconditionCollection();
                this.PreconditionInputs.ConvertCollectionToCoreModel(coreModelObject.PreconditionInputs);
            }
            // DueDateTriggers uses the same create-target-then-convert pattern. The core
            // TriggerCollection is new on every call and never shared with another activity.
            if (this.DueDateTriggers != null)
            {
                coreModelObject.DueDateTriggers = new DalsaTix.Core.Model.Triggers.TriggerCollection();
                this.DueDateTriggers.ConvertCollectionToCoreModel(coreModelObject.DueDateTriggers);
            }
            // BusinessEvents gets its own new core BusinessEventCollection before the SDK
            // collection converts into it.
            if (this.BusinessEvents != null)
            {
                coreModelObject.BusinessEvents = new DalsaTix.Core.Model.BusinessEvents.BusinessEventCollection();
                this.BusinessEvents.ConvertCollectionToCoreModel(coreModelObject.BusinessEvents);
            }
            // InputVariables and OutputVariables have the same collection type, but each gets its
            // own new core VariableCollection. They never share one instance, even when their
            // contents match.
            if (this.InputVariables != null)
            {
                coreModelObject.InputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.InputVariables.ConvertCollectionToCoreModel(coreModelObject.InputVariables);
            }
            if (this.OutputVariables != null)
            {
                coreModelObject.OutputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.OutputVariables.ConvertCollectionToCoreModel(coreModelObject.OutputVariables);
            }
            // CreationDate is a non-nullable DateTime. If a request omits it, the property holds
            // default(DateTime), and that value is copied, not null. The whole struct is copied,
            // so its Kind goes with it.
            coreModelObject.CreationDate = this.CreationDate;
            // UseSameAsPrevious and UseSameAsPreviousType are two separate flags, each copied as
            // is. This method does not combine them with UsePreviousUser.
            coreModelObject.UseSameAsPrevious = this.UseSameAsPrevious;
            coreModelObject.AppendAssociatedFile = this.AppendAssociatedFile;
            coreModelObject.UseSameAsPreviousType = this.UseSameAsPreviousType;
            coreModelObject.Purpose = this.Purpose;
            // TaskId is a short and AwaitingEvent is a flag. Both are copied without checks.
            coreModelObject.TaskId = this.TaskId;
            coreModelObject.AwaitingEvent = this.AwaitingEvent;
            // SettingsXml is carried as raw text, with no XML parsing or validation.
            // ActivitySettings, converted just below, is a separate object, and nothing here keeps
            // the two consistent.
            coreModelObject.SettingsXml = this.SettingsXml;
            if (this.ActivitySettings != null)
            {
                // ActivitySettings is converted only when present, through its own
                // ConvertToCoreModel.
                coreModelObject.ActivitySettings = this.ActivitySettings.ConvertToCoreModel();
            }
            // DependantNodeName, PreviousNodeName and NextNodeName are plain strings. They are not
            // resolved against Origins, Dependants or Destinations.
            coreModelObject.DependantNodeName = this.DependantNodeName;
            coreModelObject.PreviousNodeName = this.PreviousNodeName;
            coreModelObject.NextNodeName = this.NextNodeName;
            // ResetLimit is a short copied with no bounds applied, so 0 or a negative value passes
            // through unchanged.
            coreModelObject.ResetLimit = this.ResetLimit;
            // The Int16 code is cast to the core enum with no check. For example, an SDK value of
            // 2 becomes (ActivityTimedOutAction)2, and ConvertFromCoreModel turns it back into 2.
            coreModelObject.ActivityTimedOutAction = (DalsaTix.Core.Model.Enumerations.ActivityTimedOutAction)this.ActivityTimedOutAction;
            // MFPReady is an Int16 code cast to the core MFPReady enum in the same unchecked way,
            // so an unknown code survives the trip.
            coreModelObject.MFPReady = (DalsaTix.Core.Model.Enumerations.MFPReady)this.MFPReady;
            // SuspendReasonText and SuspendReasonVarId are separate strings. Both are copied, and
            // neither is chosen over the other here.
            coreModelObject.SuspendReasonText = this.SuspendReasonText;
            coreModelObject.SuspendReasonVarId = this.SuspendReasonVarId;
            // DigitalAssistantRuleData is converted only when present, by its own
            // ConvertToCoreModel.
            if (this.DigitalAssistantRuleData != null)
            {
                coreModelObject.DigitalAssistantRuleData = this.DigitalAssistantRuleData.ConvertToCoreModel();
            }
            // DesignInfo is a free string copied as is.
            coreModelObject.DesignInfo = this.DesignInfo;
            // PendingDelayDuration reuses the Duration conversion. A missing value leaves the core
            // member at its constructor value rather than a zero duration.
            if (this.PendingDelayDuration != null)
            {
                coreModelObject.PendingDelayDuration = this.PendingDelayDuration.ConvertToCoreModel();
            }
            // Identity is a NodeIdentity. When it is null, the core object has no identity set by
            // this method, so the caller must supply one if the core side needs it.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            // Process is a ProcessSummary converted through its own method, so the owning process
            // travels as a summary and not as a full process.
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            // NodeType is an Int16 code cast to the core NodeType enum. The value is not checked,
            // so a code such as 99 becomes (NodeType)99.
            coreModelObject.NodeType = (DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType;
            // Origins, Dependants and Destinations share the NodeSummaryCollection type. Each gets
            // its own new core collection, so the three lists stay separate objects.
            if (this.Origins != null)
            {
                coreModelObject.Origins = new DalsaTix.Core.Model.Nodes.NodeSummaryCollection();
                this.Origins.ConvertCollectionToCoreModel(coreModelObject.Origins);
            }
            // Dependants uses the same create-then-convert pattern. A null SDK list leaves core
            // Dependants untouched.
            if (this.Dependants != null)
            {
                coreModelObject.Dependants = new DalsaTix.Core.Model.Nodes.NodeSummaryCollection();
                this.Dependants.ConvertCollectionToCoreModel(coreModelObject.Dependants);
            }
            // Destinations uses the same create-then-convert pattern, with its own new
            // NodeSummaryCollection.
            if (this.Destinations != null)
            {
                coreModelObject.Destinations = new DalsaTix.Core.Model.Nodes.NodeSummaryCollection();
                this.Destinations.ConvertCollectionToCoreModel(coreModelObject.Destinations);
            }
            // MilestoneAvailable, MilestoneCompleted and DueDateMilestone are three
            // MilestoneSummary objects, each converted on its own. Two of them can carry equal
            // data and still become separate core objects.
            if (this.MilestoneAvailable != null)
            {
                coreModelObject.MilestoneAvailable = this.MilestoneAvailable.ConvertToCoreModel();
            }
            if (this.MilestoneCompleted != null)
            {
                coreModelObject.MilestoneCompleted = this.MilestoneCompleted.ConvertToCoreModel();
            }
            if (this.DueDateMilestone != null)
            {
                coreModelObject.DueDateMilestone = this.DueDateMilestone.ConvertToCoreModel();
            }
            // DesignTimeSettingsXml is raw text, like SettingsXml, and is copied without parsing.
            coreModelObject.DesignTimeSettingsXml = this.DesignTimeSettingsXml;
            // States gets a new core StateSummaryCollection as its target before the SDK
            // collection converts into it.
            if (this.States != null)
            {
                coreModelObject.States = new DalsaTix.Core.Model.States.StateSummaryCollection();
                this.States.ConvertCollectionToCoreModel(coreModelObject.States);
            }
            // AvailableFireEvent and CompletedFireEvent are both EventIdentity values. Each is
            // converted separately and is skipped when null.
            if (this.AvailableFireEvent != null)
            {
                coreModelObject.AvailableFireEvent = this.AvailableFireEvent.ConvertToCoreModel();
            }
            if (this.CompletedFireEvent != null)
            {
                coreModelObject.CompletedFireEvent = this.CompletedFireEvent.ConvertToCoreModel();
            }
            // Status is an Int16 code cast to the core NodeStatus enum without validation, in the
            // same way as NodeType.
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.NodeStatus)this.Status;
            // IsAfterStartNode, EmbeddedProcessCount and EmbeddedName are copied as they are. No
            // count is checked against the embedded name.
            coreModelObject.IsAfterStartNode = this.IsAfterStartNode;
            coreModelObject.EmbeddedProcessCount = this.EmbeddedProcessCount;
            coreModelObject.EmbeddedName = this.EmbeddedName;
            // SimulationId is a string and PathId is an int. Both are copied with no lookup.
            coreModelObject.SimulationId = this.SimulationId;
            coreModelObject.PathId = this.PathId;
            coreModelObject.HelpText = this.HelpText;
            coreModelObject.TrackVariableChanges = this.TrackVariableChanges;
            // BranchingRules is a single nested object, converted only when present.
            if (this.BranchingRules != null)
            {
                coreModelObject.BranchingRules = this.BranchingRules.ConvertToCoreModel();
            }
            // IsLibraryItem and LibraryItemName are copied independently. A true flag with a null
            // name passes through unchanged.
            coreModelObject.IsLibraryItem = this.IsLibraryItem;
            coreModelObject.LibraryItemName = this.LibraryItemName;
            // ActivationProbability is a short with no range enforced here. A value of 150 reaches
            // the core object as 150.
            coreModelObject.ActivationProbability = this.ActivationProbability;
            // TitlePosition and TextPosition are both cast to the same core TextPosition enum
            // type, so one set of numeric codes serves both members. For example, 1 means the same
            // position for either one.
            coreModelObject.TitlePosition = (DalsaTix.Core.Model.Enumerations.TextPosition)this.TitlePosition;
            coreModelObject.NodeDescription = this.NodeDescription;
            coreModelObject.TextPosition = (DalsaTix.Core.Model.Enumerations.TextPosition)this.TextPosition;
            coreModelObject.ConditionPathDescription = this.ConditionPathDescription;
            // The two score-evaluation flags are copied separately, so either, both or neither can
            // be set.
            coreModelObject.ShouldEvaluateScoreWhenAvailable = this.ShouldEvaluateScoreWhenAvailable;
            coreModelObject.ShouldEvaluateScoreWhenCompleted = this.ShouldEvaluateScoreWhenCompleted;
            // Colour, InheritNodeGroupColorFromSystem and NodeColorGroup are copied independently.
            // This method does not decide which one applies.
            coreModelObject.Colour = this.Colour;
            coreModelObject.InheritNodeGroupColorFromSystem = this.InheritNodeGroupColorFromSystem;
            // NodeColorGroup is an Int16 code cast to the core enum with no defined-value check.
            coreModelObject.NodeColorGroup = (DalsaTix.Core.Model.Enumerations.NodeColorGroup)this.NodeColorGroup;
            // Height, Width, XPosition and YPosition are doubles copied exactly. Zero or negative
            // sizes are not rejected.
            coreModelObject.Height = this.Height;
            coreModelObject.Width = this.Width;
            coreModelObject.XPosition = this.XPosition;
            coreModelObject.YPosition = this.YPosition;
            coreModelObject.Allocate = this.Allocate;
            coreModelObject.MobileFriendly = this.MobileFriendly;
            // RuntimeSettings is a short copied with no cast, unlike RuntimeSetting at Order 12,
            // which is an int cast to ActivityRuntimeSetting. The two are separate members.
            coreModelObject.RuntimeSettings = this.RuntimeSettings;
            // StartNodeEventType and EndNodeEventType are cast to two different core enums. A code
            // therefore means something only for its own member and cannot be swapped with the
            // other.
            coreModelObject.StartNodeEventType = (DalsaTix.Core.Model.Enumerations.StartNodeEventType)this.StartNodeEventType;
            coreModelObject.EndNodeEventType = (DalsaTix.Core.Model.Enumerations.EndNodeEventType)this.EndNodeEventType;
            // Annotations and Attachments each get a new core collection as their target before
            // the SDK collection converts into it.
            if (this.Annotations != null)
            {
                coreModelObject.Annotations = new DalsaTix.Core.Model.Annotations.AnnotationCollection();
                this.Annotations.ConvertCollectionToCoreModel(coreModelObject.Annotations);
            }
            if (this.Attachments != null)
            {
                coreModelObject.Attachments = new DalsaTix.Core.Model.Attachments.AttachmentCollection();
                this.Attachments.ConvertCollectionToCoreModel(coreModelObject.Attachments);
            }
            // SwimLane is a SwimLaneIdentity converted only when present.
            if (this.SwimLane != null)
            {
                coreModelObject.SwimLane = this.SwimLane.ConvertToCoreModel();
            }
            // CollaborationNodes and GroupArtifacts follow the create-then-convert collection
            // pattern, with a separate new core instance for each.
            if (this.CollaborationNodes != null)
            {
                coreModelObject.CollaborationNodes = new DalsaTix.Core.Model.CollaborationNodes.CollaborationNodeCollection();
                this.CollaborationNodes.ConvertCollectionToCoreModel(coreModelObject.CollaborationNodes);
            }
            if (this.GroupArtifacts != null)
            {
                coreModelObject.GroupArtifacts = new DalsaTix.Core.Model.GroupArtifacts.GroupArtifactCollection();
                this.GroupArtifacts.ConvertCollectionToCoreModel(coreModelObject.GroupArtifacts);
            }
            // SkinIdentity is the last nested object and is guarded the same way as the others.
            if (this.SkinIdentity != null)
            {
                coreModelObject.SkinIdentity = this.SkinIdentity.ConvertToCoreModel();
            }
            // The remaining members are flags plus one short, DesignTimeType, and all are copied
            // as they are.
            coreModelObject.IncludeInAnalytics = this.IncludeInAnalytics;
            coreModelObject.PartialCompletion = this.PartialCompletion;
            coreModelObject.DesignTimeType = this.DesignTimeType;
            coreModelObject.DebugMode = this.DebugMode;
            coreModelObject.IsImportOrUpgrade = this.IsImportOrUpgrade;
            coreModelObject.IsQuickWorkflowSolutionPublish = this.IsQuickWorkflowSolutionPublish;
            // The returned core object now holds every DataMember of this instance. ExtensionData
            // is not among them, so members that were kept only from a newer contract do not reach
            // the core model.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.OrdinaryActivity coreModelObject)
        {
            // The check runs before any member is read or written. If it fails, this instance is
            // left exactly as it was. Without it, a null argument would throw a
            // NullReferenceException at the first member read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Value members are always overwritten from the core object, unlike the guarded
            // reference members below.
            this.UsePreviousUser = coreModelObject.UsePreviousUser;
            this.SkillLevel = coreModelObject.SkillLevel;
            this.SecurityLevel = coreModelObject.SecurityLevel;
            // When the core member is null, this.TargetDuration keeps its current value rather
            // than being set to null. On a newly constructed SDK object it stays null, but reusing
            // one SDK instance for a second core object can leave a Duration from the first call.
            if (coreModelObject.TargetDuration != null)
            {
                // A new SDK instance is created before the fill because ConvertFromCoreModel is an
                // instance method that fills its receiver. The SDK object never holds the core
                // object itself.
                this.TargetDuration = new Agility.Sdk.Model.Targets.Duration();
                this.TargetDuration.ConvertFromCoreModel(coreModelObject.TargetDuration);
            }
            this.Priority = coreModelObject.Priority;
            this.Automatic = coreModelObject.Automatic;
            // LagDuration follows the same pattern: a new Duration is filled from the core value,
            // or the existing value is kept when the core value is null.
            if (coreModelObject.LagDuration != null)
            {
                this.LagDuration = new Agility.Sdk.Model.Targets.Duration();
                this.LagDuration.ConvertFromCoreModel(coreModelObject.LagDuration);
            }
            // Costs, AssociatedFile and Description are copied back exactly as the core object
            // holds them.
            this.FixedCost = coreModelObject.FixedCost;
            this.ExpectedCost = coreModelObject.ExpectedCost;
            this.AssociatedFile = coreModelObject.AssociatedFile;
            this.Description = coreModelObject.Description;
            // The core enum is cast back to int, so a value round trips. An SDK value of 7 becomes
            // (ActivityRuntimeSetting)7 on the core side and returns as 7.
            this.RuntimeSetting = (int)coreModelObject.RuntimeSetting;
            this.NegativeDuration = coreModelObject.NegativeDuration;
            this.TargetTimeVaried = coreModelObject.TargetTimeVaried;
            // Rag gets a new RagStatus filled from the core value, so the SDK side holds its own
            // object.
            if (coreModelObject.Rag != null)
            {
                this.Rag = new Agility.Sdk.Model.Processes.RagStatus();
                this.Rag.ConvertFromCoreModel(coreModelObject.Rag);
            }
            // The flags and strings are copied back as plain values.
            this.HasDueDateTriggers = coreModelObject.HasDueDateTriggers;
            this.UseDueDateVaried = coreModelObject.UseDueDateVaried;
            this.PreconditionText = coreModelObject.PreconditionText;
            this.Form = coreModelObject.Form;
            // Resources, ThreadPool and Notification each get a new SDK instance that is filled
            // from the core value. A null core value keeps any existing SDK value.
            if (coreModelObject.Resources != null)
            {
                this.Resources = new Agility.Sdk.Model.Resources.ActivityResources();
                this.Resources.ConvertFromCoreModel(coreModelObject.Resources);
            }
            if (coreModelObject.ThreadPool != null)
            {
                this.ThreadPool = new Agility.Sdk.Model.Processes.ThreadPoolIdentity();
                this.ThreadPool.ConvertFromCoreModel(coreModelObject.ThreadPool);
            }
            if (coreModelObject.Notification != null)
            {
                this.Notification = new Agility.Sdk.Model.Activities.ActivityNotification();
                this.Notification.ConvertFromCoreModel(coreModelObject.Notification);
            }
            // A new SDK collection replaces any existing one wholesale instead of being merged
            // into it, and is then filled through its ConvertFromCoreModel. A null core collection
            // keeps the previous SDK collection.
            if (coreModelObject.PreconditionInputs != null)
            {
                this.PreconditionInputs = new Agility.Sdk.Model.Nodes.ActivityPreconditionCollection();
                this.PreconditionInputs.ConvertFromCoreModel(coreModelObject.PreconditionInputs);
            }
            // DueDateTriggers and BusinessEvents use the same replace-then-fill pattern.
            if (coreModelObject.DueDateTriggers != null)
            {
                this.DueDateTriggers = new Agility.Sdk.Model.Triggers.TriggerCollection();
                this.DueDateTriggers.ConvertFromCoreModel(coreModelObject.DueDateTriggers);
            }
            if (coreModelObject.BusinessEvents != null)
            {
                this.BusinessEvents = new Agility.Sdk.Model.BusinessEvents.BusinessEventCollection();
                this.BusinessEvents.ConvertFromCoreModel(coreModelObject.BusinessEvents);
            }
            // InputVariables and OutputVariables each get their own new SDK VariableCollection, so
            // the two never share one instance.
            if (coreModelObject.InputVariables != null)
            {
                this.InputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.InputVariables.ConvertFromCoreModel(coreModelObject.InputVariables);
            }
            if (coreModelObject.OutputVariables != null)
            {
                this.OutputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);
            }
            // The DateTime struct is copied whole, together with its Kind.
            this.CreationDate = coreModelObject.CreationDate;
            this.UseSameAsPrevious = coreModelObject.UseSameAsPrevious;
            this.AppendAssociatedFile = coreModelObject.AppendAssociatedFile;
            this.UseSameAsPreviousType = coreModelObject.UseSameAsPreviousType;
            this.Purpose = coreModelObject.Purpose;
            this.TaskId = coreModelObject.TaskId;
            this.AwaitingEvent = coreModelObject.AwaitingEvent;
            this.SettingsXml = coreModelObject.SettingsXml;
            // ActivitySettings is rebuilt as a new SDK object only when the core object has one.
            if (coreModelObject.ActivitySettings != null)
            {
                this.ActivitySettings = new Agility.Sdk.Model.Activities.ActivitySettings();
                this.ActivitySettings.ConvertFromCoreModel(coreModelObject.ActivitySettings);
            }
            this.DependantNodeName = coreModelObject.DependantNodeName;
            this.PreviousNodeName = coreModelObject.PreviousNodeName;
            this.NextNodeName = coreModelObject.NextNodeName;
            // ResetLimit is copied back directly as a short.
            this.ResetLimit = coreModelObject.ResetLimit;
            // The core enums are cast back to Int16. For example, core (ActivityTimedOutAction)2
            // becomes the SDK code 2, the reverse of the cast in ConvertToCoreModel.
            this.ActivityTimedOutAction = (Int16)coreModelObject.ActivityTimedOutAction;
            this.MFPReady = (Int16)coreModelObject.MFPReady;
            this.SuspendReasonText = coreModelObject.SuspendReasonText;
            this.SuspendReasonVarId = coreModelObject.SuspendReasonVarId;
            // DigitalAssistantRuleData and PendingDelayDuration follow the same pattern: a new SDK
            // instance is filled only when the core value is present.
            if (coreModelObject.DigitalAssistantRuleData != null)
            {
                this.DigitalAssistantRuleData = new Agility.Sdk.Model.BusinessRules.DigitalAssistantRuleData();
                this.DigitalAssistantRuleData.ConvertFromCoreModel(coreModelObject.DigitalAssistantRuleData);
            }
            this.DesignInfo = coreModelObject.DesignInfo;
            if (coreModelObject.PendingDelayDuration != null)
            {
                this.PendingDelayDuration = new Agility.Sdk.Model.Targets.Duration();
                this.PendingDelayDuration.ConvertFromCoreModel(coreModelObject.PendingDelayDuration);
            }
            // Identity and Process are rebuilt as new SDK objects only when present. A null core
            // Identity leaves the SDK Identity as it was.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Nodes.NodeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Process != null)
            {
                this.Process = new Agility.Sdk.Model.Processes.ProcessSummary();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            // NodeType is cast back to its Int16 code, mirroring the cast in ConvertToCoreModel.
            this.NodeType = (Int16)coreModelObject.NodeType;
            // Origins, Dependants and Destinations each get a separate new NodeSummaryCollection
            // filled from their own core list.
            if (coreModelObject.Origins != null)
            {
                this.Origins = new Agility.Sdk.Model.Nodes.NodeSummaryCollection();
                this.Origins.ConvertFromCoreModel(coreModelObject.Origins);
            }
            if (coreModelObject.Dependants != null)
            {
                this.Dependants = new Agility.Sdk.Model.Nodes.NodeSummaryCollection();
                this.Dependants.ConvertFromCoreModel(coreModelObject.Dependants);
            }
            if (coreModelObject.Destinations != null)
            {
                this.Destinations = new Agility.Sdk.Model.Nodes.NodeSummaryCollection();
                this.Destinations.ConvertFromCoreModel(coreModelObject.Destinations);
            }
            // The three milestone summaries are rebuilt independently, each only when the matching
            // core value is non-null.
            if (coreModelObject.MilestoneAvailable != null)
            {
                this.MilestoneAvailable = new Agility.Sdk.Model.Milestones.MilestoneSummary();
                this.MilestoneAvailable.ConvertFromCoreModel(coreModelObject.MilestoneAvailable);
            }
            if (coreModelObject.MilestoneCompleted != null)
            {
                this.MilestoneCompleted = new Agility.Sdk.Model.Milestones.MilestoneSummary();
                this.MilestoneCompleted.ConvertFromCoreModel(coreModelObject.MilestoneCompleted);
            }
            if (coreModelObject.DueDateMilestone != null)
            {
                this.DueDateMilestone = new Agility.Sdk.Model.Milestones.MilestoneSummary();
                this.DueDateMilestone.ConvertFromCoreModel(coreModelObject.DueDateMilestone);
            }
            this.DesignTimeSettingsXml = coreModelObject.DesignTimeSettingsXml;
            // States gets a new SDK StateSummaryCollection when the core object has one.
            if (coreModelObject.States != null)
            {
                this.States = new Agility.Sdk.Model.States.StateSummaryCollection();
                this.States.ConvertFromCoreModel(coreModelObject.States);
            }
            // The two fire-event identities are rebuilt separately. A null core value keeps the
            // existing SDK value.
            if (coreModelObject.AvailableFireEvent != null)
            {
                this.AvailableFireEvent = new Agility.Sdk.Model.Events.EventIdentity();
                this.AvailableFireEvent.ConvertFromCoreModel(coreModelObject.AvailableFireEvent);
            }
            if (coreModelObject.CompletedFireEvent != null)
            {
                this.CompletedFireEvent = new Agility.Sdk.Model.Events.EventIdentity();
                this.CompletedFireEvent.ConvertFromCoreModel(coreModelObject.CompletedFireEvent);
            }
            // Status goes back to its Int16 code from NodeStatus.
            this.Status = (Int16)coreModelObject.Status;
            this.IsAfterStartNode = coreModelObject.IsAfterStartNode;
            this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            this.EmbeddedName = coreModelObject.EmbeddedName;
            this.SimulationId = coreModelObject.SimulationId;
            this.PathId = coreModelObject.PathId;
            this.HelpText = coreModelObject.HelpText;
            this.TrackVariableChanges = coreModelObject.TrackVariableChanges;
            // BranchingRules is rebuilt as a new SDK object only when present.
            if (coreModelObject.BranchingRules != null)
            {
                this.BranchingRules = new Agility.Sdk.Model.Nodes.BranchingRules();
                this.BranchingRules.ConvertFromCoreModel(coreModelObject.BranchingRules);
            }
            this.IsLibraryItem = coreModelObject.IsLibraryItem;
            this.LibraryItemName = coreModelObject.LibraryItemName;
            this.ActivationProbability = coreModelObject.ActivationProbability;
            // TitlePosition and TextPosition both come from the same TextPosition enum type and go
            // back to Int16 codes.
            this.TitlePosition = (Int16)coreModelObject.TitlePosition;
            this.NodeDescription = coreModelObject.NodeDescription;
            this.TextPosition = (Int16)coreModelObject.TextPosition;
            this.ConditionPathDescription = coreModelObject.ConditionPathDescription;
            this.ShouldEvaluateScoreWhenAvailable = coreModelObject.ShouldEvaluateScoreWhenAvailable;
            this.ShouldEvaluateScoreWhenCompleted = coreModelObject.ShouldEvaluateScoreWhenCompleted;
            this.Colour = coreModelObject.Colour;
            this.InheritNodeGroupColorFromSystem = coreModelObject.InheritNodeGroupColorFromSystem;
            // NodeColorGroup is cast back to Int16, so an undefined core value such as
            // (NodeColorGroup)42 returns as 42.
            this.NodeColorGroup = (Int16)coreModelObject.NodeColorGroup;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.XPosition = coreModelObject.XPosition;
            this.YPosition = coreModelObject.YPosition;
            this.Allocate = coreModelObject.Allocate;
            this.MobileFriendly = coreModelObject.MobileFriendly;
            // RuntimeSettings is a short copied with no cast, in contrast to RuntimeSetting, which
            // is cast back to int.
            this.RuntimeSettings = coreModelObject.RuntimeSettings;
            // The start and end event types return as Int16 codes from their two separate enums.
            this.StartNodeEventType = (Int16)coreModelObject.StartNodeEventType;
            this.EndNodeEventType = (Int16)coreModelObject.EndNodeEventType;
            // Annotations, Attachments, CollaborationNodes and GroupArtifacts each get a new SDK
            // collection filled from the core collection, replacing any earlier one.
            if (coreModelObject.Annotations != null)
            {
                this.Annotations = new Agility.Sdk.Model.Annotations.AnnotationCollection();
                this.Annotations.ConvertFromCoreModel(coreModelObject.Annotations);
            }
            if (coreModelObject.Attachments != null)
            {
                this.Attachments = new Agility.Sdk.Model.Attachments.AttachmentCollection();
                this.Attachments.ConvertFromCoreModel(coreModelObject.Attachments);
            }
            if (coreModelObject.SwimLane != null)
            {
                this.SwimLane = new Agility.Sdk.Model.SwimLanes.SwimLaneIdentity();
                this.SwimLane.ConvertFromCoreModel(coreModelObject.SwimLane);
            }
            if (coreModelObject.CollaborationNodes != null)
            {
                this.CollaborationNodes = new Agility.Sdk.Model.CollaborationNodes.CollaborationNodeCollection();
                this.CollaborationNodes.ConvertFromCoreModel(coreModelObject.CollaborationNodes);
            }
            if (coreModelObject.GroupArtifacts != null)
            {
                this.GroupArtifacts = new Agility.Sdk.Model.GroupArtifacts.GroupArtifactCollection();
                this.GroupArtifacts.ConvertFromCoreModel(coreModelObject.GroupArtifacts);
            }
            // SkinIdentity is rebuilt only when the core object has one.
            if (coreModelObject.SkinIdentity != null)
            {
                this.SkinIdentity = new Agility.Sdk.Model.Skins.SkinIdentity();
                this.SkinIdentity.ConvertFromCoreModel(coreModelObject.SkinIdentity);
            }
            this.IncludeInAnalytics = coreModelObject.IncludeInAnalytics;
            this.PartialCompletion = coreModelObject.PartialCompletion;
            this.DesignTimeType = coreModelObject.DesignTimeType;
            this.DebugMode = coreModelObject.DebugMode;
            this.IsImportOrUpgrade = coreModelObject.IsImportOrUpgrade;
            // ExtensionData is not touched by this method, so extension data kept from an earlier
            // deserialization of this instance survives the call.
            this.IsQuickWorkflowSolutionPublish = coreModelObject.IsQuickWorkflowSolutionPublish;
        }
    }
}
