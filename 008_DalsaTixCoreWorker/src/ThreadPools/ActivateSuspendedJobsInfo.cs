using System.Runtime.Serialization;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Logging;
using DalsaTix.Common;
using DalsaTix.Core.Worker.WorkerThreads;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Data transfer object as parameter in MevDex ServiceRequest dynamic parameters to ActivateSuspendedJobs worker thread.
    /// </summary>
    [DataContract]
    public class ActivateSuspendedJobsInfo
    {
        #region Private Members
        /// <summary>
        /// Backing field for WorkerTask; it carries no DataMember attribute, so only the WorkerTask
        /// property below is serialized and the field never appears in the contract on its own.
        /// </summary>
        private WorkerTask workerTask;

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public ActivateSuspendedJobsInfo()
        { }
        #region Public Properties
        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        /// <value>The worker task.</value>
        [DataMember]
        public WorkerTask WorkerTask
        {
            // The getter hands back the stored reference unchanged and may be null if the sender
            // did not set a task.
            get { return workerTask; }
            set { workerTask = value; }
        }
        /// <summary>
        /// Gets or sets the suspend reason.
        /// </summary>
        /// <value>The suspend reason.</value>
        [DataMember]
        public string SuspendReason { get; set; }
        #endregion
    }
}
