namespace DalsaTix.Core.Model.Jobs
{
    // Use Statements
    using System;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    /// <summary>
    /// Maintains job related filter data for retrieving jobs.
    /// </summary>
    [DataContract]
    public class JobFilter : DBFilter
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="JobFilter"/> class.
        /// </summary>
        public JobFilter()
        {
            // Every reference member is given a fresh instance here, so code that reads a new
            // filter can dereference Case, Creator, Process, SortOptions and the other identity
            // members without a null check.
            Initialize();
        }

        #endregion Ctor

        #region Public Properties

        /// <summary>
        /// Gets or sets the Job Id.
        /// </summary>
        /// <value>Job Identifier.</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the SubJob Id.
        /// </summary>
        /// <value>SubJob Identifier.</value>
        [DataMember]
        public string SubJobId { get; set; }

        /// <summary>
        /// Gets or sets the Job's Case Id.
        /// </summary>
        /// <value> The Case Id.</value>
        [DataMember]
        public CaseIdentity Case { get; set; }

        /// <summary>
        /// Gets or sets the filter for starting the start time of the job.
        /// </summary>
        /// <value> The start time from.</value>
        [DataMember]
        public Nullable<DateTime> StartTimeFrom { get; set; }

        /// <summary>
        /// Gets or sets the filter for finishing the start time of the job.
        /// </summary>
        /// <value> The start time to.</value>
        [DataMember]
        public Nullable<DateTime> StartTimeTo { get; set; }

        /// <summary>
        /// Gets or sets the filter for starting the finish time of the job.
        /// </summary>
        /// <value> The finish time from.</value>
        [DataMember]
        public Nullable<DateTime> FinishTimeFrom { get; set; }

        /// <summary>
        /// Gets or sets the filter for finishing the finish time of the job.
        /// </summary>
        /// <value> The finish time to.</value>
        [DataMember]
        public Nullable<DateTime> FinishTimeTo { get; set; }

        /// <summary>
        /// Gets or sets the identity of the creator of the job.
        /// </summary>
        /// <value> The creator.</value>
        [DataMember]
        public ResourceIdentity Creator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether creator is a worker resource or not.
        /// </summary>
        /// <value> The is worker resource.</value>
        [DataMember]
        public bool IsWorkerResource { get; set; }

        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        /// <value> A ProcessIdentity.</value>
        [DataMember]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets process Status.
        /// </summary>
        /// <value> The job status.</value>
        [DataMember]
        public JobStatus JobStatus { get; set; }

        /// <summary>
        /// Gets or sets the Originating server as job owner.
        /// </summary>
        /// <value> The origin server.</value>
        [DataMember]
        public ServerIdentity OriginServer { get; set; }

