/*
 * Serializable list of JobExceptionSummary items that adds nothing to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [CollectionDataContract]
    public class JobExceptionSummaryCollection : BaseCollection<JobExceptionSummary>
    {
    }
}
