using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Management
{
    /// <summary>
    /// A collection of Worker-Task History Settings objects.
    /// </summary>
    [CollectionDataContractAttribute]
    public class WorkerTaskHistorySettingsCollection : BaseCollection<WorkerTaskHistorySettings>
    {
    }
}
