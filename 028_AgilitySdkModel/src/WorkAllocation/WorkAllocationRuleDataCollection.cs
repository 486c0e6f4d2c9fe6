/*
 * Serializes a list of rule data entries under its own collection contract, converting items
 * through BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    [CollectionDataContract(Name = "WorkAllocationRuleDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleDataCollection : BaseCollection<WorkAllocationRuleData, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleData>
    { }
}
