/*
 * Serializable list of JobsSummary rows, paired with the core JobsSummary type for conversion.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobsSummaryCollection : BaseCollection<JobsSummary, DalsaTix.Core.Model.Jobs.JobsSummary>
    {
    }
}
