using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkAllocation
{
    [CollectionDataContract]
    public class WorkTypeFilterCollection : BaseCollection<WorkTypeFilter>
    {
    }
}
