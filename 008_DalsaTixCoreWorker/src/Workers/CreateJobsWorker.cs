/*
 * Fetches pending job-creation requests from the server service and queues them for the custom job
 * thread pool. Each pass first compares the pool's create-jobs queue length with the configured
 * limit and, only while it is below that limit, takes up to 50 non-system CreateJobTask worker
 * tasks. Each task's DataXML is converted into a CreateJobInfo that carries the process identity,
 * its initialization parameters and the fetched task. The whole batch is then handed to the pool
 * as one set of entries, and the fetched count is published to performance counters. Any failure
 * is reported, and the pass still ends by handing the task's interval to the base worker.
 */
namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.ThreadPools;
    using DalsaTix.Core.Worker.ThreadPools;

    /// <summary>
    /// The worker to create new jobs.
    /// </summary>
    public class CreateJobsWorker : TaskWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateJobsWorker"/> class.
        /// </summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="threadPools">The thread pools.</param>
        public CreateJobsWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        /// <summary>
        /// Do work.
        /// </summary>
        /// <param name="waitTime">The wait time.</param>
        /// <param name="currentTime">The current time.</param>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA2204:Literals should be spelled correctly",
            MessageId = "CoreWorkerMaxJobThreadPoolSize")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to test, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            // A failure anywhere in fetching or queueing is caught below and reported, so the
            // interval is still computed and passed on after it.
            try
            {
                // Logged on every pass with the invariant culture, so the number carries no
                // locale-specific formatting.
                Logger.LogMessage("CoreWorkerMaxJobThreadPoolSize: " + ApplicationSettings.CoreWorkerMaxJobThreadPoolSize.ToString(System.Globalization.CultureInfo.InvariantCulture));

                int maxQueueSize = ApplicationSettings.CoreWorkerMaxJobThreadPoolSize;
                // The queue is looked up under CreateJobsSystemTask, the same key that AddEntries
                // uses below, so this measures the queue this worker fills.
                int queueSize = this.ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize(Model.Enumerations.WorkerTaskType.CreateJobsSystemTask);

                // The limit only decides whether to fetch at all, and a fetched batch is queued
                // whatever its size: with a limit of 20 and 19 queued entries, up to 50 more can
                // be added, giving 69.
                if (queueSize < maxQueueSize)
                {
                    // Retrieve worker task requests.
                    WorkerTaskFilter filter = new WorkerTaskFilter();
                    // Only non-system CreateJobTask tasks are requested, and at most 50 per pass.
                    filter.SystemLevel = false;
                    filter.TaskType.Add(Model.Enumerations.WorkerTaskType.CreateJobTask);

                    filter.MaxNumberOfTasks = 50;

                    WorkerTaskCollection workerTasks = new WorkerTaskCollection();
                    using (CoreServiceChannelFactory<IServerService> scFactory = Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        // The channel factory is disposed as soon as the tasks are returned, and
                        // the collection is used after that.
                        workerTasks = scFactory.CreateChannel().TakeWorkerTasks(CoreWorker.SystemSessionId, filter);
                    }

                    // Called before the null check because SetPerformanceCounter ignores a null
                    // collection itself, while an empty batch sets both counters to 0.
                    SetPerformanceCounter(workerTasks);
                    if (workerTasks != null && workerTasks.Count > 0)
                    {
                        ThreadPoolEntryCollection entries = new ThreadPoolEntryCollection();

                        // Add entries into thread pool.
                        foreach (WorkerTask workerTask in workerTasks)
                        {
                            CreateJobsWorkerTaskData data = null;
                            // The cast throws if DataXML converts to another type. A task whose
                            // data fails to convert is reported and skipped, and the rest of the
                            // batch is still queued.
                            try
                            {
                                data = (CreateJobsWorkerTaskData)XmlConverter.ConvertFromXml(workerTask.DataXML, typeof(CreateJobsWorkerTaskData));
                            }
                            catch (Exception ePent)
                            {
                                ExceptionHandler.ProcessException(true, ePent);
                                continue;
                            }
                            // The process identity is copied field by field into the object that
                            // CreateJobInfo creates, and the fetched task travels with it so the
                            // pool job can refer to it.
                            CreateJobInfo createJobInfo = new CreateJobInfo();
                            createJobInfo.ProcessId.Id = data.ProcessId.Id;
                            createJobInfo.ProcessId.Version = data.ProcessId.Version;
                            createJobInfo.ProcessId.Name = data.ProcessId.Name;
                            createJobInfo.InitializationParameters = data.InitializationParameters;
                            createJobInfo.WorkerTask = workerTask;
                            object obj2 = new object();
                            ThreadPoolEntry threadPoolEntry = new ThreadPoolEntry();
                            threadPoolEntry.Data1 = createJobInfo;
                            threadPoolEntry.Data2 = obj2;
                            // The entry's WorkerTask is this worker's own system task, while the
                            // fetched request rides in Data1.
                            threadPoolEntry.WorkerTask = SystemWorkerTask;
                            threadPoolEntry.Priority = 0;
                            entries.Add(threadPoolEntry);
                        }

                        // The batch is queued in one call under CreateJobsSystemTask, and if every
                        // conversion failed the collection passed in is empty.
                        this.ThreadPools.CustomJobThreadPoolManager.AddEntries(entries, Model.Enumerations.WorkerTaskType.CreateJobsSystemTask);
                    }
                }
            }
            catch (Exception ePent)
            {
                ExceptionHandler.ProcessException(true, ePent);
            }

            // Whatever wait the caller passed is replaced by the system task's interval. TimeSpan
            // normalizes the seconds, so 30 gives 00:00:30 and 90 gives 00:01:30.
            waitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);
            base.DoWork(waitTime);
        }

        /// <summary>
        /// Sets the performance counter.
        /// </summary>
        /// <param name="workerTasks">The worker tasks.</param>
        private void SetPerformanceCounter(WorkerTaskCollection workerTasks)
        {
            // A null batch leaves both counters untouched.
            if (null != workerTasks)
            {
                // The counter instance name is the CreateJobsQueueCount string plus the all-tenant
                // instance suffix. The counter is set to the number of fetched tasks and disposed
                // right after.
                using (var pc = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.CreateCounter(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.Core_DotNet,
                    Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.Counter_Totals, Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.GetPerformanceString(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.CreateJobsQueueCount) + Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
                {
                    pc.Value = workerTasks.Count;
                }

                // When multi-tenant counters are enabled, a second counter with the
                // tenant-specific instance suffix gets the same count.
                if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
                {
                    using (var pc = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.CreateCounter(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.Core_DotNet,
                        Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.Counter_Totals, Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.GetPerformanceString(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.CreateJobsQueueCount) + Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
                    {
                        pc.Value = workerTasks.Count;
                    }
                }
            }
        }
    }
}
