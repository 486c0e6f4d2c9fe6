using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    [CollectionDataContract(Name = "WorkAllocationRuleDataCollection", Namespace = Constants.SdkNamespace)]
    public class WorkAllocationRuleDataCollection : BaseCollection<WorkAllocationRuleData, Server.Core.Model.WorkAllocation.WorkAllocationRuleData>
    { }
}
