/*
 * Holds an FTP fetch WorkerTask and works out from its task type which FTP fetch variant applies,
 * exposing the result through the read-only FtpTaskType.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Contains FTP Worker task information
    /// </summary>
    [DataContract]
    public class FtpFetchWorkerTaskInfo
    {
        #region Fields
        private WorkerTask workerTask;
        /// <summary>
        /// Starts as None and changes only in the second constructor or in the WorkerTask setter.
        /// </summary>
        private FtpFetchWorkerTaskType ftpTaskType = FtpFetchWorkerTaskType.None;
        #endregion
        #region Constructors
        public FtpFetchWorkerTaskInfo()
        {
        }
        public FtpFetchWorkerTaskInfo(FtpFetchWorkerTaskType taskType)
        {
            ftpTaskType=taskType;
        }
        #endregion
        #region Properties

        /// <summary>
        /// FtpTaskType has no [DataMember], so only the WorkerTask setter can set it again after
        /// the object is built.
        /// </summary>
        public FtpFetchWorkerTaskType FtpTaskType
        {
            get { return ftpTaskType; }
        }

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
                // A null task is stored but leaves the previous FTP type unchanged.
                if (workerTask == null)
                {
                    return;
                }
                // Only FtpFetchAndDelete and FtpFetchMarkBatchAndRetain map to a variant. Any
                // other task type keeps the current value, for example None on a
                // default-constructed object.
                if (WorkerTask.TaskType == WorkerTaskType.FtpFetchAndDelete)
                {
                    ftpTaskType = FtpFetchWorkerTaskType.FetchAndDelete;
                }
                else if (WorkerTask.TaskType == WorkerTaskType.FtpFetchMarkBatchAndRetain)
                {
                    ftpTaskType = FtpFetchWorkerTaskType.FetchMarkBatchAndRetain;
                }
            }

        }
        #endregion
    }
}
