using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.JobSchedulers
{
    /// <summary>
    /// The job schedule summary collection.
    /// </summary>
    [CollectionDataContract]
    public class JobScheduleSummaryCollection : BaseCollection<JobScheduleSummary>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JobScheduleSummaryCollection"/> class.
        /// </summary>
        public JobScheduleSummaryCollection()
        {
        }
        #endregion
    }
}
