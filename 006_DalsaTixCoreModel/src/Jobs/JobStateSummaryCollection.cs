using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Collection of JobStateSummary objects
    /// </summary>
    [CollectionDataContract]
    public class JobStateSummaryCollection : BaseCollection<JobStateSummary>
    {
    }
}
