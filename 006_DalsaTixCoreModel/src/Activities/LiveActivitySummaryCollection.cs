using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// the collection of LiveActivitySummary.
    /// </summary>
    [CollectionDataContract]
    public class LiveActivitySummaryCollection : BaseCollection<LiveActivitySummary>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LiveActivitySummaryCollection()
        {
        }
    }
}
