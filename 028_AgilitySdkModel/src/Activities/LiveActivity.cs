using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Triggers;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// LiveActivity Datacontract 
    /// </summary>
    [DataContract(Name = "LiveActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LiveActivity : ICoreModelConvertible<DalsaTix.Core.Model.Activities.LiveActivity>
    {
        /// <summary>
        /// Initializes a new instance of the LiveActivity class
        /// </summary>
        public LiveActivity()
        {
            // Starts with an empty identity so an instance built in code always has one to
            // convert. ConvertToCoreModel still checks for null, because a caller can set Identity
            // to null.
            this.Identity = new JobActivityIdentity();
        }

        /// <summary>
        /// Contains activity identity
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public JobActivityIdentity Identity { get; set; }

        /// <summary>
        /// Collection of Resources
        /// </summary>
        [DataMember(Name = "ActivityResources", Order = 2, IsRequired = false)]
        public ActivityResourceCollection ActivityResources { get; set; }

        /// <summary>
        /// Collection of Excluded Resources
        /// </summary>
        [DataMember(Name = "ExcludedResources", Order = 3, IsRequired = false)]
        public ActivityResourceCollection ExcludedResources { get; set; }

        /// <summary>
        /// Collection of Activity Triggers
        /// </summary>
        [DataMember(Name = "ActivityTriggers", Order = 4, IsRequired = false)]
        public TriggerCollection ActivityTriggers { get; set; }

        /// <summary>
        /// Unique Identifier for Activity from the Live Activities table
        /// </summary>
        [DataMember(Name = "UniqueId", Order = 5, IsRequired = false)]
        public string UniqueId { get; set; }

        /// <summary>
        /// Automatic flag
        /// </summary>
        [DataMember(Name = "Automatic", Order = 6, IsRequired = false)]
        public bool Automatic { get; set; }

        /// <summary>
        /// Priority for this activity
        /// </summary>
        [DataMember(Name = "Priority", Order = 7, IsRequired = false)]
        public short Priority { get; set; }

        /// <summary>
        /// Due date for this activity
        /// </summary>
        [DataMember(Name = "DueDate", Order = 8, IsRequired = false)]
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Current Status of this Activity
        /// </summary>
        [DataMember(Name = "ActivityStatus", Order = 9, IsRequired = false)]
        public Int16 ActivityStatus { get; set; }

        /// <summary>
        /// Contains Process Id for this Activity
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 10, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Contains the version for the Live Activity
        /// </summary>
        [DataMember(Name = "Version", Order = 11, IsRequired = false)]
        public double Version { get; set; }

        /// <summary>
        /// Contains the name of the Node for this Activity
        /// </summary>
        [DataMember(Name = "NodeName", Order = 12, IsRequired = false)]
        public string NodeName { get; set; }

        /// <summary>
        /// Textual description of the current activity
        /// </summary>
        [DataMember(Name = "Description", Order = 13, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Textual help for the current activity
        /// </summary>
        [DataMember(Name = "HelpText", Order = 14, IsRequired = false)]
        public string HelpText { get; set; }

        /// <summary>
        /// Skill level required to execute this activity
        /// </summary>
        [DataMember(Name = "Skill", Order = 15, IsRequired = false)]
        public short Skill { get; set; }

        /// <summary>
        /// Security Level needed to take this activity
        /// </summary>
        [DataMember(Name = "Security", Order = 16, IsRequired = false)]
        public short Security { get; set; }

        /// <summary>
        /// Time in seconds that this Activity is expected to Take
        /// </summary>
        [DataMember(Name = "ExpectedDurationInSeconds", Order = 17, IsRequired = false)]
        public int ExpectedDurationInSeconds { get; set; }

        /// <summary>
        /// Time in seconds after which an activity will timeout
        /// </summary>
        [DataMember(Name = "LagDurationInSeconds", Order = 18, IsRequired = false)]
        public int LagDurationInSeconds { get; set; }

        /// <summary>
        /// Type - Normal, Subprocess or Exception
        /// </summary>
        [DataMember(Name = "ActivityType", Order = 19, IsRequired = false)]
        public short ActivityType { get; set; }

        /// <summary>
        /// Monitoring Due Date
        /// </summary>
        [DataMember(Name = "MonitoringDueDate", Order = 20, IsRequired = false)]
        public DateTime MonitoringDueDate { get; set; }

        /// <summary>
        /// Activity is in Library
        /// </summary>
        [DataMember(Name = "Library", Order = 21, IsRequired = false)]
        public Boolean Library { get; set; }

        /// <summary>
        /// Process Name associated with the Live Activity
        /// </summary>
        [DataMember(Name = "ProcessName", Order = 22, IsRequired = false)]
        public string ProcessName { get; set; }

        /// <summary>
        /// Machine Id associated with TaldeRo Process
        /// </summary>
        [DataMember(Name = "MachineId", Order = 23, IsRequired = false)]
        public short MachineId { get; set; }

        /// <summary>
        /// Machine Name
        /// </summary>
        [DataMember(Name = "MachineName", Order = 24, IsRequired = false)]
        public string MachineName { get; set; }

        /// <summary>
        /// Associated File path
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 25, IsRequired = false)]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Data Owner Id
        /// </summary>
        [DataMember(Name = "DataOwnerId", Order = 26, IsRequired = false)]
        public string DataOwnerId { get; set; }

        /// <summary>
        /// Use Advanced Workflow Rules
        /// </summary>
        [DataMember(Name = "UseAdvancedWorkflowRules", Order = 27, IsRequired = false)]
        public short UseAdvancedWorkflowRules { get; set; }

        /// <summary>
        /// Saved Variables
        /// </summary>
        [DataMember(Name = "SavedVariables", Order = 28, IsRequired = false)]
        public string SavedVariables { get; set; }

        /// <summary>
        /// Sub-Node Id 
        /// </summary>
        [DataMember(Name = "SubNodeId", Order = 29, IsRequired = false)]
        public short SubNodeId { get; set; }

        /// <summary>
        /// Pending time
        /// </summary>
        [DataMember(Name = "PendingTime", Order = 30, IsRequired = false)]
        public DateTime PendingTime { get; set; }

        /// <summary>
        /// Activity Status - Delegated
        /// </summary>
        [DataMember(Name = "Delegated", Order = 31, IsRequired = false)]
        public Int16 Delegated { get; set; }

        /// <summary>
        /// Informally, this is the Id of a specific Activity - available within the TaldeRo Data
        /// </summary>
        [DataMember(Name = "TaldeRoId", Order = 32, IsRequired = false)]
        public string TaldeRoId { get; set; }

        /// <summary>
        /// Data Process Id - String
        /// </summary>
        [DataMember(Name = "DataProcessId", Order = 33, IsRequired = false)]
        public string DataProcessId { get; set; }

        /// <summary>
        /// Date for the Second SLA Status
        /// </summary>
        [DataMember(Name = "SlaStatus2Date", Order = 34, IsRequired = false)]
        public DateTime SlaStatus2Date { get; set; }

        /// <summary>
        /// Date for the third SLA Status
        /// </summary>
        [DataMember(Name = "SlaStatus3Date", Order = 35, IsRequired = false)]
        public DateTime SlaStatus3Date { get; set; }

        /// <summary>
        /// Date for the fourth SLA Status
        /// </summary>
        [DataMember(Name = "SlaStatus4Date", Order = 36, IsRequired = false)]
        public DateTime SlaStatus4Date { get; set; }

        /// <summary>
        /// Date for the fifth SLA Status
        /// </summary>
        [DataMember(Name = "SlaStatus5Date", Order = 37, IsRequired = false)]
        public DateTime SlaStatus5Date { get; set; }

        /// <summary>
        /// Fixed Cost for the Activity
        /// </summary>
        [DataMember(Name = "FixedCost", Order = 38, IsRequired = false)]
        public double FixedCost { get; set; }

        /// <summary>
        /// Expected Cost for the Activity
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 39, IsRequired = false)]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Time that the activity was taken
        /// </summary>
        [DataMember(Name = "TakenTime", Order = 40, IsRequired = false)]
        public DateTime? TakenTime { get; set; }

        /// <summary>
        /// Time that the activity was offered
        /// </summary>
        [DataMember(Name = "OfferedTime", Order = 41, IsRequired = false)]
        public DateTime? OfferedTime { get; set; }

        /// <summary>
        /// Resource performing the activity, populated only if the table has sufficient data to determine this
        /// </summary>
        [DataMember(Name = "PerformingResource", Order = 42, IsRequired = false)]
        public ResourceIdentity PerformingResource { get; set; }

        /// <summary>
        /// Resource that has been offered the activity
        /// </summary>
        [DataMember(Name = "OfferedResource", Order = 43, IsRequired = false)]
        public ResourceIdentity OfferedResource { get; set; }

        /// <summary>
        /// Whether this activity is in a Library
        /// </summary>
        [DataMember(Name = "IsLibrary", Order = 44, IsRequired = false)]
        public Boolean IsLibrary { get; set; }

        /// <summary>
        /// Gets/Sets the value (when known) of the id of the resource pool this activity is assigned to
        /// </summary>
        [DataMember(Name = "PoolId", Order = 45, IsRequired = false)]
        public short PoolId { get; set; }

        /// <summary>
        /// Activity Milestone Available
        /// </summary>
        [DataMember(Name = "MilestoneAvailable", Order = 46, IsRequired = false)]
        public JobMilestone MilestoneAvailable { get; set; }

        /// <summary>
        /// Activity Due Date Milestone
        /// </summary>
        [DataMember(Name = "DueDateMilestone", Order = 47, IsRequired = false)]
        public JobMilestone DueDateMilestone { get; set; }

        /// <summary>
        /// Use Same As Previous
        /// </summary>
        [DataMember(Name = "UseSameAsPrevious", Order = 48, IsRequired = false)]
        public bool UseSameAsPrevious { get; set; }

        /// <summary>
        /// Straight Through Node
        /// </summary>
        [DataMember(Name = "StraightThroughNode", Order = 49, IsRequired = false)]
        public bool StraightThroughNode { get; set; } = false;

        /// <summary>
        /// Pending Delay in Seconds
        /// </summary>
        [DataMember(Name = "PendingDelayDurationInSeconds", Order = 50, IsRequired = false)]
        public int PendingDelayDurationInSeconds { get; set; }

        /// <summary>
        /// Allows for additional serialization behavior control
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to DalsaTix.Core.Model.LiveActivity
        /// </summary>
        public DalsaTix.Core.Model.Activities.LiveActivity ConvertToCoreModel()
        {
            // Builds a new core object on every call. Anything this method does not assign keeps
            // the value the core constructor gives it.
            DalsaTix.Core.Model.Activities.LiveActivity coreLiveActivity = new DalsaTix.Core.Model.Activities.LiveActivity();

            // When Identity is null, the core object's Identity is left at its own default rather
            // than being set to null here.
            if (this.Identity != null)
            {
                coreLiveActivity.Identity = this.Identity.ConvertToCoreModel();
            }
            // Both casts are unchecked. Any short value is accepted, including one with no named
            // member in the core enumeration, and it carries through as that raw number. For
            // example, 99 becomes (LiveActivityStatus)99.
            coreLiveActivity.ActivityStatus = (DalsaTix.Core.Model.Enumerations.LiveActivityStatus)this.ActivityStatus;
            coreLiveActivity.ActivityType = (DalsaTix.Core.Model.Enumerations.LiveActivityType)this.ActivityType;
            coreLiveActivity.UniqueId = this.UniqueId;
            // A null collection adds nothing. Each element is converted and appended to the
            // collection the core constructor created. Duplicates are neither merged nor removed,
            // and the source order is kept.
            if (this.ActivityResources != null)
                foreach (Resources.ActivityResource ar in this.ActivityResources)
                    coreLiveActivity.ActivityResources.Add(ar.ConvertToCoreModel());
            // Excluded resources are converted the same way as ActivityResources but kept in their
            // own collection, so a resource can appear in both lists.
            if (this.ExcludedResources != null)
                foreach (Resources.ActivityResource ar in this.ExcludedResources)
                    coreLiveActivity.ExcludedResources.Add(ar.ConvertToCoreModel());
            // Triggers are converted one by one and appended. A null ActivityTriggers leaves the
            // core collection as the core constructor left it.
            if (this.ActivityTriggers != null)
                foreach (Triggers.Trigger t in this.ActivityTriggers)
                    coreLiveActivity.ActivityTriggers.Add(t.ConvertToCoreModel());
            coreLiveActivity.Automatic = this.Automatic;
            coreLiveActivity.Priority = this.Priority;
            // DateTime values are copied unchanged, including their Kind. A due date that was
            // never set arrives as DateTime.MinValue, not as null.
            coreLiveActivity.DueDate = this.DueDate;
            coreLiveActivity.ProcessId = this.ProcessId;
            coreLiveActivity.Version = this.Version;
            coreLiveActivity.NodeName = this.NodeName;
            coreLiveActivity.Description = this.Description;
            coreLiveActivity.HelpText = this.HelpText;
            coreLiveActivity.Skill = this.Skill;
            coreLiveActivity.Security = this.Security;
            // These duration fields are in seconds on both sides, and no unit conversion or range
            // check happens. For example, 3600 stays 3600.
            coreLiveActivity.ExpectedDurationInSeconds = this.ExpectedDurationInSeconds;
            coreLiveActivity.LagDurationInSeconds = this.LagDurationInSeconds;
            coreLiveActivity.PendingDelayDurationInSeconds = this.PendingDelayDurationInSeconds;
            coreLiveActivity.MonitoringDueDate = this.MonitoringDueDate;
            coreLiveActivity.Library = this.Library;
            coreLiveActivity.ProcessName = this.ProcessName;
            coreLiveActivity.MachineId = this.MachineId;
            coreLiveActivity.MachineName = this.MachineName;
            coreLiveActivity.AssociatedFile = this.AssociatedFile;
            coreLiveActivity.DataOwnerId = this.DataOwnerId;
            coreLiveActivity.UseAdvancedWorkflowRules = this.UseAdvancedWorkflowRules;
            // SavedVariables is passed on as an opaque string, with no parsing or validation.
            coreLiveActivity.SavedVariables = this.SavedVariables;
            coreLiveActivity.SubNodeId = this.SubNodeId;
            coreLiveActivity.PendingTime = this.PendingTime;
            coreLiveActivity.Delegated = this.Delegated;
            coreLiveActivity.TaldeRoId = this.TaldeRoId;
            coreLiveActivity.DataProcessId = this.DataProcessId;
            // Unset SLA dates arrive as DateTime.MinValue. Only TakenTime and OfferedTime can
            // carry a real null.
            coreLiveActivity.SlaStatus2Date = this.SlaStatus2Date;
            coreLiveActivity.SlaStatus3Date = this.SlaStatus3Date;
            coreLiveActivity.SlaStatus4Date = this.SlaStatus4Date;
            coreLiveActivity.SlaStatus5Date = this.SlaStatus5Date;
            coreLiveActivity.FixedCost = this.FixedCost;
            coreLiveActivity.ExpectedCost = this.ExpectedCost;
            // Nullable times are copied as they are, so a null here stays null in the core object.
            coreLiveActivity.TakenTime = this.TakenTime;
            coreLiveActivity.OfferedTime = this.OfferedTime;
            // Each optional reference is converted only when present. When it is absent, the core
            // property keeps its constructor default instead of being assigned null.
            if (this.PerformingResource != null)
            {
                coreLiveActivity.PerformingResource = this.PerformingResource.ConvertToCoreModel();
            }
            if (this.OfferedResource != null)
            {
                coreLiveActivity.OfferedResource = this.OfferedResource.ConvertToCoreModel();
            }
            // IsLibrary and Library are separate members and are copied independently. Neither one
            // is derived from the other.
            coreLiveActivity.IsLibrary = this.IsLibrary;
            coreLiveActivity.PoolId = this.PoolId;
            // Milestones follow the same rule as the resources: a null milestone leaves the core
            // default in place.
            if (this.MilestoneAvailable != null)
            {
                coreLiveActivity.MilestoneAvailable = this.MilestoneAvailable.ConvertToCoreModel();
            }
            if (this.DueDateMilestone != null)
            {
                coreLiveActivity.DueDateMilestone = this.DueDateMilestone.ConvertToCoreModel();
            }
            coreLiveActivity.UseSameAsPrevious = this.UseSameAsPrevious;
            coreLiveActivity.StraightThroughNode = this.StraightThroughNode;
            // The returned object has no link back to this instance. Later changes here do not
            // reach it.
            return coreLiveActivity;
        }

        /// <summary>
        /// Converts from DalsaTix.Core.Model.LiveActivity
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.LiveActivity coreModelObject)
        {
            // Throws for a null argument before any member of this instance is changed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The enumeration values are narrowed to Int16 with an unchecked cast, so the SDK side
            // carries the raw numeric value.
            this.ActivityStatus = (Int16)coreModelObject.ActivityStatus;
            this.ActivityType = (Int16)coreModelObject.ActivityType;
            // Identity is replaced only when the core object has one. When the core Identity is
            // null, the current Identity is kept, so a reused instance keeps its earlier identity.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Sdk.Model.Activities.JobActivityIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            // Scalar and string members are overwritten unconditionally, so a null string in the
            // core object clears the matching value here.
            this.UniqueId = coreModelObject.UniqueId;
            this.Skill = coreModelObject.Skill;
            this.Security = coreModelObject.Security;
            this.Priority = coreModelObject.Priority;
            this.Automatic = coreModelObject.Automatic;
            this.FixedCost = coreModelObject.FixedCost;
            this.ExpectedCost = coreModelObject.ExpectedCost;
            this.AssociatedFile = coreModelObject.AssociatedFile;
            this.Description = coreModelObject.Description;
            this.DueDate = coreModelObject.DueDate;
            this.ProcessId = coreModelObject.ProcessId;
            this.Version = coreModelObject.Version;
            this.NodeName = coreModelObject.NodeName;
            this.HelpText = coreModelObject.HelpText;
            this.ExpectedDurationInSeconds = coreModelObject.ExpectedDurationInSeconds;
            this.LagDurationInSeconds = coreModelObject.LagDurationInSeconds;
            this.PendingDelayDurationInSeconds = coreModelObject.PendingDelayDurationInSeconds;
            this.MonitoringDueDate = coreModelObject.MonitoringDueDate;
            this.Library = coreModelObject.Library;
            this.ProcessName = coreModelObject.ProcessName;
            this.MachineId = coreModelObject.MachineId;
            this.MachineName = coreModelObject.MachineName;
            this.DataOwnerId = coreModelObject.DataOwnerId;
            this.UseAdvancedWorkflowRules = coreModelObject.UseAdvancedWorkflowRules;
            this.SavedVariables = coreModelObject.SavedVariables;
            this.SubNodeId = coreModelObject.SubNodeId;
            this.PendingTime = coreModelObject.PendingTime;
            this.Delegated = coreModelObject.Delegated;
            this.TaldeRoId = coreModelObject.TaldeRoId;
            this.DataProcessId = coreModelObject.DataProcessId;
            this.SlaStatus2Date = coreModelObject.SlaStatus2Date;
            this.SlaStatus3Date = coreModelObject.SlaStatus3Date;
            this.SlaStatus4Date = coreModelObject.SlaStatus4Date;
            this.SlaStatus5Date = coreModelObject.SlaStatus5Date;
            // Nullable times are copied as they are, so a null in the core object clears any
            // earlier value here.
            this.TakenTime = coreModelObject.TakenTime;
            this.OfferedTime = coreModelObject.OfferedTime;
            if (coreModelObject.PerformingResource != null)
            {
                // The existing ResourceIdentity is reused when there is one, and the core values
                // are converted into it. When the core resource is null, the current value is left
                // unchanged rather than cleared.
                if (this.PerformingResource == null)
                    this.PerformingResource = new ResourceIdentity();
                this.PerformingResource.ConvertFromCoreModel(coreModelObject.PerformingResource);
            }
            if (coreModelObject.OfferedResource != null)
            {
                // Same reuse rule as PerformingResource. A stale OfferedResource survives when the
                // core object has none.
                if (this.OfferedResource == null)
                    this.OfferedResource = new ResourceIdentity();
                this.OfferedResource.ConvertFromCoreModel(coreModelObject.OfferedResource);
            }
            this.IsLibrary = coreModelObject.IsLibrary;
            this.PoolId = coreModelObject.PoolId;
            if (coreModelObject.MilestoneAvailable != null)
            {
                // The existing JobMilestone is reused when present. A null core milestone leaves
                // the current one untouched.
                if (this.MilestoneAvailable == null)
                    this.MilestoneAvailable = new JobMilestone();
                this.MilestoneAvailable.ConvertFromCoreModel(coreModelObject.MilestoneAvailable);
            }
            if (coreModelObject.DueDateMilestone != null)
            {
                // Same reuse rule as MilestoneAvailable, applied to the due-date milestone.
                if (this.DueDateMilestone == null)
                    this.DueDateMilestone = new JobMilestone();
                this.DueDateMilestone.ConvertFromCoreModel(coreModelObject.DueDateMilestone);
            }
            this.UseSameAsPrevious = coreModelObject.UseSameAsPrevious;
            // The boolean flags are always overwritten, so false in the core object resets a true
            // value here.
            this.StraightThroughNode = coreModelObject.StraightThroughNode;
        }
    }
}
