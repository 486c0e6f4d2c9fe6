/*
 * Serializes a list of work allocation rule identities under its own collection contract,
 * converting items through BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    [CollectionDataContract(Name = "WorkAllocationRuleIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleIdentityCollection : BaseCollection<WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>
    { }
}
