namespace Agility.Sdk.Model.Nodes
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Nodes;

    /// <summary>
    /// Represents a collection of <see cref="NodeSummary" />.
    /// </summary>
    [CollectionDataContract(
        Name = "NodeSummaryCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NodeSummaryCollection : BaseCollection<NodeSummary, DalsaTix.Core.Model.Nodes.NodeSummary>
    {
    }
}
