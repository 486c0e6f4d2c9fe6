namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessSummary3Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessSummary3Collection : BaseCollection<Agility.Sdk.Model.Processes.ProcessSummary, DalsaTix.Core.Model.Processes.ProcessSummary>
    {
    }
}
