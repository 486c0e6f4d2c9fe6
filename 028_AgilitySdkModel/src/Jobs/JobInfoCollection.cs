/*
 * Serializable list of JobInfo items, paired with the core job summary type for conversion through
 * BaseCollection.
 */
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobInfoCollection : BaseCollection<JobInfo, DalsaTix.Core.Model.Jobs.JobSummary>
    {
    }
}
