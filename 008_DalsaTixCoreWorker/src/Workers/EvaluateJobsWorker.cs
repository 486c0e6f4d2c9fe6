/*
 * Each run, this worker checks how full the evaluation thread pool's queue is and, if it is below
 * a configured cap, takes a batch of evaluate-job and activate-suspended-jobs tasks from the
 * server service. It records how many of each kind were taken in performance counters, wraps each
 * task's deserialized data in a thread pool entry, and hands the entries to the custom job thread
 * pool, grouped by task type. Whatever happens (tasks queued, the take skipped, or an exception
 * caught), the run ends by setting the next wait from the system task's interval and calling the
 * base DoWork.
 */
#region

using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Server;
using DalsaTix.Core.Worker.ThreadPools;
using Galtarix.TaldeRo.Common.Diagnostics;
using Galtarix.TaldeRo.Common.EnumStrings;
using System;
using TypeOfPerformanceCounter = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter;
using Utilities = DalsaTix.Common.Utilities.PerformanceCounter;

#endregion

namespace DalsaTix.Core.Worker.Workers
{
    public class EvaluateJobsWorker : TaskWorker
    {
        /// <summary>
        /// Holds the worker task passed to the constructor; the entries built in DoWork carry their
        /// own EvaluateJobsWorkerTaskInfo instances instead of this one.
        /// </summary>
        private readonly EvaluateJobsWorkerTaskInfo taskInfo = new EvaluateJobsWorkerTaskInfo();

        public EvaluateJobsWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) :
            base(workerTask, threadPools)
        {
            taskInfo.WorkerTask = workerTask;
        }

