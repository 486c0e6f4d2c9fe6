/*
 * Data-contract collection of NodeData items with no members beyond BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
    [CollectionDataContract]
    public class NodeDataCollection : BaseCollection<NodeData>
    {
    }
}
