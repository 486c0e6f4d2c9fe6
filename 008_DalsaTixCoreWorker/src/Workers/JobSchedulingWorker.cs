namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// Job sheduling worker.
    /// </summary>
    public class JobSchedulingWorker : TaskWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobSchedulingWorker"/> class.
        /// </summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="threadPools">The thread pools.</param>
        public JobSchedulingWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        /// <summary>
        /// Do work.
        /// </summary>
        /// <param name="waitTime">The wait time.</param>
        /// <param name="currentTime">The current time.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            try
            {
                // The wait is set before scanning so a failure in ScanEntries or ProcessHoldJobs
                // still waits one interval. Hold processing runs only if scanning did not throw.
                // If the ScheduledJobs constructor throws, the incoming waitTime is passed on
                // unchanged, which is zero when the default was used.
                ScheduledJobs scheduledJobs = new ScheduledJobs();
                waitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);

                // get all scheduled jobs
                scheduledJobs.ScanEntries();

                // Find any jobs that need to leave the Holding state            
                scheduledJobs.ProcessHoldJobs();
            }
            catch (Exception ePent)
            {
                ExceptionHandler.ProcessException(true, ePent);
            }

            base.DoWork(waitTime);
        }
    }
}