        /// <summary>
        /// Gets or sets the maximum number to retrieve.
        /// </summary>
        /// <value> The maximum number to retrieve.</value>
        [DataMember]
        public int MaxNumberToRetrieve { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        /// <value> The category.</value>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether search In Sub categories is used.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool SearchInSubcategories { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use job priority.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool UseJobPriority { get; set; }

        /// <summary>
        /// Gets or sets the job priority.
        /// </summary>
        /// <value> The job priority.</value>
        [DataMember]
        public int JobPriority { get; set; }

        /// <summary>
        /// Gets or sets the filter for starting the due time of the job.
        /// </summary>
        /// <value> The due date from.</value>
        [DataMember]
        public Nullable<DateTime> DueDateFrom { get; set; }

        /// <summary>
        /// Gets or sets the filter for finishing the due time of the job.
        /// </summary>
        /// <value> The due date to.</value>
        [DataMember]
        public Nullable<DateTime> DueDateTo { get; set; }

        /// <summary>
        /// Gets or sets the work queue definition.
        /// </summary>
        /// <value> The work queue field collection.</value>
        [DataMember]
        public WorkQueueDefinition WorkQueueDefinition { get; set; }

        /// <summary>
        /// Gets or sets the Filter Criteria.
        /// </summary>
        /// <value> The Field Filter.</value>
        [DataMember]
        public FieldFilter FieldFilter { get; set; }

        /// <summary>
        /// Gets or sets job owner information.
        /// </summary>
        /// <value> The job owner.</value>
        [DataMember]
        public ResourceIdentity JobOwner { get; set; }

        /// <summary>
        /// Gets or sets the job state.
        /// </summary>
        /// <value> The job state.</value>
        [DataMember]
        public string JobState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use job type.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool UseJobType { get; set; }

        /// <summary>
        /// Gets or sets the job type.
        /// </summary>
        /// <value> The job type.</value>
        [DataMember]
        public JobType JobType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether job return priority.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool ReturnPriority { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether return job advance details.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool ReturnAdvancedJobDetails { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether returns extra SLA details.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool ReturnExtraSlaData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether returns due date.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool ReturnDueDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to return total job count.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool ReturnTotalJobCount { get; set; }

        /// <summary>
        /// Gets or sets the maximum work queue field count.
        /// </summary>
        /// <value> 0.</value>
        [DataMember]
        public short MaxWQFieldCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether return only nonarchived jobs.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool OnlyReturnNonArchivedJobs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether returns owner details.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool ReturnOwnerDetails { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether return null for finished Jobs.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool ReturnNullForFinishedTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Job View Access.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool JobViewAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use job status.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool UseJobStatus { get; set; }

        /// <summary>
        /// Gets or sets the Job Status Filter State.
        /// </summary>
        /// <value> JobCriteriaProgress.</value>
        [DataMember]
        public JobCriteriaStatus JobStatusFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use score filter.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool UseScoreFilter { get; set; }

        /// <summary>
        /// Gets or sets the user defined score filter.
        /// </summary>
        /// <value> ScoreFilter.</value>
        [DataMember]
        public ScoreFilter ScoreFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether returns score.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool ReturnScore { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is database Oracle.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is oracle; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsOracle { get; set; }

        /// <summary>
        /// Gets or sets data member for filter by list of CaseId/JobId.
        /// </summary>
        /// <value>
        /// The job ids filter.
        /// </value>
        [DataMember]
        public JobIdentityCollection JobIdsFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating excluded version filter.
        /// </summary>
        /// <value>
        ///     <c> Version less than given value. </c>
        /// </value>
        [DataMember]
        public double ExcludedVersion { get; set; }

        /// <summary>
        /// Gets or sets the filter for simulation id.
        /// </summary>
        /// <value> Simulation Id.</value>
        [DataMember]
        public string SimulationId { get; set; }

        /// <summary>
        /// Gets or sets the variables. This collection contains mapping between variable name (collection item name) and variable value (collection item value),
        /// that current process instance should contain. If value is null for the specific variable name
        /// [value to be (to value)] then only variable presence will be checked. If value is not null then it checks that value instead.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        [DataMember]
        public VariableValueCollection Variables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use job SLA.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool UseJobSla { get; set; }

        /// <summary>
        /// Gets or sets job SLA.
        /// </summary>
        /// <value> The job SLA.</value>
        [DataMember]
        public SlaStatusMode JobSla { get; set; }

        /// <summary>
        /// Gets or sets the Job Creator Filter.
        /// </summary>
        /// <value> DynamicResourceFilterType.None.</value>
        [DataMember]
        public DynamicResourceFilterType CreatorFilter { get; set; }

        /// <summary>
        /// Gets or sets the Job Owner Filter.
        /// </summary>
        /// <value> DynamicResourceFilterType.None.</value>
        [DataMember]
        public DynamicResourceFilterType JobOwnerFilter { get; set; }

        /// <summary>
        /// Gets or sets the filter type for starting the start time of the job.
        /// </summary>
        /// <value> The start time type.</value>
        [DataMember]
        public DueDateFilter StartTimeType { get; set; }

        /// <summary>
        /// Gets or sets the filter type for the ending the end time of the job.
        /// </summary>
        /// <value> The finish time type.</value>
        [DataMember]
        public DueDateFilter FinishTimeType { get; set; }

        /// <summary>
        /// Gets or sets the filter type for starting the due date time of the job.
        /// </summary>
        /// <value> The due date filter type.</value>
        [DataMember]
        public DueDateFilter DueDateFilterType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use process name.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool UseProcessName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether retrieve the total number of jobs from query
        /// Note: This is used for IsAggregating parameter in CAP, it is not used in integration interfaces.
        /// </summary>
        /// <value> False.</value>
        [DataMember]
        public bool GetQueryJobsCount { get; set; }

        /// <summary>
        /// Gets or sets the Job Sort Options.
        /// </summary>
        /// <value> JobSortOptionsCollection.</value>
        [DataMember(IsRequired = false)]
        public JobSortOptionsCollection SortOptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets complete percentage state.
        /// </summary>
        /// <value> False.</value>
        [DataMember(IsRequired = false)]
        public bool ReturnStatePercentage { get; set; }

        /// <summary>
        /// Gets or sets suspend reason.
        /// </summary>
        /// <value> SuspendReason.</value>
        [DataMember(IsRequired = false)]
        public string SuspendReason { get; set; }

        /// <summary>
        /// Gets or sets the filter for starting DateTime expression of the job.
        /// </summary>
        /// <value> The start time from.</value>
        [DataMember(IsRequired = false)]
        public string StartTimeFromExpression { get; set; }

        /// <summary>
        /// Gets or sets the filter for finishing the DateTime expression of the job.
        /// </summary>
        /// <value> The start time to.</value>
        [DataMember(IsRequired = false)]
        public string StartTimeToExpression { get; set; }

        /// <summary>
        /// Gets or sets the filter for starting the DateTime expression of the job.
        /// </summary>
        /// <value> The finish time from.</value>
        [DataMember(IsRequired = false)]
        public string FinishTimeFromExpression { get; set; }

        /// <summary>
        /// Gets or sets the filter for starting the DateTime expression of the job.
        /// </summary>
        /// <value> The finish time to.</value>
        [DataMember(IsRequired = false)]
        public string FinishTimeToExpression { get; set; }

        /// <summary>
        /// Gets or sets the filter for starting the DateTime expression of the job.
        /// </summary>
        /// <value> The due date from.</value>
        [DataMember(IsRequired = false)]
        public string DueDateFromExpression { get; set; }

        /// <summary>
        /// Gets or sets the filter for starting the DateTime expression of the job.
        /// </summary>
        /// <value> The due date to.</value>
        [DataMember(IsRequired = false)]
        public string DueDateToExpression { get; set; }

        /// <summary>
        /// Gets or sets filter for aggregate aggregate type.
        /// </summary>
        /// <value>The aggregate type.</value>
        [DataMember(IsRequired=false)]
        public AggregateFunction AggregateType { get; set; }

        /// <summary>
        /// Gets or sets filter for aggregate meta data field.
        /// </summary>
        /// <value>The aggregate meta data.</value>
        [DataMember(IsRequired = false)]
        public string AggregateMetadataField { get; set; }

        #endregion Public Properties

        #region Ctor Helper Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Each identity is a new, empty object rather than null. An unset criterion is
            // therefore an empty identity, and any code that reads the filter has to treat an
            // empty identity as "no restriction" instead of testing for null.
            this.Case = new CaseIdentity();
            this.Creator = new ResourceIdentity();
            this.Category = new CategoryIdentity();
            this.Process = new ProcessIdentity();
            this.OriginServer = new ServerIdentity();
            this.JobOwner = new ResourceIdentity();
            // WorkQueueDefinition, FieldFilter and ScoreFilter start out as empty objects.
            // UseScoreFilter and the other Use flags start false, so the value of a filter object
            // on its own does not switch on filtering.
            this.WorkQueueDefinition = new WorkQueueDefinition();
            this.FieldFilter = new FieldFilter();
            this.ScoreFilter = new ScoreFilter();
            // An empty JobIdsFilter collection is the default, so "no ids given" is an empty list
            // and not null.
            this.JobIdsFilter = new JobIdentityCollection();
            // ExcludedVersion starts at zero, so no process version lies below the threshold until
            // a caller raises it.
            this.ExcludedVersion = 0;
            this.SimulationId = string.Empty;
            // All three date filter types start at All, so the date range properties, which are
            // null until set, carry no restriction by default.
            this.StartTimeType = DueDateFilter.All;
            this.FinishTimeType = DueDateFilter.All;
            this.DueDateFilterType = DueDateFilter.All;
            this.JobOwnerFilter = DynamicResourceFilterType.None;
            this.CreatorFilter = DynamicResourceFilterType.None;
            // SortOptions starts as an empty collection, so a new filter imposes no sort order.
            // CreateDefaultFilterForQuery adds to this collection and relies on it not being null.
            this.SortOptions = new JobSortOptionsCollection();
            // Count is the default aggregate, so AggregateMetadataField can stay empty when only a
            // count is wanted.
            this.AggregateType = AggregateFunction.Count;
            this.AggregateMetadataField = string.Empty;
            this.GetQueryJobsCount = false;
        }

        /// <summary>
        /// Ons the deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so without this call every member
            // absent from the incoming message would be left null or zero. Running Initialize here
            // gives the same defaults as the constructor, and the deserializer then overwrites
            // whatever members the message does carry.
            Initialize();
        }

        /// <summary>
        /// Creates the default filter for query.
        /// </summary>
        public void CreateDefaultFilterForQuery()
        {
            // This method only overwrites specific members. Anything a caller set earlier and that
            // is not listed here, such as Id, Creator or the date ranges, is kept.
            this.CreatorFilter = DynamicResourceFilterType.None;
            this.JobStatusFilter = JobCriteriaStatus.JobCriteriaAllLiveAndFinished;
            // DueDateFilterType is assigned twice in this method; the later assignment has the
            // same value, so the result is All either way.
            this.DueDateFilterType = DueDateFilter.All;
            this.JobStatus = JobStatus.LiveAndFinished;
            // The default query returns at most 100 jobs and includes both live and finished jobs.
            this.MaxNumberToRetrieve = 100;
            this.JobPriority = 0;
            this.JobType = JobType.NormalJob;
            this.ReturnDueDate = true;
            this.ReturnScore = true;
            this.JobSla = SlaStatusMode.SlaStatus1;
            this.JobOwnerFilter = DynamicResourceFilterType.None;
            this.StartTimeType = DueDateFilter.All;
            this.FinishTimeType = DueDateFilter.All;
            this.DueDateFilterType = DueDateFilter.All;

            // The expected-finish-time sort is appended to SortOptions and does not replace what
            // is already there. Calling this method twice on the same filter gives two identical
            // sort entries, and a sort option added before the call keeps precedence.
            JobSortOptions sortOption = new JobSortOptions();
            sortOption.SortOrder = SortOrder.Ascending;
            // With the ascending order set above, jobs due to finish soonest come first.
            sortOption.JobField = new JobField() { FieldType = JobStandardField.ExpectedFinishTime };
            this.SortOptions.Add(sortOption);

            this.ReturnStatePercentage = true;
        }

        #endregion Ctor Helper Methods
    }
}
