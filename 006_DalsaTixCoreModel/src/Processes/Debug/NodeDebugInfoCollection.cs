namespace DalsaTix.Core.Model.Processes.Debug
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a collection of node debug information.
  /// </summary>
  [CollectionDataContract]
  public class NodeDebugInfoCollection : BaseCollection<NodeDebugInfo>
  {
  }
}
