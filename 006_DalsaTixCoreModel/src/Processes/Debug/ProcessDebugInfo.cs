namespace DalsaTix.Core.Model.Processes.Debug
{
  using System.Linq;
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents debug information for a process.
  /// </summary>
  [DataContract]
  public class ProcessDebugInfo
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessDebugInfo"/> class.
    /// </summary>
    public ProcessDebugInfo()
    {
      NodesDebugInfo = new NodeDebugInfoCollection();
    }

    /// <summary>
    /// Gets or sets the nodes debug information.
    /// </summary>
    /// <value>The nodes debug information.</value>
    [DataMember]
    public NodeDebugInfoCollection NodesDebugInfo { get; set; }

    /// <summary>
    /// Adds the node debug information.
    /// </summary>
    /// <param name="nodeDebugInfo">The node debug information.</param>
    public void AddOrUpdateNodeDebugInfo(NodeDebugInfo nodeDebugInfo)
    {
      // A node entry is keyed by node id, embedded process count and job id together; the same
      // node inside another embedded process run is kept as a separate entry.
      var existingNodeDebugInfo = NodesDebugInfo.FirstOrDefault(x => x.JobNodeIdentity.NodeId == nodeDebugInfo.JobNodeIdentity.NodeId &&
                                                                     x.JobNodeIdentity.EmbeddedProcessCount == nodeDebugInfo.JobNodeIdentity.EmbeddedProcessCount &&
                                                                     x.JobNodeIdentity.JobId == nodeDebugInfo.JobNodeIdentity.JobId);
      if (existingNodeDebugInfo != null)
      {
        // Replacing moves the entry to the end, so the list order follows the latest update rather
        // than first insertion.
        NodesDebugInfo.Remove(existingNodeDebugInfo);
      }
      NodesDebugInfo.Add(nodeDebugInfo);
    }
  }
}
