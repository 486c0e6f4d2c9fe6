namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.ThreadPools;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Server;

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

    /// <summary>
    /// One pass of the job scheduler: the due schedule entries create their jobs (through
    /// CreateJobs worker tasks, as the other job creators do) and held jobs whose time has come
    /// are activated again.
    /// </summary>
    public class ScheduledJobs
    {
        private readonly DateTime now = DateTime.Now;

        /// <summary>
        /// Creates the jobs of every active schedule entry that is due, then moves the entry on
        /// to its next due date. Without an interval (TimeSpanInMins and Monthly both 0) an
        /// entry runs once.
        /// </summary>
        public void ScanEntries()
        {
            JobScheduleCollection entries = new ServerReader().GetAllScheduleEntries();
            if (entries == null)
            {
                return;
            }

            foreach (JobSchedule entry in entries)
            {
                if (!entry.ScheduleActive || entry.NextDueDate > this.now
                    || (entry.UseStartByDate && entry.StartByDate > this.now)
                    || (entry.UseEndByDate && entry.EndByDate < this.now)
                    || (entry.NoOfOccurs != -1 && entry.NoOfOccursProcessed >= entry.NoOfOccurs))
                {
                    continue;
                }

                ServerWriter serverWriter = new ServerWriter();
                if (entry.UseWeekdays && (entry.DaysOfWeek & (2 << (int)this.now.DayOfWeek)) == 0)
                {
                    // Not a day of the schedule: no jobs, only the next slot.
                    entry.NextDueDate = this.GetNextDueDate(entry);
                    serverWriter.UpdateNextDueDate(entry);
                    continue;
                }

                for (int index = 0; index < entry.NoOfJobsToCreate; index++)
                {
                    CreateJobsWorkerTaskData data = new CreateJobsWorkerTaskData();
                    data.ProcessId = new ProcessIdentity { Id = entry.BusinessProcessId, Name = entry.BusinessProcessName };
                    data.InitializationParameters = new ProcessInitialization { InputVariables = new JobVariableCollection(entry.InitParameters ?? new VariableCollection()) };
                    serverWriter.AddWorkerTask(new WorkerTask(WorkerTaskType.CreateJobTask, data), false, false);
                }

                entry.NextDueDate = this.GetNextDueDate(entry);
                serverWriter.IncrementNumberOfOccursSoFarAndNextDueDate(entry);
            }
        }

        /// <summary>
        /// Activates the held jobs whose hold time has passed.
        /// </summary>
        public void ProcessHoldJobs()
        {
            new JobProcessor().ReactivateHoldJobs(this.now);
        }

        /// <summary>
        /// The first slot after now: every Monthly months, else every TimeSpanInMins minutes;
        /// DateTime.MaxValue for an entry that does not repeat.
        /// </summary>
        private DateTime GetNextDueDate(JobSchedule entry)
        {
            if (entry.Monthly <= 0 && entry.TimeSpanInMins <= 0)
            {
                return DateTime.MaxValue;
            }

            DateTime next = entry.NextDueDate;
            while (next <= this.now)
            {
                next = entry.Monthly > 0 ? next.AddMonths(entry.Monthly) : next.AddMinutes(entry.TimeSpanInMins);
            }

            return next;
        }
    }
}
