using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Triggers;

namespace DalsaTix.Core.Model.Jobs
{
	/// <summary>
	/// Contains the properties associated with the sub-job
	/// </summary>
	[DataContract]
	public class SubJobProperties
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public SubJobProperties()
		{
			Initialize();
		}

		/// <summary>
		/// Identity of the parent job
		/// </summary>
		[DataMember]
		public JobIdentity JobIdentity { get; set; }

		/// <summary>
		/// Identity of the subjob
		/// </summary>
		[DataMember]
		public JobIdentity SubJobIdentity { get; set; }

		/// <summary>
		/// Identity of the process associated with the sub-job
		/// </summary>
		[DataMember]
		public ProcessIdentity Process { get; set; }

		/// <summary>
		/// Identity of the variables associated with the sub-job
		/// </summary>
		[DataMember]
		public JobVariableCollection Variables { get; set; }

		/// <summary>
		/// Identity of the history associated with the sub-job
		/// </summary>
		[DataMember]
		public JobHistoryCollection History { get; set; }

		/// <summary>
		/// Identity of the process type associated with the sub-job
		/// </summary>
		[DataMember]
		public ProcessType ProcessType { get; set; }

		/// <summary>
		/// Identity of the date time associated with the sub-job
		/// </summary>
		[DataMember]
		public DateTime ExpectedFinishDateTime { get; set; }

		/// <summary>
		/// Identities of the roles associated with the sub-job
		/// </summary>
		[DataMember]
		public RoleCollection Roles { get; set; }

