/*
 * Wraps one worker task in a worker and, once that worker's processing is done, hands the task
 * back for completion, optionally with a follow-up copy to run again later. The constructor stores
 * the task and thread pools and, when the task has a tenant, writes its tenant code and
 * environment name into the static TenantWorkerSettings, which any code reading them shares.
 * DoWork builds the follow-up, then sends it either to the in-memory task store, the tenant
 * service or the server service, depending on deployment mode and the task's in-memory flag, and
 * finally logs the original task.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// Base functionality for a task worker that processes a worker task
    /// </summary>
    public class TaskWorker : IWorker
    {
        /// <summary>
        /// Worker task to process
        /// </summary>
        private WorkerTask workerTask;

        /// <summary>
        /// Not validated in the constructor, so it may be null; subclasses reach it only through
        /// the ThreadPools property.
        /// </summary>
        private CoreWorkerThreadPools threadPools;        

        /// <summary>
        /// Creates a new task worker that processes a worker task
        /// </summary> 
        /// <param name="workerTask">Worker task to process</param>
        public TaskWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
        {
            // A null task throws here, before any field or static setting is touched.
            ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

            this.workerTask = workerTask;
            this.threadPools = threadPools;


            // Tasks without a tenant identity leave the static TenantCode and EnvironmentName as
            // the last tenant-bearing worker set them.
            if (workerTask.TenantIdentity != null)
            {
                TenantWorkerSettings.TenantCode = workerTask.TenantIdentity.Code;
                TenantWorkerSettings.EnvironmentName = workerTask.EnvironmentName;
            }
        }

        /// <summary>
        /// Gets the system task to process
        /// </summary>
        public WorkerTask SystemWorkerTask
        {
            get { return workerTask; }
        }

        /// <summary>
        /// Protected so only derived workers can get at the pools passed to the constructor.
        /// </summary>
        protected CoreWorkerThreadPools ThreadPools
        {
            get
            {
                return this.threadPools;
            }
        }

        /// <summary>
        /// Allows a worker to manipulate a worker task and redistribute it
        /// </summary>
        /// <param name="waitTime">Time until processing, as a time span</param>
        /// <param name="currentTime">Time until processing, as a time of day</param>
        /// <param name="takenTimeoutPeriodInSeconds">Timeout period when task is taken from distributed queue</param>
        [SuppressMessage(
            "Microsoft.Globalization", 
            "CA1303:Do not pass literals as localized parameters", 
            Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1031:DoNotCatchGeneralExceptionTypes", 
            Justification = "catch all exceptions")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:Default parameters should not be used",
            Justification = "need to use default parameters")]
        public virtual void DoWork(TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            // Any failure in building the follow-up, calling a service or logging is caught below,
            // so DoWork itself does not throw.
            try
            {
                // The follow-up keeps the original's type, operating window and tenant but takes
                // its timing from the caller; with no arguments, waitTime is a zero TimeSpan and
                // currentTime is null.
                WorkerTask workerTaskToSend = new WorkerTask(workerTask.TaskType, waitTime, currentTime, workerTask.OperatingStartTime, workerTask.OperatingEndTime)
                    {
                        TenantIdentity = workerTask.TenantIdentity
                    };
                // An explicit value wins over the original's, e.g. passing 300 gives 300 even if
                // the original held 60, while passing null carries the 60 over.
                if (takenTimeoutPeriodInSeconds.HasValue)
                {
                    workerTaskToSend.TakenTimeoutPeriodInSeconds = takenTimeoutPeriodInSeconds.Value;
                }
                else
                {
                    workerTaskToSend.TakenTimeoutPeriodInSeconds = workerTask.TakenTimeoutPeriodInSeconds;
                }
                workerTaskToSend.DataXML = workerTask.DataXML;
                // Only system-level task types get a follow-up; for the rest the completion calls
                // below receive null in its place.
                if (!workerTaskToSend.IsSystemLevelTask(workerTask.TaskType))
                {
                    workerTaskToSend = null;
                }
                // The flag goes only on the follow-up, never on the original task passed alongside
                // it.
                if (ApplicationSettings.IntegrationServerMode && workerTaskToSend != null)
                {
                    workerTaskToSend.FromIntegrationServer = true;
                }
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    if (workerTaskToSend != null)
                    {
                        workerTaskToSend.EnvironmentName = workerTask.EnvironmentName;
                    }
                    // The in-memory store is given the original task and waitTime, not the
                    // follow-up built above.
                    if (workerTask.IsInMemoryTask)
                    {
                        InMemoryWorkerTasks.UpdateWorkerTask(workerTask, waitTime);
                    }
                    else
                    {
                        // The channel factory lives only for this one call and is disposed right
                        // after it; tenant deployments use the tenants system session.
                        using (CoreServiceChannelFactory<ITenantService> tenantServiceCommunicator 
                            = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                        {
                            tenantServiceCommunicator.CreateChannel()
                                .CompleteWorkerTaskWithHistory(GlobalSettings.TenantsSystemSessionId,
                                workerTask,
                                    workerTaskToSend);
                        }
                    }
                }
                else if (workerTask.IsInMemoryTask)
                {
                    InMemoryWorkerTasks.UpdateWorkerTask(workerTask, waitTime);
                }
                else
                {
                    // In single-tenant mode completion goes to the server service under the
                    // worker's own system session instead.
                    using (CoreServiceChannelFactory<IServerService> serverServiceCommunicator 
                        = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                            serverServiceCommunicator.CreateChannel()
                                .CompleteWorkerTaskWithHistory(
                                    CoreWorker.SystemSessionId,
                                    workerTask,
                                    workerTaskToSend);
                    }
                }

                // Logging happens only after completion succeeded, with an empty tag, whereas
                // creation in WorkerFactory logs with "CTW".
                WorkerTaskCollection workerTasks = new WorkerTaskCollection();
                workerTasks.Add(workerTask);
                WorkerTask.LogWorkerTasks(workerTasks, string.Empty);
            }
            catch (System.Exception ex)
            {
                // Every exception, including a failed service call, ends here and is passed on
                // with true as the first argument.
                ExceptionHandler.ProcessException(true, ex);
            }
        }
    }
}
