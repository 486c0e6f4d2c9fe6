using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    /// <summary>
    /// Serialized as a list of WorkAllocationRuleIdentity items; element conversion is left to
    /// BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "WorkAllocationRuleIdentityCollection", Namespace = Constants.SdkNamespace)]
    public class WorkAllocationRuleIdentityCollection : BaseCollection<WorkAllocationRuleIdentity, Server.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>
    { }
}
