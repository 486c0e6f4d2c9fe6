namespace DalsaTix.Core.Model.Jobs
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Transactions;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessCalendars;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Processes.Test;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents a job, that is an instance of a process.
    /// </summary>
    [DataContract]
    public class Job
    {
        private double processVersion;
        private bool forceVariableRetrievalFromJob;
        private bool inMemoryVariablesOnly;
        private bool supportsSkinning;
        private bool synchronous = false;
        private bool includeInAnalytics;
        private string processId = string.Empty;
        private ProcessIdentity subProcessIdentity = new ProcessIdentity();
        private ProcessIdentity evaluationProcessIdentity = new ProcessIdentity();
        private JobVariableCollection jobVariables = new JobVariableCollection();
        private string variableOwnerId = string.Empty;
        private CaseIdentity associatedCaseJob = new CaseIdentity();
        private ResourceIdentity resourceIdentity = new ResourceIdentity();
        private LiveActivityResourceSequenceCollection liveNodeResSeq = new LiveActivityResourceSequenceCollection();
        private JobIdentity jobIdentity = new JobIdentity();
        private SkinIdentity skinIdentity = new SkinIdentity();
        private JobMilestoneEscalationCollection jobMilestoneEscalations = new JobMilestoneEscalationCollection();

        /// <summary>
        /// Initializes a new instance of the Job class.
        /// </summary>
        public Job()
        {
            this.Initialize(string.Empty);
        }

        /// <summary>
        /// Initializes a new instance of the Job class with the specified parameters.
        /// </summary>
        /// <param name="jobSummary">The job summary contains the details required for initial.</param>
        public Job(JobSummary jobSummary)
        {
            ArgumentValidator.ValidateForNotNull("jobSummary", jobSummary);

            this.jobIdentity.Id = jobSummary.Id;
            this.ProcessId = jobSummary.ProcessId;
            this.processVersion = jobSummary.ProcessVersion;
            this.ProcessType = jobSummary.ProcessType;
            // ProcessIdentity returns a new object on every get, so these two assignments change a
            // temporary copy and have no effect. ProcessId and processVersion are already set
            // directly above.
            this.ProcessIdentity.Id = this.processId;
            this.ProcessIdentity.Version = this.processVersion;
            this.JobType = jobSummary.JobType;
            this.associatedCaseJob.CaseId = jobSummary.AssociatedCaseId;
            this.Status = jobSummary.JobStatus;
            this.ArchiveFinishedJob = jobSummary.ArchiveFinishedJob;
            this.WorkQueueDefinitionId = jobSummary.WorkQueueDefinitionId;
            this.CustomData = jobSummary.CustomData;
            this.SkinId = jobSummary.SkinId;
            this.ProcessName = jobSummary.ProcessName;
            this.jobIdentity.SubJobId = jobSummary.SubJobId;
            this.Creator = jobSummary.Creator;
            this.CreationTime = jobSummary.CreationTime;
            // If the summary has no finish time, FinishTime stays at DateTime.MinValue.
            if (jobSummary.FinishTime.HasValue)
            {
                this.FinishTime = jobSummary.FinishTime.Value;
            }

            this.Priority = jobSummary.Priority;
            this.State = jobSummary.JobState;

            if (!string.IsNullOrEmpty(jobSummary.CaseRef))
            {
                this.associatedCaseJob.CaseReference = jobSummary.CaseRef;
            }

            // A sub-job keeps its variables under its SubJobId. A top-level job keeps them under
            // its own Id.
            if (!string.IsNullOrEmpty(jobSummary.SubJobId))
            {
                this.variableOwnerId = jobSummary.SubJobId;
            }
            else
            {
                this.variableOwnerId = jobSummary.Id;
            }

            this.EmbeddedProcessCount = jobSummary.EmbeddedProcessCount;

            this.JobMilestones = new JobMilestoneCollection();
            this.MachineId = GlobalSettings.MachineId;
            this.TestDebugMode = jobSummary.TestDebugMode;
            this.DataProcess = new ProcessIdentity();
        }

        /// <summary>
        /// Initializes a new instance of the Job class with the specified parameters.
        /// </summary>
        /// <param name="jobProperties">The job properties contains the details required for initial.</param>
        public Job(JobProperties jobProperties)
        {
            ArgumentValidator.ValidateForNotNull("jobProperties", jobProperties);

            // The identity objects from jobProperties are taken by reference, not copied, so later
            // changes through this job also change jobProperties.
            this.jobIdentity = jobProperties.JobIdentity;
            this.ProcessIdentity = jobProperties.ProcessIdentity;
            this.ProcessType = jobProperties.ProcessType;
            this.JobType = jobProperties.JobType;
            this.associatedCaseJob = jobProperties.AssociatedCase;
            this.Status = jobProperties.JobStatus;
            this.SkinId = jobProperties.SkinId;
            this.ProcessName = jobProperties.ProcessIdentity.Name;
            this.Creator = jobProperties.Creator;
            this.CreationTime = jobProperties.CreateDate;
            this.FinishTime = jobProperties.FinishDate;
            this.State = jobProperties.JobState;
            this.variableOwnerId = jobProperties.JobIdentity.Id;
            this.Budget = Convert.ToDecimal(jobProperties.Budget);
            this.ActualCost = Convert.ToDecimal(jobProperties.Cost);
            this.Creator = jobProperties.Creator;
            this.ExpectedCost = Convert.ToDecimal(jobProperties.ExpectedCost);
            this.ExpectedDurationInSeconds = jobProperties.ExpectedDurationInSeconds;
            this.ExpFinishTime = jobProperties.ExpectedFinishDate;
            this.JobMilestones = jobProperties.Milestones;
            this.Spend = Convert.ToDecimal(jobProperties.JobSpend);
            this.JobPercent = jobProperties.JobPercent;
            this.State = jobProperties.JobState;
            this.HoldTime = jobProperties.HoldTime;
            this.JobOwner = jobProperties.Owner;
            // A new SkinIdentity is created after SkinId was set on the old one, so SkinId is
            // written a second time below.
            this.skinIdentity = new SkinIdentity();
            this.skinIdentity.Id = jobProperties.SkinId;
            this.StartTime = jobProperties.StartTime;
            // With null Variables, JobVariables stays the empty collection from the field
            // initializer.
            if (jobProperties.Variables != null)
            {
                this.JobVariables = new JobVariableCollection(jobProperties.Variables);
            }

            this.MachineId = GlobalSettings.MachineId;
            this.DataProcess = new ProcessIdentity();
        }

        /// <summary>
        /// Initializes a new instance of the Job class with the specified parameters.
        /// </summary>
        /// <param name="jobId">The id of the job.</param>
        /// <param name="processSummary">The summary of the process.</param>
        /// <param name="caseJobIdentity">The id of the case.</param>
        /// <param name="creator">The username of the person logged in as resource.</param>
        /// <param name="processVariables">The process Variables.</param>
        /// <param name="processInputVariables">The process input variables.</param>
        /// <param name="processInitialization">The Process Initialization data</param>
        /// <param name="testDebugMode">test/debug for trigger options</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "processInputVariables",
            Justification = "This might be added for some other reason.")]
        [SuppressMessage(
            "Microsoft.Maintainability", 
            "CA1502:AvoidExcessiveComplexity", 
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
            "Microsoft.Maintainability", 
            "CA1506:AvoidExcessiveClassCoupling", 
            Justification = "Simple method happens to be highly coupled.")]
        public Job(
            string jobId,
            ProcessSummary processSummary,
            CaseIdentity caseJobIdentity,
            ResourceIdentity creator,
            VariableCollection processVariables,
            JobVariableCollection processInputVariables,
            ProcessInitialization processInitialization,
            TestDebugMode testDebugMode = TestDebugMode.Normal)
        {
            this.InitializeJob(
                jobId,
                processSummary,
                caseJobIdentity,
                creator,
                processVariables,
                processInitialization,
                testDebugMode);
        }
          
        /// <summary>
        /// Initializes a new instance of the Job class with the specified parameters.
        /// </summary>
        /// <param name="parentJob">The parent job.</param>
        /// <param name="processData">The process data.</param>
        /// <param name="parentVariables">The parent variables.</param>
        /// <param name="jobEmbeddedProcessCount">The job embedded process count.</param>
        public Job(Job parentJob, ProcessData processData, JobVariableCollection parentVariables, short jobEmbeddedProcessCount)
        {
            // If parentJob or processData is null, nothing is initialized, and every backing field
            // keeps only its declared initializer.
            if (parentJob != null && processData != null)
            {
                // This passes an empty id so that a new GUID is generated, and a null case
                // identity so that SetJobType sees no case. The job type is then forced to SubJob
                // below.
                this.InitializeJob(string.Empty, processData.ProcessSummary, null, parentJob.Creator, new VariableCollection(), null, TestDebugMode.Normal);
                this.ProcessIdentity = processData.ProcessSummary.Identity;
                this.ProcessType = processData.ProcessSummary.ProcessType;
                // This value is overwritten a few lines later by the category of processData. Only
                // the later assignment takes effect.
                this.CategoryId = parentJob.CategoryId;
                this.ExpectedCost = Convert.ToDecimal(processData.ExpectedCost);
                this.RootJobId = parentJob.RootJobId;
                this.OwnerProcessId = processData.ProcessSummary.OwnerId;
                this.JobType = JobType.SubJob;
                this.ProcessName = processData.ProcessSummary.Identity.Name;
                this.CategoryId = processData.Category.Id;
                // The case identity object is shared with the parent job, not copied.
                this.AssociatedCaseJob = parentJob.AssociatedCaseJob;
                this.EmbeddedProcessCount = jobEmbeddedProcessCount;
                // The parent's variables are appended after the variables the sub-job took from
                // its own empty process collection.
                this.JobVariables.AddRange(parentVariables);
                this.ResourceName = "TaldeRo";
            }
        }

        /// <summary>
        /// Initializes a new instance of the Job class with the specified parameters.
        /// </summary>
        /// <param name="jobId">Unique ID of Job</param>
        public Job(string jobId)
        {
            this.Initialize(jobId);
        }

        /// <summary>
        /// Gets or sets the Data process identity of the job.
        /// </summary>
        [DataMember]
        public ProcessIdentity DataProcess { get; set; }

        /// <summary>
        /// Gets or sets embedded process name.
        /// </summary>
        [DataMember]
        public string EmbeddedProcessName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is new job.
        /// </summary>
        [DataMember]
        public bool NewJob { get; set; }

        /// <summary>
        /// Gets or sets the id of the job.
        /// </summary>
        [DataMember]
        public string Id
        {
            get
            {
                // This getter creates the identity lazily when it is null. The setter and the
                // other identity-backed properties do not, so they throw when jobIdentity is null.
                if (this.jobIdentity == null)
                {
                    this.jobIdentity = new JobIdentity();
                }

                return this.jobIdentity.Id;
            }

            set
            {
                this.jobIdentity.Id = value;
            }
        }

        /// <summary>
        /// Gets or sets the id of the process of the job.
        /// </summary>
        [DataMember]
        public string ProcessId
        {
            get
            {
                return this.processId;
            }

            set
            {
                this.processId = value;
            }
        }

        /// <summary>
        /// Gets or sets the version of the process of the job.
        /// </summary>
        [DataMember]
        public double ProcessVersion
        {
            get
            {
                return this.processVersion;
            }

            set
            {
                this.processVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to retrieve variables in memory only.
        /// </summary>
        [DataMember]
        public bool InMemoryVariablesOnly
        {
            get
            {
                return this.inMemoryVariablesOnly;
            }

            set
            {
                this.inMemoryVariablesOnly = value;
            }
        }

        /// <summary>
        /// Gets the job identity that is Id and subjobId.
        /// </summary>
        public JobIdentity JobIdentity
        {
            get
            {
                return this.jobIdentity;
            }
        }

        /// <summary>
        /// Gets or sets the subjob id of the job.
        /// </summary>
        [DataMember]
        public string SubJobId
        {
            get
            {
                return this.jobIdentity.SubJobId;
            }

            set
            {
                this.jobIdentity.SubJobId = value;
            }
        }

        /// <summary>
        /// Gets or sets the process identity that is Id, Version and Name.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get
            {
                // A new object is built on each get, so setting members on the returned value does
                // not change the job.
                return new ProcessIdentity { Id = this.ProcessId, Version = this.ProcessVersion, Name = this.ProcessName };
            }

            set
            {
                // Assigning null is ignored, and the current process id, version and name are
                // kept.
                if (value != null)
                {
                    this.ProcessId = value.Id;
                    this.ProcessVersion = value.Version;
                    this.ProcessName = value.Name;
                }
            }
        }

        /// <summary>
        /// Gets or sets the associated case of the job.
        /// </summary>
        [DataMember]
        public CaseIdentity AssociatedCaseJob
        {
            get
            {
                return this.associatedCaseJob;
            }

            set
            {
                this.associatedCaseJob = value;
            }
        }

        /// <summary>
        /// Gets or sets the process count started by the job.
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get
            {
                return this.jobIdentity.EmbeddedProcessCount;
            }

            set
            {
                this.jobIdentity.EmbeddedProcessCount = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the process.
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }
        
        /// <summary>
        /// Gets or sets the creation time of the job.
        /// </summary>
        [DataMember]
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// Gets or sets the start time of the job.
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the finish time of the job.
        /// </summary>
        [DataMember]
        public DateTime FinishTime { get; set; }

        [DataMember]
        public DateTime ExpFinishTime { get; set; }
        
        /// <summary>
        /// Gets or sets the job status that define the job whether it is new/complete/hold/terminated/cancelled/chained/archived/terminating/held.
        /// </summary>
        [DataMember]
        public JobStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the node state name of the job.
        /// </summary>
        [DataMember]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the cost expenditure of the job.
        /// </summary>
        [DataMember]
        public short CostOver { get; set; }

        /// <summary>
        /// Gets or sets the duration overrun of the job.
        /// </summary>
        [DataMember]
        public short DurationOverrun { get; set; }

        /// <summary>
        /// Gets or sets the whether to perform clean up of the job or not.
        /// </summary>
        [DataMember]
        public short ArchiveFinishedJob { get; set; }

        /// <summary>
        /// Gets or sets the custom data of the job.
        /// </summary>
        [DataMember]
        public string CustomData { get; set; }

        /// <summary>
        /// Gets or sets the server machine id of the job used of execution.
        /// </summary>
        [DataMember]
        public short MachineId { get; set; }

        /// <summary>
        /// Gets or sets the case id of the job whom the exception is raised.
        /// </summary>
        [DataMember]
        public short ExceptionMap { get; set; }


        [DataMember]
        public JobRaisedBy RaisedBy { get; set; }

        /// <summary>
        /// Gets or sets the ExceptionCode.
        /// </summary>
        [DataMember]
        public string ExceptionCode { get; set; }

        /// <summary>
        /// Gets or sets the Id of the Owner process of this Job.
        /// </summary>
        [DataMember]
        public string OwnerProcessId { get; set; }

        /// <summary>
        /// Gets or sets the work queue id of the job.
        /// </summary>
        [DataMember]
        public string WorkQueueDefinitionId { get; set; }

        /// <summary>
        /// Gets or sets the priority of the job.
        /// </summary>
        [DataMember]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the budget assigned to the job as per specification of process of the job.
        /// </summary>
        [DataMember]
        public decimal Budget { get; set; }

        /// <summary>
        /// Gets or sets the JobType which defines the job type whether it is NormalJob or Subjob or Parallel or Test or Development or CaseInstance or BusinessRule or Integrator or AssociatedJob.
        /// </summary>
        [DataMember]
        public JobType JobType { get; set; }

        /// <summary>
        /// Gets or sets the root job of the job.
        /// </summary>
        [DataMember]
        public string RootJobId { get; set; }

        /// <summary>
        /// Gets or sets the category id of the job.
        /// </summary>
        [DataMember]
        public string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the latest modification time of the job.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedTime { get; set; }

        /// <summary>
        /// Gets or sets the Skin id of the job.
        /// </summary>
        [DataMember]
        public string SkinId
        {
            get
            {
                return this.skinIdentity.Id;
            }

            set
            {
                this.skinIdentity.Id = value;
            }
        }

        /// <summary>
        /// Gets or sets the skin version of the job.
        /// </summary>
        [DataMember]
        public double SkinVersion
        {
            get
            {
                return this.skinIdentity.Version;
            }

            set
            {
                this.skinIdentity.Version = value;
            }
        }

        /// <summary>
        /// Gets the skin identity of the job.
        /// </summary>
        public SkinIdentity SkinIdentity
        {
            get
            {
                return this.skinIdentity;
            }
        }

        /// <summary>
        /// Gets or sets the actual cost of the job.
        /// </summary>
        [DataMember]
        public decimal ActualCost { get; set; }

        /// <summary>
        /// Gets or sets the simulation data of a job created by a simulation (null for a real job).
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Simulation.SimulationData SimInfo { get; set; }

        /// <summary>
        /// Gets or sets the expected cost of the job as per specification of process of the job.
        /// </summary>
        [DataMember]
        public decimal ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the job actual duration time in seconds.
        /// </summary>
        [DataMember]
        public int ActualDurationInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the expected duration of the job as per specification of process of the job.
        /// </summary>
        [DataMember]
        public int ExpectedDurationInSeconds { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job is being assessed for sampling or not.
        /// </summary>
        [DataMember]
        public bool AssessedForSampling { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job is being assessed for checking or not.
        /// </summary>
        [DataMember]
        public bool AssessedForChecking { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job is being selected for sampling or not.
        /// </summary>
        [DataMember]
        public bool SelectedForSampling { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job is being selected for checking or not.
        /// </summary>
        [DataMember]
        public bool SelectedForChecking { get; set; }

        /// <summary>
        /// Gets or sets the job rating in the range one to five.
        /// </summary>
        [DataMember]
        public int Score { get; set; }

        /// <summary>
        /// Gets or sets the job creator or initiator that is the resource/person who had started the job.
        /// </summary>
        [DataMember]
        public ResourceIdentity Creator { get; set; }

        /// <summary>
        /// Gets or sets the resource name who has started the job.
        /// </summary>
        [DataMember]
        public string ResourceName { get; set; }

        /// <summary>
        /// Gets or sets the reason of the hold.
        /// </summary>
        [DataMember]
        public string ReasonForHold { get; set; }

        /// <summary>
        /// Gets or sets the job activation time.
        /// </summary>
        [DataMember]
        public DateTime? ActivationTime { get; set; }

        /// <summary>
        /// Gets or sets the time of holding the job.
        /// </summary>
        [DataMember]
        public DateTime? HoldTime { get; set; }

        /// <summary>
        /// Gets or sets the job spend.
        /// </summary>
        [DataMember]
        public decimal Spend { get; set; }

        /// <summary>
        /// Gets or sets the job owner or the resource/person who own the job.
        /// </summary>
        [DataMember]
        public ResourceIdentity JobOwner { get; set; }

        /// <summary>
        /// Gets or sets the server id on which the job is created.
        /// </summary>
        [DataMember]
        public string OriginServerId { get; set; }

        /// <summary>
        /// Gets or sets the process type which defines the process is BookedProcess or CaseDefinition or CaptureDefinition or ContentValidationDefinition or DataTransformationDefinition
        /// or Document or DocumentClassification or DocumentSetReviewDefinition or DocumentSetValidationDefinition or ExceptionHandlingDefinition or Folder or Form or ImageContent
        /// or Integration or LinearProcess or OCRContent or Page or RuleRepository or SelectionProcess or StructuredProcess or Unknown or WebPage or WorkManager.
        /// </summary>
        [DataMember]
        public ProcessType ProcessType { get; set; }

        /// <summary>
        /// Gets or sets the percentage of the state that how much state has been processed.
        /// </summary>
        [DataMember]
        public short StatePercent { get; set; }

        /// <summary>
        /// Gets or sets the percentage of job progress.
        /// </summary>
        [DataMember]
        public short JobPercent { get; set; }

        /// <summary>
        /// Gets or sets the due date of job execution corresponding to RED status.
        /// </summary>
        [DataMember]
        public DateTime SlaStatus2Date { get; set; }

        /// <summary>
        /// Gets or sets the  due date of job execution corresponding to AMBER status.
        /// </summary>
        [DataMember]
        public DateTime SlaStatus3Date { get; set; }

        /// <summary>
        /// Gets or sets the due date of job execution corresponding to GREEN status.
        /// </summary>
        [DataMember]
        public DateTime SlaStatus4Date { get; set; }

        /// <summary>
        /// Gets or sets the due date of job execution corresponding to DARK GREEN status.
        /// </summary>
        [DataMember]
        public DateTime SlaStatus5Date { get; set; }

        /// <summary>
        /// Gets or sets the subprocess identity of the job.
        /// </summary>
        [DataMember]
        public ProcessIdentity SubProcessIdentity
        {
            get
            {
                return this.subProcessIdentity;
            }

            set
            {
                this.subProcessIdentity = value;
            }
        }

        /// <summary>
        /// Gets or sets the evaluation Id and version of the rule on which group of rules are evaluated.
        /// </summary>
        [DataMember]
        public ProcessIdentity EvaluationProcessIdentity
        {
            get
            {
                return this.evaluationProcessIdentity;
            }

            set
            {
                this.evaluationProcessIdentity = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to forcefully retrieve the variable from job level.
        /// </summary>
        [DataMember]
        public bool ForceVariableRetrievalFromJob
        {
            get
            {
                return this.forceVariableRetrievalFromJob;
            }

            set
            {
                this.forceVariableRetrievalFromJob = value;
            }
        }

        /// <summary>
        /// Gets or sets the job variable collection.
        /// </summary>
        [DataMember]
        public JobVariableCollection JobVariables
        {
            get
            {
                return this.jobVariables;
            }

            set
            {
                this.jobVariables = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable owner id of the job.
        /// </summary>
        [DataMember]
        public string VariableOwnerId
        {
            get
            {
                return this.variableOwnerId;
            }

            set
            {
                this.variableOwnerId = value;
            }
        }

        /// <summary>
        /// Gets or sets the resource identity that is Id and username of the job creator.
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity
        {
            get
            {
                return this.resourceIdentity;
            }

            set
            {
                this.resourceIdentity = value;
            }
        }

        /// <summary>
        /// Gets or sets the live activity resource sequence collection.
        /// </summary>
        [DataMember]
        public LiveActivityResourceSequenceCollection LiveNodeResSeq
        {
            get
            {
                return this.liveNodeResSeq;
            }

            set
            {
                this.liveNodeResSeq = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Job is supporting skinning or not.
        /// </summary>
        public bool SupportsSkinning
        {
            get
            {
                return this.supportsSkinning;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Job is Synchronous or not.
        /// </summary>
        [DataMember]
        public bool Synchronous
        {
            get
            {
                return this.synchronous;
            }

            set
            {
                this.synchronous = value;
            }
        }

        /// <summary>
        /// Gets or sets the skin assembly id.
        /// </summary>
        [DataMember]
        public string SkinAssemblyId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job has floating roles or not.
        /// </summary>
        [DataMember]
        public bool HasFloatingRoles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job has milestones or not.
        /// </summary>
        [DataMember]
        public bool HasMilestones { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job has milestone triggers or not.
        /// </summary>
        [DataMember]
        public bool HasMilestoneTriggers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job has budget triggers or not.
        /// </summary>
        [DataMember]
        public bool HasBudgetTriggers { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the job has duration triggers or not.
        /// </summary>
        [DataMember]
        public bool HasDurationTriggers { get; set; }

        /// <summary>
        /// Gets or sets the roles of the job.
        /// </summary>
        [DataMember]
        public RoleCollection Roles { get; set; }

        /// <summary>
        /// Gets or sets the job milestones.
        /// </summary>
        [DataMember]
        public JobMilestoneCollection JobMilestones { get; set; }

        /// <summary>
        /// Gets or sets the job budget escalations.
        /// </summary>
        [DataMember]
        public JobBudgetEscalationCollection JobBudgetEscalations { get; set; }

        /// <summary>
        /// Gets or sets the job duration escalations.
        /// </summary>
        [DataMember]
        public JobDurationEscalationCollection JobDurationEscalations { get; set; }

        /// <summary>
        /// Gets or sets the job milestone escalations.
        /// </summary>
        [DataMember]
        public JobMilestoneEscalationCollection JobMilestoneEscalations
        {
            get
            {
                return this.jobMilestoneEscalations;
            }

            set
            {
                this.jobMilestoneEscalations = value;
            }
        }

        /// <summary>
        /// Gets or sets the Language of the job.
        /// </summary>
        [DataMember]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the work queue definition name of the job.
        /// </summary>
        [DataMember]
        public string WorkQueueDefinitionName { get; set; }

        /// <summary>
        /// Gets or sets the virtual folder structure of the job, here virtual folder structure is the folder path in which the process (from which this job is created) is exist.
        /// </summary>
        [DataMember]
        public string VirtualFolderStructure { get; set; }

        /// <summary>
        /// Gets or sets the job source.
        /// </summary>
        [DataMember]
        public string JobSource { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the capturing is enabled to the job or not.
        /// </summary>
        [DataMember]
        public bool CaptureEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to include this job into the analytics or not.
        /// </summary>
        [DataMember]
        public bool IncludeInAnalytics
        {
            get
            {
                return this.includeInAnalytics;
            }

            set
            {
                this.includeInAnalytics = value;
            }
        }

        /// <summary>
        /// Gets or sets the test and debug mode option provided by the system to test the jobs.
        /// </summary>
        [DataMember]
        public TestDebugMode TestDebugMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job's all roles data in archived DB is moved to live DB and assignments will not considered when locking roles to the job.
        /// </summary>
        [DataMember]
        public bool AreArchivedRoleMovedToLiveDB { get; set; }

        /// <summary>
        /// Gets or sets the Document Set Action Rules Json to perform the Action Rules defined in the document data process.
        /// </summary>
        [DataMember]
        public string DocumentSetRulesJson { get; set; }

        /// <summary>
        /// Gets or sets the associated test case identity.
        /// </summary>
        [DataMember]
        public TestCaseIdentity TestCaseIdentity { get; set; }

        /// <summary>
        /// Sets the SLA dates.
        /// </summary>
        /// <param name="finishTime">The finish time of the job.</param>
        /// <param name="processSummary">The summary of the process from which the job is created.</param>
        public void SetSlaDates(DateTime finishTime, ProcessSummary processSummary)
        {
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);

            var useBusinessDaysInDot = true;
            var useBusinessCalendar = GlobalSettings.UseBusinessCalendar;

            if (useBusinessCalendar)
            {
                useBusinessDaysInDot = false;
            }

            // Each threshold is turned into whole seconds. Business-day counting is switched off
            // when the business calendar is on, because the calendar then works out the working
            // time itself.
            var threshold2 = new TimeSpan(
                0, 0, 0, Duration.ConvertIntoSeconds(processSummary.Rag.SlaStatus2Threshold, useBusinessDaysInDot));
            var threshold3 = new TimeSpan(
                0, 0, 0, Duration.ConvertIntoSeconds(processSummary.Rag.SlaStatus3Threshold, useBusinessDaysInDot));
            var threshold4 = new TimeSpan(
                0, 0, 0, Duration.ConvertIntoSeconds(processSummary.Rag.SlaStatus4Threshold, useBusinessDaysInDot));
            var threshold5 = new TimeSpan(
                0, 0, 0, Duration.ConvertIntoSeconds(processSummary.Rag.SlaStatus5Threshold, useBusinessDaysInDot));

            // With the business calendar on, the Negative flag of each threshold goes to the
            // calendar. The plain subtraction below ignores that flag.
            if (useBusinessCalendar)
            {
                var businessCalendar = new BusinessCalendar();

                // The shared calendar properties are read with any ambient transaction suppressed,
                // so this read is never enlisted in or rolled back with the caller's transaction.
                using (var transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    businessCalendar.ReadFromSharedProperties();
                }

                this.SlaStatus2Date = businessCalendar.CalculateSlaDate(
                    finishTime, threshold2, processSummary.Rag.SlaStatus2Threshold.Negative);
                this.SlaStatus3Date = businessCalendar.CalculateSlaDate(
                    finishTime, threshold3, processSummary.Rag.SlaStatus3Threshold.Negative);
                this.SlaStatus4Date = businessCalendar.CalculateSlaDate(
                    finishTime, threshold4, processSummary.Rag.SlaStatus4Threshold.Negative);
                this.SlaStatus5Date = businessCalendar.CalculateSlaDate(
                    finishTime, threshold5, processSummary.Rag.SlaStatus5Threshold.Negative);
            }
            else
            {
                // Each due date is the finish time minus its threshold. For example, a finish time
                // of 18:00 with a 2-hour threshold gives a due date of 16:00.
                this.SlaStatus2Date = finishTime - threshold2;
                this.SlaStatus3Date = finishTime - threshold3;
                this.SlaStatus4Date = finishTime - threshold4;
                this.SlaStatus5Date = finishTime - threshold5;
            }
        }

        /// <summary>
        /// Sets the start time of the job.
        /// </summary>
        /// <param name="startTime">The date.</param>
        public void SetStartTime(DateTime startTime)
        {
            this.StartTime = startTime;
        }

        /// <summary>
        /// Sets the associated job properties.
        /// </summary>
        /// <param name="jobSummary">The job summary.</param>
        public void SetJobProperties(JobSummary jobSummary)
        {
            ArgumentValidator.ValidateForNotNull("jobSummary", jobSummary);

            this.ArchiveFinishedJob = jobSummary.ArchiveFinishedJob;
            this.CreationTime = jobSummary.CreationTime;
            this.AssociatedCaseJob.CaseId = jobSummary.AssociatedCaseId;
            this.JobType = jobSummary.JobType;
            this.ProcessName = jobSummary.ProcessName;
            this.AssociatedCaseJob.CaseReference = jobSummary.CaseRef;
            this.EmbeddedProcessCount = jobSummary.EmbeddedProcessCount;
            // ProcessId and ProcessVersion are taken from the parent process fields of the
            // summary, not from its own process fields.
            this.ProcessId = jobSummary.ParentProcessId;
            this.ProcessVersion = jobSummary.ParentProcessVersion;
            // Variables are always owned by the summary's Id here, even when a SubJobId is
            // present.
            this.VariableOwnerId = jobSummary.Id;
        }

        /// <summary>
        /// Resets the artefacts.
        /// </summary>
        public void ResetArtefacts()
        {
            // Only the duration escalations are cleared. Milestone and budget escalations are
            // kept.
            if (this.JobDurationEscalations != null)
            {
                this.JobDurationEscalations.Clear();
            }
        }

        /// <summary>
        /// Sets the type of the job.
        /// </summary>
        /// <param name="processType">Type of the process.</param>
        /// <param name="caseJobIdentity">Via case job identity.</param>
        private void SetJobType(ProcessType processType, CaseIdentity caseJobIdentity)
        {
            // The order of these checks matters. A case definition with no case reference becomes
            // its own case instance, and its reference is the job's own id. Because of that, Id
            // must already be set before SetJobType is called.
            if (processType == ProcessType.CaseDefinition && string.IsNullOrEmpty(caseJobIdentity.CaseReference))
            {
                this.JobType = JobType.CaseInstance;
                this.AssociatedCaseJob.CaseReference = this.Id;
            }
            else if (string.IsNullOrEmpty(caseJobIdentity.CaseReference) && string.IsNullOrEmpty(caseJobIdentity.CaseId))
            {
                this.JobType = JobType.NormalJob;
            }
            else if (!string.IsNullOrEmpty(caseJobIdentity.CaseReference))
            {
                this.JobType = JobType.CaseInstance;
            }
            else if (string.IsNullOrEmpty(caseJobIdentity.CaseReference) && !string.IsNullOrEmpty(caseJobIdentity.CaseId))
            {
                this.JobType = JobType.AssociatedJob;
            }
        }

        /// <summary>
        /// Initializes the job with specified parameters.
        /// </summary>
        /// <param name="jobId">Unique ID of the job.</param>
        /// <param name="processSummary">Summary of the process.</param>
        /// <param name="caseJobIdentity">Via case job identifier.</param>
        /// <param name="creator">ResourceIdentity of the creator.</param>
        /// <param name="processVariables">Variables at process level.</param>
        /// <param name="processInitialization">Variables at job level</param>
        /// <param name="testDebugMode">test/debug for trigger options</param>
        private void InitializeJob(
            string jobId,
            ProcessSummary processSummary,
            CaseIdentity caseJobIdentity,
            ResourceIdentity creator,
            VariableCollection processVariables,
            ProcessInitialization processInitialization,
            TestDebugMode testDebugMode = TestDebugMode.Normal)
        {
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("creator", creator);

            if (caseJobIdentity == null)
            {
                caseJobIdentity = new CaseIdentity();
            }

            // An empty or null jobId gets a newly generated sequential GUID. Otherwise the
            // caller's id is kept as it is.
            if (string.IsNullOrEmpty(jobId))
            {
                this.jobIdentity.Id = BinaryConverter.GenerateSequentialGuid();
            }
            else
            {
                this.jobIdentity.Id = jobId;
            }

            // SetJobType reads this.Id for case definitions, so this call has to come after the id
            // is assigned above.
            this.SetJobType(processSummary.ProcessType, caseJobIdentity);

            //// If the process is a business rule run in test/debug mode, we override the job type as Business rule
            if (processSummary.ProcessType.IsBusinessRule()
                && testDebugMode.IsTestDebugJob())
            {
                this.JobType = JobType.BusinessRule;
            }

            this.ProcessId = processSummary.Identity.Id;
            this.ProcessName = processSummary.Identity.Name;
            this.ProcessVersion = processSummary.Identity.Version;
            this.ProcessType = processSummary.ProcessType;

            if (processVariables != null)
            {
                this.jobVariables.PopulateJobVariables(processVariables);
            }

            if (this.AssociatedCaseJob == null)
            {
                this.AssociatedCaseJob = new CaseIdentity();
            }

            this.CategoryId = processSummary.Category.Id;
            // The case id falls back to the job's own id, so a job that is not associated with
            // another case is treated as its own case.
            if (this.JobType == JobType.AssociatedJob 
                && caseJobIdentity != null 
                && !string.IsNullOrEmpty(caseJobIdentity.CaseId))
            {
                this.AssociatedCaseJob.CaseId = caseJobIdentity.CaseId;
            }
            else
            {
                this.AssociatedCaseJob.CaseId = this.Id;
            }

            if (caseJobIdentity != null && !string.IsNullOrEmpty(caseJobIdentity.CaseReference))
            {
                this.AssociatedCaseJob.CaseReference = caseJobIdentity.CaseReference;
            }

            // A job built here is its own root. The parent-job constructor then overwrites
            // RootJobId with the parent's root.
            this.RootJobId = this.Id;
            this.JobMilestones = new JobMilestoneCollection();
            // Local time is used, not UTC. StartTime defaults to this same value when no start
            // date is given.
            this.CreationTime = DateTime.Now;
            this.MachineId = GlobalSettings.MachineId;
            this.ActualDurationInSeconds = 0;
            this.ExpectedDurationInSeconds = Duration.ConvertIntoSeconds(processSummary.ExpectedDuration);
            this.ActualCost = decimal.Zero;
            this.ExpectedCost = Convert.ToDecimal(processSummary.ExpectedCost, CultureInfo.InvariantCulture);
            this.ArchiveFinishedJob = processSummary.ArchiveFinishedJob;

            if (processInitialization != null && processInitialization.StartDate.HasValue)
            {
                this.StartTime = processInitialization.StartDate.Value;
            }
            else
            {
                this.StartTime = this.CreationTime;
            }

            this.Status = JobStatus.Active;

            // The finish time is set to a fixed placeholder date parsed with the invariant culture
            // (month/day/year). ExpFinishTime copies it.
            this.FinishTime = Convert.ToDateTime("12/12/2010", CultureInfo.InvariantCulture);
            this.ExpFinishTime = this.FinishTime;
            this.LastModifiedTime = DateTime.Now;
            // The SLA dates are set to now only so they hold a value. SetSlaDates computes the
            // real dates later.
            this.SlaStatus2Date = DateTime.Now;
            this.SlaStatus3Date = DateTime.Now;
            this.SlaStatus4Date = DateTime.Now;
            this.SlaStatus5Date = DateTime.Now;

            if (processSummary.WorkQueueDefinition != null)
            {
                this.WorkQueueDefinitionId = processSummary.WorkQueueDefinition.Id;
            }

            this.Priority = processSummary.Priority;

            if (processSummary.Budget != null)
            {
                // When the budget comes from a dynamic variable, the value stored here is a fixed
                // 10, not the variable's value.
                if (processSummary.Budget.DynamicVariable != null
                    && !string.IsNullOrEmpty(processSummary.Budget.DynamicVariable.Id))
                {
                    this.Budget = 10;
                }
                else
                {
                    // Convert.ToDecimal returns zero for a null value and throws on a string that
                    // cannot be parsed.
                    this.Budget = Convert.ToDecimal(processSummary.Budget.Value);
                }
            }

            this.Creator = creator;
            // Creator and ResourceIdentity end up as the same object, so a change made through one
            // is seen through the other.
            this.resourceIdentity = creator;
            this.OwnerProcessId = string.Empty;
            this.Roles = new RoleCollection();
            this.JobMilestones = new JobMilestoneCollection();
            this.JobMilestoneEscalations = new JobMilestoneEscalationCollection();
            this.JobDurationEscalations = new JobDurationEscalationCollection();
            this.JobBudgetEscalations = new JobBudgetEscalationCollection();
            this.JobOwner = new ResourceIdentity();

            // The owner id comes from the process owner when there is one, and from the creator
            // otherwise. The owner name always comes from the creator.
            if (!string.IsNullOrEmpty(processSummary.OwnerId))
            {
                this.JobOwner.Id = processSummary.OwnerId;
            }
            else
            {
                this.JobOwner.Id = creator.Id;
            }

            this.JobOwner.Name = creator.Name;
            this.supportsSkinning = processSummary.SupportsSkinning;
            this.synchronous = processSummary.Synchronous;
            // Variables are owned by the job's own id here. For sub-jobs, the JobSummary
            // constructor uses SubJobId instead.
            this.VariableOwnerId = this.jobIdentity.Id;
            this.VirtualFolderStructure = processSummary.FolderStructure;
            this.DataProcess = new ProcessIdentity();
            this.TestCaseIdentity = new TestCaseIdentity();
        }

        /// <summary>
        /// Initializes the job with the specified unique ID.
        /// </summary>
        /// <param name="jobId">The unique ID of the job.</param>
        private void Initialize(string jobId)
        {
            // Initializing all reference type properties.
            // Because Deserializing attribute looks like was not working for WCF refernce types, so explicitly calling the initializer function.
            this.processId = string.Empty;
            // The float literal widens exactly to the double value zero.
            this.processVersion = 0.0f;
            this.subProcessIdentity = new ProcessIdentity();
            this.evaluationProcessIdentity = new ProcessIdentity();
            this.forceVariableRetrievalFromJob = false;
            this.jobVariables = new JobVariableCollection();
            this.variableOwnerId = string.Empty;
            this.associatedCaseJob = new CaseIdentity();
            this.resourceIdentity = new ResourceIdentity();
            this.liveNodeResSeq = new LiveActivityResourceSequenceCollection();
            this.inMemoryVariablesOnly = false;
            this.jobIdentity = new JobIdentity();
            this.supportsSkinning = false;
            this.skinIdentity = new SkinIdentity();
            this.JobOwner = new ResourceIdentity();
            this.synchronous = false;
            // This repeats the assignment above, so any identity set in between would be lost.
            this.jobIdentity = new JobIdentity();

            if (!string.IsNullOrEmpty(jobId))
            {
                this.jobIdentity.Id = jobId;
                this.VariableOwnerId = jobId;
            }
            else
            {
                this.jobIdentity.Id = BinaryConverter.GenerateSequentialGuid();
                this.VariableOwnerId = this.jobIdentity.Id;
            }

            this.JobMilestones = new JobMilestoneCollection();
            this.JobMilestoneEscalations = new JobMilestoneEscalationCollection();
            this.DataProcess = new ProcessIdentity();
            this.TestCaseIdentity = new TestCaseIdentity();
        }

        /// <summary>
        /// Deserialize the job.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors or field initializers, so without
            // this call every backing field starts null and getters such as SkinId or the SubJobId
            // accessor would throw. This runs before any member is read, so a fresh job id is
            // generated here and then overwritten when the serialized Id arrives.
            this.Initialize(string.Empty);
            // ExceptionMap has not been filled yet when OnDeserializing runs, so it is still zero
            // here and RaisedBy is never set by this branch.
            if (this.ExceptionMap > 0)
            {
                this.RaisedBy = (JobRaisedBy)this.ExceptionMap;
            }
        }
    }
}
