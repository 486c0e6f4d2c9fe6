using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Server
{
    public static class WorkerTaskProcessor
    {
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Don't rethrow the exception, we want to keep looping around the CoreWorker main loop")]
        public static string ResetTimedOutTenantWorkerTasks(string dataXml)
        {
            try
            {
                // Only multitenant deployments reset anything. Otherwise, or on any error, the
                // incoming state is returned unchanged.
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    var useResetInterval = true;
                    var systemLevel = false;

                    // With no state, the last reset time starts at the current time, so the first
                    // reset waits one full interval.
                    var lastResetTime = new Nullable<DateTime>(DateTime.Now);

                    if (!string.IsNullOrEmpty(dataXml))
                    {
                        // The XML round trips the last reset time between calls, and the returned
                        // XML becomes the next call's input.
                        lastResetTime = (Nullable<DateTime>)XmlConverter.ConvertFromXml(dataXml, typeof(DateTime));
                    }

                    lastResetTime = ResetTimeoutWorkerTasks(CoreWorkerSettings.CoreWorkerResetTaskIntervalInSeconds, lastResetTime, useResetInterval, systemLevel);

                    var updateDataXml = XmlConverter.ConvertToXml(lastResetTime);

                    return updateDataXml;
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.ProcessException(exc);
            }
            return dataXml;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Don't rethrow the exception, we want to keep looping around the CoreWorker main loop")]
        public static Nullable<DateTime> ResetTimeoutWorkerTasks(int coreWorkerResetTaskIntervalInSeconds, Nullable<DateTime> lastResetTime, bool useResetInterval, bool systemLevel)
        {
            var resetTime = lastResetTime;

            try
            {
                var timeNow = DateTime.Now;

                if (!useResetInterval)
                {
                    // just reset the tasks directly, no need to know the time
                    ResetWorkerTasks(systemLevel);
                }
                else
                {
                    var resetInterval = new TimeSpan(0, 0, coreWorkerResetTaskIntervalInSeconds);

                    var currentTime = timeNow;

                    // there's a reset time
                    var nextResetTime = resetTime + resetInterval;

                    // For example, with a 300 second interval and a last reset at 10:00:00, the
                    // reset runs at or after 10:05:00.
                    if (currentTime >= nextResetTime)
                    {
                        ResetWorkerTasks(systemLevel);

                        resetTime = new Nullable<DateTime>(timeNow);
                    }
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.ProcessException(exc);
            }

            return resetTime;
        }

        /// <summary>
        /// A pending task is completed. An in-progress task is completed only when the job is not
        /// becoming active. Step-type tasks and COM event tasks with an Active status throw
        /// instead.
        /// </summary>
        public static void ProcessActiveWorkerTaskForJob(string taskId, JobStatus jobStatus)
        {
            var serverReader = new ServerReader();
            var workerTask = serverReader.GetWorkerTask(taskId);

            if (workerTask != null)
            {
                if (workerTask.Status == WorkerTaskStatus.InProgress)
                {
                    if (workerTask.TaskType == WorkerTaskType.StepExecutionByStepType)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CSStepTypeMustNotBeOnActiveStatus);
                    }

                    if (workerTask.TaskType == WorkerTaskType.ExecuteComEvent && jobStatus == JobStatus.Active)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CSComEventTriggerTaskAlreadyExists);
                    }
                }

                if (workerTask.Status == WorkerTaskStatus.Pending ||
                    (workerTask.Status == WorkerTaskStatus.InProgress && (jobStatus != JobStatus.Active)))
                {
                    var serverWriter = new ServerWriter();
                    serverWriter.CompleteWorkerTask(workerTask, null, true);
                }
            }
        }

        private static void ResetWorkerTasks(bool systemLevel)
        {
            // Integration server mode takes precedence over the multitenant and single database
            // branches.
            if (ApplicationSettings.IntegrationServerMode)
            {
                // For integration server:
                // In multitenant database we may have tenant worker tasks still in progress
                // Only the integration server can tell if the worker task is in progress or has timed out
                InMemoryWorkerTasks.ResetTimedOutWorkerTasks();
            }
            else if (ApplicationSettings.IsMultitenantDeployment)
            {
                if (systemLevel)
                {
                    // For Dalsatix multitenant deployment:
                    // The Coreworker calls ResetWorkerTasks with both systemLevel and tenant database settings
                    // So both Tenant (hosted by current machine) and Main database have to be handled for each CoreWorker call
                    // 1. First time the Coreworker calls ResetWorkerTasks with systemLevel = true

                    // reset the worker tasks in memory
                    InMemoryWorkerTasks.ResetTimedOutWorkerTasks();

                    // Reset the workertasks in the Tenant database & main database that is accessible via all machines in an DalsaTix Farm
                    using (var coreTenantService = Model.CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                    {
                        coreTenantService.CreateChannel().ResetTimedOutWorkerTasks(Model.GlobalSettings.TenantsSystemSessionId);
                    }
                }
                else
                {
                    // 2. Second time the Coreworker calls ResetWorkerTasks with systemLevel = false
                    
                    // reset the worker tasks using Server service (Tenant database)
                    ResetMainDatbaseWorkerTasks();
                    // The tenant pass skips in-memory tasks, which the system-level pass has
                    // already reset.
                    return;
                }
            }
            else
            {
                // Not multitenant -> only the main database is available so just do the reset on it
                InMemoryWorkerTasks.ResetTimedOutWorkerTasks();
                ResetMainDatbaseWorkerTasks();
            }
        }

        private static void ResetMainDatbaseWorkerTasks()
        {
            // Reset the workertasks in the Main database that is accessible via all machines in an DalsaTix Farm
            using (var coreServerService = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                coreServerService.CreateChannel().ResetTimedOutWorkerTasks(GlobalSettings.SystemSessionId);
            }
        }
    }
}
