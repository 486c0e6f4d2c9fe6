using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Nodes
{
  /// <summary>
  /// Collection of ProcessNode.
  /// </summary>
  [CollectionDataContract(Name = "ProcessNodeCollection",
    Namespace = "http://www.docvendor.example/agility/services/sdk")]
  public class ProcessNodeCollection : BaseCollection<ProcessNode, DalsaTix.Core.Model.Nodes.ActivityNode>
  {
  }
}
