namespace Agility.Sdk.Model.Jobs
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Jobs.JobExceptionSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "JobExceptionSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobExceptionSummaryCollection : BaseCollection<Agility.Sdk.Model.Jobs.JobExceptionSummary, DalsaTix.Core.Model.Jobs.JobExceptionSummary>
    {
    }
}
