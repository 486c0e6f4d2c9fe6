using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// A collection of FailedNonSystemTasks objects.
    /// </summary>
    [CollectionDataContract]
    public class FailedNonSystemTasksCollection : BaseCollection<FailedNonSystemTasks>
    {
    }
}
