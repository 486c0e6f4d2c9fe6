using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Nodes
{
  /// <summary>
  /// Collection of NodeIdentity2.
  /// </summary>
  [CollectionDataContract(Name = "NodeIdentity2Collection",
    Namespace = "http://www.docvendor.example/agility/services/sdk")]
  public class NodeIdentity2Collection : BaseCollection<NodeIdentity2, DalsaTix.Core.Model.Nodes.NodeIdentity>
  {
  }
}
