/*
 * Data contract pairing a node identity with an integer activity type. The identity is created in
 * the constructor and again before deserialization, so it starts non-null either way.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
  [DataContract]
  public class DestinationNode
  {
    public DestinationNode()
    {
      Initialize();
    }

    [DataMember]
    public NodeIdentity Identity { get; set; }

    [DataMember]
    public int CombinedActivityType { get; set; }

    private void Initialize()
    {
      Identity = new NodeIdentity();
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
