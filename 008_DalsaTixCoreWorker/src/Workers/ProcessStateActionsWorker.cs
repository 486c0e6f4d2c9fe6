/*
 * Fetches pending process-state-action requests and queues them for the custom job thread pool, in
 * the same steps as job creation. While the ProcessStateActionsSystemTask queue is below the
 * configured limit, it takes up to 50 non-system ProcessStateActionTask tasks. Each task's DataXML
 * becomes a ProcessStateActionsInfo holding job id, job state, process id and version. The batch
 * goes to the pool in one call. Counters are set only for a non-null batch, and the system task's
 * interval is always passed on afterwards.
 */
namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Worker;
    using DalsaTix.Core.Worker.ThreadPools;

    /// <summary>
    /// Process state actions worker.
    /// </summary>
    public class ProcessStateActionsWorker : TaskWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessStateActionsWorker"/> class.
        /// </summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="threadPools">The thread pools.</param>
        public ProcessStateActionsWorker(Model.Server.WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        /// <summary>
        /// Do work.
        /// </summary>
        /// <param name="waitTime">The wait time.</param>
        /// <param name="currentTime">The current time.</param>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "The change to check for max queue size exceeded" +
            " types and namespace used, not refactoring" +
            " for this simple change as of now")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            // Failures in the fetch or queueing are reported below, and the interval is still
            // passed on.
            try
            {
                int maxQueueSize = ApplicationSettings.CoreWorkerMaxJobThreadPoolSize;
                // The queue of the ProcessStateActionsSystemTask pool is measured against the same
                // CoreWorkerMaxJobThreadPoolSize setting that the create-jobs worker uses.
                int queueSize = this.ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize(Model.Enumerations.WorkerTaskType.ProcessStateActionsSystemTask);

                // The check happens only before fetching: with a limit of 20 and 19 queued
                // entries, a full batch of 50 still gets queued.
                if (queueSize < maxQueueSize)
                {
                    // Retrieve worker task requests.
                    WorkerTaskFilter filter = new WorkerTaskFilter();
                    // Requests non-system ProcessStateActionTask tasks, at most 50 per pass.
                    filter.SystemLevel = false;
                    filter.TaskType.Add(Model.Enumerations.WorkerTaskType.ProcessStateActionTask);

                    filter.MaxNumberOfTasks = 50;
                    // Stays null if TakeWorkerTasks returns null, and then the counters and the
                    // pool are left untouched.
                    WorkerTaskCollection workerTasks = null;
                    using (CoreServiceChannelFactory<IServerService> scFactory = Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        workerTasks = scFactory.CreateChannel().TakeWorkerTasks(CoreWorker.SystemSessionId, filter);
                    }

                    if (null != workerTasks)
                    {
                        // Must come after the null check because this SetPerformanceCounter reads
                        // Count without a guard. An empty batch sets the counters to 0.
                        SetPerformanceCounter(workerTasks);
                        ThreadPoolEntryCollection entries = new ThreadPoolEntryCollection();

                        // Add entries into thread pool.
                        foreach (WorkerTask workerTask in workerTasks)
                        {
                            ProcessStateActionsWorkerData data = null;
                            // The cast throws if DataXML converts to another type. A task whose
                            // data fails to convert is reported and skipped, and the rest of the
                            // batch is still queued.
                            try
                            {
                                data = (ProcessStateActionsWorkerData)XmlConverter.ConvertFromXml(workerTask.DataXML, typeof(ProcessStateActionsWorkerData));
                            }
                            catch (Exception ePent)
                            {
                                // Reports the task with the single-argument overload and moves on
                                // to the next task.
                                ExceptionHandler.ProcessException(ePent);
                                continue;
                            }
                            // The flat ids in the data are copied into the nested identity
                            // objects, and the fetched task travels with them for the pool job.
                            ProcessStateActionsInfo processStateActionsInfo = new ProcessStateActionsInfo();
                            processStateActionsInfo.JobId.Id = data.JobId;
                            processStateActionsInfo.JobState = data.JobState;
                            processStateActionsInfo.ProcessId.Id = data.ProcessId;
                            processStateActionsInfo.ProcessId.Version = data.Version;
                            processStateActionsInfo.WorkerTask = workerTask;
                            object obj2 = new object();
                            ThreadPoolEntry threadPoolEntry = new ThreadPoolEntry();
                            threadPoolEntry.Data1 = processStateActionsInfo;
                            threadPoolEntry.Data2 = obj2;
                            // The entry carries this worker's system task, while the fetched
                            // request is in Data1.
                            threadPoolEntry.WorkerTask = SystemWorkerTask;
                            threadPoolEntry.Priority = 0;
                            entries.Add(threadPoolEntry);
                        }

                        // Queued in one call under the same key whose queue size was checked
                        // above.
                        this.ThreadPools.CustomJobThreadPoolManager.AddEntries(entries, Model.Enumerations.WorkerTaskType.ProcessStateActionsSystemTask);
                    }
                }
            }
            catch (Exception ePent)
            {
                // Reported and swallowed so rescheduling still happens.
                ExceptionHandler.ProcessException(ePent);
            }

            // The caller's wait is replaced by the interval, for example 45 seconds giving
            // 00:00:45.
            waitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);
            base.DoWork(waitTime);
        }

        /// <summary>
        /// Sets the performance counter.
        /// </summary>
        /// <param name="workerTasks">The worker tasks.</param>
        private void SetPerformanceCounter(WorkerTaskCollection workerTasks)
        {
            // The instance name is the ProcessStateActionsQueueCount string plus the all-tenant
            // suffix, set to the batch size.
            using (var pc = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.CreateCounter(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.Core_DotNet,
                Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.Counter_Totals, Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.GetPerformanceString(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.ProcessStateActionsQueueCount) + Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
            {
                pc.Value = workerTasks.Count;
            }

            // With multi-tenant counters enabled, the tenant-specific instance gets the same count
            // as well.
            if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
            {
                using (var pc = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.CreateCounter(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.Core_DotNet,
                Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.Counter_Totals, Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.GetPerformanceString(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.ProcessStateActionsQueueCount) + Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
                {
                    pc.Value = workerTasks.Count;
                }
            }
        }
    }
}
