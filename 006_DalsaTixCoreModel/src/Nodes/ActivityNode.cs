/*
 * Holds the settings of one activity step in a process as a node whose properties are exposed to
 * both DataContract and XmlSerializer, and converts it to and from an "activitydata" XML element.
 * ConvertToXml lets the base node write its own data into the shared XmlData first. It then builds
 * the activitydata element from this object's properties, plus pieces that the caller supplies
 * through ProcessExportOptions, and appends that markup to the same XmlData string. ConvertFromXml
 * likewise lets the base read first, then passes the activitydata navigator through a fixed
 * sequence of Set helpers that fill this instance in place.
 */
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.Nodes
{
    // XmlInclude lets XmlSerializer write and read these subclasses through an ActivityNode-typed
    // reference, and KnownType does the same for DataContractSerializer. A new activity subclass
    // needs both attributes, or it cannot round-trip wherever it is held as an ActivityNode.
    [XmlInclude(typeof(DotNetActivity))]
    [KnownType(typeof(DotNetActivity))]
    [XmlInclude(typeof(CompositeActivity))]
    [KnownType(typeof(CompositeActivity))]
    [XmlInclude(typeof(DocumentReviewCaptureActivity))]
    [KnownType(typeof(DocumentReviewCaptureActivity))]
    [XmlInclude(typeof(BarcodePatchcodeDetectionActivity))]
    [XmlInclude(typeof(OCRActivity))]
    [KnownType(typeof(BarcodePatchcodeDetectionActivity))]
    [KnownType(typeof(OCRActivity))]
    [XmlInclude(typeof(ExtractionCaptureActivity))]
    [KnownType(typeof(ExtractionCaptureActivity))]
    [XmlInclude(typeof(ImageProcessingActivity))]
    [KnownType(typeof(ImageProcessingActivity))]
    [XmlInclude(typeof(DocumentConversionActivity))]
    [KnownType(typeof(DocumentConversionActivity))]
    [XmlInclude(typeof(PDFGenerationCaptureActivity))]
    [KnownType(typeof(PDFGenerationCaptureActivity))]
    [XmlInclude(typeof(ScanCaptureActivity))]
    [KnownType(typeof(ScanCaptureActivity))]
    [XmlInclude(typeof(SeparationClassificationCaptureActivity))]
    [KnownType(typeof(SeparationClassificationCaptureActivity))]
    [XmlInclude(typeof(ValidationCaptureActivity))]
    [KnownType(typeof(ValidationCaptureActivity))]
    [XmlInclude(typeof(VerificationCaptureActivity))]
    [KnownType(typeof(VerificationCaptureActivity))]
    [XmlInclude(typeof(CreateNewJobActivity))]
    [KnownType(typeof(CreateNewJobActivity))]
    [XmlInclude(typeof(CreateSubJobActivity))]
    [KnownType(typeof(CreateSubJobActivity))]
    [XmlInclude(typeof(CSharpScriptActivity))]
    [KnownType(typeof(CSharpScriptActivity))]
    [XmlInclude(typeof(CreateSubJobActivity))]
    [KnownType(typeof(CreateSubJobActivity))]
    [XmlInclude(typeof(Integration.Garrotix.SignDocumentsActivity))]
    [KnownType(typeof(Integration.Garrotix.SignDocumentsActivity))]
    [XmlInclude(typeof(ImageQualityAnalysisActivity))]
    [KnownType(typeof(ImageQualityAnalysisActivity))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "porting as it is")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1809:local variables", Justification = "need to have local variables")]
    [DataContract]
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        #region Constructors

        // Parameterless form for serializers; like the process-bound constructor, it runs
        // Initialize after the base constructor, so both ways of creating a node get the same
        // setup.
        public ActivityNode()
            : base()
        {
            Initialize();
        }

        // Binds the node to its process summary through the base constructor before Initialize
        // runs.
        public ActivityNode( ProcessSummary process )
            : base( process )
        {
            Initialize( );
        }

        #endregion

        #region Properties

        private bool usePreviousUser;
        [DataMember]
        public bool UsePreviousUser
        {
            get { return usePreviousUser; }
            set { usePreviousUser = value; }
        }

        private short skillLevel;
        [DataMember]
        public short SkillLevel
        {
            set { skillLevel = value; }
            get { return skillLevel; }
        }

        private short securityLevel;
        [DataMember]
        public short SecurityLevel
        {
            get { return securityLevel; }
            set { securityLevel = value; }
        }

        // Backs TargetDuration. ConvertToXml writes it as "targettime" in seconds, or "0" when it
        // is null, and writes its dynamic variable id as "dyntargetdurationvar".
        private Duration expectedDuration;
        [DataMember]
        public Duration TargetDuration
        {
            get { return expectedDuration; }
            set { expectedDuration = value; }
        }

        private short priority;
        [DataMember]
        public short Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        private bool automatic;
        [DataMember]
        public bool Automatic
        {
            get { return automatic; }
            set { automatic = value; }
        }

        // Written as "delaytime" in seconds. Its dynamic variable id goes out as "dynduedatevar",
        // not under a lag-named tag.
        private Duration lagDuration;
        [DataMember]
        public Duration LagDuration
        {
            get { return lagDuration; }
            set { lagDuration = value; }
        }

        // Both cost fields are exported with exactly six decimals in invariant culture, so 12.5
        // becomes "12.500000" whatever the machine locale.
        private double fixedCost;
        [DataMember]
        public double FixedCost
        {
            get { return fixedCost; }
            set { fixedCost = value; }
        }

        private double expectedCost;
        [DataMember]
        public double ExpectedCost
        {
            get { return expectedCost; }
            set { expectedCost = value; }
        }

        private string associatedFile;
        [DataMember]
        public string AssociatedFile
        {
            get { return associatedFile; }
            set { associatedFile = value; }
        }

        // Has no field of its own; it reads and writes the base node's NodeDescription, so both
        // names always show the same text.
        [DataMember]
        public string Description
        {
            get { return NodeDescription; }
            set { NodeDescription = value; }
        }

        // Exported as its short value under the runtime settings tag.
        private ActivityRuntimeSetting runtimeSetting;
        [DataMember]
        public ActivityRuntimeSetting RuntimeSetting
        {
            get { return runtimeSetting; }
            set { runtimeSetting = value; }
        }

        private bool negativeDuration;
        [DataMember]
        public bool NegativeDuration
        {
            get { return negativeDuration; }
            set { negativeDuration = value; }
        }

        private string targetTimeVaried;
        [DataMember]
        public string TargetTimeVaried
        {
            get { return targetTimeVaried; }
            set { targetTimeVaried = value; }
        }

        private RagStatus rag;
        [DataMember]
        public RagStatus Rag
        {
            get { return rag; }
            set { rag = value; }
        }

        private bool hasDueDateTriggers;
        [DataMember]
        public bool HasDueDateTriggers
        {
            get { return hasDueDateTriggers; }
            set { hasDueDateTriggers = value; }
        }

        private bool useDueDateVaried;
        [DataMember]
        public bool UseDueDateVaried
        {
            get { return useDueDateVaried; }
            set { useDueDateVaried = value; }
        }

        private string preconditionText;
        [DataMember]
        public string PreconditionText
        {
            get { return preconditionText; }
            set { preconditionText = value; }
        }

        private string form;
        [DataMember]
        public string Form
        {
            get { return form; }
            set { form = value; }
        }      

        // ConvertToXml dereferences Resources without a null check for the dynamic resources and
        // advanced rules, so it must be set before export.
        [DataMember]
        public ActivityResources Resources { get; set; }

        // Only the pool id is exported; a null pool is written as "0".
        [DataMember]
        public ThreadPoolIdentity ThreadPool { get; set; }

        [DataMember]
        public ActivityNotification Notification { get; set; }

        [DataMember]
        public ActivityPreconditionCollection PreconditionInputs { get; set; }

        // ConvertToXml enumerates this collection directly, so export requires it to be non-null;
        // an empty collection yields an empty "bpescalations" element.
        [DataMember]
        public TriggerCollection DueDateTriggers { get; set; }

        [DataMember]
        public BusinessEventCollection BusinessEvents { get; set; }

        private VariableCollection inputVariables;
        [DataMember]
        public VariableCollection InputVariables
        {
            get { return inputVariables; }
            set { inputVariables = value; }
        }

        private VariableCollection outputVariables;
        [DataMember]
        public VariableCollection OutputVariables
        {
            get { return outputVariables; }
            set { outputVariables = value; }
        }

        private DateTime creationDate;
        [DataMember]
        public DateTime CreationDate
        {
            get { return creationDate; }
            set { creationDate = value; }
        }

        // Only when this is true does export consult Resources.SameAsResource. That object then
        // overrides the "usesameasprevious", "taskid" and "usesameasprevioustype" values.
        private bool useSameAsPrevious;
        [DataMember]
        public bool UseSameAsPrevious
        {
            get { return useSameAsPrevious; }
            set { useSameAsPrevious = value; }
        }

        [DataMember]
        public bool AppendAssociatedFile { get; set; }

        // Exported as "1" or "0" only when no SameAsResource is in effect; otherwise the resource
        // type from SameAsResource is written in its place.
        [DataMember]
        public bool UseSameAsPreviousType { get; set; }

        // Stored in the base node's HelpText rather than in a field here.
        [DataMember]
        public string Purpose
        {
            get { return HelpText; }
            set { HelpText = value; }
        }

        // Written as "taskid" unless a same-as-previous resource names a specific activity, in
        // which case that activity's id is written instead.
        [DataMember]
        public short TaskId { get; set; }

        private bool awaitingEvent;
        [DataMember]
        public bool AwaitingEvent
        {
            get { return awaitingEvent; }
            set { awaitingEvent = value; }
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Ok")]
        public string SettingsXml
        {
            get { return settingsXml; }
            set { settingsXml = value; }
        }

        private string settingsXml;


        // Serialized to an XML string through XmlConverter and stored as element text, so it
        // appears escaped rather than as child markup.
        [DataMember]
        public ActivitySettings ActivitySettings { get; set; }

        private BaseCollection<string> usableResources;
        [DataMember]
        public BaseCollection<string> UsableResources
        {
            get
            {
                return usableResources;
            }
            set
            {
                usableResources = value;
            }
        }

        [DataMember]
        public string DependantNodeName { get; set; }

        [DataMember]
        public string PreviousNodeName { get; set; }

        [DataMember]
        public string NextNodeName { get; set; }

        [DataMember]
        public short ResetLimit { get; set; }

        [DataMember]
        public ActivityTimedOutAction ActivityTimedOutAction { get; set; }

        
        
        private MFPReady mfpReady;
        [DataMember( IsRequired = false )]
        [SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required" )]
        public MFPReady MFPReady
        {
            get { return mfpReady; }
            set { mfpReady = value; }
        }


        [DataMember]
        public string SuspendReasonText { get; set; }
        // Exported only when non-null; an empty string still produces the element, while null
        // omits it entirely.
        [DataMember]
        public string SuspendReasonVarId { get; set; }
        [DataMember]
        public DigitalAssistantRuleData DigitalAssistantRuleData { get; set; }
        [DataMember]
        public string DesignInfo { get; set; }
        // Written as "pendingdelayduration" in seconds, with null giving "0".
        [DataMember]
        public Duration PendingDelayDuration { get; set; }
        #endregion

        #region Public members

        /// <summary>
        /// Writes the node (nodedata) and then its activitydata, in the order of 025's ActivityDataXml, with what
        /// ConvertFromXml and NodeCollection.ConvertFromXml read back; a derived activity hands its own part (script,
        /// .NET, web service, new job, XML, data access ... settings) over in the export options before it calls this.
        /// </summary>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // The base writes the node data into existingXmlData first, so the activitydata markup
            // appended at the end follows it in the same string.
            base.ConvertToXml(existingXmlData, options);
            // A direct cast, so options of any other type throw InvalidCastException. Null options
            // pass this line but fail later, when the exported script and other pieces are read
            // from exportOptions.
            ProcessExportOptions exportOptions = (ProcessExportOptions)options;
            XmlDocument document = existingXmlData.Document;
            // The element is created in the document but never attached to it; only its OuterXml
            // is used, at the end of the method.
            XmlElement activityData = document.CreateElement("activitydata");
            // Appends a child element under activitydata and returns it, so nested children can be
            // added to it. Null text becomes an empty element rather than a missing one, which
            // keeps every tag present.
            Func<string, string, XmlElement> add = (name, text) =>
            {
                XmlElement element = document.CreateElement(name);
                element.InnerText = text ?? string.Empty;
                activityData.AppendChild(element);
                return element;
            };
            // Booleans become "1" or "0"; everything else is formatted in invariant culture. For
            // example, true gives "1", a short 3 gives "3", and 2.5 gives "2.5" even on a
            // comma-decimal locale.
            Func<object, string> text = value => value is bool ? ((bool)value ? "1" : "0") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            // A null duration is written as "0" instead of failing.
            Func<Duration, string> seconds = duration => text(duration != null ? Duration.ConvertIntoSeconds(duration) : 0);
            // Null or empty xml gives an empty element with the given name. Otherwise the fragment
            // is appended as is, so the name is not used and the supplied xml must carry its own
            // root element. Malformed xml makes the InnerXml setter throw XmlException.
            Action<string, string> part = (name, xml) =>
            {
                if (string.IsNullOrEmpty(xml))
                {
                    add(name, null);
                }
                else
                {
                    XmlDocumentFragment fragment = document.CreateDocumentFragment();
                    fragment.InnerXml = xml;
                    activityData.AppendChild(fragment);
                }
            };
            // Null whenever UseSameAsPrevious is false, even if Resources holds a SameAsResource,
            // so the three same-as tags below fall back to this node's own values.
            SameAsResource sameAs = this.UseSameAsPrevious ? this.Resources.SameAsResource : null;

            this.GetInputOutputIdsAsXml(document, activityData, exportOptions);
            add("requiredresources", null);
            this.GetUsableResources(existingXmlData, activityData, exportOptions);
            XmlElement dynamicResources = add("dynamicresourcesdata", null);
            // Dynamic resources overwriting static ones is exported as "1" or "0".
            dynamicResources.AppendChild(document.CreateElement("overwriteusableresources")).InnerText = text(this.Resources.DynamicResourcesOverwriteStatic);
            XmlNode dynamicVariables = dynamicResources.AppendChild(document.CreateElement("dynamicresourcesvariables"));
            // Only resources that are dynamic and also have a variable are written. Each entry
            // carries the variable id, the sequential assignment order and the excluded flag; the
            // others are left out of this block.
            foreach (ActivityResource resource in this.Resources.UsableResources)
            {
                if (resource.Dynamic && resource.DynamicResourceVariable != null)
                {
                    XmlNode variable = dynamicVariables.AppendChild(document.CreateElement("dynamicresourcesvariable"));
                    variable.AppendChild(document.CreateElement("varid")).InnerText = resource.DynamicResourceVariable.Id;
                    variable.AppendChild(document.CreateElement("seqassignorder")).InnerText = text(resource.SequentialOrder);
                    variable.AppendChild(document.CreateElement("excluded")).InnerText = text(resource.Excluded);
                }
            }

            add("targettime", seconds(this.TargetDuration));
            add("dyntargetdurationvar", this.TargetDuration?.DynamicVariable?.Id);
            add("delaytime", seconds(this.LagDuration));
            add("pendingdelayduration", seconds(this.PendingDelayDuration));
            add("expectedcost", this.ExpectedCost.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture));
            add("securitylevel", text(this.SecurityLevel));
            add("skilllevel", text(this.SkillLevel));
            add("useprevioususer", text(this.UsePreviousUser));
            // Converts the node type through Enums into the activity type code that the XML
            // stores.
            add("tasktype", text((short)Enums.GetActivityTypeFromNodeType((short)this.NodeType)));
            add("priority", text(this.Priority));
            add("automatic", text(this.Automatic));
            add("trackstorejvh", text(this.TrackVariableChanges));
            // The same-as type is written as its integer value, and 0 when no SameAsResource
            // applies.
            add("usesameasprevious", text(sameAs != null ? Convert.ToInt32(sameAs.SameAsType) : 0));
            add("taskid", text(sameAs != null && sameAs.SpecificActivity != null ? sameAs.SpecificActivity.Id : this.TaskId));
            add("usesameasprevioustype", sameAs != null ? text(Convert.ToInt32(sameAs.SpecificActivityResourceType)) : text(this.UseSameAsPreviousType));
            add("fixedcost", this.FixedCost.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture));
            add("taskname", this.Identity.Name);
            add("purpose", this.Purpose);
            add("description", this.Description);
            add("script", exportOptions.Script);
            // RoundtripKind keeps the DateTime kind: UTC values end in "Z", local values carry
            // their offset, and unspecified values carry neither.
            add("creationdate", XmlConvert.ToString(this.CreationDate, XmlDateTimeSerializationMode.RoundtripKind));
            part("createnewjobinfo", exportOptions.CreateNewJobActivityXml);
            add("scriptprogid", exportOptions.ScriptProgId);
            add("preloadscript", exportOptions.PreloadScript);
            add("assocfile", this.AssociatedFile);
            add("designinfo", this.DesignInfo);
            add("sleepinfo", exportOptions.SleepDuration);
            add("jobowneridinfo", exportOptions.JobOwnerIdInfo);
            add("jobownervaridinfo", exportOptions.JobOwnerVariableIdInfo);
            add("dynduedatevar", this.LagDuration?.DynamicVariable?.Id);
            this.GetActivityNotification(existingXmlData, activityData);
            // Unlike part, this parses the supplied xml inside a "dotnet" element, so its content
            // nests one level down. An empty string leaves the element empty.
            add("dotnet", null).InnerXml = exportOptions.DotNetActivityXml ?? string.Empty;
            add("webservice", null).InnerXml = exportOptions.WebServiceActivityXml ?? string.Empty;
            // A default rules object stands in when none is set, so the activity info block is
            // always written with every child tag.
            AdvancedWorkflowRules rules = this.Resources.AdvanceWorkflowRules ?? new AdvancedWorkflowRules();
            XmlElement activityInfo = add(XmlTags.ActivityInfoTag, null);
            activityInfo.AppendChild(document.CreateElement(XmlTags.UseAdvWorkflowRulesTag)).InnerText = text(rules.UseAdvanceWorkflowRules);
            activityInfo.AppendChild(document.CreateElement(XmlTags.SeqActivityAssignmentTag)).InnerText = text(rules.SequentialActivityAssignment);
            activityInfo.AppendChild(document.CreateElement(XmlTags.ConcurrentActivityAccessTag)).InnerText = text(rules.ConcurrentActivityAccess);
            activityInfo.AppendChild(document.CreateElement(XmlTags.NoOfUsableResourcesReqTag)).InnerText = text(rules.NoOfResourcesRequired);
            // A null exit condition and a missing resource-count variable are both written as
            // empty text, not omitted.
            activityInfo.AppendChild(document.CreateElement(XmlTags.ExitConditionTag)).InnerText = rules.ExitCondition ?? string.Empty;
            activityInfo.AppendChild(document.CreateElement(XmlTags.ExpandGroupsTag)).InnerText = text(rules.ExpandGroupResources);
            activityInfo.AppendChild(document.CreateElement(XmlTags.NoOfUsableResourcesReqVarIdTag)).InnerText = rules.NoOfResourcesRequiredVariable?.Id ?? string.Empty;
            add("poolid", text(this.ThreadPool?.Id ?? 0));
            part("xmldata", exportOptions.XmlActivityXml);
            part("dataaccess", exportOptions.DataAccessActivityXml);
            part("jobvariableinfo", exportOptions.JobVariableInfoActivityXml);
            part("getresourceinfo", exportOptions.ResourceActivityXml);
            add("startmethod", exportOptions.StartMethod);
            add("classnamespace", exportOptions.ClassNamespace);
            // Null settings produce an empty settings element through add.
            add(XmlTags.SettingsXmlTag, this.ActivitySettings != null ? XmlConverter.ConvertToXml(this.ActivitySettings) : null);
            add(XmlTags.ActivityRuntimeSettingsTag, text((short)this.RuntimeSetting));
            add(XmlTags.PreconditionTextTag, this.PreconditionText);
            add("resetlimit", text(this.ResetLimit));
            add("activitytimedoutaction", text((short)this.ActivityTimedOutAction));
            add("suspendreasontext", this.SuspendReasonText);
            if (this.SuspendReasonVarId != null)
            {
                add("suspendreasonvarid", this.SuspendReasonVarId);
            }

            // Each due-date trigger becomes one "bpescalation" with its exception map id and name,
            // both empty when there is no map, and its target time in seconds.
            XmlElement escalations = add("bpescalations", null);
            foreach (Trigger trigger in this.DueDateTriggers)
            {
                XmlNode escalation = escalations.AppendChild(document.CreateElement("bpescalation"));
                escalation.AppendChild(document.CreateElement("bpescalationmapid")).InnerText = trigger.ExceptionMap?.Id ?? string.Empty;
                escalation.AppendChild(document.CreateElement("bpescalationmapname")).InnerText = trigger.ExceptionMap?.Name ?? string.Empty;
                escalation.AppendChild(document.CreateElement("bpescalationtime")).InnerText = seconds(trigger.TargetDuration);
            }

            // Appends the serialized activitydata after whatever the base already put in Xml, and
            // returns the same XmlData instance rather than a new one.
            existingXmlData.Xml += activityData.OuterXml;
            return existingXmlData;
        }

        // Fills this instance from XML and always returns null, so callers must use the node
        // itself rather than the return value.
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base reads its node data from xmlData before the null check on the next line
            // runs.
            base.ConvertFromXml(xmlData, converterFilter);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            // Looks for an "activitydata" child of the node that was passed in. If there is none,
            // the navigator is null, and that null is what every Set helper below receives.
            XPathNavigator xmlNode = xmlData.XmlNode.SelectSingleNode("activitydata");


            // The helpers run in this fixed order, each reading from the same activitydata
            // navigator and assigning members of this node.
            SetInputVariables(xmlNode);
            SetOutputVariables(xmlNode);
            SetUsableResources(xmlNode);
            SetDynamicResources(xmlNode);
            SetTargetDuration(xmlNode);
            SetLagDuration(xmlNode);
            SetExpectedCost(xmlNode);
            SetSecurityLevel(xmlNode);
            SetSkillLevel(xmlNode);
            SetUsePreviousUser(xmlNode);            
            SetTaskType(xmlNode);
            SetPriority(xmlNode);
            SetAutomatic(xmlNode);
            SetTrackStoreJvh(xmlNode);
            SetUseSameAsPrevious(xmlNode);
            SetTaskId(xmlNode);
            SetActivityNotification(xmlNode);
            SetUseSameAsPreviousType(xmlNode);
            SetFixedCost(xmlNode);
            SetTaskName(xmlNode);
            SetResourceId(xmlNode);
            SetPurpose(xmlNode);
            SetDescription(xmlNode);
            SetCreationDate(xmlNode);
            SetRagAmberThreshold(xmlNode);
            SetRagRedThreshold(xmlNode);
            SetRagBlackThreshold(xmlNode);
            SetRagPurpleThreshold(xmlNode);
            SetAppendAssociatedFile(xmlNode);
            SetDesignInfo(xmlNode);
            SetScriptInfo(xmlNode);
            SetActivityInfo(xmlNode);
            SetPoolID(xmlNode);
            SetXMLData(xmlNode);
            SetGetResourceInfo(xmlNode);           
            SetAssociatedFile(xmlNode);
            SetTriggers(xmlNode);
            SetSettingsXml(xmlNode);
            SetActivityRuntimeSettings(xmlNode);
            SetActivityPreConditions(xmlNode);
            SetResetLimit(xmlNode );
            SetActivityTimedOutAction(xmlNode);
            SetSuspendReasonText(xmlNode);
            SetSuspendReasonVarId(xmlNode);
            SetDigitalAssistantRuleData(xmlNode);
            SetPendingDelayDuration(xmlNode);

            // Returns null because the result is written into this object, not returned.
            return null;
        }
        #endregion
    }
}