		/// <summary>
		/// The same defaults are used by the constructor and before deserialization. Because of
		/// that, collection and identity members are non-null unless a payload sets them to null.
		/// ProcessType keeps its enum default, and ExpectedFinishDateTime keeps DateTime.MinValue.
		/// </summary>
		private void Initialize()
		{
			JobIdentity = new JobIdentity();
			SubJobIdentity = new JobIdentity();
			Process = new ProcessIdentity();
			Variables = new JobVariableCollection();
			History = new JobHistoryCollection();
			Roles = new RoleCollection();
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// JobStateSummary
	/// </summary>
	[DataContract]
	public class JobStateSummary
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobStateSummary()
		{
			Initialize();
		}

		/// <summary>
		/// Identity of the Job
		/// </summary>
		[DataMember]
		public JobIdentity JobIdentity { get; set; }
		/// <summary>
		///  Process Identity in which the Job is there
		/// </summary>
		[DataMember]
		public ProcessIdentity ProcessIdentity { get; set; }
		/// <summary>
		/// Case Identity if the Job having any
		/// </summary>
		[DataMember]
		public CaseIdentity CaseIdentity { get; set; }
		/// <summary>
		/// Current State Identity of the job
		/// </summary>
		[DataMember]
		public StateIdentity StateIdentity { get; set; }
		/// <summary>
		/// Scope of the Job
		/// </summary>
		[DataMember]
		public short Scope { get; set; }

		/// <summary>
		/// Scope is set to 0 explicitly, which is the same as the short default. All identity
		/// members start as empty objects rather than null.
		/// </summary>
		void Initialize()
		{
			JobIdentity = new JobIdentity();
			ProcessIdentity = new ProcessIdentity();
			CaseIdentity = new CaseIdentity();
			StateIdentity = new StateIdentity();
			Scope = 0;
		}
		/// <summary>
		/// This runs before member values are read, for the same reason as the other records in
		/// this file.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Contains the filters extracted from job summary filter.
	/// </summary>
	[DataContract]
	public class JobCountFilter
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobCountFilter()
		{
			Initialize();
		}

		/// <summary>
		/// To specify job status filter
		/// </summary>
		[DataMember]
		public short JobStatusFilter { get; set; }

		/// <summary>
		/// To specify job type filter
		/// </summary>
		[DataMember]
		public short JobTypeFilter { get; set; }

		/// <summary>
		/// To specify due date
		/// </summary>
		[DataMember]
		public DateTime? DueDate { get; set; }

		/// <summary>
		/// To specify whether to get created jobs
		/// </summary>
		[DataMember]
		public bool GetJobsCreated { get; set; }

		/// <summary>
		/// To specify whether to get overdue jobs
		/// </summary>
		[DataMember]
		public bool GetJobsOverdue { get; set; }

		/// <summary>
		/// To specify whether to get pending jobs
		/// </summary>
		[DataMember]
		public bool GetJobsPending { get; set; }

		/// <summary>
		/// To specify required resource information
		/// </summary>
		[DataMember]
		public ResourceIdentity Resource { get; set; }

		/// <summary>
		/// To specify required WQD identity
		/// </summary>
		[DataMember]
		public WorkQueueDefinitionIdentity WorkQueueDefinitionIdentity { get; set; }

		/// <summary>
		/// Specify the Business process Id of the job
		/// </summary>
		[DataMember]
		public string BusinessProcessId { get; set; }

		[DataMember]
		public bool LiveJobs { get; set; }
		
		/// <summary>
		/// to specify whether to calculate bjob count
		/// </summary>
		[DataMember]
		public bool IsGetJobCount2 { get; set; }
		
		/// <summary>
		/// Only Resource gets a default. WorkQueueDefinitionIdentity and BusinessProcessId stay
		/// null, DueDate stays null, and all flags start false.
		/// </summary>
		void Initialize()
		{
			Resource = new ResourceIdentity();
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Contains the job information to perform duration escalation action
	/// </summary>
	[DataContract]
	public class JobDurationEscalation
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobDurationEscalation()
		{
			Initialize();
		}

		/// <summary>
		/// Constructs duratio escalation data for a given job and Escalation.
		/// </summary>
		/// <param name="job">Metadata of the job</param>
		/// <param name="durationEscalation">Duration Escalation data</param>
		public JobDurationEscalation(Job job, Trigger durationEscalation)
		{
			// Job, trigger and trigger identity must all be non-null, because each is dereferenced
			// below.
			ArgumentValidator.ValidateForNotNull("job", job);
			ArgumentValidator.ValidateForNotNull("budgerEscalation", durationEscalation);
			ArgumentValidator.ValidateForNotNull("budgerEscalation Identity", durationEscalation.Identity);
			// The job Id is read from job.Id. The budget escalation reads job.JobIdentity.Id
			// instead.
			JobId = job.Id;
			// Tolerance is copied unchanged. No derived value is computed from it here, unlike the
			// budget escalation.
			Tolerance = durationEscalation.Tolerance;
			EscalationId = durationEscalation.Identity.Id;
			// ExceptionMapId is copied only when a map exists and its Id is non-empty. Otherwise
			// it stays null.
			if (durationEscalation.ExceptionMap != null && !string.IsNullOrEmpty(durationEscalation.ExceptionMap.Id))
			{
				ExceptionMapId = durationEscalation.ExceptionMap.Id;
			}
			// AlertData is copied as a reference, so it may be null if the trigger has none.
			AlertData = durationEscalation.AlertTaskDetails;
			// The expected finish date comes from the job, not the trigger.
			ExpectedFinishDate = job.ExpFinishTime;
		}

		/// <summary>
		/// Job Id to be used for duration escalation.
		/// </summary>
		[DataMember]
		public string JobId { get; set; }

		/// <summary>
		/// Id of the escalation.
		/// </summary>
		[DataMember]
		public short EscalationId { get; set; }

		/// <summary>
		/// Value of Tolerance
		/// </summary>
		[DataMember]
		public int Tolerance { get; set; }

		/// <summary>
		/// Expected job finish date.
		/// </summary>
		[DataMember]
		public DateTime ExpectedFinishDate { get; set; }

        /// <summary>
        /// Exception Map identifier.
        /// </summary>
        [DataMember]
        public string ExceptionMapId { get; set; }

        /// <summary>
        /// Alert task details.
        /// </summary>
        [DataMember]
        public AlertTaskDetails AlertData { get; set; }

        /// <summary>
        /// Intentionally empty. It keeps the constructor and deserialization hook in the same shape
        /// as the other records, and every member starts at its type default.
        /// </summary>
        private void Initialize()
		{
			// do nothing
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Defines the details of Budget Escalation to be used by job manager.
	/// </summary>
	[DataContract]
	public class JobBudgetEscalation
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobBudgetEscalation()
		{
			Initialize();
		}

		/// <summary>
		/// Constructs budget escalation data for a given job and budget.
		/// </summary>
		/// <param name="job">Metadata of the job</param>
		/// <param name="budgetEscalation">Budget stored for a given escalation</param>
		public JobBudgetEscalation(Job job, Trigger budgetEscalation)
		{
			// Job, trigger and trigger identity must all be non-null, because each is dereferenced
			// below.
			ArgumentValidator.ValidateForNotNull("job", job);
			ArgumentValidator.ValidateForNotNull("budgerEscalation", budgetEscalation);
			ArgumentValidator.ValidateForNotNull("budgerEscalation Identity", budgetEscalation.Identity);
			// The job Id is read through job.JobIdentity here. The duration escalation reads
			// job.Id instead.
			JobId = job.JobIdentity.Id;
			// Tolerance is treated as a percentage of the job budget. The product is computed in
			// double before dividing by 100d, so fractions are kept: a budget of 2000 with
			// tolerance 15 gives 300, and a budget of 250 with tolerance 3 gives 7.5.
			EscalationCost = ((double)job.Budget * budgetEscalation.Tolerance) / 100d;
			EscalationId = budgetEscalation.Identity.Id;
			// ExceptionMapId is copied only when a map exists and its Id is non-empty. Otherwise
			// it stays null, because Initialize sets nothing.
			if (budgetEscalation.ExceptionMap != null && !string.IsNullOrEmpty(budgetEscalation.ExceptionMap.Id))
			{
				ExceptionMapId = budgetEscalation.ExceptionMap.Id;
			}
			// AlertData is copied as a reference, so it may be null if the trigger has none.
			AlertData = budgetEscalation.AlertTaskDetails;
		}

		/// <summary>
		/// Job Id to be used for milestone escalation.
		/// </summary>
		[DataMember]
		public string JobId { get; set; }

		/// <summary>
		/// Name of the escalation that if to be used.
		/// </summary>
		[DataMember]
		public short EscalationId { get; set; }

		/// <summary>
		/// Budget value that is to be used for escalation.
		/// </summary>
		[DataMember]
		public double EscalationCost { get; set; }

		/// <summary>
		/// map Id
		/// </summary>
		[DataMember]
		public string ExceptionMapId { get; set; }

		/// <summary>
		/// Alert data.
		/// </summary>
		[DataMember]
		public AlertTaskDetails AlertData { get; set; }

		/// <summary>
		/// Intentionally empty. Every member starts at its type default, and ExceptionMapId and
		/// AlertData stay null unless set.
		/// </summary>
		private void Initialize()
		{
			// do nothing.
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}


	/// <summary>
	/// Contains the details of a job, subjobs, history, calculations and variables to move to previous jobs.
	/// </summary>
	[DataContract]
	public class JobDetailsToMoveTo
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobDetailsToMoveTo()
		{
			Initialize();
		}

		/// <summary>
		/// Define instance variable for the job
		/// </summary>
		[DataMember]
		public Job Job { get; set; }

		/// <summary>
		/// Contains sub jobs belonging to the given job in <see cref="JobCollection"/> form.
		/// </summary>
		[DataMember]
		public JobCollection SubJobs { get; set; }

		/// <summary>
		/// Parent case reference for the job.
		/// </summary>
		[DataMember]
		public string CaseReference { get; set; }

		/// <summary>
		/// Initializes the job history type.
		/// </summary>
		[DataMember]
		public JobHistoryTableType JobHistoryType { get; set; }

		/// <summary>
		/// Contains variable definitions, variable groups, default values for the variables of the job that are to be archived.
		/// </summary>
		[DataMember]
		public VariableCollection VariableCollection { get; set; }

		/// <summary>
		/// Variable history for the job that are to be archived.
		/// </summary>
		[DataMember]
		public JobVariableHistoryCollection VariableHistoryCollection { get; set; }

		/// <summary>
		/// Work queue information for each task of the job that are to be archived.
		/// </summary>
		[DataMember]
		public WorkQueueDefinitionSummaryCollection WorkQueueDefinitionSummaryCollection { get; set; }

		/// <summary>
		/// Job notes of a job that are to be archived.
		/// </summary>
		[DataMember]
		public JobNoteCollection JobNoteCollection { get; set; }

		/// <summary>
		/// Milestone information for job that are to be archived.
		/// </summary>
		[DataMember]
		public JobMilestoneCollection JobMilestoneCollection { get; set; }

		/// <summary>
		/// Event information of a job that are to be archived.
		/// </summary>
		[DataMember]
		public JobEventCollection JobEventCollection { get; set; }

		/// <summary>
		/// Volume, case and plan information of a job that are to be archived.
		/// </summary>
		[DataMember]
		public StateHistoryCollection JobStateHistoryCollection { get; set; }

		/// <summary>
		/// Contains all meta data information about the virtual files of a job that are to be archived.
		/// </summary>
		[DataMember]
		public VirtualFolderDocumentCollection VirtualFolderFilesData { get; set; }

		/// <summary>
		/// Contains all meta data information about the non persistent virtual folders of a job that are to be archived.
		/// </summary>
		[DataMember]
		public VirtualFolderDataCollection VirtualFoldersData { get; set; }

		/// <summary>
		/// Contains the post classification rules set for a job that are to be archived.
		/// </summary>
		[DataMember]
		public JobDocumentRuleCollection JobDocumentRuleCollection { get; set; }

		/// <summary>
		/// Contains the virtual documents that are belongs to the job which are to be archived.
		/// </summary>
		[DataMember]
		public JobDocumentCollection JobDocumentCollection { get; set; }

		/// <summary>
		/// Contains the current roles information that are grouped together by job id.
		/// </summary>
		[DataMember]
		public JobRoleCollection JobRolesCollection { get; set; }

		/// <summary>
		/// To specify the job status before it is archived.
		/// </summary>
		[DataMember]
		public JobStatus PreArchivingJobStatus { get; set; }

		/// <summary>
		/// Only these four members get defaults. Every other collection, Job and CaseReference stay
		/// null unless supplied, so readers must check them before use.
		/// </summary>
		void Initialize()
		{
			JobHistoryType = new JobHistoryTableType();
			VariableHistoryCollection = new JobVariableHistoryCollection();
			SubJobs = new JobCollection();
			JobNoteCollection = new JobNoteCollection();
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// A structure containing sufficient information to identify a job summary based on a given filtering criterion.
	/// </summary>
	[DataContract]
	public class JobSummaryFilter
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobSummaryFilter()
		{
			Initialize();
		}

		/// <summary>
		/// Filter applied to get job count.
		/// </summary>
		[DataMember]
		public JobFilter JobFilter { get; set; }

		/// <summary>
		/// Standard field type.
		/// </summary>
		[DataMember]
		public short GroupByStandardField { get; set; }

		/// <summary>
		/// Meta data field type
		/// </summary>
		[DataMember]
		public string GroupByMetadataField { get; set; }

		/// <summary>
		/// Standard field used for aggregation.
		/// </summary>
		[DataMember]
		public short AggregateStandardField { get; set; }

		/// <summary>
		/// Metafield used for aggregation
		/// </summary>
		[DataMember]
		public string AggregateMetadataField { get; set; }

		/// <summary>
		/// Type of aggregation.
		/// </summary>
		[DataMember]
		public short AggregateType { get; set; }

		/// <summary>
		/// To specify whether to use additional group by standard field
		/// </summary>
		[DataMember]
		public bool UseAdditionalGroupByStandardField { get; set; }

		/// <summary>
		/// Additional standard field used for grouping.
		/// </summary>
		[DataMember]
		public short AdditionalGroupByStandardField { get; set; }

		/// <summary>
		/// Time series to generate by.
		/// </summary>
		[DataMember]
		public TimeSeriesType TimeSeriesType { get; set; }

		/// <summary>
		/// JobFilter is created empty so callers can set its members without a null check. The
		/// group-by and aggregate fields keep their zero or null defaults.
		/// </summary>
		void Initialize()
		{
			JobFilter = new JobFilter();
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
	/// <summary>
	/// Contains the options to change job status from on-hold
	/// </summary>
	[DataContract]
	public class OnHoldOptions
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public OnHoldOptions()
		{
			Initialize();
		}

		/// <summary>
		/// Hold type information(Until Notified,Annually,Quarterly,Monthly...).
		/// </summary>
		[DataMember]
		public HoldType HoldType { get; set; }

		/// <summary>
		/// Date on which we have to change tha status to previous,
		/// if neccessary
		/// </summary>
		[DataMember]
		public DateTime ActivationDate { get; set; }

		/// <summary>
		/// if we have to changethe status on a specified period of week
		/// </summary>
		[DataMember]
		public short ActivationPeriodWeeks { get; set; }

		/// <summary>
		/// if we have to change the status on a specified period of days
		/// </summary>
		[DataMember]
		public short ActivationPeriodDays { get; set; }

		/// <summary>
		/// if we have to change the status on a specified period of hours
		/// </summary>
		[DataMember]
		public short ActivationPeriodHours { get; set; }

		/// <summary>
		/// The user can type the reason to set the process to on hold.
		/// </summary>
		[DataMember]
		public string ReasonForHold { get; set; }

		/// <summary>
		/// bool to indicate whether we have to place all the jobs on hold
		/// </summary>
		[DataMember]
		public bool PlaceOnHoldAllAssociatedJobs { get; set; }

		/// <summary>
		/// ReasonForHold defaults to an empty string, so it is never null unless a payload or
		/// caller sets it to null. The activation period fields start at 0, and ActivationDate
		/// starts at DateTime.MinValue.
		/// </summary>
		void Initialize()
		{
			ReasonForHold = string.Empty;
		}
		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Contains the job information to perform milestone escalation action
	/// </summary>
	[DataContract]
	public class JobMilestoneEscalation
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobMilestoneEscalation()
		{
			Initialize();
		}

		/// <summary>
		/// Constructs milestone escalation data for a given job.
		/// </summary>
		/// <param name="ownerId">Job Id or Case Id</param>
		/// <param name="milestoneEscalation">Milestone Escalation data</param>
		/// <param name="milestoneTargetTime">Milestone reach time in Utc</param>
		public JobMilestoneEscalation(string ownerId, MilestoneEscalation milestoneEscalation, DateTime milestoneTargetTime)
		{
			// An empty owner Id is rejected as well as a null one.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
			ArgumentValidator.ValidateForNotNull("milestoneEscalation", milestoneEscalation);
			ArgumentValidator.ValidateForNotNull("milestoneEscalation Identity", milestoneEscalation.Identity);
			// Trigger must be non-null because the exception map and alert details below are read
			// from it.
			ArgumentValidator.ValidateForNotNull("Trigger", milestoneEscalation.Trigger);

			OwnerId = ownerId;
			// The milestone identity is taken from the escalation itself, while the escalation Id
			// is taken from its own property.
			Milestone = milestoneEscalation.Identity;
			EscalationId = milestoneEscalation.EscalationId;
			// Unlike the budget and duration escalations, this checks only that the map exists. An
			// empty map Id is copied as-is, so ExceptionMapId can be an empty string here as well
			// as null.
			if (milestoneEscalation.Trigger.ExceptionMap != null)
			{
				ExceptionMapId = milestoneEscalation.Trigger.ExceptionMap.Id;
			}
			// AlertData is copied as a reference, so it may be null if the trigger has none.
			AlertData = milestoneEscalation.Trigger.AlertTaskDetails;
			// The target time is stored exactly as passed, and its DateTime.Kind is not changed.
			// The caller must supply it in the form readers expect.
			MilestoneTargetTime = milestoneTargetTime;
		}

		/// <summary>
		/// Job Id / Case Id to be used for milestone escalation.
		/// </summary>
		[DataMember]
		public string OwnerId { get; set; }

		/// <summary>
		/// Milestone that is to be used for escalation.
		/// </summary>
		[DataMember]
		public MilestoneIdentity Milestone { get; set; }

		/// <summary>
		/// Name of the escalation that if to be used.
		/// </summary>
		[DataMember]
		public short EscalationId { get; set; }

		/// <summary>
		/// Utc of Score card time.
		/// </summary>
		[DataMember]
		public DateTime MilestoneTargetTime { get; set; }

		/// <summary>
		/// Exception map Id
		/// </summary>
		[DataMember]
		public string ExceptionMapId { get; set; }

		/// <summary>
		/// Alert data
		/// </summary>
		[DataMember]
		public AlertTaskDetails AlertData { get; set; }

		/// <summary>
		/// Intentionally empty. Milestone, ExceptionMapId and AlertData stay null unless set by the
		/// constructor or a payload.
		/// </summary>
		void Initialize()
		{
			// do nothing
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Contains the filters being applied to job restart job details.
	/// </summary>
	[DataContract]
	public class JobRestartInfo
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobRestartInfo()
		{
			Initialize();
		}

		/// <summary>
		/// Process Identity
		/// </summary>
		[DataMember]
		public ProcessIdentity ProcessIdentity { get; set; }

		/// <summary>
		/// Primary Process Identity
		/// </summary>
		[DataMember]
		public ProcessIdentity PrimaryProcessIdentity { get; set; }

		/// <summary>
		/// LiveActivityCollection
		/// </summary>
		[DataMember]
		public LiveActivityCollection Activities { get; set; }

		/// <summary>
		/// The flag to check if the job need to restart from the begining
		/// </summary>
		[DataMember]
		public bool RestartJobFromBeginning { get; set; }

		/// <summary>
		/// Property to indicate the Evaluation Embedded Process Count.
		/// </summary>
		[DataMember]
		public short EvaluationEmbeddedProcessCount { get; set; }

		/// <summary>
		/// Property to indicate the current Embedded Process Count.
		/// </summary>
		[DataMember]
		public short CurrentEmbeddedProcessCount { get; set; }

		/// <summary>
		/// Property to indicate the sub job Embedded Process Count.
		/// </summary>
		[DataMember]
		public short SubJobEmbeddedProcessCount { get; set; }

		/// <summary>
		/// Flag to check if the subjob is active
		/// </summary>
		[DataMember]
		public bool SubJobActive { get; set; }

		/// <summary>
		/// node Type
		/// </summary>
		[DataMember]
		public NodeType NodeType { get; set; }

		/// <summary>
		/// Document Count
		/// </summary>
		[DataMember]
		public int DocumentCount { get; set; }

		/// <summary>
		/// Page Count
		/// </summary>
		[DataMember]
		public int PageCount { get; set; }

		/// <summary>
		/// NodeType starts at NodeType.None. PrimaryProcessIdentity and Activities stay null, and
		/// the counts and flags start at zero and false.
		/// </summary>
		void Initialize()
		{
			ProcessIdentity = new ProcessIdentity();
			NodeType = NodeType.None;
		}
		/// <summary>
		/// This runs before member values are read, so NodeType and ProcessIdentity have defaults
		/// when the payload omits them.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

	}

	/// <summary>
	/// Represents the roles that are to be saved in to the previous job tables.
	/// </summary>
	[DataContract]
	public class JobRole
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobRole()
		{
			Initialize();
		}

		/// <summary>
		/// Constructs JobRole.
		/// </summary>
		/// <param name="ownerId">Job Id or Case Id</param>
		/// <param name="roleData">Information about the role pick by the user from the GUI</param>
		public JobRole(string ownerId, Role roleData)
		{
			// The owner Id must be non-empty because roles are saved under it.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
			ArgumentValidator.ValidateForNotNull("roleData", roleData);
			// This constructor skips Initialize. Both members are assigned here, so no default is
			// lost.
			OwnerId = ownerId;
			RoleData = roleData;
		}

		/// <summary>
		/// Unique id that is to be used for saving the roles belonging to a particular case or job.
		/// </summary>
		[DataMember]
		public string OwnerId { get; set; }

		/// <summary>
		/// Specific identity information of a role picked by the user from the GUI.
		/// </summary>
		[DataMember]
		public Role RoleData { get; set; }

		void Initialize()
		{
			// Defaults give a role with an empty owner and an empty Role instead of nulls.
			OwnerId = string.Empty;
			RoleData = new Role();
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Represents the list of jobs
	/// </summary>
	[DataContract]
	public class JobList
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobList()
		{
			Initialize();
		}

		/// <summary>
		/// MetaFields being associated with the given job details
		/// </summary>
		[DataMember]
		public MetaFieldDetailsCollection MetaFieldDetails { get; set; }

		/// <summary>
		/// Summary details of the job
		/// </summary>
		[DataMember]
		public JobSummaryCollection JobDetails { get; set; }

		/// <summary>
		/// Gets/Sets the total number jobs count.
		/// </summary>
		[DataMember]
		public int JobCount { get; set; }

		/// <summary>
		/// Gets/Sets columns names. Internally requied to build column headers.
		/// </summary>
		[DataMember]
		public StringCollection Columns { get; set; }

		/// <summary>
		/// WorkQueueField Collection
		/// </summary>
		[DataMember]
		public WorkQueueDefinitionFieldIdentityCollection WorkQueueFields { get; set; }

		/// <summary>
		/// Total Job Count.
		/// </summary>
		[DataMember]
		public int TotalJobCount { get; set; }

		/// <summary>
		/// Identifies weather to use the Integration capable SLABar Image.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "Ok")]
		[DataMember]
		public bool UseJobSLABarImage { get; set; }

		/// <summary>
		/// WorkQueueFields gets no default and stays null unless supplied. JobCount starts at 0.
		/// </summary>
		void Initialize()
		{
			JobDetails = new JobSummaryCollection();
			MetaFieldDetails = new MetaFieldDetailsCollection();
			Columns = new StringCollection();
			// -1 is the default for the total count, and a payload without TotalJobCount also ends
			// up with -1 rather than 0. Any code that reads this value must allow for -1 as well
			// as real counts of zero or more.
			TotalJobCount = -1;
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Class for Archived Job state Identity
	/// </summary>
	[DataContract]
	public class JobStateHistory
	{
		/// <summary>
		/// Constructs TS object
		/// </summary>
		public JobStateHistory()
		{
			Initialize();
		}

		/// <summary>
		/// Job identity information of the job.
		/// </summary>
		[DataMember]
		public JobIdentity JobIdentity { get; set; }

		/// <summary>
		/// The time at which the job changed it's state.
		/// </summary>
		[DataMember]
		public DateTime PerformedTime { get; set; }

		/// <summary>
		/// Identity of the resource changed the current state.
		/// </summary>
		[DataMember]
		public ResourceIdentity ResourceIdentity { get; set; }

		/// <summary>
		/// Identity of the state.
		/// </summary>
		[DataMember]
		public StateIdentity StateIdentity { get; set; }

		/// <summary>
		/// All three identities start as empty objects, so a history entry read without them still
		/// has non-null identities.
		/// </summary>
		void Initialize()
		{
			JobIdentity = new JobIdentity();
			ResourceIdentity = new ResourceIdentity();
			StateIdentity = new StateIdentity();
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Container for purge jobs options
	/// </summary>
	[DataContract]
	public class PurgeJobsOptions
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public PurgeJobsOptions()
		{
			Initialize();
		}

		/// <summary>
		/// Start date for purge which as applicable is used only for the finished tables
		/// </summary>
		[DataMember]
		public DateTime? FromDate { get; set; }

		/// <summary>
		/// End date for purge which as applicable is used only for the finished tables
		/// </summary>
		[DataMember]
		public DateTime? ToDate { get; set; }

		/// <summary>
		/// The flag purge live data
		/// </summary>
		[DataMember]
		public bool PurgeLiveData { get; set; }

		/// <summary>
		/// The Flag purge Finished and Archived Data
		/// </summary>
		[DataMember]
		public bool PurgeFinishedData { get; set; }

		/// <summary>
		/// Both dates start as null. Both purge flags start false, so a default instance requests
		/// no purge of live or finished data.
		/// </summary>
		void Initialize()
		{
			FromDate = null;
			ToDate = null;
		}

		/// <summary>
		/// Method to initialize lists after calling the constructor with no parameters.
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
