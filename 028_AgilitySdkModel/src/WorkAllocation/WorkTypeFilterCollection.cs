/*
 * Serializes a list of work type filters under its own collection contract, converting items
 * through BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    [CollectionDataContract(Name = "WorkTypeFilterCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkTypeFilterCollection : BaseCollection<WorkTypeFilter, DalsaTix.Core.Model.WorkAllocation.WorkTypeFilter>
    { }
}
