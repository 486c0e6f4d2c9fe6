/*
 * Takes GenerativeAIItemTask tasks from the server in batches sized by a setting, but only while
 * that task type's thread pool queue is below the configured maximum. It queues one thread pool
 * entry per task whose DataXML converts to an ItemToGenerate. Before converting, it writes the
 * number of tasks taken to a performance counter. A second, tenant-specific counter is also
 * written when multi-tenant counters are enabled. Errors are logged and passed to the exception
 * handler, and afterwards, outside the try, a wait of the task's interval is passed to
 * base.DoWork.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Galtarix.TaldeRo.Common.Diagnostics;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Worker.ThreadPools;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// This worker is responsible to process the "Generative AI task" that send to the back end.
    /// </summary>
    /// <seealso cref="DalsaTix.Core.Worker.Workers.TaskWorker" />
    public class GenerativeAIWorker : TaskWorker
    {
        public GenerativeAIWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogErrorMessage(System.String,System.Exception)", Justification = "For logging")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For Logging")]
        public override void DoWork(TimeSpan waitTime, DateTime? currentTime, int? takenTimeoutPeriodInSeconds)
        {
            try
            {
                Logger.LogMessage("DoWork() >> Generative AI Worker - pick up and process the tasks...");

                // The comparison is strict less-than on queue size. At the maximum nothing is
                // taken, while one below the maximum still takes a full batch.
                if (ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize(WorkerTaskType.GenerativeAIItemTask) < ApplicationSettings.CoreWorkerMaxJobThreadPoolSize)
                {
                    WorkerTaskFilter workerTaskFilter = new WorkerTaskFilter();
                    // The filter sets only the task type and the batch size. SystemLevel is not
                    // set here, unlike in the capture-binary cleanup worker.
                    workerTaskFilter.TaskType.Add(WorkerTaskType.GenerativeAIItemTask);
                    // The batch size is cast to int from the NumberOfGenerativeAITasksToTake
                    // setting.
                    workerTaskFilter.MaxNumberOfTasks = (int)ApplicationSettings.NumberOfGenerativeAITasksToTake;

                    WorkerTaskCollection workerTasks;

                    using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        workerTasks = factory.CreateChannel().TakeWorkerTasks(CoreWorker.SystemSessionId, workerTaskFilter);
                    }
                    ThreadPoolEntryCollection threadPoolEntries = new ThreadPoolEntryCollection();

                    // The counter records the number of tasks taken, not the number queued,
                    // because it is set before conversion. For example, 20 taken with 2 bad
                    // payloads gives a counter of 20 and 18 queued entries.
                    CreatePerformanceCounter(workerTasks);

                    foreach (WorkerTask task in workerTasks)
                    {
                        // DataXML must hold a serialized ItemToGenerate. If one fails to convert,
                        // it is logged and skipped, and the other tasks of this run are still queued.
                        ItemToGenerate itemInGenerate;
                        try
                        {
                            itemInGenerate = XmlConverter.ConvertFromXml<ItemToGenerate>(task.DataXML);
                        }
                        catch (System.Exception convertExp)
                        {
                            Logger.LogErrorMessage("Error occurred while converting AI task data: ", convertExp);
                            continue;
                        }
                        GenerativeAIItemInfo generativeAiInfo = new GenerativeAIItemInfo();
                        generativeAiInfo.ItemToGenerate = itemInGenerate;
                        generativeAiInfo.WorkerTask = task;
                        // ProviderDetails is copied from the converted item onto the info object,
                        // alongside the item and its task.
                        generativeAiInfo.ProviderDetails = itemInGenerate.ProviderDetails;
                        DalsaTix.Core.Worker.ThreadPools.ThreadPoolEntry taskEntry = new DalsaTix.Core.Worker.ThreadPools.ThreadPoolEntry();
                        taskEntry.Data1 = generativeAiInfo;
                        // Each entry gets its own new lock object as Data2.
                        taskEntry.Data2 = new Object();
                        taskEntry.Priority = 0;
                        // The entry carries this worker's system task. The task taken from the
                        // server is held in GenerativeAIItemInfo.WorkerTask instead.
                        taskEntry.WorkerTask = SystemWorkerTask;
                        threadPoolEntries.Add(taskEntry);
                    }
                    // AddEntries is called even when the collection is empty, for example when no
                    // tasks were taken or every conversion failed.
                    ThreadPools.CustomJobThreadPoolManager.AddEntries(threadPoolEntries, WorkerTaskType.GenerativeAIItemTask);
                }
                // This message is also logged when the queue was full and the block above was
                // skipped.
                Logger.LogMessage("DoWork() >> Generative AI Worker - added entries to custom job threadpool");
            }
            catch (System.Exception exp)
            {
                Logger.LogErrorMessage("Error occurred while processing AI: ", exp);
                ExceptionHandler.ProcessException(true, exp);
            }
            //wait for time specified.
            waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
            // The caller's waitTime is replaced by the system task's interval. For example, 60
            // seconds gives a one-minute wait.
            base.DoWork(waitTime);
        }

        /// <summary>
        /// Creates the performance counter.
        /// </summary>
        /// <param name="workerTasks">The worker tasks.</param>
        private void CreatePerformanceCounter(WorkerTaskCollection workerTasks)
        {
            // The counter uses the TaServer category and the TaQueueItems counter. Its instance
            // name joins the generative AI string with the all-tenant instance suffix built from
            // the environment name and deployment mode. The using block disposes the counter right
            // after its value is set.
            using (PerformanceCounter perfCounter = PerformanceCounters.CreateCounter(
                           Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.TaServer, Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.TaQueueItems,
                           PerformanceCounters.GetPerformanceString(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.PerformanceCounterGenerativeAI) + PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
            {
                perfCounter.Value = workerTasks.Count;
            }
            // When multi-tenant counters are enabled, a second instance gets the same count. Its
            // suffix comes from the tenant code, so per-tenant and all-tenant views both show the
            // batch size.
            if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
            {
                using (PerformanceCounter perfCounter1 = PerformanceCounters.CreateCounter(
                    Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.TaServer, Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.TaQueueItems,
                    PerformanceCounters.GetPerformanceString(Galtarix.TaldeRo.Common.EnumStrings.PerformanceCounterString.PerformanceCounterGenerativeAI) + PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
                {
                    perfCounter1.Value = workerTasks.Count;
                }
            }
        }
    }
}
