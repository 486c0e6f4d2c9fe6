using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Collection of JobsSummary objects
    /// </summary>
    [CollectionDataContract]
    public class JobsSummaryCollection : BaseCollection<JobsSummary>
    {
    }
}
