/*
 * Serializes a list of work allocation rule summaries under its own collection contract,
 * converting items through BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    [CollectionDataContract(Name = "WorkAllocationRuleSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleSummaryCollection : BaseCollection<WorkAllocationRuleSummary, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleSummary>
    { }
}
