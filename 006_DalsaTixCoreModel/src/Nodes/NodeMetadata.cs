/*
 * Data contract holding a node identity and a free-text description of that node.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Nodes
{
  [DataContract]
  public class NodeMetadata
  {
    public NodeMetadata()
    {
      Initialize();
    }
    [DataMember]
    public NodeIdentity NodeIdentity { get; set; }
    [DataMember]
    public string NodeDescription { get; set; }
    /// <summary>
    /// Only the constructor calls this, so after deserialization NodeIdentity comes solely from the
    /// serialized data.
    /// </summary>
    private void Initialize()
    {
      NodeIdentity = new NodeIdentity();
    }
  }
}
