namespace Agility.Sdk.Model.Nodes
{
    using System;
    using System.ComponentModel;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Targets;
    using Agility.Sdk.Model.Triggers;
    using DalsaTix.Core.Model.Enumerations;
    using NodeEntity = DalsaTix.Core.Model.Nodes;
    using NodeFactory = DalsaTix.Core.Model.Factories;
    using NodeModel = Agility.Sdk.Model.Nodes;
    using System.Runtime.Serialization;
    using ModelCapture = Agility.Sdk.Model.Capture;

    /// <summary>
    /// A Skin Node.
    /// </summary>
    
    [DataContract(
     Name = "SkinNode",
     Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinNode : IExtensibleDataObject,  ICoreModelConvertible<NodeEntity.SkinNodeEntity>
    {
        /// <summary>
        /// These are plain backing fields, so unlike DecisionNode and NodeIdentity no setter here
        /// raises change notification. Each DataMember Name and Order is part of the service
        /// contract, and renaming or reordering one changes the serialized form clients see.
        /// Because IsRequired is false on every member, any of them may be absent on the wire and
        /// then keeps its default. Through IExtensibleDataObject, members this contract does not
        /// know are held in ExtensionData so they survive a round trip.
        /// </summary>
        private string name;

        private string description;

        private string associatedFile;

        private bool? allocate;

        private bool? mobileFriendly;

        private double? expectedCost;

        private double? fixedCost;

        private short? priority;

        private short? skillLevel;

        private short? securityLevel;

        private RagStatus rag;

        private Duration targetDueDate;

        private Duration targetDuration;

        private TriggerCollection activityTriggers;

        private ActivityResources resources;

        private ProcessIdentity process;

        /// <summary>
        /// Initializes a new instance of the <see cref="SkinNode" /> class.
        /// </summary>
        public SkinNode()
        {
            // Every member starts as null, meaning not set, except ActivityTriggers, which starts
            // empty so callers can add triggers at once. DataContractSerializer does not run this
            // constructor when deserializing, so a received instance has null triggers when that
            // member is absent. The conversions below check for that.
            this.Name = null;
            this.Description = null;
            this.AssociatedFile = null;
            this.Allocate = null;
            this.MobileFriendly = null;
            this.ExpectedCost = null;
            this.FixedCost = null;
            this.Priority = null;
            this.SkillLevel = null;
            this.SecurityLevel = null;
            this.Rag = null;
            this.TargetDueDate = null;
            this.TargetDuration = null;
            this.ActivityTriggers = new TriggerCollection();
            this.Resources = null;
            this.Process = null;
            this.ThreadPool = null;
            this.PendingDelayDuration = null;
        }

        /// <summary>
        /// Gets or sets Node Id for Skin Node.
        /// </summary>
        [DataMember(
        Name = "NodeId",
        Order = 1,
        IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets Name for Skin Node.
        /// </summary>
        [DataMember(
        Name = "Name",
        Order = 2,
        IsRequired = false)]
        public string Name 
        { 
            get
            {
                return this.name; 
            }

            set
            {
                this.name = value;
            } 
        }

        /// <summary>
        /// Gets or sets Node Type for the Skin Node.
        /// </summary>
        [DataMember(
        Name = "NodeType",
        Order = 3,
        IsRequired = false)]
        public string NodeType { get; set; }

        /// <summary>
        /// Gets or sets the description for an activity node.
        /// </summary>
        [DataMember(
        Name = "Description",
        Order = 4,
        IsRequired = false)]
        public string Description 
        { 
            get
            {
                return this.description; 
            }

            set
            {
                this.description = value;
            } 
        }

        /// <summary>
        /// Gets or sets the associated file for an activity node.
        /// </summary>
        [DataMember(
        Name = "AssociatedFile",
        Order = 5,
        IsRequired = false)]
        public string AssociatedFile 
        {
            get
            {
                return this.associatedFile; 
            } 

            set
            {
                this.associatedFile = value;
            }
        }

        /// <summary>
        /// Gets or sets if the process node allocation is turned on.
        /// </summary>
        [DataMember(
        Name = "Allocate",
        Order = 6,
        IsRequired = false)]
        public bool? Allocate 
        { 
            get
            {
                return this.allocate;
            }

            set
            {
                this.allocate = value;
            }
        }

        /// <summary>
        /// Gets or sets if the task can be performed off-line.
        /// </summary>
        [DataMember(
        Name = "MobileFriendly",
        Order = 7,
        IsRequired = false)]
        public bool? MobileFriendly 
        { 
            get
            {
                return this.mobileFriendly;
            }

            set
            {
               this.mobileFriendly = value;
            }
        }

        /// <summary>
        /// Gets or sets the expected cost of the task.
        /// </summary>
        [DataMember(
        Name = "ExpectedCost",
        Order = 8,
        IsRequired = false)]
        public double? ExpectedCost 
        { 
            get
            {
                return this.expectedCost;
            }

            set
            {
                this.expectedCost = value;
            }
        }

        /// <summary>
        /// Gets or sets the fixed cost of the task.
        /// </summary>
        [DataMember(
        Name = "FixedCost",
        Order = 9,
        IsRequired = false)]
        public double? FixedCost 
        { 
            get
            {
                return this.fixedCost;
            }

            set
            {
                this.fixedCost = value;
            }
        }

        /// <summary>
        ///  Gets or sets the priority of the task.
        /// </summary>
        [DataMember(
        Name = "Priority",
        Order = 10,
        IsRequired = false)]
        public short? Priority 
        { 
            get
            {
                return this.priority;
            }

            set
            {
                this.priority = value;
            }
        }

        /// <summary>
        /// Gets or sets the skill level needed to perform the task.
        /// </summary>
        [DataMember(
        Name = "SkillLevel",
        Order = 11,
        IsRequired = false)]
        public short? SkillLevel 
        { 
            get
            {
                return this.skillLevel;
            }

            set
            {
                this.skillLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the security level needed to perform the task.
        /// </summary>
        [DataMember(
        Name = "SecurityLevel",
        Order = 12,
        IsRequired = false)]
        public short? SecurityLevel
        {
            get
            {
                return this.securityLevel;
            }

            set
            {
                this.securityLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the Red Amber Green value <see cref="RagStatus" />
        /// </summary>
        [DataMember(
        Name = "Rag",
        Order = 13,
        IsRequired = false)]
        public RagStatus Rag 
        { 
            get
            {
                return this.rag;
            }

            set
            {
                this.rag = value;
            }
        }

        /// <summary>
        /// Gets or sets the target due date information for a process node.
        /// </summary>
        [DataMember(
        Name = "TargetDueDate",
        Order = 14,
        IsRequired = false)]
        public Duration TargetDueDate 
        {
            get
            {
                return this.targetDueDate;
            } 

            set
            {
                this.targetDueDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the target duration information for a process node.
        /// </summary>
        /// <seealso cref="Duration" />
        [DataMember(
        Name = "TargetDuration",
        Order = 15,
        IsRequired = false)]
        public Duration TargetDuration 
        { 
            get
            {
                return this.targetDuration;
            }

            set
            {
                this.targetDuration = value;
            }
        }

        /// <summary>
        /// Gets or sets a list of triggers that represent the node's triggers.
        /// </summary>
        [DataMember(
        Name = "ActivityTriggers",
        Order = 16,
        IsRequired = false)]
        public TriggerCollection ActivityTriggers 
        {
            get
            {
                return this.activityTriggers;
            }

            set
            {
                this.activityTriggers = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of resources that can perform the activity.
        /// </summary>
        [DataMember(
        Name = "Resources",
        Order = 17,
        IsRequired = false)]
        public ActivityResources Resources 
        {
            get
            {
                return this.resources;
            }

            set
            {
                this.resources = value;
            } 
        }

        /// <summary>
        /// Gets or sets a <see cref="ProcessIdentity" /> for a sub process node.
        /// </summary>
        [DataMember(
        Name = "Process",
        Order = 18,
        IsRequired = false)]
        public ProcessIdentity Process 
        { 
            get
            {
                return this.process;
            }

            set
            {
                this.process = value;
            }
        }

        /// <summary>
        /// Gets or sets a ProcessModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "ProcessModified",
        Order = 19,
        IsRequired = false)]
        public string ProcessModified { get; set; }

        /// <summary>
        /// Gets or sets a AssociatedFileModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "AssociatedFileModified",
        Order = 20,
        IsRequired = false)]
        public string AssociatedFileModified { get; set; }

        /// <summary>
        /// Gets or sets a AllocateModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "AllocateModified",
        Order = 21,
        IsRequired = false)]
        public string AllocateModified { get; set; }

        /// <summary>
        /// Gets or sets a MobileFriendlyModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "MobileFriendlyModified",
        Order = 22,
        IsRequired = false)]
        public string MobileFriendlyModified { get; set; }

        /// <summary>
        /// Gets or sets a ExpectedCostModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "ExpectedCostModified",
        Order = 23,
        IsRequired = false)]
        public string ExpectedCostModified { get; set; }

        /// <summary>
        /// Gets or sets a FixedCostModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "FixedCostModified",
        Order = 24,
        IsRequired = false)]
        public string FixedCostModified { get; set; }

        /// <summary>
        /// Gets or sets a PriorityModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "PriorityModified",
        Order = 25,
        IsRequired = false)]
        public string PriorityModified { get; set; }

        /// <summary>
        /// Gets or sets a TargetDueDateModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "TargetDueDateModified",
        Order = 26,
        IsRequired = false)]
        public string TargetDueDateModified { get; set; }

        /// <summary>
        /// Gets or sets a TargetDurationModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "TargetDurationModified",
        Order = 27,
        IsRequired = false)]
        public string TargetDurationModified { get; set; }

        /// <summary>
        /// Gets or sets a RagSettingModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "RagSettingModified",
        Order = 28,
        IsRequired = false)]
        public string RagSettingModified { get; set; }

        /// <summary>
        /// Gets or sets a SecurityLevelModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "SecurityLevelModified",
        Order = 29,
        IsRequired = false)]
        public string SecurityLevelModified { get; set; }

        /// <summary>
        /// Gets or sets a SkillLevelModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "SkillLevelModified",
        Order = 30,
        IsRequired = false)]
        public string SkillLevelModified { get; set; }

        /// <summary>
        /// Gets or sets a ResourcingModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "ResourcingModified",
        Order = 31,
        IsRequired = false)]
        public string ResourcingModified { get; set; }

        /// <summary>
        /// Gets or sets a TriggersModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "TriggersModified",
        Order = 32,
        IsRequired = false)]
        public string TriggersModified { get; set; }

        /// <summary>
        /// Gets or sets a DescriptionModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "DescriptionModified",
        Order = 33,
        IsRequired = false)]
        public string DescriptionModified { get; set; }

        /// <summary>
        /// Gets or sets a NameModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "NameModified",
        Order = 34,
        IsRequired = false)]
        public string NameModified { get; set; }

        /// <summary>
        /// Gets or sets a ThreadPoolModified value for skin node.
        /// </summary>
        [DataMember(
        Name = "ThreadPoolModified",
        Order = 35,
        IsRequired = false)]
        public string ThreadPoolModified { get; set; }

        /// <summary>
        /// Gets or sets ThreadPool for the skin node.
        /// </summary>
        [DataMember(
        Name = "ThreadPool",
        Order = 36,
        IsRequired = false)]
        public short? ThreadPool { get; set; }

        /// <summary>
        /// Gets or sets value that indicates if to inherit classification group from parent process.
        /// </summary>
        [DataMember(
        Name = "InheritClassificationGroupFromProcessModified",
        Order = 37,
        IsRequired = false)]
        public bool InheritClassificationGroupFromProcessModified { get; set; }

        /// <summary>
        /// Gets or sets the level for classification group setting on the skin node.
        /// </summary>
        [DataMember(
        Name = "ClassificationGroupLevel",
        Order = 38,
        IsRequired = false)]
        public short ClassificationGroupLevel { get; set; }

        /// <summary>
        /// Gets or sets the classification group identity.
        /// </summary>
        [DataMember(
        Name = "ClassificationGroup",
        Order = 39,
        IsRequired = false)]
        public Sdk.Model.Capture.ClassificationGroupIdentity ClassificationGroup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if target pending delay duration is modified.
        /// </summary>
        [DataMember(
        Name = "PendingDelayDurationModified",
        Order = 40,
        IsRequired = false)]
        public bool PendingDelayDurationModified { get; set; }

        /// <summary>
        /// Gets or sets the duration after which Pending status is delayed.
        /// </summary>
        [DataMember(
        Name = "PendingDelayDuration",
        Order = 41,
        IsRequired = false)]
        public Duration PendingDelayDuration { get; set; }

        /// <summary>
        /// Gets or sets the variable Id of the Var String that is configured on classification group setting on skin/process node at variable level.
        /// </summary>
        [DataMember(
        Name = "ClassificationGroupVarId",
        Order = 42,
        IsRequired = false)]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>returns <see cref="NodeEntity.SkinNodeEntity" /></returns>
        public NodeEntity.SkinNodeEntity ConvertToCoreModel()
        {
            // This builds a fresh entity on every call. Scalars and nullable values are copied
            // directly, so null means not set on both sides.
            var skinNode = new NodeEntity.SkinNodeEntity();

            skinNode.Description = this.Description;
            // NodeId is a non-nullable short, so an instance received without it sends 0.
            skinNode.NodeID = this.NodeId;
            skinNode.Name = this.Name;
            skinNode.AssociatedFile = this.AssociatedFile;
            skinNode.Allocate = this.Allocate;
            skinNode.MobileFriendly = this.MobileFriendly;
            skinNode.ExpectedCost = this.ExpectedCost;
            skinNode.FixedCost = this.FixedCost;
            skinNode.Priority = this.Priority;
            skinNode.SkillLevel = this.SkillLevel;
            skinNode.SecurityLevel = this.SecurityLevel;
            skinNode.ThreadPool = this.ThreadPool;

            // Nested objects are converted only when present. A null member leaves whatever the
            // entity's constructor set for it rather than assigning null.
            if (this.Rag != null)
            {
                skinNode.Rag = this.Rag.ConvertToCoreModel();
            }

            if (this.TargetDueDate != null)
            {
                skinNode.TargetDueDate = this.TargetDueDate.ConvertToCoreModel();
            }

            if (this.TargetDuration != null)
            {
                skinNode.TargetDuration = this.TargetDuration.ConvertToCoreModel();
            }

            // Triggers are appended to the collection the new entity already holds. This method
            // never creates that collection, so the entity must supply one. An empty or null SDK
            // collection adds nothing.
            if (this.ActivityTriggers != null && this.ActivityTriggers.Count > 0)
            {
                foreach (var trigger in this.ActivityTriggers.ConvertToCoreModel())
                {
                    skinNode.ActivityTriggers.Add(trigger);
                }
            }

            if (this.Resources != null)
            {
                skinNode.Resources = this.Resources.ConvertToCoreModel();
            }
            
            if (this.Process != null)
            {
                skinNode.Process = this.Process.ConvertToCoreModel();
            }

            // The Modified strings are passed through unchanged in both directions, and nothing in
            // this class reads or sets them otherwise.
            skinNode.ProcessModified = this.ProcessModified;
            skinNode.AssociatedFileModified = this.AssociatedFileModified;
            skinNode.AllocateModified = this.AllocateModified;
            skinNode.MobileFriendlyModified = this.MobileFriendlyModified;
            skinNode.ExpectedCostModified = this.ExpectedCostModified;
            skinNode.FixedCostModified = this.FixedCostModified;
            skinNode.PriorityModified = this.PriorityModified;
            skinNode.TargetDurationModified = this.TargetDurationModified;
            skinNode.TargetDueDateModified = this.TargetDueDateModified;
            skinNode.RagSettingModified = this.RagSettingModified;
            skinNode.SecurityLevelModified = this.SecurityLevelModified;
            skinNode.SkillLevelModified = this.SkillLevelModified;
            skinNode.ResourcingModified = this.ResourcingModified;
            skinNode.TriggersModified = this.TriggersModified;
            skinNode.DescriptionModified = this.DescriptionModified;
            skinNode.NameModified = this.NameModified;
            skinNode.ThreadPoolModified = this.ThreadPoolModified;
            skinNode.InheritClassificationGroupFromProcessModified = this.InheritClassificationGroupFromProcessModified;
            // This is a plain cast from short to the core enum with no range check. Any short,
            // whether defined in the enum or not, passes through, and ConvertFromCoreModel casts
            // it back the same way.
            skinNode.ClassificationGroupLevel = (DalsaTix.Core.Model.Enumerations.ClassificationGroupLevel)this.ClassificationGroupLevel;

            // ClassificationGroup is converted only when present, but ClassificationGroupLevel and
            // ClassificationGroupVarId are copied regardless. A level can therefore arrive without
            // a group.
            if (this.ClassificationGroup != null)
            {
                skinNode.ClassificationGroup = this.ClassificationGroup.ConvertToCoreModel();
            }

            // The flag is copied whether or not a duration is present, so a set flag with a null
            // PendingDelayDuration reaches the entity as is.
            skinNode.PendingDelayDurationModified = this.PendingDelayDurationModified;
            if (this.PendingDelayDuration != null)
            {
                skinNode.PendingDelayDuration = this.PendingDelayDuration.ConvertToCoreModel();
            }

            skinNode.ClassificationGroupVarId = this.ClassificationGroupVarId;

            return skinNode;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="System.ArgumentNullException">if parameter coreModelObject is null.</exception>
        public void ConvertFromCoreModel(NodeEntity.SkinNodeEntity coreModelObject)
        {
            // A null entity is rejected before any member of this instance is touched, so a failed
            // call leaves the instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Scalars and flags are overwritten unconditionally, including with null, so after
            // this call they always mirror the entity.
            this.Description = coreModelObject.Description;
            this.NodeId = coreModelObject.NodeID;
            this.Name = coreModelObject.Name;
            this.AssociatedFile = coreModelObject.AssociatedFile;
            this.Allocate = coreModelObject.Allocate;
            this.MobileFriendly = coreModelObject.MobileFriendly;
            this.ExpectedCost = coreModelObject.ExpectedCost;
            this.FixedCost = coreModelObject.FixedCost;
            this.Priority = coreModelObject.Priority;
            this.SkillLevel = coreModelObject.SkillLevel;
            this.SecurityLevel = coreModelObject.SecurityLevel;
            this.ProcessModified = coreModelObject.ProcessModified;
            this.AssociatedFileModified = coreModelObject.AssociatedFileModified;
            this.AllocateModified = coreModelObject.AllocateModified;
            this.MobileFriendlyModified = coreModelObject.MobileFriendlyModified;
            this.ExpectedCostModified = coreModelObject.ExpectedCostModified;
            this.FixedCostModified = coreModelObject.FixedCostModified;
            this.PriorityModified = coreModelObject.PriorityModified;
            this.TargetDurationModified = coreModelObject.TargetDurationModified;
            this.TargetDueDateModified = coreModelObject.TargetDueDateModified;
            this.RagSettingModified = coreModelObject.RagSettingModified;
            this.SecurityLevelModified = coreModelObject.SecurityLevelModified;
            this.SkillLevelModified = coreModelObject.SkillLevelModified;
            this.ResourcingModified = coreModelObject.ResourcingModified;
            this.TriggersModified = coreModelObject.TriggersModified;
            this.DescriptionModified = coreModelObject.DescriptionModified;
            this.NameModified = coreModelObject.NameModified;
            this.ThreadPoolModified = coreModelObject.ThreadPoolModified;
            this.ThreadPool = coreModelObject.ThreadPool;

            // Each nested member is converted into the existing object when there is one and
            // created only when missing. When the entity's member is null the SDK member is not
            // cleared, so converting onto a reused instance can keep a value from an earlier call.
            if (coreModelObject.Rag != null)
            {
                if (this.Rag == null)
                {
                    this.Rag = new RagStatus();
                }

                this.Rag.ConvertFromCoreModel(coreModelObject.Rag);
            }

            if (coreModelObject.TargetDueDate != null)
            {
                if (this.TargetDueDate == null)
                {
                    this.TargetDueDate = new Duration();
                }

                this.TargetDueDate.ConvertFromCoreModel(coreModelObject.TargetDueDate);
            }

            if (coreModelObject.TargetDuration != null)
            {
                if (this.TargetDuration == null)
                {
                    this.TargetDuration = new Duration();
                }

                this.TargetDuration.ConvertFromCoreModel(coreModelObject.TargetDuration);
            }

            // Count is read without a null check, so the entity must always carry a trigger
            // collection. An empty entity collection leaves this instance's triggers untouched,
            // which for a new instance is the empty collection from the constructor.
            if (coreModelObject.ActivityTriggers.Count > 0)
            {
                if (this.ActivityTriggers == null)
                {
                    this.ActivityTriggers = new TriggerCollection();
                }

                this.ActivityTriggers.ConvertFromCoreModel(coreModelObject.ActivityTriggers);
            }

            if (coreModelObject.Resources != null)
            {
                if (this.Resources == null)
                {
                    this.Resources = new ActivityResources();
                }

                this.Resources.ConvertFromCoreModel(coreModelObject.Resources);
            }

            if (coreModelObject.Process != null)
            {
                if (this.Process == null)
                {
                    this.Process = new ProcessIdentity();
                }

                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }

            this.InheritClassificationGroupFromProcessModified = coreModelObject.InheritClassificationGroupFromProcessModified;
            // Casting the enum to short is unchecked by default, so only values within short range
            // round-trip intact.
            this.ClassificationGroupLevel = (short)coreModelObject.ClassificationGroupLevel;

            if (coreModelObject.ClassificationGroup != null)
            {
                if (this.ClassificationGroup == null)
                {
                    this.ClassificationGroup = new ModelCapture.ClassificationGroupIdentity();
                }

                this.ClassificationGroup.ConvertFromCoreModel(coreModelObject.ClassificationGroup);
            }

            // As in ConvertToCoreModel, the flag is copied independently of the duration itself.
            this.PendingDelayDurationModified = coreModelObject.PendingDelayDurationModified;
            if (coreModelObject.PendingDelayDuration != null)
            {
                if (this.PendingDelayDuration == null)
                {
                    this.PendingDelayDuration = new Duration();
                }

                this.PendingDelayDuration.ConvertFromCoreModel(coreModelObject.PendingDelayDuration);
            }

            this.ClassificationGroupVarId = coreModelObject.ClassificationGroupVarId;
        }
    }
}
