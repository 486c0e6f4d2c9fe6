namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.WorkerTaskSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WorkerTaskSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskSummaryCollection : BaseCollection<Agility.Sdk.Model.Server.WorkerTaskSummary, DalsaTix.Core.Model.Server.WorkerTaskSummary>
    {
    }
}
