/*
 * Optional filter values sent with a job activity query, each replacing the matching value from a
 * view condition. Identity and filter members are objects and start as empty instances. Value-type
 * members such as status, priority, SLA, type, pending time and design type can't be left unset,
 * so each comes with a Use flag.
 */
using System;
using System.Runtime.Serialization;


using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.WorkQueueDefinitions;
namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// Class to provide override values. If value NOT provided those from the view condition will be used.
  /// </summary>
  [DataContract]
  public class JobActivityFilterOverride
  {
    /// <summary>
    /// Filled-in defaults mean code built on these objects can read each identity without null
    /// checks. DataContractSerializer skips constructors, so a deserialized instance gets only the
    /// members present in its data. Members that are missing stay null.
    /// </summary>
    public JobActivityFilterOverride()
    {
      Resource = new ResourceIdentity();
      Process = new ProcessIdentity() { Version = -1 }; // All versions
      Case = new CaseIdentity();
      WorkQueueDefinition = new WorkQueueDefinitionIdentity();
      FieldFilter = new FieldFilter();
    }

    /// <summary>
    /// IsRequired=false on every member lets a caller send only the overrides it needs without a
    /// deserialization error. Each flag and its value are paired only by name; nothing here makes
    /// ActivityStatus count only when UseActivityStatus is true.
    /// </summary>
    [DataMember(IsRequired=false)]
    public bool   UseActivityStatus { get; set; }
    [DataMember(IsRequired = false)]
    public LiveActivityStatus ActivityStatus { get; set; }

    [DataMember(IsRequired = false)]
    public ResourceIdentity Resource { get; set; }

    [DataMember(IsRequired = false)]
    public ProcessIdentity Process { get; set; }

    [DataMember(IsRequired = false)]
    public string ActivityName { get; set; }
  
    [DataMember(IsRequired = false)]
    public bool UsePriority { get; set; }  
    [DataMember(IsRequired = false)]
    public int Priority { get; set; }

    [DataMember(IsRequired = false)]
    public bool UseActivitySla { get; set; }
    [DataMember(IsRequired = false)]
    public SlaStatusMode ActivitySla { get; set; }
    [DataMember(IsRequired = false)]
    public bool UseJobSla { get; set; }
    [DataMember(IsRequired = false)]
    public SlaStatusMode JobSla { get; set; }

    /// <summary>
    /// JobState, ActivityName and MachineName are strings with no Use flag, so null is how they
    /// stay unset.
    /// </summary>
    [DataMember(IsRequired = false)]
    public string JobState { get; set; }
    [DataMember(IsRequired = false)]
    public CaseIdentity Case { get; set; }

    [DataMember(IsRequired = false)]
    public bool UseActivityType { get; set; }
    [DataMember(IsRequired = false)]
    public LiveActivityType ActivityType { get; set; }
  
    [DataMember(IsRequired = false)]
    public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }
  
    [DataMember(IsRequired = false)]
    public bool UsePendingTimeFilter { get; set; }
    [DataMember(IsRequired = false)]
    public PendingTimeFilterType PendingTimeFilter { get; set; }

    [DataMember(IsRequired = false)]
    public bool UseActivityDesignType { get; set; }
    [DataMember(IsRequired = false)]
    public NodeType ActivityDesignType { get; set; }

    [DataMember(IsRequired = false)]
    public string MachineName { get; set; }

    [DataMember(IsRequired = false)]
    public FieldFilter FieldFilter { get; set; }
    }

}
