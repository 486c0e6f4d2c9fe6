namespace DalsaTix.Core.Model.Activities
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using Enums = DalsaTix.Core.Model.Enumerations.Enums;

    /// <summary>
    /// This is a DTO class.  
    /// This class is used to transfer activities information for a job.
    /// </summary>
    [DataContract]
    public class JobActivity
    {
        #region Fields

        /// <summary>
        /// Initialize resets every field that has an initializer. Keep these initializers and
        /// Initialize in step, because deserialization sees only what Initialize sets.
        /// </summary>
        private short nodeId;
        private short embeddedProcessCount;
        private string jobId = string.Empty;
        private short priority;
        private LiveActivityStatus status;
        /// <summary>
        /// DueDate defaults to the local time at construction or deserialization, not to
        /// DateTime.MinValue.
        /// </summary>
        private DateTime dueDate = System.DateTime.Now;
        private ProcessIdentity process = new ProcessIdentity();
        private ActivityType activityType = ActivityType.OrdinaryActivity;
        private string activityName = string.Empty;
        private string helpText = string.Empty;
        private string associatedFile = string.Empty;
        private InputOutputVariables inputOutputVariables = new InputOutputVariables();
        private short threadpoolId;
        private string settingsXml = string.Empty;
        private string associatedCaseId = string.Empty;
        private bool partialCompletion;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivity"/> class.
        /// </summary>
        public JobActivity()
        {
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivity"/> class.
        /// </summary>
        /// <param name="liveActivity"> The instance from which this object will be populated. </param>
        public JobActivity(LiveActivity liveActivity)
        {
            // This throws before any field is read when liveActivity is null.
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);

            // The job, node and embedded-process-count triple is copied from the live activity's
            // identity.
            this.jobId = liveActivity.Identity.JobId;
            this.nodeId = liveActivity.Identity.NodeId;
            this.embeddedProcessCount = liveActivity.Identity.EmbeddedProcessCount;
            this.activityName = liveActivity.NodeName;
            this.associatedFile = liveActivity.AssociatedFile;
            this.dueDate = liveActivity.DueDate;
            this.helpText = liveActivity.HelpText;
            this.status = liveActivity.ActivityStatus;
            this.priority = liveActivity.Priority;
            // LiveActivityType is mapped to ActivityType here, while the LiveActivityType property
            // itself is left at its default.
            this.activityType = Enums.GetActivityTypeFromLiveActivityType(liveActivity.ActivityType);

            // This writes into the ProcessIdentity created by the field initializer, so the
            // instance is new for each JobActivity and not shared.
            this.process.Id = liveActivity.ProcessId;
            this.process.Name = liveActivity.ProcessName;
            this.process.Version = liveActivity.Version;
            // The field initializers already give these values; the constructor does not call
            // Initialize, so ParentProcess, AssociatedCaseProcessIdentity and CloudOCRMode are
            // set here as Initialize sets them.
            this.SettingsXml = string.Empty;
            this.ThreadpoolId = 0;
            this.ParentProcess = new ProcessIdentity();
            this.AssociatedCaseProcessIdentity = new ProcessIdentity();
            this.CloudOCRMode = CloudOCRMode.None;
        }
        #endregion

        #region Properties

        /// <summary>
        /// This property get/sets the node identifier value of the activity.
        /// </summary>
        [DataMember]
        public short NodeId
        {
            get { return nodeId; }
            set { nodeId = value; }
        }

        /// <summary>
        /// This property get/sets the embedded process count value of the activity.
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get { return embeddedProcessCount; }
            set { embeddedProcessCount = value; }
        }

        /// <summary>
        /// This property get/sets the Job ID under which the activity is created.
        /// </summary>
        [DataMember]
        public string JobId
        {
            get { return jobId; }
            set { jobId = value; }
        }

        /// <summary>
        /// This property get/sets the Priority at which to execute the activity.
        /// </summary>
        [DataMember]
        public short Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// This property get/sets the Activity Status.
        /// </summary>
        [DataMember]
        public LiveActivityStatus Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// This property get/sets the Activity Due Date.
        /// </summary>
        [DataMember]
        public DateTime DueDate
        {
            get { return dueDate; }
            set { dueDate = value; }
        }

        /// <summary>
        /// This property get/sets the Identity of the process.
        /// </summary>
        [DataMember]
        public ProcessIdentity Process
        {
            get { return process; }
            set { process = value; }
        }

        /// <summary>
        /// This property get/sets the Activity Type.
        /// </summary>
        [DataMember]
        public ActivityType ActivityType
        {
            get { return activityType; }
            set { activityType = value; }
        }

        /// <summary>
        /// This property get/sets the name of the activity.
        /// </summary>
        [DataMember]
        public string ActivityName
        {
            get { return activityName; }
            set { activityName = value; }
        }

        /// <summary>
        /// This property get/sets the Help text of the activity.
        /// </summary>
        [DataMember]
        public string HelpText
        {
            get { return helpText; }
            set { helpText = value; }
        }

        /// <summary>
        /// This property get/sets the file associated with the activity.
        /// </summary>      
        [DataMember]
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

        /// <summary>
        /// This property holds the input and output variables associate with an activity.
        /// </summary>
        [DataMember]
        public InputOutputVariables InputOutputVariables
        {
            get
            {
                return inputOutputVariables;
            }

            set
            {
                inputOutputVariables = value;
            }
        }

        /// <summary>
        /// This property get/sets the sub node identifier value of the activity.
        /// </summary>
        [DataMember]
        public short SubNodeId { get; set; }

        /// <summary>
        /// This property get/sets the dot net activity.
        /// </summary>
        [DataMember]
        public DotNetActivity DotNetActivity { get; set; }

        /// <summary>
        /// This property get/sets the Web Service activity reference.  
        /// </summary>	
        [DataMember]
        public WebServiceActivitySummary WebServiceActivity { get; set; }

        /// <summary>
        /// This property get/sets the create new job activity reference.
        /// </summary>
        [DataMember]
        public CreateNewJobActivity CreateNewJobActivity { get; set; }

        /// <summary>
        /// This property get/sets activity script to execute.
        /// </summary>
        [DataMember]
        public string ScriptPreload { get; set; }

        /// <summary>
        /// This property get/sets the instance of the XML activity.
        /// </summary>
        [DataMember]
        public XmlActivity XmlActivity { get; set; }

        /// <summary>
        /// This property get/sets the instance of the resource info activity.
        /// </summary>
        [DataMember]
        public ResourceInfoActivity ResourceInfoActivity { get; set; }
    
        /// <summary>
        /// This property get/sets the instance of the job owner activity.
        /// </summary>	
        [DataMember]
        public JobOwnerActivity JobOwnerActivity { get; set; }

        /// <summary>
        /// This property get/sets the sleep activity sleep period.
        /// </summary>
        [DataMember]
        public int SleepPeriodInSeconds { get; set; }

        /// <summary>
        /// This property get/sets the instance of the job variable activity.
        /// </summary>
        [DataMember]
        public JobVariableMappingCollection JobVariableActivity { get; set; }

        /// <summary>
        /// This property get/sets the data access activity.
        /// </summary>
        [DataMember]
        public DataAccessActivity DataAccessActivity { get; set; }

        /// <summary>
        /// Gets or sets the VB.NET Script Activty.
        /// </summary>
        [DataMember]
        public VBDotNetScriptActivity VBDotNetScriptActivity { get; set; }

        /// <summary>
        /// Gets or sets the C# Script Activity.
        /// </summary>
        [DataMember]
        public CSharpScriptActivity CSharpScriptActivity { get; set; }

        /// <summary>
        /// Gets/Sets the collection of server references.
        /// </summary>
        [DataMember]
        public DotNetReferenceIdentityCollection ServerReferences { get; set; }

        /// <summary>
        /// This property stores the XML for type-specific data.
        /// </summary>      
        [DataMember]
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

        /// <summary>
        ///  This property stores the associate case id with a job.
        /// </summary>
        [DataMember]
        public string AssociatedCaseId
        {
            get
            {
                return associatedCaseId;
            }

            set
            {
                associatedCaseId = value;
            }
        }

        /// <summary>
        /// Gets or sets the script activity.
        /// </summary>
        [DataMember]
        public ScriptActivity ScriptActivity { get; set; }

        /// <summary>
        /// This property stores the ThreadpoolId value of the activity.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification="For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification="For Now no change in method name")]
        [DataMember]
        public short ThreadpoolId
        {
            get
            {
                return threadpoolId;
            }

            set
            {
                threadpoolId = value;
            }
        }

        /// <summary>
        /// This property stores the CustomData value of the activity.
        /// </summary>
        [DataMember]
        public string CustomData { get; set; }
    
        /// <summary>
        /// This property determines if the activity was only partially completed.
        /// </summary>
        [DataMember]
        public bool PartialCompletion
        {
            get
            {
                return partialCompletion;
            }

            set
            {
                partialCompletion = value;
            }
        }

        /// <summary>
        /// Gets or sets the design time type.
        /// </summary>
        [DataMember]
        public short DesignTimeType { get; set; }

        /// <summary>
        /// This property get/sets the activity type.
        /// </summary>
        [DataMember]
        public LiveActivityType LiveActivityType { get; set; }

        /// <summary>
        /// This property get/sets activity expected duration.
        /// </summary>
        [DataMember]
        public int ExpectedDurationInSeconds { get; set; }

        /// <summary>
        /// This property gets or sets the variable owner id.
        /// </summary>
        [DataMember]
        public string VariableOwnerId { get; set; }

        /// <summary>
        /// This property get/set a variable ParentProcess.
        /// </summary>
        [DataMember]
        public ProcessIdentity ParentProcess { get; set; }

        /// <summary>
        /// This property gets or sets the associated case process identity.
        /// </summary>
        [DataMember]
        public ProcessIdentity AssociatedCaseProcessIdentity { get; set; }

        /// <summary>
        /// This property gets or sets whether the job is a warm-up job.
        /// </summary>
        [DataMember]
        public Boolean IsWarmUpJob { get; set; }

        /// <summary>
        /// This property gets or sets the Cloud OCR mode of the job activity.
        /// </summary>
        [DataMember]
        public CloudOCRMode CloudOCRMode { get; set; }

        /// <summary>
        /// This property gets or sets a nullable datetime representing the time of an activity being taken by a threadpool.
        /// </summary>
        [DataMember]
        public DateTime? TakenTime { get; set; }

        /// <summary>
        /// This property gets or sets a datetime representing the time of an activity being added to an offline threadpool.
        /// </summary>
        [DataMember]
        public DateTime PendingTime { get; set; }

        /// <summary>
        /// This property get/sets the identity of the category for the activity.
        /// </summary>
        [DataMember]
        public string CategoryId { get; set; }
        #endregion

        /// <summary>
        /// MemberwiseClone is a shallow copy: Process, InputOutputVariables, ParentProcess and the
        /// other reference-typed members are shared with the source, so changing them through the
        /// clone also changes the original.
        /// </summary>
        public JobActivity Clone()
        {
            return (JobActivity)this.MemberwiseClone();
        }

        /// <summary>
        /// Runs from both the default constructor and OnDeserializing, because
        /// DataContractSerializer runs neither constructors nor field initializers. Every member a
        /// payload may omit needs its default set here.
        /// </summary>
        private void Initialize()
        {
            this.nodeId = 0;
            this.embeddedProcessCount = 0;
            this.jobId = string.Empty;
            this.priority = 0;
            // A fresh or deserialized activity starts as Pending unless the payload sets a status.
            this.status = LiveActivityStatus.Pending;
            // This is re-evaluated on deserialization, so a payload without DueDate gets the time
            // at which it was read.
            this.dueDate = System.DateTime.Now;
            this.process = new ProcessIdentity();
            this.activityType = ActivityType.OrdinaryActivity;
            this.activityName = string.Empty;
            this.helpText = string.Empty;
            this.associatedFile = string.Empty;
            this.inputOutputVariables = new InputOutputVariables();
            this.threadpoolId = 0;
            this.settingsXml = string.Empty;
            // ParentProcess and AssociatedCaseProcessIdentity are auto-properties with no
            // initializers, so only this method keeps them non-null.
            this.ParentProcess = new ProcessIdentity();
            this.associatedCaseId = string.Empty;
            // CloudOCRMode is set to None explicitly, not left at the enum's zero value.
            this.CloudOCRMode = CloudOCRMode.None;
            this.AssociatedCaseProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// Runs before members are read from the payload, so the values in the message overwrite
        /// these defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
