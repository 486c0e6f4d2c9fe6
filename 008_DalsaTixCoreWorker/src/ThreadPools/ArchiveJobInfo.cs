/*
 * Holds the values for one job entry: a WorkerTask, the job's identity, two status codes held as
 * shorts, a finished-jobs DSN string and two flags. Each value sits in a private field behind a
 * plain get/set property marked [DataMember], so the whole object can pass through data-contract
 * serialization. The properties apply no checks or conversions.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Provides a job entry to the job worker thread pool manager
    /// </summary>
    [DataContract]
    public class ArchiveJobInfo
    {
        #region Fields
        private WorkerTask workerTask;
        private JobIdentity jobId;
        /// <summary>
        /// Both statuses are raw short codes, not an enumeration, so any short value is accepted
        /// and the sender and consumer must agree on what each code means.
        /// </summary>
        private short jobStatus;
        private short preArchivingJobStatus;
        private string finishedJobsDSN;
        private bool archiveFinishedJob;
        private bool isCase;
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a JobIdentity up front, so JobId is non-null right after construction. The other
        /// fields stay at their defaults: a null task and DSN, zero statuses and false flags.
        /// </summary>
        public ArchiveJobInfo()
        {
            jobId = new JobIdentity();
        }
        #endregion
        #region Properties
        [DataMember]
        public WorkerTask WorkerTask
        {
            get
            {
                return workerTask;
            }
            set
            {
                workerTask = value;
            }
        }

        [DataMember]
        public JobIdentity JobId
        {
            get
            {
                return jobId;
            }
            set
            {
                jobId = value;
            }
        }

        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        public string FinishedJobsDSN
        {
            get
            {
                return finishedJobsDSN;
            }
            set
            {
                finishedJobsDSN = value;
            }
        }

        [DataMember]
        public short JobStatus
        {
            get
            {
                return jobStatus;
            }
            set
            {
                jobStatus = value;
            }
        }

        [DataMember]
        public short PreArchivingJobStatus
        {
            get
            {
                return preArchivingJobStatus;
            }
            set
            {
                preArchivingJobStatus = value;
            }
        }

        [DataMember]
        public bool ArchiveFinishedJob
        {
            get
            {
                return archiveFinishedJob;
            }
            set
            {
                archiveFinishedJob = value;
            }
        }

        [DataMember]
        public bool IsCase
        {
            get
            {
                return isCase;
            }
            set
            {
                isCase = value;
            }
        }
        #endregion
        
    }
}
