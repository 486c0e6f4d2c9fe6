namespace DalsaTix.Core.Model.Processes.Debug
{
  using System.Runtime.Serialization;
  using System.Xml.Serialization;

  /// <summary>
  /// Represents debug information for a node.
  /// </summary>
  [KnownType(typeof(RestfulServiceNodeDebugInfo))]
  [KnownType(typeof(GenerativeAINodeDebugInfo))]
  [XmlInclude(typeof(RestfulServiceNodeDebugInfo))]
  [XmlInclude(typeof(GenerativeAINodeDebugInfo))]
  [DataContract]
  public class NodeDebugInfo
  {
    /// <summary>
    /// Gives every node record an identity up front, because ProcessDebugInfo matches entries by
    /// reading JobNodeIdentity without checking for null.
    /// </summary>
    public NodeDebugInfo()
    {
      JobNodeIdentity = new Nodes.JobNodeIdentity();
    }

    /// <summary>
    /// Gets or sets the node identifier.
    /// </summary>
    /// <value>The node identifier.</value>
    [DataMember]
    public Nodes.JobNodeIdentity JobNodeIdentity { get; set; }
  }
}
