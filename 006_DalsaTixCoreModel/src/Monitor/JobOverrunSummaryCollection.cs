using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Monitor
{
    /// <summary>
    /// Collection class to hold the <see> JobOverrunSummary </see>
    /// </summary>
    [CollectionDataContract]
    public class JobOverrunSummaryCollection : BaseCollection<JobOverrunSummary>
    {
    }
}
