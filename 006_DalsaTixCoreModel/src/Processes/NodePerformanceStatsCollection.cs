/*
 * Holds per-node performance figures in a list that is serialized as a collection data contract.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [CollectionDataContract()]
    public class NodePerformanceStatsCollection : BaseCollection<NodePerformanceStats>
    {
    }
}
