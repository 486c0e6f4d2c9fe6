/*
 * Data-contract collection of NodeOrigin items with no members beyond BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
    [CollectionDataContract]
    public class NodeOriginCollection : BaseCollection<NodeOrigin>
    {
    }
}
