/*
 * Holds the criteria and output switches for an activity query as a data contract, mostly as pairs
 * of a Use flag and the value it governs, plus Return and Get flags. Both constructors and the
 * deserialization hook run Initialize, so every new instance starts with the same nested objects
 * and defaults before anything else is applied. The second constructor then copies the fields of a
 * TakeNextActivityFilter over those defaults, mapping its Sla and Metadata members onto the Rag
 * and Field names used here. CreateDefaultFilterForQuery is a separate call that lays a standard
 * pending-work query over that state, including three ascending sort options. ReturnOnlyAutomatic
 * is computed from AssignedResourceFilter rather than stored.
 */
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Marked as a data contract, so only members tagged DataMember are serialized; every property
    /// below carries that tag, including the computed ReturnOnlyAutomatic.
    /// </summary>
    [DataContract]
    public class JobActivityFilter
    {
        /// <summary>
        /// constructor 
        /// </summary>
        public JobActivityFilter()
        {
            // Sets up the nested objects and defaults; without it a new filter would have null
            // collections and identities such as SortOptions, which CreateDefaultFilterForQuery
            // appends to directly.
            Initialize();
        }


        /// <summary>
        /// constructor, used to convert a take next activity filter that deprecated into a JobActivityFilter.
        /// </summary>
        public JobActivityFilter(TakeNextActivityFilter nextActivityFilter)
        {
            // Rejects a null source before any copying, since every following line dereferences
            // it.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobActivityIdentity", nextActivityFilter);

            // Initialize runs first so the copied values below overwrite its defaults; members the
            // source does not supply keep the initialized values, for example the empty
            // JobIdsFilter and SortOptions.
            Initialize();

            this.ActivityName = nextActivityFilter.ActivityName;
            // Source names differ from the ones here: the Sla status fields feed the Rag status
            // properties, MetadataFilter feeds FieldFilter, StartDueDate feeds StartDateTime and
            // UsePriority feeds UsePrioritySetting.
            this.ActivityRagStatus = nextActivityFilter.ActivitySlaStatus;
            this.ActivityTypeFilters = nextActivityFilter.ActivityTypeFilters;
            this.JobRagStatus = nextActivityFilter.JobSlaStatus;
            this.JobState = nextActivityFilter.JobState;
            this.MaxActivitiesCount = nextActivityFilter.MaxActivitiesCount;
            this.FieldFilter = nextActivityFilter.MetadataFilter;
            this.Priority = nextActivityFilter.Priority;
            this.StartDateTime = nextActivityFilter.StartDueDate;
            this.StartPendingTime = nextActivityFilter.StartPendingTime;
            this.UseActivityRagStatus = nextActivityFilter.UseActivitySlaStatus; 
            this.UseCombinedWorkQueue = nextActivityFilter.UseCombinedWorkQueue;
            this.UseJobRagStatus = nextActivityFilter.UseJobSlaStatus;
            this.UsePrioritySetting = nextActivityFilter.UsePriority;

            // The source holds only an identity for the work queue, so a new WorkQueueDefinition
            // is built around it; when the source has none, the empty definition created by
            // Initialize stays in place.
            if (nextActivityFilter.WorkQueueDefinition != null)
            {
                this.WorkQueueDefinition = new WorkQueueDefinition();
                this.WorkQueueDefinition.Identity = nextActivityFilter.WorkQueueDefinition;
            }
        }

        #region Properties
        [DataMember]
        public ResourceSummaryCollection AssociatedGroups { get; set; }

        /// <summary>
        /// Zero after either constructor unless the converting constructor copies a value from the
        /// source; CreateDefaultFilterForQuery sets it to 100.
        /// </summary>
        [DataMember]
        public int MaxActivitiesCount { get; set; }

        [DataMember]
        public bool ReturnJobRag { get; set; }

        /// <summary>
        /// Initialize sets this to true, the only Use flag it switches on; every other Use flag
        /// starts false.
        /// </summary>
        [DataMember]
        public bool UseMachineName { get; set; }

        /// <summary>
        /// UseJobRagStatus and JobRagStatus form one of several flag and value pairs; the
        /// converting constructor copies both halves of this pair and of the ActivityRag pair from
        /// the source.
        /// </summary>
        [DataMember]
        public bool UseJobRagStatus { get; set; }

        [DataMember]
        public SlaStatusMode JobRagStatus { get; set; }

        [DataMember]
        public bool UseActivityRagStatus { get; set; }

        [DataMember]
        public SlaStatusMode ActivityRagStatus { get; set; }

        [DataMember]
        public bool UseJobState { get; set; }

        [DataMember]
        public string JobState { get; set; }

        [DataMember]
        public bool ReturnActivityRag { get; set; }

        [DataMember]
        public short MaximumWorkQueueDefinitionFieldCount { get; set; }

        [DataMember]
        public bool ExtendedWorkQueueAsStandard { get; set; }

        [DataMember]
        public PageDirection PageDirection { get; set; }

        [DataMember]
        public bool ReturnJobIds { get; set; }

        [DataMember]
        public bool ReturnCustomData { get; set; }

        [DataMember]
        public bool ReturnAdditionalInformation { get; set; }

        [DataMember]
        public bool ReturnStatus { get; set; }

        [DataMember]
        public bool ReturnActivityExpectedDuration { get; set; }

        [DataMember]
        public bool GetEmbeddedJobs { get; set; }

        [DataMember]
        public bool UseResourceId { get; set; }

        [DataMember]
        public bool UseCategory { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public ResourceIdentity ResourceId { get; set; }

        [DataMember]
        public ActivityTypeFilters ActivityTypeFilters { get; set; }

        [DataMember]
        public FieldFilter FieldFilter { get; set; }

        [DataMember]
        public bool UseSkillUsage { get; set; }

        [DataMember]
        public bool UseLoanResource { get; set; }

        [DataMember]
        public ResourceIdentity LoanResource { get; set; }

        [DataMember]
        public bool UseCombinedWorkQueue { get; set; }

        [DataMember]
        public bool GetIndividualWorkQueue { get; set; }

        [DataMember]
        public WorkQueueDefinition WorkQueueDefinition { get; set; }

        [DataMember]
        public bool ReturnResourceProcessSkill { get; set; }

        [DataMember]
        public bool GetWorkQueueDefinitionWorkloads { get; set; }

        [DataMember]
        public bool UseStartDate { get; set; }

        /// <summary>
        /// Null after construction unless the converting constructor copies the source's
        /// StartDueDate into it.
        /// </summary>
        [DataMember]
        public DateTime? StartDateTime { get; set; }

        [DataMember]
        public bool UseEndDate { get; set; }

        [DataMember]
        public DateTime? EndDateTime { get; set; }

        [DataMember]
        public bool ReturnActivitiesByRagCount { get; set; }

        [DataMember]
        public string SimulationId { get; set; }

        [DataMember]
        public UsePrioritySetting UsePrioritySetting { get; set; }

        [DataMember]
        public LiveActivityStatus ActivityStatus { get; set; }

        [DataMember]
        public bool UseActivityName { get; set; }

        [DataMember]
        public string ActivityName { get; set; }

        [DataMember]
        public short Priority { get; set; }

        /// <summary>
        /// Not initialized anywhere here, so it is null on a new instance; the sort entries that
        /// CreateDefaultFilterForQuery builds go into SortOptions instead.
        /// </summary>
        [DataMember]
        public List<GeneratorClause> SortOrder { get; set; }

        [DataMember]
        public bool UseStartPendingTime { get; set; }

        [DataMember]
        public DateTime? StartPendingTime { get; set; }

        [DataMember]
        public string UsersResourceName { get; set; }

        [DataMember]
        public bool ReturnPendingTime { get; set; }

        [DataMember]
        public bool GetWorkloadData { get; set; }

        [DataMember]
        public bool ReturnScore { get; set; }

        [DataMember]
        public ScoreFilter ScoreFilter { get; set; }

        [DataMember]
        public bool UseScoreFilter { get; set; }

        /// <summary>
        /// A flags value; CreateDefaultFilterForQuery combines Pending and Saved with a bitwise or.
        /// </summary>
        [DataMember]
        public ActivityStatusFilters StatusFilter { get; set; }

        [DataMember]
        public bool UseProcessDetails { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public double ProcessVersion { get; set; }

        [DataMember]
        public bool UseNodeName { get; set; }
        
        [DataMember]
        public string NodeName { get; set; }

        [DataMember]
        public JobIdentityCollection JobIdsFilter { get; set; }

        [DataMember]
        public bool CaseTasksOnly { get; set; }

        [DataMember]
        public ProcessIdentity Process { get; set; }

        [DataMember]
        public CaseIdentity Case { get; set; }

        [DataMember]
        public ResourceToIncludeType Grouping { get; set; }

        [DataMember]
        public bool PopulateActivities { get; set; }

        [DataMember]
        public bool GetAdditionalData { get; set; }

        [DataMember]
        public short NodeId { get; set; }

        /// <summary>
        /// Starts as None after Initialize, which makes ReturnOnlyAutomatic false;
        /// CreateDefaultFilterForQuery changes it to ResourceAndGroups, which also yields false.
        /// </summary>
        [DataMember]
        public DynamicResourceFilterType AssignedResourceFilter { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "TypeSetting", Justification = "ok")]
        [DataMember]
        public DueDateFilter DueDateFilterType { get; set; }

        [DataMember]
        public PendingTimeFilterType PendingTimeFilter { get; set; }

        [DataMember]
        public bool UseActivityDesignType { get; set; }

        [DataMember]
        public NodeType ActivityDesignType { get; set; }

        [DataMember]
        public short CustomServiceGroupDesignTimeType { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public PriorityDueDateType PriorityType { get; set; }

        [DataMember]
        public PriorityDueDateType DueDateType { get; set; }

        [DataMember]
        public bool GetWorkQueue { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Needed", MessageId = "MFP")]
        [DataMember]
        public MFPFilterCriteriaType MFPFilterCriteria { get; set; }

        [DataMember]
        public bool GetQueryActivitiesCount { get; set; }

        /// <summary>
        /// This will return or set a value that tell us if we can return only the Digital assistant activities.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Needed")]
        public bool ReturnOnlyAutomatic
        {
            // Computed on every read from AssignedResourceFilter: true for CoreWorkerService,
            // TransformationServerService, ExportService, System and All, false for anything else.
            // For example, None (the Initialize default) and ResourceAndGroups (the query default)
            // both give false, while ExportService gives true.
            get
            {
                if(AssignedResourceFilter == DynamicResourceFilterType.CoreWorkerService 
                    || AssignedResourceFilter == DynamicResourceFilterType.TransformationServerService
                    || AssignedResourceFilter == DynamicResourceFilterType.ExportService 
                    || AssignedResourceFilter == DynamicResourceFilterType.System
                    || AssignedResourceFilter == DynamicResourceFilterType.All)
                {
                    return true;
                }

                return false;
            }

            // The setter discards the value, so assigning this property or deserializing it into
            // an instance leaves the result unchanged; only AssignedResourceFilter controls it.
            set
            {
            }
        }

        [DataMember]
        public bool IsAnAutomaticDesignNodeType { get; set; }

        /// <summary>
        /// Created empty by Initialize; CreateDefaultFilterForQuery appends to it rather than
        /// replacing it.
        /// </summary>
        [DataMember]
        public ActivitySortOptionsCollection SortOptions { get; set; }

        /// <summary>
        /// Property that tell us if the filter is a system level query (Managed Queries)
        /// </summary>
        [DataMember]
        public bool IsSystemQuery { get; set; }

        /// <summary>
        /// This property will retrieve completed work activities from the endpoint
        /// </summary>
        [DataMember]
        public bool CompletedWork { get; set; }

        [DataMember]
        public DynamicResourceFilterType CompletedResourceFilter { get; set; }

        /// <summary>
        /// This property will use to filter the completed activities date.
        /// </summary>
        [DataMember]
        public DueDateFilter CompletedDateFilterType { get; set; }

        [DataMember]
        public string SuspendReason { get; set; }

        [DataMember]
        public JobIdentity Job { get; set; }

        /// <summary>
        /// Filters only for activities with a due date of Now plus a time duration (for example, filter for all activities with a due date of Now-00:15:00). 
        /// A null value is evaluated as Now in the query filter. For consistency, null is returned when a Date and Time
        /// value is not provided.
        /// </summary>
        [DataMember]
        public string StartDueDateTimeExpression { get; set; }

        /// <summary>
        /// Filters only for activities with a due date of Now plus a time duration (for example, filter for all activities with a due date of Now-00:15:00). 
        /// A null value is evaluated as Now in the query filter. For consistency, null is returned when a Date and Time
        /// value is not provided.
        /// </summary>
        [DataMember]
        public string EndDueDateTimeExpression { get; set; }

        [DataMember]
        public Duration TimePending { get; set; }

        [DataMember]
        public Duration TimeSpent { get; set; }

        /// <summary>
        /// Both operators default to LessThan in Initialize, alongside new empty Duration values
        /// for TimePending and TimeSpent.
        /// </summary>
        [DataMember]
        public OperatorType TimePendingFilterOperator { get; set; }

        [DataMember]
        public OperatorType TimeSpentFilterOperator { get; set; }

        [DataMember]
        public bool DigitalAssistantActivitiesOnly { get; set; }

        [DataMember]
        public short DocumentCount { get; set; }

        [DataMember]
        public short PageCount { get; set; }

        /// <summary>
        /// Initialize defaults this to Count, with ActivityFieldNotUsed as the standard field and
        /// an empty metadata field name.
        /// </summary>
        [DataMember]
        public AggregateFunction AggregateType { get; set; }

        [DataMember]
        public ActivityStandardField AggregateStandardField { get; set; }

        [DataMember]
        public string AggregateMetadataField { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Shared by both constructors and OnDeserializing so every instance starts from the same
        /// state. It allocates fresh nested objects on each call, so running it on an existing
        /// instance discards whatever those properties referenced. Properties it does not touch
        /// keep the language defaults: false, zero, null or the zero value of their enum.
        /// </summary>
        private void Initialize()
        {
            AssociatedGroups = new ResourceSummaryCollection();
            WorkQueueDefinition = new WorkQueueDefinition();
            ResourceId = new ResourceIdentity();
            FieldFilter = new FieldFilter();
            ScoreFilter = new ScoreFilter();
            JobIdsFilter = new JobIdentityCollection();
            Category = new CategoryIdentity();
            LoanResource = new ResourceIdentity();
            Process = new ProcessIdentity();
            Job = new JobIdentity();
            TimePending = new Duration();
            TimeSpent = new Duration();
            Case = new CaseIdentity();
            // Priority and due date both default to the activity level; the resource, pending-time
            // and design-type filters start at None.
            DueDateType = PriorityDueDateType.Activity;
            PriorityType = PriorityDueDateType.Activity;
            AssignedResourceFilter = DynamicResourceFilterType.None;
            GetWorkQueue = false;
            GetQueryActivitiesCount = false;
            PendingTimeFilter = PendingTimeFilterType.None;
            UseActivityDesignType = false;
            ActivityDesignType = NodeType.None;
            IsAnAutomaticDesignNodeType = false;
            SortOptions = new ActivitySortOptionsCollection();
            CompletedWork = false;
            UseMachineName = true;
            TimePendingFilterOperator = OperatorType.LessThan;
            TimeSpentFilterOperator = OperatorType.LessThan;
            DigitalAssistantActivitiesOnly = false;
            AggregateType = AggregateFunction.Count;
            AggregateStandardField = ActivityStandardField.ActivityFieldNotUsed;
            AggregateMetadataField = String.Empty;
        }

          /// <summary>
          /// The data contract serializer does not run constructors, so this hook calls Initialize
          /// before member values are read; members present in the data then overwrite the
          /// defaults, and absent ones keep them.
          /// </summary>
          [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Overwrites selected properties with the settings of a standard query for pending work,
        /// sorted by due date, then priority, then pending time. It relies on SortOptions having
        /// been created by Initialize and only appends to it, so each call adds three more entries;
        /// calling it twice leaves six, with the first three repeated. Properties it does not
        /// assign, such as the Use flags, keep their current values.
        /// </summary>
        public void CreateDefaultFilterForQuery()
        {
            MaxActivitiesCount = 100;
            PageDirection = PageDirection.Next;
            // Both RAG statuses are set to SlaStatus1, but UseJobRagStatus and
            // UseActivityRagStatus are left as they are.
            JobRagStatus = SlaStatusMode.SlaStatus1;
            ActivityRagStatus = SlaStatusMode.SlaStatus1;

            PageDirection = PageDirection.Next;
            ActivityTypeFilters = ActivityTypeFilters.None;
            UsePrioritySetting = UsePrioritySetting.NotUsingPriority;
            ActivityStatus = LiveActivityStatus.Pending;
            Grouping = ResourceToIncludeType.IndividualOnly;
            // Changes AssignedResourceFilter from the None default to ResourceAndGroups;
            // ReturnOnlyAutomatic reads false for both.
            AssignedResourceFilter = DynamicResourceFilterType.ResourceAndGroups;
            ActivityDesignType = NodeType.None;
            PriorityType = PriorityDueDateType.Activity;
            DueDateType = PriorityDueDateType.Activity;
            MFPFilterCriteria = MFPFilterCriteriaType.ExcludeMFPOnly;

            // Each sort option wraps its own ActivityField naming one standard field, so the three
            // entries share no instances and are added in due date, priority, pending time order,
            // all ascending.
            var sort = new ActivitySortOptions();
            sort.SortOrder = Enumerations.SortOrder.Ascending;
            var sortField = new ActivityField();
            sortField.FieldType = ActivityStandardField.ActivityDueDateField;
            sort.ActivityField = sortField;

            SortOptions.Add(sort);

            var sort1 = new ActivitySortOptions();
            sort1.SortOrder = Enumerations.SortOrder.Ascending;
            var sortField1 = new ActivityField();
            sortField1.FieldType = ActivityStandardField.ActivityPriorityField;
            sort1.ActivityField = sortField1;

            SortOptions.Add(sort1);

            var sort2 = new ActivitySortOptions();
            sort2.SortOrder = Enumerations.SortOrder.Ascending;
            var sortField2 = new ActivityField();
            sortField2.FieldType = ActivityStandardField.PendingTime;
            sort2.ActivityField = sortField2;

            SortOptions.Add(sort2);

            // Completed-work settings are preset here too, though CompletedWork itself keeps
            // whatever value it already had, false after Initialize.
            CompletedResourceFilter = DynamicResourceFilterType.Resource;
            CompletedDateFilterType = DueDateFilter.All;
            // Combines two flag values, so this filter covers both Pending and Saved, while
            // ActivityStatus above holds the single value Pending.
            StatusFilter = ActivityStatusFilters.Pending | ActivityStatusFilters.Saved;
        }
        #endregion
    }

}
