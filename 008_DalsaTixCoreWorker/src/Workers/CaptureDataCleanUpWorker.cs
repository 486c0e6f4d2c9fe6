/*
 * Asks the server to delete pending capture binaries, then refills the delete-binary thread pool.
 * While that pool's queue is below the configured maximum, it takes up to 50 non-system
 * DeleteCaptureBinaryTask tasks from the server. Each task whose DataXML converts becomes one
 * thread pool entry. Data1 holds the pending binaries and the taken task, and Data2 holds a fresh
 * lock object. Here the wait is passed to base.DoWork inside the try, so an exception at any
 * earlier step reaches the catch without that call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Worker.ThreadPools;
using DeleteCaptureBinaryData = DalsaTix.Core.Model.ThreadPools.DeleteCaptureBinaryData;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// A worker to periodically delete the abandoned capture Binary
    /// </summary>
    public class CaptureDataCleanUpWorker : TaskWorker
    {
        public CaptureDataCleanUpWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        /// <summary>
        /// Execute worker job
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            try
            {
                // Each server call creates its own channel factory, and the using block disposes
                // it before the next step runs.
                using (CoreServiceChannelFactory<IServerService> factory = Core.Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // This delete runs on every pass, before and independently of the queue-size
                    // check below.
                    factory.CreateChannel().DeletePendingCaptureBinaries(CoreWorker.SystemSessionId);
                }

                // Making sure the job is not already put in threadpool
                if (ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize(WorkerTaskType.DeleteCaptureBinaryTask) < ApplicationSettings.CoreWorkerMaxJobThreadPoolSize)
                {
                    WorkerTaskFilter filter = new WorkerTaskFilter();
                    // The filter restricts the take to the delete-binary task type, excludes
                    // system-level tasks, and caps each call at 50 tasks.
                    filter.SystemLevel = false;
                    filter.TaskType.Add(WorkerTaskType.DeleteCaptureBinaryTask);
                    filter.MaxNumberOfTasks = 50;

                    // This empty collection is only a placeholder, because the server's result
                    // replaces it.
                    WorkerTaskCollection taskList = new WorkerTaskCollection();
                    using (CoreServiceChannelFactory<IServerService> factory = Core.Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        //Take all the jobs that needs to be delete with a given Jobs                                
                        taskList = factory.CreateChannel().TakeWorkerTasks(CoreWorker.SystemSessionId, filter);
                    }

                    ThreadPoolEntryCollection threadPoolEntries = new ThreadPoolEntryCollection();
                    foreach (WorkerTask task in taskList)
                    {
                        // Every entry gets its own lock object, so no two entries share a Data2
                        // key.
                        Object jobLockKey = new Object();
                        Core.Worker.ThreadPools.ThreadPoolEntry threadPoolEntry = new Core.Worker.ThreadPools.ThreadPoolEntry();
                        // DataXML must hold a serialized DeleteCaptureBinaryData. A task that
                        // fails to convert is reported and skipped, and the others are still queued.
                        DeleteCaptureBinaryData captureBinaryData;
                        try
                        {
                            captureBinaryData = (DeleteCaptureBinaryData)XmlConverter.ConvertFromXml(task.DataXML, typeof(DeleteCaptureBinaryData));
                        }
                        catch (System.Exception e)
                        {
                            ExceptionHandler.ProcessException(true, e);
                            continue;
                        }

                        DeleteCaptureBinaryInfo carpturebinaryInfo = new DeleteCaptureBinaryInfo();
                        carpturebinaryInfo.PendingBinaries = captureBinaryData.PendingBinaries;
                        carpturebinaryInfo.WorkerTask = task;
                        threadPoolEntry.Data1 = carpturebinaryInfo;
                        threadPoolEntry.Data2 = jobLockKey;
                        // The entry's WorkerTask is this worker's system task. The task taken from
                        // the server travels inside Data1 as DeleteCaptureBinaryInfo.WorkerTask.
                        threadPoolEntry.WorkerTask = SystemWorkerTask;
                        threadPoolEntry.Priority = 0;
                        threadPoolEntries.Add(threadPoolEntry);
                    }

                    //make sure there are some to put in threadpools
                    if (threadPoolEntries.Count > 0)
                    {
                        // This is reached only when at least one task converted. If none were
                        // taken or all failed to convert, AddEntries is not called.
                        ThreadPools.CustomJobThreadPoolManager.AddEntries(threadPoolEntries, WorkerTaskType.DeleteCaptureBinaryTask);
                    }
                }

                // The wait is the system task's interval in seconds, replacing whatever the caller
                // passed.
                waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
                base.DoWork(waitTime);
            }
            catch (System.Exception e)
            {
                ExceptionHandler.ProcessException(true, e);
            }
        }
    }
}
