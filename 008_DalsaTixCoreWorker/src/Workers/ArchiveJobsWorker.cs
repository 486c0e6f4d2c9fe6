/*
 * Polls the server each cycle for a batch of archive, de-archive, delete-item and terminate-job
 * worker tasks and queues them on the custom job thread pool, one pool per task kind. Before it
 * asks, it compares the archive pool's queue size with the configured maximum, and when the queue
 * is full it only logs. For a taken batch, it first records task counts in performance counters.
 * It then deserializes each task's XML into an info object that carries the taken task and groups
 * the entries by kind for batch adds. The wait before the next cycle is chosen from the batch size
 * and handed to the base worker's DoWork.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Worker;
using DalsaTix.Core.Worker.ThreadPools;
using Galtarix.TaldeRo.Common.Diagnostics;
using Galtarix.TaldeRo.Common.EnumStrings;
using PerformanceCounter = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// A task worker whose DoWork moves server-side archive, de-archive, delete and terminate tasks
    /// onto local thread pools and then sets its own polling interval.
    /// </summary>
    public class ArchiveJobsWorker : TaskWorker
    {
        public ArchiveJobsWorker(Core.Model.Server.WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        //There is no business logic in the below method which require code to be extracted into seperate methods
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Required logging here")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = default, DateTime? currentTime = default, int? takenTimeoutPeriodInSeconds = default)
        {
            // The configured interval is the default wait. Only SetWaitTime, at the very end of a
            // taken batch, can replace it, so any null result or exception leaves it unchanged.
            int intervalPeriodInSeconds = SystemWorkerTask.IntervalPeriodInSeconds;
            try
            {
                // Only the archive pool's queue size gates the request, even though the request
                // also takes delete, terminate and de-archive tasks. For example, with a maximum
                // of 10 and a queue of 10, the else branch runs and no tasks of any kind are
                // taken.
                var currentQueueSize = ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize(WorkerTaskType.ArchiveJobTask);
                if (currentQueueSize < ApplicationSettings.CoreWorkerMaxJobThreadPoolSize)
                {
                    // The filter limits the request to the four task kinds added below and to at
                    // most ArchiveDeleteWorkerTasksToRetrieve tasks. SetWaitTime compares the
                    // batch size against that same limit.
                    var workerTaskFilter = new DalsaTix.Core.Model.Server.WorkerTaskFilter
                                            {
                                                SystemLevel = false
                                            };
                    workerTaskFilter.TaskType.Add(WorkerTaskType.ArchiveJobTask);
                    workerTaskFilter.TaskType.Add(WorkerTaskType.DeleteItemTask);
                    workerTaskFilter.TaskType.Add(WorkerTaskType.TerminateJobTask);
                    workerTaskFilter.TaskType.Add(WorkerTaskType.DeArchiveJobTask);
                    workerTaskFilter.MaxNumberOfTasks = CoreWorkerSettings.ArchiveDeleteWorkerTasksToRetrieve;
                    
                    DalsaTix.Core.Model.Server.WorkerTaskCollection archivingTasks =
                        new DalsaTix.Core.Model.Server.WorkerTaskCollection();
                    // The factory is created and disposed within each cycle, so the channel lives
                    // only for the one TakeWorkerTasks call.
                    using (CoreServiceChannelFactory<IServerService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        // The empty collection built above is replaced by the service result. A
                        // null result skips all queueing and keeps the default interval.
                        archivingTasks = coreServiceChannelFactory.CreateChannel().TakeWorkerTasks(CoreWorker.SystemSessionId, workerTaskFilter);
                    }
                
                    if (archivingTasks != null)
                    {
                        // Counters are set from the whole batch before any task data is parsed, so
                        // a task whose XML later fails to deserialize is still counted.
                        SetPerformanceCounters(archivingTasks);
                        
                        // Each task kind gets its own collection so that each goes to its matching
                        // pool in a single AddEntries call after the loop.
                        ThreadPoolEntryCollection archiveEntries = new ThreadPoolEntryCollection();
                        ThreadPoolEntryCollection deArchiveEntries = new ThreadPoolEntryCollection();
                        ThreadPoolEntryCollection deleteEntries = new ThreadPoolEntryCollection();
                        ThreadPoolEntryCollection terminateEntries = new ThreadPoolEntryCollection();
                        foreach (var task in archivingTasks)
                        {
                            // Every entry gets its own fresh object as Data2, so no two entries
                            // share a context.
                            var context = new object();

                            var entry = new ThreadPoolEntry();

                            try
                            {
                                // A task whose type matches none of the four cases falls through
                                // without adding an entry or raising an error.
                                switch (task.TaskType)
                                {
                                    case WorkerTaskType.ArchiveJobTask:
                                        ArchivingWorkerTaskData archivingWorkerTaskData = new ArchivingWorkerTaskData();
                                        archivingWorkerTaskData.Deserialize(task.DataXML);
                                        // The taken server task travels in the info object's
                                        // WorkerTask, while entry.WorkerTask below holds this
                                        // worker's own system task.
                                        ArchiveJobInfo archivingJobData = new ArchiveJobInfo
                                        {
                                            JobId = archivingWorkerTaskData.JobId,
                                            IsCase = archivingWorkerTaskData.IsCase,
                                            JobStatus = archivingWorkerTaskData.JobStatus,
                                            PreArchivingJobStatus = archivingWorkerTaskData.PreArchivingJobStatus,
                                            WorkerTask = task,
                                            ArchiveFinishedJob = archivingWorkerTaskData.ArchiveFinishedJob
                                        };
                                        entry.Data1 = archivingJobData;
                                        entry.Data2 = context;
                                        entry.WorkerTask = this.SystemWorkerTask;
                                        // All entries across all four kinds are queued at priority
                                        // 0.
                                        entry.Priority = 0;
                                        archiveEntries.Add(entry);
                                        break;
                                    case WorkerTaskType.DeArchiveJobTask:
                                        DeArchivingWorkerTaskData deArchivingWorkerTaskData = new DeArchivingWorkerTaskData();
                                        deArchivingWorkerTaskData.Deserialize(task.DataXML);
                                        // The deserializer supplies the de-archive info object
                                        // directly. If it is null, setting WorkerTask throws, and
                                        // the catch below reports the error and skips the task.
                                        DeArchiveJobInfo deArchivingJobData = deArchivingWorkerTaskData.DeArchiveJobInfo;
                                        deArchivingJobData.WorkerTask = task;
                                        entry.Data1 = deArchivingJobData;
                                        entry.Data2 = context;
                                        entry.WorkerTask = this.SystemWorkerTask;
                                        entry.Priority = 0;
                                        deArchiveEntries.Add(entry);
                                        break;
                                    case WorkerTaskType.DeleteItemTask:
                                        DeleteItemData deleteData = new DeleteItemData();
                                        deleteData.Deserialize(task.DataXML);
                                        // Besides the identifiers, the document collection, folder
                                        // retention data, empty folder ids and the timestamp are
                                        // copied onto the info object alongside the taken task.
                                        DeleteItemInfo deleteJobData = new DeleteItemInfo { Id = deleteData.Id, DeleteItemType = deleteData.DeleteItemType, JobType = deleteData.JobType, DocumentsCollection = deleteData.DocumentsCollection, FolderRetentionData = deleteData.FolderRetentionData, EmptyFolderIds = deleteData.EmptyFolderIds, CurrentDateTime = deleteData.CurrentDateTime, WorkerTask = task};
                                        entry.Data1 = deleteJobData;
                                        entry.Data2 = context;
                                        entry.WorkerTask = this.SystemWorkerTask;
                                        entry.Priority = 0;
                                        deleteEntries.Add(entry);
                                        break;
                                    case WorkerTaskType.TerminateJobTask:
                                        TerminatingWorkerTaskData taskData = new TerminatingWorkerTaskData();
                                        taskData.Deserialize(task.DataXML);
                                        // Job, resource and server identities plus the closure
                                        // option and previous status are copied so the terminate
                                        // entry holds everything read from the task XML.
                                        TerminateJobInfo data = new TerminateJobInfo
                                        {
                                            JobIdentity = taskData.JobIdentity,
                                            ResourceIdentity = taskData.ResourceIdentity,
                                            ServerIdentity = taskData.ServerIdentity,
                                            JobType = taskData.JobType,
                                            CaseClosureOption = taskData.CaseClosureOption,
                                            PreviousJobStatus = taskData.PreviousJobStatus,
                                            WorkerTask = task
                                        };

                                        entry.Data1 = data;
                                        entry.Data2 = context;
                                        entry.WorkerTask = this.SystemWorkerTask;
                                        entry.Priority = 0;
                                        terminateEntries.Add(entry);
                                        break;
                                }
                            }
                            catch (System.Exception exception)
                            {
                                // A task whose data cannot be read is reported and skipped, so the
                                // rest of the batch is still queued.
                                DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessException(true, exception);
                            }
                        }

                        // Empty collections are skipped, so a pool is only called for kinds
                        // present in the batch.
                        if (archiveEntries.Count > 0)
                        {
                            ThreadPools.CustomJobThreadPoolManager.AddEntries(archiveEntries, WorkerTaskType.ArchiveJobTask);
                        }

                        if (deArchiveEntries.Count > 0)
                        {
                            ThreadPools.CustomJobThreadPoolManager.AddEntries(deArchiveEntries, WorkerTaskType.DeArchiveJobTask);
                        }

                        if (deleteEntries.Count > 0)
                        {
                            ThreadPools.CustomJobThreadPoolManager.AddEntries(deleteEntries, WorkerTaskType.DeleteItemTask);
                        }

                        if(terminateEntries.Count > 0)
                        {
                            ThreadPools.CustomJobThreadPoolManager.AddEntries(terminateEntries, WorkerTaskType.TerminateJobTask);
                        }

                        // This runs only after all four adds succeed. If any AddEntries call
                        // throws, the outer catch leaves the configured interval in place.
                        intervalPeriodInSeconds = SetWaitTime(archivingTasks.Count, intervalPeriodInSeconds);
                    }
                }
                else
                {
                    //Log the workert task in log file since currentQueueSize has reached maximum limit
                    DalsaTix.Core.Model.Server.WorkerTaskCollection workerTasks = new DalsaTix.Core.Model.Server.WorkerTaskCollection();
                    // No tasks were taken here, so the log entry records this worker's own system
                    // task together with the queue size that blocked it.
                    workerTasks.Add(this.SystemWorkerTask);
                    DalsaTix.Core.Model.Server.WorkerTask.LogWorkerTasks(workerTasks,"Could not take archive tasks as current queue size of archive thread pool " + currentQueueSize.ToString() + " has reached maximum limit");
                }
            }
            catch (System.Exception exception)
            {
                // Failures in the queue check, the service call, counter updates or AddEntries end
                // up here. The method still falls through to schedule the next cycle.
                DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessException(true, exception);
            }

            // The interval is whole seconds. For example, 30 gives a wait of 00:00:30.
            waitTime = new TimeSpan(0, 0, intervalPeriodInSeconds);
            // Only the wait time is passed on, so the base receives its default values for the
            // current time and taken timeout.
            base.DoWork(waitTime);
        }

        /// <summary>
        /// Writes the number of archive tasks and delete-item tasks in the batch to an all-tenant
        /// counter instance. When multi-tenant counters are enabled, it also writes them to a
        /// tenant-specific instance. De-archive and terminate tasks are not counted. Each counter
        /// name is the counter's performance string joined to an instance suffix.
        /// </summary>
        private void SetPerformanceCounters(Core.Model.Server.WorkerTaskCollection workerTasks)
        {
            List<DalsaTix.Core.Model.Server.WorkerTask> taskList = workerTasks.FindAll(workerTask => workerTask.TaskType == WorkerTaskType.ArchiveJobTask);
            // Each counter is created, set and disposed within its using block. The instantaneous
            // counter takes the current batch count rather than adding to a total.
            using (PerformanceCounter performanceCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.TenantSensitive, PerformanceCounterString.Instantaneous, PerformanceCounters.GetPerformanceString(PerformanceCounterString.ArchiveWorkerArchiveJobTaskCount) + PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
            {
                performanceCounter.Value = taskList.Count;
            }

            List<DalsaTix.Core.Model.Server.WorkerTask> deleteJobTaskList = workerTasks.FindAll(workerTask => workerTask.TaskType == WorkerTaskType.DeleteItemTask);
            using (PerformanceCounter performanceCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.TenantSensitive, PerformanceCounterString.Instantaneous, PerformanceCounters.GetPerformanceString(PerformanceCounterString.ArchiveWorkerDeleteTaskCount) + PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
            {
                performanceCounter.Value = deleteJobTaskList.Count;
            }

            // The tenant-specific instances reuse the same two counts computed above, so both
            // instance sets report identical values for a cycle.
            if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
            {
                using (PerformanceCounter performanceCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.TenantSensitive, PerformanceCounterString.Instantaneous, PerformanceCounters.GetPerformanceString(PerformanceCounterString.ArchiveWorkerArchiveJobTaskCount) + PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
                {
                    performanceCounter.Value = taskList.Count;
                }

                using (PerformanceCounter performanceCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.TenantSensitive, PerformanceCounterString.Instantaneous, PerformanceCounters.GetPerformanceString(PerformanceCounterString.ArchiveWorkerDeleteTaskCount) + PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
                {
                    performanceCounter.Value = deleteJobTaskList.Count;
                }
            }
        }

        // If the number of tasks taken out is same as max limit, then this needs to be polled frequently to avoid starvation
        private int SetWaitTime(int currentWorkerTaskCount, int intervalPeriodInSeconds)
        {
            // The retry interval applies only outside multi-tenant deployments and only on an
            // exact match with the retrieval limit. For example, with a limit of 50, taking 50
            // tasks switches to ArchiveDeleteRetryIntervalInSeconds, while taking 49 keeps the
            // configured interval. In a multi-tenant deployment, a full batch of 50 also keeps it.
            if (!ApplicationSettings.IsMultitenantDeployment && 
                currentWorkerTaskCount == CoreWorkerSettings.ArchiveDeleteWorkerTasksToRetrieve)
            {
                intervalPeriodInSeconds = CoreWorkerSettings.ArchiveDeleteRetryIntervalInSeconds;
            }
            return intervalPeriodInSeconds;
        }
    }
}
