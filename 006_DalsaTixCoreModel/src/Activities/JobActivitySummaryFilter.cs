using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// Query filter sent over WCF. Most criteria are a Use flag followed by its value.
  /// Reference-typed values start as empty objects rather than null, so a null check on a value
  /// cannot tell whether its criterion was chosen.
  /// </summary>
  [DataContract]
  public class JobActivitySummaryFilter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="JobActivitySummaryFilter"/> class.
    /// </summary>
    public JobActivitySummaryFilter()
    {
      // Shares Initialize with OnDeserializing so that new and deserialized instances start from
      // the same defaults.
      Initialize();
    }
    /// <summary>
    /// Activity status filter
    /// </summary>
    [DataMember]
    public ActivityStatusFilters StatusFilter
    {
      get;
      set;
    }
    [DataMember]
    public bool UseResourceId
    {
      get;
      set;
    }
    [DataMember]
    public ResourceIdentity Resource
    {
      get;
      set;
    }
    [DataMember]
    public short Grouping
    {
      get;
      set;
    }
    [DataMember]
    public bool UseProcessDetails
    {
      get;
      set;
    }
    [DataMember]
    public ProcessIdentity Process
    {
      get;
      set;
    }
    [DataMember]
    public bool ProcessVersionNotUsed
    {
      get;
      set;
    }
    [DataMember]
    public string MachineName
    {
      get;
      set;
    }
    [DataMember]
    public bool UseNodeName
    {
      get;
      set;
    }
    [DataMember]
    public string NodeName
    {
      get;
      set;
    }
    [DataMember]
    public bool UseStartDate
    {
      get;
      set;
    }
    [DataMember]
    public DateTime? StartDateTime
    {
      get;
      set;
    }
    [DataMember]
    public bool UseEndDate
    {
      get;
      set;
    }
    [DataMember]
    public DateTime? EndDateTime
    {
      get;
      set;
    }
    [DataMember]
    public bool UseCategory
    {
      get;
      set;
    }
    [DataMember]
    public CategoryIdentity Category
    {
      get;
      set;
    }
    [DataMember]
    public WorkQueueDefinition WorkQueueDefinition
    {
      get;
      set;
    }
    [DataMember]
    public FieldFilter FieldFilter
    {
      get;
      set;
    }

    #region 6.0 Properties

    [DataMember]
    public UsePrioritySetting UsePrioritySetting
    {
      get;
      set;
    }

    [DataMember]
    public short Priority
    {
      get;
      set;
    }

    /// <summary>
    /// Subset of JobIds to be processed. This will be null for normal server activities.
    /// </summary>
    [DataMember]
    public JobIdentityCollection JobIdsFilter
    {
      get;
      set;
    }

    [DataMember]
    public bool UseJobRagStatus
    {
      get;
      set;
    }

    [DataMember]
    public SlaStatusMode JobRagStatus
    {
      get;
      set;
    }
    [DataMember]
    public bool UseActivityRagStatus
    {
      get;
      set;
    }

    [DataMember]
    public SlaStatusMode ActivityRagStatus
    {
      get;
      set;
    }
    
    [DataMember]
    public bool UseJobState
    {
      get;
      set;
    }

    [DataMember]
    public string JobState
    {
      get;
      set;
    }
    
    [DataMember]
    public bool UseLoanResource
    {
      get;
      set;
    }

    [DataMember]
    public ResourceIdentity LoanResource
    {
      get;
      set;
    }

    [DataMember]
    public short GroupByStandardField
    {
      get;
      set;
    }

    [DataMember]
    public string GroupByMetadataField
    {
      get;
      set;
    }

    [DataMember]
    public short AggregateStandardField
    {
      get;
      set;
    }

    [DataMember]
    public string AggregateMetadataField
    {
      get;
      set;
    }

    [DataMember]
    public short AggregateType
    {
      get;
      set;
    }

    [DataMember]
    public LiveActivityStatus ActivityStatus
    {
      get;
      set;
    }

    [DataMember]
    public DynamicResourceFilterType AssignedResourceFilter
    {
      get;
      set;
    }

    /// <summary>
    /// The pending datetime.
    /// Use filter is PendingTimeFilter.
    /// </summary>
    [DataMember]
    public DateTime? StartPendingTime
    {
      get;
      set;
    }

    /// <summary>
    /// Flag telling what filters will applied to activity type.
    /// </summary>
    [DataMember]
    public ActivityTypeFilters ActivityTypeFilters
    {
      get;
      set;
    }

    /// <summary>
    /// Filter with score and its matching parameter.
    /// Is set when there is score used filter.
    /// </summary>
    [DataMember]
    public ScoreFilter ScoreFilter
    {
      get;
      set;
    }

    /// <summary>
    /// Flag indicating whether to use score filter parameters.
    /// </summary>
    [DataMember]
    public bool UseScoreFilter
    {
      get;
      set;
    }

    #endregion

    #region 7.8 Properties

    [DataMember]
    public short NodeId
    {
      get;
      set;
    }

    [DataMember]
    public PendingTimeFilterType PendingTimeFilter
    {
      get;
      set;
    }

    [DataMember]
    public bool UseActivityDesignType
    {
      get;
      set;
    }

    [DataMember]
    public NodeType ActivityDesignType
    {
      get;
      set;
    }

    [DataMember]
    public PriorityDueDateType PriorityType
    {
      get;
      set;
    }

    [DataMember]
    public PriorityDueDateType DueDateType
    {
      get;
      set;
    }

    [DataMember]
    public bool CaseTasksOnly
    {
      get;
      set;
    }

    [DataMember]
    public CaseIdentity Case
    {
      get;
      set;
    }

    #endregion

    /// <summary>
    /// Determines if the job Rag should be returned with the activity
    /// </summary>
    [DataMember]
    public bool ReturnJobRag
    {
      get;
      set;
    }

    #region 7.10 Properties

    /// <summary>
    /// Determines if only completed work is to be returned
    /// </summary>
    [DataMember]
    public bool CompletedWork
    {
      get;
      set;
    }

    [DataMember]
    public DynamicResourceFilterType CompletedResourceFilter
    {
      get;
      set;
    }

    /// <summary>
    /// Custom service
    /// </summary>
    [DataMember]
    public short CustomServiceGroupDesignType
    {
      get;
      set;
    }

    //indicate it's a SystemActivityQuery.  Filters won't apply (resource job queue, etc)
    [DataMember]
    public bool IsSystemQuery
    {
      get;
      set;
    }

    #endregion

    #region 7.12 Properties

    /// <summary>
    /// Used for TimeSeries activities report
    /// </summary>
    [DataMember]
    public TimeSeriesType TimeSeriesType
    {
      get;
      set;
    }

    #endregion

    /// <summary>
    /// Common .ctor initializations.
    /// </summary>
    private void Initialize()
    {
      // Each object built here is replaced only if the incoming data carries that member. Members
      // missing from a sender's data keep these empty objects rather than becoming null.
      Resource = new ResourceIdentity();
      Category = new CategoryIdentity();
      Process = new ProcessIdentity();

      WorkQueueDefinition = new WorkQueueDefinition();
      FieldFilter = new FieldFilter();

      // Set explicitly so the default does not depend on which ActivityStatusFilters member has
      // the value zero.
      StatusFilter = ActivityStatusFilters.None;
      
      LoanResource = new ResourceIdentity();

      // An empty collection, not null, is the default for new instances and after deserialization.
      // It is null only when a sender assigns or writes null explicitly.
      JobIdsFilter = new JobIdentityCollection();

      AssignedResourceFilter = DynamicResourceFilterType.None;

      ScoreFilter = new ScoreFilter();
    }

    /// <summary>
    /// On WCF deserializing .ctor initializations.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // DataContractSerializer does not run constructors, so this hook supplies the same defaults
      // before any member is read. Without it, every reference member absent from the incoming
      // data would stay null.
      Initialize();
    }
  }
}
