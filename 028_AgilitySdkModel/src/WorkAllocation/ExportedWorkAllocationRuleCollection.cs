namespace Agility.Sdk.Model.WorkAllocation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkAllocation.ExportedWorkAllocationRuleCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ExportedWorkAllocationRuleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedWorkAllocationRuleCollection : BaseCollection<Agility.Sdk.Model.WorkAllocation.ExportedWorkAllocationRule, DalsaTix.Core.Model.WorkAllocation.ExportedWorkAllocationRule>
    {
    }
}
