namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.ProcessActivitySummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessActivitySummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivitySummaryCollection : BaseCollection<Agility.Sdk.Model.Activities.ProcessActivitySummary, DalsaTix.Core.Model.Activities.ProcessActivitySummary>
    {
    }
}