        /// <summary>
        /// The waitTime argument is always replaced before the base call, so the delay between runs
        /// comes from SystemWorkerTask, not from the caller.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString",
            Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
        Justification = "need to use default parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
                Justification = "catch all exceptions")]
        public override void DoWork(TimeSpan waitTime = default, DateTime? currentTime = default, int? takenTimeoutPeriodInSeconds = default)
        {
            try
            {
                // The queue size is read from the evaluation pool only. For example, with a
                // maximum of 10, a size of 9 lets a batch be taken, while a size of 10 falls to
                // the logging branch.
                var queueSize = ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize(WorkerTaskType.EvaluateJobTask);
                if (queueSize < ApplicationSettings.CoreWorkerMaxJobThreadPoolSize)
                {
                    // Restricts the take to tasks not flagged as system level.
                    WorkerTaskFilter workerTaskFilter = new()
                    {
                        SystemLevel = false

                    };
                    workerTaskFilter.TaskType.Add(WorkerTaskType.EvaluateJobTask);
                    workerTaskFilter.TaskType.Add(WorkerTaskType.ActivateSuspendedJobsTask);
                    // Caps how many tasks one take may return, whichever of the two types they
                    // are.
                    workerTaskFilter.MaxNumberOfTasks = CoreWorkerSettings.MaximumNumberOfEvaluateJobTasksToTake;

                    // The system task's data goes through the timed-out reset, and the returned
                    // value replaces it; this happens on every run, before new tasks are taken.
                    SystemWorkerTask.DataXML = WorkerTaskProcessor.ResetTimedOutTenantWorkerTasks(SystemWorkerTask.DataXML);

                    WorkerTaskCollection workerTasks = new();

                    // A new channel factory is created for each run and disposed right after the
                    // single TakeWorkerTasks call.
                    using (CoreServiceChannelFactory<Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {

                        workerTasks = factory.CreateChannel().TakeWorkerTasks(CoreWorker.SystemSessionId, workerTaskFilter);

                    }

                    // A null result means nothing is counted or queued in this run.
                    if (workerTasks != null)
                    {
                        SetPerformanceCounters(workerTasks);

                        // Entries are kept in two lists because each list is added to the pool
                        // under its own task type; entries1 collects the activate-suspended-jobs
                        // entries.
                        ThreadPoolEntryCollection entries = new();
                        ThreadPoolEntryCollection entries1 = new();

                        foreach (WorkerTask workerTask in workerTasks)
                        {
                            try
                            {
                                // Each entry gets its own new plain object as Data2, so no two
                                // entries share that value.
                                object jobId = new ();

                                ThreadPoolEntry entry = new();
                                if (workerTask.TaskType == WorkerTaskType.EvaluateJobTask)
                                {
                                    JobEvaluationInput jobEvaluationInput = new();
                                    jobEvaluationInput.Deserialize(workerTask.DataXML);
                                    // The taken task travels inside Data1, while entry.WorkerTask
                                    // is set to this worker's system task.
                                    EvaluateJobsWorkerTaskInfo jobsWorkerTaskInfo = new(jobEvaluationInput, workerTask);
                                    entry.Data1 = jobsWorkerTaskInfo;
                                    entry.Data2 = jobId;
                                    entry.WorkerTask = SystemWorkerTask;
                                    // Every entry built here gets priority 0, so entries are not
                                    // ranked against each other.
                                    entry.Priority = 0;
                                    entries.Add(entry);
                                }
                                else if (workerTask.TaskType == WorkerTaskType.ActivateSuspendedJobsTask)
                                {
                                    // Only the suspend reason is taken from the task data; the
                                    // task itself goes along so it stays linked to the entry.
                                    ActivateSuspendedJobsTaskData taskData = new();
                                    taskData.Deserialize(workerTask.DataXML);
                                    var activateSuspendedJobsInfo = new ActivateSuspendedJobsInfo()
                                    {
                                        SuspendReason = taskData.SuspendReason,
                                        WorkerTask = workerTask
                                    };
                                    entry.Data1 = activateSuspendedJobsInfo;
                                    entry.Data2 = jobId;
                                    entry.WorkerTask = SystemWorkerTask;
                                    entry.Priority = 0;
                                    entries1.Add(entry);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // A task whose data cannot be read is reported and skipped, so the
                                // rest of the batch is still queued.
                                ExceptionHandler.ProcessException(true, ex);
                            }
                        }

                        // AddEntries is called only for a non-empty list, so a batch holding just
                        // one type makes only one call.
                        if (entries.Count > 0)
                        {
                            ThreadPools.CustomJobThreadPoolManager.AddEntries(entries, WorkerTaskType.EvaluateJobTask);
                        }
                        if (entries1.Count > 0)
                        {
                            ThreadPools.CustomJobThreadPoolManager.AddEntries(entries1, WorkerTaskType.ActivateSuspendedJobsTask);
                        }
                    }
                }
                else
                {
                    // The message is logged against the system task and includes the queue size
                    // that blocked the take.
                    WorkerTaskCollection ignoreWorkerTask = new()
                    {
                        SystemWorkerTask
                    };
                    WorkerTask.LogWorkerTasks(ignoreWorkerTask, $@"Could not take evaluation tasks as current queue size of evaluation thread pool {queueSize} has reached maximum limit");
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions from the size check, the take or queueing are reported here, and
                // execution still falls through, so the next wait is always scheduled.
                ExceptionHandler.ProcessException(true, ex);
            }

            // The interval is given in seconds and normalised by TimeSpan; for example, 90 becomes
            // 00:01:30.
            waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
            base.DoWork(waitTime);
        }

        /// <summary>
        /// Counts the taken tasks of each of the two types and writes the counts to an all-tenant
        /// counter instance. When multi-tenant counters are enabled, it writes the same counts to a
        /// tenant-specific instance as well. Tasks of any other type are not counted. For example,
        /// a batch of 3 evaluate tasks and 2 activate tasks sets the counters to 3 and 2.
        /// </summary>
        private void SetPerformanceCounters(WorkerTaskCollection workerTasks)
        {
            // Evaluate Job Tasks
            var evaluateJobTasks = workerTasks.FindAll(workerTask => workerTask.TaskType == WorkerTaskType.EvaluateJobTask);

            using (TypeOfPerformanceCounter pc1 = PerformanceCounters.CreateCounter(
                        PerformanceCounterString.CoreWorkerServices,
                        PerformanceCounterString.Count,
                        PerformanceCounters.GetPerformanceString(PerformanceCounterString.CoreWorkerTakenEvaluateJobTasks) +
                        PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
            {
                // The counter is set to the size of this batch, not added to a running total, and
                // is disposed as soon as it is written.
                pc1.Value = evaluateJobTasks.Count;
            }

            // Activate Suspended Jobs Tasks
            var activateSuspendedJobsTasks = workerTasks.FindAll(workerTask => workerTask.TaskType == WorkerTaskType.ActivateSuspendedJobsTask);

            using (TypeOfPerformanceCounter pc1 = PerformanceCounters.CreateCounter(
                        PerformanceCounterString.CoreWorkerServices,
                        PerformanceCounterString.Count,
                        PerformanceCounters.GetPerformanceString(PerformanceCounterString.CoreWorkerTakenActivateSuspendedJobs) +
                        PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
            {
                pc1.Value = activateSuspendedJobsTasks.Count;
            }
            // The tenant-specific instances are built from the tenant code, so each tenant gets
            // its own pair of counters alongside the shared all-tenant ones.
            if (Utilities.DoMultiTenantedPerformanceCounters())
            {
                using (TypeOfPerformanceCounter pc2 = PerformanceCounters.CreateCounter(
                        PerformanceCounterString.CoreWorkerServices,
                        PerformanceCounterString.Count,
                        PerformanceCounters.GetPerformanceString(PerformanceCounterString.CoreWorkerTakenEvaluateJobTasks) +
                        PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
                {
                    pc2.Value = evaluateJobTasks.Count;
                }

                using (TypeOfPerformanceCounter pc2 = PerformanceCounters.CreateCounter(
                        PerformanceCounterString.CoreWorkerServices,
                        PerformanceCounterString.Count,
                        PerformanceCounters.GetPerformanceString(PerformanceCounterString.CoreWorkerTakenActivateSuspendedJobs) +
                        PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
                {
                    pc2.Value = activateSuspendedJobsTasks.Count;
                }
            }
        }
    }
}
