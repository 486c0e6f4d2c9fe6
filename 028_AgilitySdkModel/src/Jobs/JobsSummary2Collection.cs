/*
 * Serializable list of JobsSummary2 rows, used as the query results of JobsSummaryResults.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobsSummary2Collection : BaseCollection<JobsSummary2, DalsaTix.Core.Model.Jobs.JobsSummary2>
    {
    }
}
