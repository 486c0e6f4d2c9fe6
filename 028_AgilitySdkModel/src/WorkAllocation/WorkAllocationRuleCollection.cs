/*
 * Serializes a list of work allocation rules under its own collection contract, converting items
 * through BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    [CollectionDataContract(Name = "WorkAllocationRuleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleCollection : BaseCollection<WorkAllocationRule, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity>
    { }
}
