using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    /// <summary>
    /// Serialized list of rule summaries; element conversion is left to BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "WorkAllocationRuleSummaryCollection", Namespace = Constants.SdkNamespace)]
    public class WorkAllocationRuleSummaryCollection : BaseCollection<WorkAllocationRuleSummary, Server.Core.Model.WorkAllocation.WorkAllocationRuleSummary>
    { }
}
