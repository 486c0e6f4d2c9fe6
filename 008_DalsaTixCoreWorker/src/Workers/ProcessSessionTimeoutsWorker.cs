/*
 * Each pass checks session timeouts and, when replay protection is enabled, also deletes request
 * tokens that have exceeded their timeout. It then passes the system task's interval on to the
 * base worker.
 */
namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Worker.ThreadPools;

    /// <summary>
    /// Process session timeout worker.
    /// </summary>
    public class ProcessSessionTimeoutsWorker : TaskWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessSessionTimeoutsWorker"/> class.
        /// </summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="threadPools">The thread pools.</param>
        public ProcessSessionTimeoutsWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        /// <summary>
        /// Do work.
        /// </summary>
        /// <param name="waitTime">The wait time.</param>
        /// <param name="currentTime">The current time.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            try
            {
                SessionsTimeoutThread sessionTimeout = new SessionsTimeoutThread();
                sessionTimeout.CheckSessionTimeouts();
                // Token cleanup runs only with replay protection on, and only after the session
                // check has completed without throwing.
                if (ApplicationSettings.EnableReplayProtection)
                {
                    sessionTimeout.DeleteRequestTokensExceededTimeout();
                }
            }
            catch (Exception ePent)
            {
                // Uses the single-argument overload, and the worker still goes on to reschedule.
                DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessException(ePent);
            }

            // The caller's wait is replaced by the interval, for example 60 seconds giving
            // 00:01:00.
            waitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);
            base.DoWork(waitTime);
        }
    }
}
