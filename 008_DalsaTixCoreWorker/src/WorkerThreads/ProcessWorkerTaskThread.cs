#undef DEBUG

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Worker.Workers;
using DalsaTix.Core.Worker.ThreadPools;
using System;

namespace DalsaTix.Core.Worker.WorkerThreads
{
    /// <summary>
    /// Class: ProcessWorkerTaskThread
    /// Description:  Provides the thead to process a task
    /// </summary>
    public class ProcessWorkerTaskThread : CriticalSectionThread
    {
        #region Local Variables

        private WorkerTask workerTask;

        private CoreWorkerThreadPools threadPools;

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="threadPoolName"></param>
        public ProcessWorkerTaskThread(string threadPoolName)
        {
            this.ThreadPoolName = threadPoolName;
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// This Run function is called by the Thread and passes the control to the TaskWorkerInterface threadTask
        /// function. This function receives WorkerTask object and invokes the appropriate
        /// worker object task based on the worker task type. 
        /// </summary>
        /// <returns>None</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all exceptions")]
        public override void Run()
        {
            try
            {
                // The start time is stamped before the worker is created, so it is set even when
                // the factory returns null or throws.
                this.workerTask.ExecutionStartedTime = DateTime.Now;

                Workers.TaskWorker worker = WorkerFactory.CreateTaskWorker(this.workerTask, this.threadPools);
                // When the factory yields no worker, the task is left without a new timeout and
                // nothing runs.
                if (worker != null)
                {
                    if (this.workerTask.TaskType == WorkerTaskType.SkypeWorker)
                    {
                        // A full day (86400 seconds) is granted to this task type instead of the
                        // task's own timeout period.
                        this.TimeoutTime = DateTime.Now.AddSeconds(86400);
                    }
                    else
                    {
                        // The timeout is set before DoWork runs, so the deadline counts from the
                        // moment work begins.
                        this.TimeoutTime = DateTime.Now.AddSeconds(this.workerTask.TakenTimeoutPeriodInSeconds);
                    }
                    worker.DoWork();
                }
            }
            catch (System.Exception e)
            {
                // All exceptions are passed to central handling so a failing task does not end the
                // thread abnormally.
                ExceptionHandler.ProcessException(true, e);
            }
        }

        /// <summary>
        /// Set the data required to execute the WorkerTask
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <param name="currentWorkerTask"></param>
        /// <returns></returns>
        public override void SetData(object data1, object data2, WorkerTask currentWorkerTask)
        {
            // The thread is marked unavailable before its data is replaced, so it is not handed
            // out again while being set up.
            this.MakeThreadUnavailable();

            // These casts throw if the pool passes other types; data1 must be the task and data2
            // the thread pools.
            this.workerTask = (WorkerTask)data1;
            this.threadPools = (CoreWorkerThreadPools)data2;

            //strip out tenant code
            if (currentWorkerTask != null && currentWorkerTask.TenantIdentity != null)
            {
                // The tenant comes from currentWorkerTask, not from the task in data1; without a
                // tenant identity the previous TenantCode stays.
                this.TenantCode = currentWorkerTask.TenantIdentity.Code;
            }
        }

        /// <summary>
        /// Checks whether the thread is executing the given Worker Task (threadObject)
        /// </summary>
        /// <param name="threadInfo"></param>
        /// <returns></returns>
        public override bool Identify(object threadInfo)
        {
            bool bStatus = false;

            // Returns false until SetData has supplied a task; matching is by task identity id
            // only.
            if ((threadInfo != null) && (this.workerTask != null))
            {
                WorkerTask checkInfo = (WorkerTask)threadInfo;

                if (this.workerTask.Identity.Id == checkInfo.Identity.Id)
                {
                    bStatus = true;
                }
            }

            return bStatus;
        }

        #endregion
    }
}
