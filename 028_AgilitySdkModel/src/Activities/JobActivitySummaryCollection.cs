namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.JobActivitySummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "JobActivitySummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivitySummaryCollection : BaseCollection<Agility.Sdk.Model.Activities.JobActivitySummary, DalsaTix.Core.Model.Activities.JobActivitySummary>
    {
    }
}
