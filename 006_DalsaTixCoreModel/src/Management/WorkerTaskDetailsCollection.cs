using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Management
{
    /// <summary>
    /// A collection of worker task details objects.
    /// </summary>
    [CollectionDataContractAttribute]
    public class WorkerTaskDetailsCollection : BaseCollection<WorkerTaskDetails>
    {
    }
}
