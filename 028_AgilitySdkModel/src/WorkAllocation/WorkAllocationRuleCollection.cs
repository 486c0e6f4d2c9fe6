using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    /// <summary>
    /// Serialized list of full rules; element conversion is left to BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "WorkAllocationRuleCollection", Namespace = Constants.SdkNamespace)]
    public class WorkAllocationRuleCollection : BaseCollection<WorkAllocationRule, Server.Core.Model.WorkAllocation.WorkAllocationRuleEntity>
    { }
}
