using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
  [DataContract]
  public class ActivityOfType
  {
    public ActivityOfType()
    {
      Initialize();
    }

    /// <summary>
    /// This constructor never calls Initialize. With a null alertTask, every member, including
    /// UsableResources, keeps its default, and jobIdentity and dueDate are ignored.
    /// </summary>
    public ActivityOfType(JobIdentity jobIdentity, AlertTaskDetails alertTask, DateTime dueDate)
    {
      if (alertTask != null)
      {
        DueDate = dueDate;
        AssociatedFile = alertTask.AssociatedFile;
        HelpText = alertTask.Description;
        LiveActivityType = LiveActivityType.AlertTask;
        Priority = alertTask.Priority;
        // The alert task's one resource becomes the only usable resource, and only its Id is set.
        UsableResources = new ResourceIdentityCollection();
        UsableResources.Add(new ResourceIdentity { Id = alertTask.ResourceId });
        NodeName = alertTask.TaskName;
        JobIdentity = jobIdentity;
      }
    }

    /// <summary>
    /// Uniquely identifies the Job
    /// </summary>
    [DataMember]
    public JobIdentity JobIdentity { get; set; }
    /// <summary>
    /// Current execution point within the process, this is the node name as it appears in the process designer.
    /// </summary>
    [DataMember]
    public string NodeName { get; set; }
    /// <summary>
    /// A brief description of the current task for the user. 
    /// </summary>
    [DataMember]
    public string HelpText { get; set; }
    /// <summary>
    /// Date and time when the current task needs to be completed.
    /// </summary>
    [DataMember]
    public DateTime DueDate { get; set; }
    /// <summary>
    /// The priority of the current task.
    /// </summary>
    [DataMember]
    public short Priority { get; set; }
    /// <summary>
    /// The file associated with the current task.
    /// </summary>
    [DataMember]
    public string AssociatedFile { get; set; }
    /// <summary>
    /// List of User Identities that this task could be assigned to
    /// </summary>
    [DataMember]
    public ResourceIdentityCollection UsableResources { get; set; }
    /// <summary>
    /// Describes the type of activity.
    /// </summary>
    [DataMember]
    public LiveActivityType LiveActivityType { get; set; }

    private void Initialize()
    {
      UsableResources = new ResourceIdentityCollection();
    }

    /// <summary>
    /// Constructors do not run during DataContract deserialization. This makes UsableResources
    /// non-null before members are read, so a payload without it yields an empty collection.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
