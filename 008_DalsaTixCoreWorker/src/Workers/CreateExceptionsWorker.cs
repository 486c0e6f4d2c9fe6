/*
 * Polls the server for pending create-exception worker tasks and hands them to the custom job
 * thread pool. Each turn checks this task type's queue in that pool against the configured
 * maximum. It then takes at most 50 non-system tasks through a server service channel and records
 * how many were taken in performance counters. Each task's XML is converted into a custom
 * exception summary and mapped onto a new-job request. The requests are queued together, errors
 * are reported, and every turn ends by handing the system task's interval to the base worker.
 */
using System;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Worker.ThreadPools;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using Galtarix.TaldeRo.Common.Diagnostics;
using Galtarix.TaldeRo.Common.EnumStrings;
using PerformanceCounter = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter;

namespace DalsaTix.Core.Worker.Workers
{
    //This is a core worker class for processing the create custom exception tasks
    public class CreateExceptionsWorker : TaskWorker
    {
        /// <summary>
        /// Passes the system worker task and the shared thread pools to the base worker; DoWork
        /// reads them back through SystemWorkerTask and ThreadPools.
        /// </summary>
        public CreateExceptionsWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools) { }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to test, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            try
            {
                // New tasks are taken only while the queue is below the maximum: with a maximum of
                // 10 and 10 entries already queued, this turn takes nothing and just waits.
                if (this.ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize(Core.Model.Enumerations.WorkerTaskType.CreateExceptionTask) <
                    ApplicationSettings.CoreWorkerMaxJobThreadPoolSize)
                {
                    // SystemLevel false together with a single task type limits the take to
                    // non-system create-exception tasks.
                    WorkerTaskFilter workerTaskFilter = new WorkerTaskFilter();
                    workerTaskFilter.SystemLevel = false;
                    workerTaskFilter.TaskType.Add(Core.Model.Enumerations.WorkerTaskType.CreateExceptionTask);

                    //for howmany to take as part of one turn,
                    workerTaskFilter.MaxNumberOfTasks = 50;
                    WorkerTaskCollection tasks = new WorkerTaskCollection();
                    // The channel factory is disposed as soon as the take returns, and the proxy
                    // is not used after this block.
                    using (CoreServiceChannelFactory<IServerService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        IServerService serverSdkClientProxy = serviceChannelFactory.CreateChannel();
                        tasks = serverSdkClientProxy.TakeWorkerTasks(CoreWorker.SystemSessionId, workerTaskFilter);
                    }

                    // A null result from the server skips both the counter update and the
                    // queueing.
                    if (tasks != null)
                    {
                        ThreadPoolEntryCollection threadPoolEntries = new ThreadPoolEntryCollection();

                        // Counters are set from the number taken, before any conversion, so tasks
                        // skipped below are still counted.
                        SetPerformanceCounter(tasks);

                        foreach (WorkerTask workerTask in tasks)
                        {
                            CustomExceptionSummary customException = null;
                            // A task whose data fails to convert is reported and skipped, and the
                            // rest of this turn's taken tasks are still queued.
                            try
                            {
                                customException = (CustomExceptionSummary)XmlConverter.ConvertFromXml(workerTask.DataXML, typeof(CustomExceptionSummary));
                            }
                            catch (System.Exception exception)
                            {
                                ExceptionHandler.ProcessException(true, exception);
                                continue;
                            }

                            // The map id, version and name become the process id, while the owner
                            // process id is kept separately. The originating task travels inside
                            // the job info, but the pool entry's own WorkerTask is this worker's
                            // system task.
                            CreateNewJobInfo createNewJobInfo = new CreateNewJobInfo();
                            createNewJobInfo.ExceptionCode = customException.ExceptionCode;
                            createNewJobInfo.OwnerProcessId.Id = customException.OwnerProcessId;
                            createNewJobInfo.ProcessId.Id = customException.MapId;
                            createNewJobInfo.ProcessId.Version = customException.MapVersion;
                            createNewJobInfo.ProcessId.Name = customException.MapName;
                            createNewJobInfo.ServerException = customException.ServerLevel;
                            createNewJobInfo.InitializationParameters = customException.InitializationVariables;
                            createNewJobInfo.RaisedBy = customException.RaisedBy;
                            createNewJobInfo.WorkerTask = workerTask;

                            // Each entry gets its own new lock object, so no two entries share
                            // one.
                            object queueInfoLock = new object();
                            ThreadPoolEntry threadPoolEntry = new ThreadPoolEntry();
                            threadPoolEntry.Data1 = createNewJobInfo;
                            threadPoolEntry.Data2 = queueInfoLock;
                            threadPoolEntry.WorkerTask = SystemWorkerTask;
                            threadPoolEntry.Priority = 0;

                            threadPoolEntries.Add(threadPoolEntry);
                        }
                        // All entries are added in one call, after the loop.
                        this.ThreadPools.CustomJobThreadPoolManager.AddEntries(threadPoolEntries, Core.Model.Enumerations.WorkerTaskType.CreateExceptionTask);
                    }
                }
            }
            catch (System.Exception exception)
            {
                // A failure while checking the queue, taking tasks or queueing entries is reported
                // here, and the interval wait below still happens.
                ExceptionHandler.ProcessException(true, exception);
            }

            // The next turn is scheduled from the system task's interval in seconds; an interval
            // of 30 gives a 30-second wait.
            waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
            base.DoWork(waitTime);
        }

        /// <summary>
        /// Writes the number of tasks taken this turn into the resubmit count counter for the
        /// all-tenants instance. When multi-tenant counters are enabled, it also writes the same
        /// number into the tenant-specific instance. The value is assigned, not added, so it
        /// reflects only the latest turn, and each counter object is disposed right after.
        /// </summary>
        private void SetPerformanceCounter(WorkerTaskCollection workerTasks)
        {
            using (PerformanceCounter customExceptionResubmitCountForAllTenants =
                PerformanceCounters.CreateCounter(
                    PerformanceCounterString.Jobs,
                    PerformanceCounterString.CustomExceptionResubmitCount,
                    PerformanceCounters.GetPerformanceString(PerformanceCounterString.AllTenants) + PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)
                    ))
            {
                customExceptionResubmitCountForAllTenants.Value = workerTasks.Count;
            }

            if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
            {
                using (PerformanceCounter customExceptionResubmitCountForTenant = PerformanceCounters.CreateCounter(PerformanceCounterString.Jobs, PerformanceCounterString.CustomExceptionResubmitCount,
                    PerformanceCounters.GetPerformanceString(PerformanceCounterString.AllTenants) + PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(
                    ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
                {
                    customExceptionResubmitCountForTenant.Value = workerTasks.Count;
                }
            }
        }
    }
}
