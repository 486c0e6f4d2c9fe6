namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessSummary4Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessSummary4Collection : BaseCollection<Agility.Sdk.Model.Processes.ProcessSummary4, DalsaTix.Core.Model.Processes.ProcessSummary>
    {
    }
}
