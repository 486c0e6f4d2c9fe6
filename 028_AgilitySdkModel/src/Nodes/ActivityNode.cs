/*
 * Describes one activity step of a process model as a serializable data contract and converts it
 * to and from the core-model ActivityNode. Both constructors call Initialize, which builds the
 * nested objects (durations, resources, thread pool, variable and trigger collections,
 * notification). ConvertToCoreModel and ConvertFromCoreModel call into those objects without
 * checking them for null, so Initialize must have run first. MapProperties copies another
 * ActivityNode's values onto this one after the base Node properties. The two ConvertToCoreModel
 * overloads differ in where the core node comes from, and ConvertFromCoreModel fills this node
 * back in. Precondition text is held here as JSON, but the core model holds it as a rule script or
 * as XML.
 */
#define CODE_ANALYSIS

using System;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Targets;
using Agility.Sdk.Model.Triggers;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.BusinessEvents;
using Agility.Sdk.Model.Rules;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Nodes;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Activities;
using Newtonsoft.Json;

namespace Agility.Sdk.Model.Nodes
{
    // Each listed activity type is registered with both the data contract serializer (KnownType)
    // and XmlSerializer (XmlInclude). This lets instances of those types appear in a serialized
    // node graph where only a base type is declared. A new activity type that must travel inside a
    // node needs both attributes added here.
    [DataContract(Name = "ActivityNode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [XmlInclude(typeof(Activities.DotNetActivity)),
    KnownType(typeof(Activities.DotNetActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.DocumentReviewCaptureActivity)),
    KnownType(typeof(Activities.CaptureActivities.DocumentReviewCaptureActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.ExtractionCaptureActivity)),
    KnownType(typeof(Activities.CaptureActivities.ExtractionCaptureActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.PDFGenerationCaptureActivity)),
    KnownType(typeof(Activities.CaptureActivities.PDFGenerationCaptureActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.ScanCaptureActivity)),
    KnownType(typeof(Activities.CaptureActivities.ScanCaptureActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.SeparationClassificationCaptureActivity)),
    KnownType(typeof(Activities.CaptureActivities.SeparationClassificationCaptureActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.ValidationCaptureActivity)),
    KnownType(typeof(Activities.CaptureActivities.ValidationCaptureActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.VerificationCaptureActivity)),
    KnownType(typeof(Activities.CaptureActivities.VerificationCaptureActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.CompositeActivity)),
    KnownType(typeof(Activities.CaptureActivities.CompositeActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.ImageProcessingActivity)),
    KnownType(typeof(Activities.CaptureActivities.ImageProcessingActivity))]
    [XmlInclude(typeof(Agility.Sdk.Model.Integration.Garrotix.SignDocumentsActivity)),
    KnownType(typeof(Agility.Sdk.Model.Integration.Garrotix.SignDocumentsActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.DocumentConversionActivity)),
    KnownType(typeof(Activities.CaptureActivities.DocumentConversionActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.BarcodePatchcodeDetectionActivity)),
    KnownType(typeof(Activities.CaptureActivities.BarcodePatchcodeDetectionActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.OCRActivity)),
    KnownType(typeof(Activities.CaptureActivities.OCRActivity))]
    [XmlInclude(typeof(Activities.CaptureActivities.ImageQualityAnalysisActivity)),
    KnownType(typeof(Activities.CaptureActivities.ImageQualityAnalysisActivity))]
    public class ActivityNode : Node, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        // Backing field for Priority; the setter keeps it between 1 and 10.
        private short priority;
        private bool usePreviousUser;
        private short skillLevel;
        private short securityLevel;
        private Activities.ActivitySettings activitySettings;
        private Duration targetDuration;
        private Duration lagDuration;
        private double fixedCost;
        private double expectedCost;
        private string associatedFile;
        private ActivityResources resources;
        private bool negativeDuration;
        private string targetTimeVaried;
        private bool useSameAsPrevious;
        private Processes.RagStatus rag;
        private bool appendAssociatedFile;
        private VariableCollection inputVariables;
        private VariableCollection outputVariables;
        private System.DateTime creationDate;
        private string purpose;
        private short taskId;
        private bool useSameAsPreviousType;
        private ThreadPoolIdentity threadPool;
        private bool hasDueDateTriggers;
        private bool useDueDateVaried;
        private string preconditionText;
        private string description;
        private short runtimeSetting;
        private string form;
        private short mfpReady;
        // Backing field for ResetLimit; Initialize sets it to -1, and no range is enforced.
        private short resetLimit;
        private short activityTimedOutAction;
        private string suspendReasonText;
        private string suspendReasonVarId;
        private Activities.ActivityNotification notification;
        private DigitalAssistantRuleData digitalAssistantRuleData;
        // Raw settings text, carried alongside the typed activitySettings; the conversions copy
        // the two separately and never derive one from the other.
        private string settingsXml;

        // Parameterless constructor for serializers and callers that set the process later;
        // Initialize still builds every nested object.
        public ActivityNode()
        {
            Initialize();
        }

        // Binds the node to its process through the base constructor, then runs the same
        // Initialize defaults.
        public ActivityNode(ProcessSummary process)
            : base(process)
        {
            Initialize();
        }

        // Order values fix the element sequence in the data contract. Because IsRequired is false,
        // a payload that leaves a member out leaves that property unchanged rather than failing.
        [DataMember(Name = "UsePreviousUser", Order = 1, IsRequired = false)]
        public bool UsePreviousUser
        {
            get
            {
                return usePreviousUser;
            }
            set
            {
                usePreviousUser = value;
            }
        }

        [DataMember(Name = "SkillLevel", Order = 2, IsRequired = false)]
        public short SkillLevel
        {
            get
            {
                return skillLevel;
            }
            set
            {
                skillLevel = value;
            }
        }

        [DataMember(Name = "SecurityLevel", Order = 3, IsRequired = false)]
        public short SecurityLevel
        {
            get
            {
                return securityLevel;
            }
            set
            {
                securityLevel = value;
            }
        }


        [DataMember(Name = "TargetDuration", Order = 4, IsRequired = false)]
        public Duration TargetDuration
        {
            get
            {
                return targetDuration;
            }
            set
            {
                targetDuration = value;
            }
        }

        // Incoming values are forced into the range 1 to 10 rather than rejected, so
        // deserialization, MapProperties and ConvertFromCoreModel all pass through the same clamp.
        [DataMember(Name = "Priority", Order = 5, IsRequired = false)]
        public short Priority
        {
            get
            {
                return priority;
            }
            set
            {
                // Any value outside 1..10 becomes 1, not the nearest bound: 0 becomes 1, 11
                // becomes 1, and 5 stays 5.
                if ((value < 1) || (value > 10))
                {
                    value = 1;
                }
                priority = value;
            }
        }

        // Auto-property with no backing field; false unless set, since Initialize leaves it alone.
        [DataMember(Name = "Automatic", Order = 6, IsRequired=false)]
        public bool Automatic
        {
            get;
            set;
        }

        [DataMember(Name = "LagDuration", Order = 7, IsRequired = false)]
        public Duration LagDuration
        {
            get
            {
                return lagDuration;
            }
            set
            {
                lagDuration = value;
            }
        }

        [DataMember(Name = "FixedCost", Order = 8, IsRequired = false)]
        public double FixedCost
        {
            get
            {
                return fixedCost;
            }
            set
            {
                fixedCost = value;
            }
        }

        [DataMember(Name = "ExpectedCost", Order = 9, IsRequired = false)]
        public double ExpectedCost
        {
            get
            {
                return expectedCost;
            }
            set
            {
                expectedCost = value;
            }
        }

        [DataMember(Name = "AssociatedFile", Order = 10, IsRequired = false)]
        public string AssociatedFile
        {
            get
            {
                return associatedFile;
            }
            set
            {
                associatedFile = value;
            }
        }


        [DataMember(Name = "Description", Order = 11, IsRequired = false)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        // Stored as a short here and cast through int to the core ActivityRuntimeSetting enum in
        // both directions, so the numbers must match the enum's values.
        [DataMember(Name = "RuntimeSetting", Order = 12, IsRequired = false)]
        public short RuntimeSetting
        {
            get
            {
                return runtimeSetting;
            }
            set
            {
                runtimeSetting = value;
            }
        }

        [DataMember(Name = "NegativeDuration", Order = 13, IsRequired = false)]
        public bool NegativeDuration
        {
            get
            {
                return negativeDuration;
            }
            set
            {
                negativeDuration = value;
            }
        }

        [DataMember(Name = "TargetTimeVaried", Order = 14, IsRequired = false)]
        public string TargetTimeVaried
        {
            get
            {
                return targetTimeVaried;
            }
            set
            {
                targetTimeVaried = value;
            }
        }

        [DataMember(Name = "Rag", Order = 15, IsRequired = false)]
        public RagStatus Rag
        {
            get
            {
                return rag;
            }
            set
            {
                rag = value;
            }
        }

        [DataMember(Name = "HasDueDateTriggers", Order = 16, IsRequired = false)]
        public bool HasDueDateTriggers
        {
            get
            {
                return hasDueDateTriggers;
            }
            set
            {
                hasDueDateTriggers = value;
            }
        }

        [DataMember(Name = "UseDueDateVaried", Order = 17, IsRequired = false)]
        public bool UseDueDateVaried
        {
            get
            {
                return useDueDateVaried;
            }
            set
            {
                useDueDateVaried = value;
            }
        }

        // Holds the precondition as text. After ConvertFromCoreModel it is a JSON-serialized Rule,
        // and ConvertToCoreModel parses it back with Rule.TryParseRuleText.
        [DataMember(Name = "PreconditionText", Order = 18, IsRequired = false)]
        public string PreconditionText
        {
            get
            {
                return preconditionText;
            }
            set
            { 
                preconditionText = value;
            }
        }

        [DataMember(Name = "Form", Order = 19, IsRequired = false)]
        public string Form
        {
            get
            {
                return form;
            }
            set
            {
                form = value;
            }
        }

        // Initialize creates this together with its UsablResources-style collection
        // (UsableResources), and the conversions call into it without a null check.
        [DataMember(Name = "Resources", Order = 20, IsRequired = false)]
        public ActivityResources Resources
        {
            get
            {
                return resources;
            }
            set
            {
                resources = value;
            }
        }

        [DataMember(Name = "ThreadPool", Order = 21, IsRequired = false)]
        public ThreadPoolIdentity ThreadPool
        {
            get
            {
                return threadPool;
            }
            set
            {
                threadPool = value;
            }
        }


        [DataMember(Name = "Notification", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.Activities.ActivityNotification Notification
        {
            get
            {
                return notification;
            }
            set
            {
                notification = value;
            }
        }

        // Auto-property set by Initialize; both ConvertToCoreModel overloads skip it when null,
        // and ConvertFromCoreModel fills it in place.
        [DataMember(Name = "PreconditionInputs", Order = 23, IsRequired = false)]
        public ActivityPreconditionCollection PreconditionInputs
        {
            get;
            set;
        }

        [DataMember(Name = "DueDateTriggers", Order = 24, IsRequired = false)]
        public TriggerCollection DueDateTriggers
        {
            get;
            set;
        }

        [DataMember(Name = "BusinessEvents", Order = 25, IsRequired = false)]
        public BusinessEventCollection BusinessEvents
        {
            get;
            set;
        }

        // The conversions use this without a null check, so a null value makes ConvertToCoreModel
        // and ConvertFromCoreModel fail; Initialize gives it an empty collection.
        [DataMember(Name = "InputVariables", Order = 26, IsRequired = false)]
        public VariableCollection InputVariables
        {
            get
            {
                return inputVariables;
            }
            set
            {
                inputVariables = value;
            }
        }

        [DataMember(Name = "OutputVariables", Order = 27, IsRequired = false)]
        public VariableCollection OutputVariables
        {
            get
            {
                return outputVariables;
            }
            set
            {
                outputVariables = value;
            }
        }

        // Initialize stamps the local time; ConvertFromCoreModel does the same when the core value
        // is DateTime.MinValue.
        [DataMember(Name = "CreationDate", Order = 28, IsRequired = false)]
        public System.DateTime CreationDate
        {
            get
            {
                return creationDate;
            }
            set
            {
                creationDate = value;
            }
        }
         
        [DataMember(Name = "UseSameAsPrevious", Order = 29, IsRequired = false)]
        public bool UseSameAsPrevious
        {
            get
            {
                return useSameAsPrevious;
            }
            set
            {
                useSameAsPrevious = value;
            }
        }

        [DataMember(Name = "AppendAssociatedFile", Order = 30, IsRequired = false)]
        public bool AppendAssociatedFile
        {
            get
            {
                return appendAssociatedFile;
            }
            set
            {
                appendAssociatedFile = value;
            }
        }

        [DataMember(Name = "UseSameAsPreviousType", Order = 31, IsRequired = false)]
        public bool UseSameAsPreviousType
        {
            get
            {
                return useSameAsPreviousType;
            }
            set
            {
                useSameAsPreviousType = value;
            }
        }

        [DataMember(Name = "Purpose", Order = 32, IsRequired = false)]
        public string Purpose
        {
            get
            {
                return purpose;
            }
            set
            {
                purpose = value;
            }
        }     
        
        [DataMember(Name = "TaskId", Order = 33, IsRequired = false)]
        public short TaskId
        {
            get
            {
                return taskId;
            }
            set
            {
                taskId = value;
            }
        }


        // Plain string with no parsing here; it is passed through unchanged to and from the core
        // model.
        [DataMember(Name = "SettingsXml", Order = 34, IsRequired = false)]
        public string SettingsXml
        {
            get
            {
                return settingsXml;
            }
            set
            {
                settingsXml = value;
            }
        }

        // Initialize does not create this, so it may be null. The conversions check it, and
        // ConvertFromCoreModel creates it only when the core node carries settings.
        [DataMember(Name = "ActivitySettings", Order = 35, IsRequired = false)]
        public ActivitySettings ActivitySettings
        {
            get
            {
                return activitySettings;
            }
            set
            {
                activitySettings = value;
            }
        }
        // The SuppressMessage attribute stays in the compiled metadata only because CODE_ANALYSIS
        // is defined at the top of the file. The value is cast through int to the core MFPReady
        // enum.
        [DataMember(Name = "MFPReady", Order = 36, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        public short MFPReady
        {
            get
            {
                return mfpReady;
            }
            set
            {
                mfpReady = value;
            }
        }

        // Copied as a raw short with no range check; defaults to -1 from Initialize.
        [DataMember(Name = "ResetLimit", Order = 37, IsRequired = false)]
        public short ResetLimit
        {
            get
            {
                return resetLimit;
            }
            set
            {
                resetLimit = value;
            }
        }

        // Stored as a short and cast through int to the core ActivityTimedOutAction enum in both
        // directions; defaults to 0.
        [DataMember(Name = "ActivityTimedOutAction", Order = 38, IsRequired = false)]
        public short ActivityTimedOutAction
        {
            get
            {
                return activityTimedOutAction;
            }
            set
            {
                activityTimedOutAction = value;
            }
        }

        [DataMember(Name = "SuspendReasonText", Order = 39, IsRequired = false)]
        public string SuspendReasonText
        {
            get
            {
                return suspendReasonText;
            }
            set
            {
                suspendReasonText = value;
            }
        }

        [DataMember(Name = "SuspendReasonVarId", Order = 40, IsRequired = false)]
        public string SuspendReasonVarId
        {
            get
            {
                return suspendReasonVarId;
            }
            set
            {
                suspendReasonVarId = value;
            }
        }

        // Initialize gives it an empty instance; the outgoing conversions skip it only if it has
        // been set to null.
        [DataMember(Name = "DigitalAssistantRuleData", Order = 41, IsRequired = false)]
        public DigitalAssistantRuleData DigitalAssistantRuleData
        {
            get { return digitalAssistantRuleData; }
            set { digitalAssistantRuleData = value; }
        }

        // Auto-property set by Initialize. The parameterless ConvertToCoreModel converts it
        // without a null check, but the overload taking a core node checks it first.
        [DataMember(Name = "PendingDelayDuration", Order = 42, IsRequired = false)]
        public Duration PendingDelayDuration {
            get;
            set;
        }

        // Copies the base Node properties first, then this node's own values, but only if
        // nodeToMap is itself an ActivityNode. For any other node type, only the base part is
        // copied.
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull(nameof(nodeToMap), nodeToMap);
            base.MapProperties(nodeToMap);
            // The as-cast yields null for a non-activity node, which skips every assignment below
            // without an error.
            ActivityNode activityNode = nodeToMap as ActivityNode;
            if (activityNode != null)
            {
                UsePreviousUser = activityNode.UsePreviousUser;
                SkillLevel = activityNode.SkillLevel;
                SecurityLevel = activityNode.SecurityLevel;
                TargetDuration = activityNode.TargetDuration;
                // Goes through the Priority setter, so a source value outside 1..10 would land
                // here as 1.
                Priority = activityNode.Priority;
                Automatic = activityNode.Automatic;
                LagDuration = activityNode.LagDuration;
                ExpectedCost = activityNode.ExpectedCost;
                FixedCost = activityNode.FixedCost;
                AssociatedFile = activityNode.AssociatedFile;
                Description = activityNode.Description;
                RuntimeSetting = activityNode.RuntimeSetting;
                NegativeDuration = activityNode.NegativeDuration;
                TargetTimeVaried = activityNode.TargetTimeVaried;
                Rag = activityNode.Rag;
                HasDueDateTriggers = activityNode.HasDueDateTriggers;
                UseDueDateVaried = activityNode.UseDueDateVaried;
                PreconditionText = activityNode.PreconditionText;
                Form = activityNode.Form;
                // Reference-typed members such as Resources, the collections and Notification are
                // assigned from the source object's getters, so this node then points at the same
                // object the source returned.
                Resources = activityNode.Resources;
                ThreadPool = activityNode.ThreadPool;
                Notification = activityNode.Notification;
                PreconditionInputs = activityNode.PreconditionInputs;
                DueDateTriggers = activityNode.DueDateTriggers;
                BusinessEvents = activityNode.BusinessEvents;
                InputVariables = activityNode.InputVariables;
                OutputVariables = activityNode.OutputVariables;
                CreationDate = activityNode.CreationDate;
                UseSameAsPrevious = activityNode.UseSameAsPrevious;
                AppendAssociatedFile = activityNode.AppendAssociatedFile;
                UseSameAsPreviousType = activityNode.UseSameAsPreviousType;
                Purpose = activityNode.Purpose;
                HelpText = activityNode.HelpText;
                TaskId = activityNode.TaskId;
                SettingsXml = activityNode.SettingsXml;
                ResetLimit = activityNode.ResetLimit;
                ActivityTimedOutAction = activityNode.ActivityTimedOutAction;
                SuspendReasonText = activityNode.SuspendReasonText;
                SuspendReasonVarId = activityNode.SuspendReasonVarId;
                DigitalAssistantRuleData = activityNode.DigitalAssistantRuleData;
                PendingDelayDuration = activityNode.PendingDelayDuration;
            }
        }

        // Builds a fresh core ActivityNode. The NodeFactory creates the node from this node's
        // NodeType and converted process, the base fills the common fields, and then every
        // activity field is copied or converted. Resources, ThreadPool, Rag, the durations and the
        // variable collections are converted without null checks, so they must hold the objects
        // Initialize created.
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Nodes.ActivityNode();

            // NodeType is cast through int to the core NodeType enum, so both enums must share
            // numeric values. No parent is passed to the factory.
            var node = DalsaTix.Core.Model.Factories.NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)(int)NodeType, Process.ConvertToCoreModel(), null);

            // The explicit cast throws InvalidCastException if the factory did not produce a core
            // ActivityNode for this NodeType. The empty instance created just above is replaced
            // here.
            coreModel = (DalsaTix.Core.Model.Nodes.ActivityNode)base.ConvertToCoreModel(node);
            coreModel.UsePreviousUser = UsePreviousUser;
            coreModel.SkillLevel = SkillLevel;
            coreModel.SecurityLevel = SecurityLevel;
            // Converted with no null check; the overload taking a core node skips TargetDuration,
            // LagDuration and PendingDelayDuration when they are null.
            coreModel.TargetDuration = TargetDuration.ConvertToCoreModel();
            coreModel.Priority = Priority;
            coreModel.ExpectedCost = ExpectedCost;
            coreModel.FixedCost = FixedCost;
            coreModel.LagDuration = LagDuration.ConvertToCoreModel();
            coreModel.PendingDelayDuration = PendingDelayDuration.ConvertToCoreModel();
            coreModel.AssociatedFile = AssociatedFile;
            coreModel.Description = Description;
            // The short is widened to int and then cast to the core enum; a number with no
            // matching member still passes the cast unchanged.
            coreModel.RuntimeSetting = (DalsaTix.Core.Model.Enumerations.ActivityRuntimeSetting)(int)RuntimeSetting;
            coreModel.NegativeDuration = NegativeDuration;
            coreModel.TargetTimeVaried = TargetTimeVaried;
            coreModel.Rag = Rag.ConvertToCoreModel();
            coreModel.HasDueDateTriggers = HasDueDateTriggers;
            coreModel.UseDueDateVaried = UseDueDateVaried;
            coreModel.Form = Form;
            coreModel.Automatic = Automatic;
            coreModel.Resources = Resources.ConvertToCoreModel();
            coreModel.ThreadPool = ThreadPool.ConvertToCoreModel();

            // Only overwrites the core node's notification when this node has one; otherwise the
            // core value from construction is left.
            if (Notification != null)
            {
                coreModel.Notification = Notification.ConvertToCoreModel();
            }

            // Calls Process.ConvertToCoreModel a second time, separately from the call used for
            // the factory, and assigns that result to the node's Process.
            coreModel.Process = Process.ConvertToCoreModel();
            coreModel.SettingsXml = SettingsXml;

            // Converted items are appended to the core node's existing collection rather than
            // replacing it; the same holds for the triggers, business events and variables below.
            if (PreconditionInputs != null)
            {
                var list = PreconditionInputs.ConvertToCoreModel();
                foreach (var i in list)
                {
                    coreModel.PreconditionInputs.Add(i);
                }
            }

            if (DueDateTriggers != null)
            {
                var list = DueDateTriggers.ConvertToCoreModel();
                foreach (var i in list)
                {
                    coreModel.DueDateTriggers.Add(i);
                }

                // Any trigger present forces the flag on, whatever HasDueDateTriggers held. For
                // example, a false flag with 2 triggers becomes true, and 0 triggers keeps the
                // value copied earlier.
                if (DueDateTriggers.Count > 0)
                {
                    coreModel.HasDueDateTriggers = true;
                }
            }

            if (BusinessEvents != null)
            {
                var list = BusinessEvents.ConvertToCoreModel();
                foreach (var i in list)
                {
                    coreModel.BusinessEvents.Add(i);
                }
            }

            // Uses the plain ConvertToCoreModel of the collection, whereas the overload taking a
            // core node uses ConvertActivityInputOutputVariableToVariableCoreModel.
            var inputVariablesList = InputVariables.ConvertToCoreModel();
            foreach (var i in inputVariablesList)
            {
                coreModel.InputVariables.Add(i);
            }

            var outputVariablesList = OutputVariables.ConvertToCoreModel();
            foreach (var i in outputVariablesList)
            {
                coreModel.OutputVariables.Add(i);
            }

            if (DigitalAssistantRuleData != null)
            {
                coreModel.DigitalAssistantRuleData = DigitalAssistantRuleData.ConvertToCoreModel();
            }

            coreModel.CreationDate = CreationDate;
            coreModel.UseSameAsPrevious = UseSameAsPrevious;
            coreModel.AppendAssociatedFile = AppendAssociatedFile;
            coreModel.UseSameAsPreviousType = UseSameAsPreviousType;
            coreModel.Purpose = Purpose;
            coreModel.HelpText = HelpText;
            coreModel.TaskId = TaskId;
            coreModel.MFPReady = (DalsaTix.Core.Model.Enumerations.MFPReady)(int)MFPReady;
            coreModel.ResetLimit = ResetLimit;
            coreModel.ActivityTimedOutAction = (DalsaTix.Core.Model.Enumerations.ActivityTimedOutAction)(int)ActivityTimedOutAction;
            coreModel.SuspendReasonText = SuspendReasonText;
            coreModel.SuspendReasonVarId = SuspendReasonVarId;

            // A null or empty precondition leaves the core PreconditionText as the base conversion
            // left it.
            if (!string.IsNullOrEmpty(PreconditionText))
            {
                Rule rule = new Rule();
                // TryParseRuleText fills rule through the ref parameter. Only when it reports
                // success is the script rewritten with SerializeRuleToNewFormat.
                bool success = Rule.TryParseRuleText(PreconditionText, ref rule);
                if (success)
                {
                    rule.Script = rule.SerializeRuleToNewFormat(rule);
                }
                // Written whether or not parsing succeeded; on failure it is whatever Script the
                // rule holds after the attempt.
                coreModel.PreconditionText = rule.Script;
            }

            if (ActivitySettings != null)
            {
                coreModel.ActivitySettings = ActivitySettings.ConvertToCoreModel();
            }

            return coreModel;
        }

        // Fills a core node the caller supplies instead of one from the factory; the base
        // conversion works on coreModelNodeObject and its result must be a core ActivityNode or
        // the cast throws. Unlike the parameterless overload, this one checks the three durations
        // for null. It also converts variables with
        // ConvertActivityInputOutputVariableToVariableCoreModel.
        public DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelNodeObject)
        {
            // Validates the argument before any work, so no conversion runs against a missing
            // target.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelNodeObject), coreModelNodeObject);

            var coreModel = new DalsaTix.Core.Model.Nodes.ActivityNode();

            coreModel = (DalsaTix.Core.Model.Nodes.ActivityNode)base.ConvertToCoreModel(coreModelNodeObject);
            coreModel.UsePreviousUser = UsePreviousUser;
            coreModel.SkillLevel = SkillLevel;
            coreModel.SecurityLevel = SecurityLevel;

            // When a duration is null, the core node keeps whatever value the base conversion or
            // the node's own construction gave it.
            if (TargetDuration != null)
            {
                coreModel.TargetDuration = TargetDuration.ConvertToCoreModel();
            }

            coreModel.Priority = Priority;
            coreModel.ExpectedCost = ExpectedCost;
            coreModel.FixedCost = FixedCost;

            if (LagDuration != null)
            {
                coreModel.LagDuration = LagDuration.ConvertToCoreModel();
            }

            if (PendingDelayDuration != null)
            {
                coreModel.PendingDelayDuration = PendingDelayDuration.ConvertToCoreModel();
            }

            if (Notification != null)
            {
                coreModel.Notification = Notification.ConvertToCoreModel();
            }

            coreModel.AssociatedFile = AssociatedFile;
            coreModel.Description = Description;
            coreModel.RuntimeSetting = (DalsaTix.Core.Model.Enumerations.ActivityRuntimeSetting)(int)RuntimeSetting;
            coreModel.NegativeDuration = NegativeDuration;
            coreModel.TargetTimeVaried = TargetTimeVaried;
            coreModel.Rag = Rag.ConvertToCoreModel();
            coreModel.HasDueDateTriggers = HasDueDateTriggers;
            coreModel.UseDueDateVaried = UseDueDateVaried;
            coreModel.Form = Form;
            // Resources, ThreadPool, Rag and Process are converted without null checks in this
            // overload as well.
            coreModel.Resources = Resources.ConvertToCoreModel();
            coreModel.ThreadPool = ThreadPool.ConvertToCoreModel();
            coreModel.Process = Process.ConvertToCoreModel();
            coreModel.SettingsXml = SettingsXml;
            coreModel.Automatic = Automatic;

            if (PreconditionInputs != null)
            {
                var list = PreconditionInputs.ConvertToCoreModel();
                foreach (var i in list)
                {
                    coreModel.PreconditionInputs.Add(i);
                }
            }

            if (DueDateTriggers != null)
            {
                var list = DueDateTriggers.ConvertToCoreModel();
                foreach (var i in list)
                {
                    coreModel.DueDateTriggers.Add(i);
                }

				// Same rule as the other overload: a non-empty trigger collection turns
				// HasDueDateTriggers on, even if the flag copied just above was false.
				if (DueDateTriggers.Count > 0)
                {
                    coreModel.HasDueDateTriggers = true;
                }
            }

            if (BusinessEvents != null)
            {
                var list = BusinessEvents.ConvertToCoreModel();
                foreach (var i in list)
                {
                    coreModel.BusinessEvents.Add(i);
                }
            }

            // The variable collections must be non-null here too; this conversion method differs
            // from the one used by the parameterless overload.
            var inputVariablesList = InputVariables.ConvertActivityInputOutputVariableToVariableCoreModel();
            foreach (var i in inputVariablesList)
            {
                coreModel.InputVariables.Add(i);
            }

            var outputVariablesList = OutputVariables.ConvertActivityInputOutputVariableToVariableCoreModel();
            foreach (var i in outputVariablesList)
            {
                coreModel.OutputVariables.Add(i);
            }
            
            if (DigitalAssistantRuleData != null)
            {
                coreModel.DigitalAssistantRuleData = DigitalAssistantRuleData.ConvertToCoreModel();
            }

            coreModel.CreationDate = CreationDate;
            coreModel.UseSameAsPrevious = UseSameAsPrevious;
            coreModel.AppendAssociatedFile = AppendAssociatedFile;
            coreModel.UseSameAsPreviousType = UseSameAsPreviousType;
            coreModel.Purpose = Purpose;
            coreModel.HelpText = HelpText;
            coreModel.TaskId = TaskId;
            coreModel.MFPReady = (DalsaTix.Core.Model.Enumerations.MFPReady)(int)MFPReady;
            coreModel.ResetLimit = ResetLimit;
            coreModel.ActivityTimedOutAction = (DalsaTix.Core.Model.Enumerations.ActivityTimedOutAction)(int)ActivityTimedOutAction;
            coreModel.SuspendReasonText = SuspendReasonText;
            coreModel.SuspendReasonVarId = SuspendReasonVarId;

            // Same precondition handling as the other overload. Text is parsed, rewritten in the
            // new format on success, and the rule script is stored either way.
            if (!string.IsNullOrEmpty(PreconditionText))
            {
                Rule rule = new Rule();
                bool success = Rule.TryParseRuleText(PreconditionText, ref rule);
                if (success)
                {
                    rule.Script = rule.SerializeRuleToNewFormat(rule);
                }
                coreModel.PreconditionText = rule.Script;
            }

            if (ActivitySettings != null)
            {
                coreModel.ActivitySettings = ActivitySettings.ConvertToCoreModel();
            }

            return coreModel;
        }

        // Loads this node from a core ActivityNode. It runs the base conversion first, then copies
        // scalar values and calls ConvertFromCoreModel on the nested objects Initialize created,
        // so they are updated in place rather than replaced. Passing a core node of another type
        // makes the cast below throw InvalidCastException.
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            var node = (DalsaTix.Core.Model.Nodes.ActivityNode)coreModelObject;
            UsePreviousUser = node.UsePreviousUser;
            SkillLevel = node.SkillLevel;
            SecurityLevel = node.SecurityLevel;

            // Only TargetDuration is guarded here; LagDuration, PendingDelayDuration, Rag,
            // Resources, ThreadPool, DueDateTriggers and the variable collections are converted
            // from the core values without a null check on the source.
            if (node.TargetDuration != null)
            {
                TargetDuration.ConvertFromCoreModel(node.TargetDuration);
            }

            Priority = node.Priority;
            ExpectedCost = node.ExpectedCost;
            FixedCost = node.FixedCost;
            LagDuration.ConvertFromCoreModel(node.LagDuration);
            PendingDelayDuration.ConvertFromCoreModel(node.PendingDelayDuration);
            AssociatedFile = node.AssociatedFile;
            Description = node.Description;
            // The core enum is cast to int and then narrowed to short; the same pattern is used
            // for MFPReady and ActivityTimedOutAction below.
            RuntimeSetting = (short)((int)node.RuntimeSetting);
            NegativeDuration = node.NegativeDuration;
            TargetTimeVaried = node.TargetTimeVaried;
            Rag.ConvertFromCoreModel(node.Rag);
            HasDueDateTriggers = node.HasDueDateTriggers;
            UseDueDateVaried = node.UseDueDateVaried;

            // The core precondition is XML for a core Rule. It is deserialized, converted into an
            // SDK Rule and stored here as JSON through Newtonsoft.Json. An empty core text leaves
            // this node's PreconditionText unchanged.
            if (!string.IsNullOrEmpty(node.PreconditionText))
            {
                try
                {
                    Rule rule = new Rule();
                    DalsaTix.Core.Model.Rules.Rule coreModelRule = new DalsaTix.Core.Model.Rules.Rule();
                    // A new XmlSerializer is built for the core Rule type on every call; a
                    // malformed XML string throws from Deserialize.
                    using (System.IO.TextReader reader = new System.IO.StringReader(node.PreconditionText))
                    {
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(coreModelRule.GetType());
                        coreModelRule = (DalsaTix.Core.Model.Rules.Rule)serializer.Deserialize(reader);
                    }
                    rule.ConvertFromCoreModel(coreModelRule);
                    PreconditionText = JsonConvert.SerializeObject(rule);
                }
                catch (Exception)
                {
                    // The exception is rethrown unchanged, so a bad precondition aborts the rest
                    // of the conversion and leaves the later properties unset.
                    throw;
                }
            }
            Form = node.Form;
            Automatic = node.Automatic;
            SettingsXml = node.SettingsXml;
            // Updates the existing Resources and ThreadPool objects in place, so these objects
            // must exist from Initialize.
            Resources.ConvertFromCoreModel(node.Resources);
            ThreadPool.ConvertFromCoreModel(node.ThreadPool);

            if (node.PreconditionInputs != null)
            {
                PreconditionInputs.ConvertFromCoreModel(node.PreconditionInputs);
            }

            // Null core values for preconditions, notification, business events and
            // digital-assistant data leave this node's existing objects as they are.
            if (node.Notification != null)
            {
                Notification.ConvertFromCoreModel(node.Notification);
            }

            // Converted unconditionally, unlike the other collections, so node.DueDateTriggers is
            // passed as it stands.
            DueDateTriggers.ConvertFromCoreModel(node.DueDateTriggers);

            if (node.BusinessEvents != null)
            {
                BusinessEvents.ConvertFromCoreModel(node.BusinessEvents);
            }

            InputVariables.ConvertFromCoreModel(node.InputVariables);
            OutputVariables.ConvertFromCoreModel(node.OutputVariables);

            if (node.DigitalAssistantRuleData != null)
            {
                DigitalAssistantRuleData.ConvertFromCoreModel(node.DigitalAssistantRuleData);
            }

            // A core date of DateTime.MinValue, which is also default(DateTime), is treated as
            // unset and replaced by the current local time; any other value is kept as given.
            if (node.CreationDate == System.DateTime.MinValue)
            {
                CreationDate = System.DateTime.Now;
            }
            else
            {
                CreationDate = node.CreationDate;
            }
            UseSameAsPrevious = node.UseSameAsPrevious;
            AppendAssociatedFile = node.AppendAssociatedFile;
            UseSameAsPreviousType = node.UseSameAsPreviousType;
            Purpose = node.Purpose;
            HelpText = node.HelpText;
            TaskId = node.TaskId;
            MFPReady = (short)((int)node.MFPReady);
            ResetLimit = node.ResetLimit;
            ActivityTimedOutAction = (short)((int)node.ActivityTimedOutAction);
            SuspendReasonText = node.SuspendReasonText;
            SuspendReasonVarId = node.SuspendReasonVarId;

            // ActivitySettings is created lazily only when the core node has settings; with none,
            // this node's value, possibly null, is kept.
            if (node.ActivitySettings != null)
            {
                if (ActivitySettings == null)
                {
                    ActivitySettings = new Activities.ActivitySettings();
                }

                ActivitySettings.ConvertFromCoreModel(node.ActivitySettings);
            }
        }

