namespace Agility.Sdk.Model.Nodes
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Nodes;

    /// <summary>
    /// Represents a collection of <see cref="BranchingRule"/>.
    /// </summary>
    [CollectionDataContract(
        Name = "BranchingRuleCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BranchingRuleCollection : BaseCollection<BranchingRule, DalsaTix.Core.Model.Nodes.BranchingRule>
    {
    }
}
