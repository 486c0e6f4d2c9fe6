using Agility.Sdk.Model.Common;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Wire name of the collection. Changing it breaks existing clients of the contract.
    /// </summary>
    [CollectionDataContract(Name = "NodePerformanceStatsCollection", Namespace = Constants.Namespace)]
    public class NodePerformanceStatsCollection : BaseCollection<NodePerformanceStats, Server.Core.Model.Processes.NodePerformanceStats>
    {
    }
}
