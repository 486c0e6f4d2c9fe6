namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.WorkerTaskSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WorkerTaskSummary2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskSummary2Collection : BaseCollection<Agility.Sdk.Model.Server.WorkerTaskSummary2, DalsaTix.Core.Model.Server.WorkerTaskSummary>
    {
    }
}
