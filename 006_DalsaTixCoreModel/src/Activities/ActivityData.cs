using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  ///  Providing the runtime activity data
  /// </summary>
  [DataContract]
  public class ActivityData 
  {
    /// <summary>
    /// Initializes an instance of <see cref="ActivityData"/>.
    /// </summary>
    public ActivityData()
    {
      /* used by serialization*/
    }

    /// <summary>
    /// Initializes an instance of <see cref="ActivityData"/>.
    /// </summary>
    public ActivityData(ProcessActivityIdentity activity)
    {
        // A null identity leaves every field at its default, so a null input never throws.
        if (activity != null)
        {
          // Process-based data never sets JobId. ActivityDataCollection.HasRuntimeData relies on
          // an empty JobId to tell process data from runtime data.
          this.ProcessId = activity.ProcessId;
          this.NodeId = activity.NodeId;
          this.ProcessVersion = activity.Version;
        }
    }

    /// <summary>
    /// Initializes an instance of <see cref="ActivityData"/>.
    /// </summary>
    public ActivityData(JobActivityIdentity activity)
    {
      if (activity != null)
      {
        // Runtime data fills JobId and EmbeddedProcessCount but leaves ProcessId null and
        // ProcessVersion at 0.
        this.JobId = activity.JobId;
        this.NodeId = activity.NodeId;
        this.EmbeddedProcessCount = activity.EmbeddedProcessCount;
      }
    }

    /// <summary>
    /// Get or set the Process Id.
    /// </summary>
    /// <value>
    /// The process ID
    /// </value>
    [DataMember]
    public string ProcessId {get;set;}

    /// <summary>
    ///  Get or set the Process Version.
    /// </summary>
    /// <value>
    /// Process Version
    /// </value>
    [DataMember]
    public double ProcessVersion {get;set;}
  
    /// <summary>
    ///  Get or set the activity node identifier.
    /// </summary>
    /// <value> The activity node ID</value>
    [DataMember]
    public short NodeId {get;set;}
  
    /// <summary>
    /// Get or set the job id.
    /// </summary>
    /// <value> The JOB ID</value>
    [DataMember]
    public string JobId {get;set;}

    /// <summary>
    /// Get or set the embedded process count.
    /// </summary>
    /// <value> The EmbeddedProcessCount</value>
    [DataMember]
    public short EmbeddedProcessCount {get;set;}
  }
} 
