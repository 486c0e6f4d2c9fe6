using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository
    {
        /// <summary>
        /// Sets the status of the job whatever status it had.
        /// </summary>
        public void ChangeStatus(string jobId, JobStatus jobStatus)
        {
            this.ChangeStatusTo(new JobIdentity { Id = jobId }, (short)jobStatus);
        }
    }
}
