/*
 * Data-contract collection of NodeMetadata items with no members beyond BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
    [CollectionDataContract]
    public class NodeMetadataCollection : BaseCollection<NodeMetadata>
    {
    }
}