        // Sets the defaults shared by both constructors and creates every nested object the
        // conversion methods call into without null checks. ActivitySettings is the one complex
        // member left null. Removing any creation here would make the matching ConvertToCoreModel
        // or ConvertFromCoreModel call fail.
        private void Initialize()
        {
            ThreadPool = new ThreadPoolIdentity();
            Rag = new RagStatus();
            InputVariables = new VariableCollection();
            OutputVariables = new VariableCollection();
            DueDateTriggers = new TriggerCollection();
            Resources = new ActivityResources();
            // Must follow the creation of Resources on the line above, since it sets a member of
            // that object.
            Resources.UsableResources = new ActivityResourceCollection();
            LagDuration = new Duration();
            TargetDuration = new Duration();
            PreconditionInputs = new ActivityPreconditionCollection();
            BusinessEvents = new BusinessEventCollection();
            // At construction the field still holds default(DateTime), which equals MinValue, so a
            // new node gets the current local time.
            if (CreationDate == System.DateTime.MinValue)
            {
                CreationDate = System.DateTime.Now;
            }
            DigitalAssistantRuleData = new DigitalAssistantRuleData();
            // ActivationProbability is a base Node member; each new activity starts at 100.
            ActivationProbability = 100;
            SecurityLevel = 10;
            SkillLevel = 10;
            // Assigned through the setter; 1 is inside the 1..10 range, so it is stored unchanged.
            Priority = 1;
            // ResetLimit starts at -1 and ActivityTimedOutAction at 0. ConvertFromCoreModel and
            // MapProperties overwrite both with the source values.
            ResetLimit = -1;
            ActivityTimedOutAction = 0;
            PendingDelayDuration = new Duration();
            Notification = new Activities.ActivityNotification();
        }
    }
}
