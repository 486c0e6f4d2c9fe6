namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the collection of tasks
    /// </summary>
    [CollectionDataContract]
    public class WorkerTaskCollection : BaseCollection<WorkerTask>
    {
    }
}
