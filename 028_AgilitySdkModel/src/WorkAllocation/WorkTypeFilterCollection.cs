using System.Runtime.Serialization;

namespace Agility.Sdk.Model.WorkAllocation
{
    /// <summary>
    /// Serialized list of filters; element conversion is left to BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "WorkTypeFilterCollection", Namespace = Constants.SdkNamespace)]
    public class WorkTypeFilterCollection : BaseCollection<WorkTypeFilter, Server.Core.Model.WorkAllocation.WorkTypeFilter>
    { }
}
