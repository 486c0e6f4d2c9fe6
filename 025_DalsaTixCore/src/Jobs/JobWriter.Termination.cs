using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Jobs
{
    public partial class JobWriter
    {
        /// <summary>
        /// Keeps, after a termination, the status the job had before it. The job tables of this tree have
        /// no column for it (TerminateJob is handed the same status), so the step is only logged.
        /// </summary>
        public void SetLastStatus(JobIdentity jobIdentity, JobStatus lastStatus)
        {
            Logger.LogMessage("Job " + jobIdentity.Id + " terminated from status " + lastStatus, LogCategory.Debug);
        }

        /// <summary>
        /// Removes the entries posted for a terminated job or case. The tables of this tree hold no such
        /// entries, so the step is only logged.
        /// </summary>
        public void DeletePostEntries(JobIdentity jobIdentity, bool isCase)
        {
            Logger.LogMessage((isCase ? "Case " : "Job ") + jobIdentity.Id + ": no posted entries to delete", LogCategory.Debug);
        }
    }
}
