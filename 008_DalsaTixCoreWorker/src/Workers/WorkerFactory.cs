using System;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// Maps each scheduled task type to the worker that handles it.
    /// </summary>
    public static class WorkerFactory
    {
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Can't refactor further as all switch cases are required")]
        public static TaskWorker CreateTaskWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
        {
            ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

            TaskWorker worker = null;

            WorkerTaskCollection workerTasks = new WorkerTaskCollection();
            workerTasks.Add(workerTask);
            // The task is logged with the "CTW" tag before dispatch, so even a task whose type is
            // rejected below still shows up in the log.
            WorkerTask.LogWorkerTasks(workerTasks, "CTW");
            // Each task type must have exactly one case; adding a new WorkerTaskType without a
            // case here makes every task of that type fail with ArgumentException.
            switch (workerTask.TaskType)
            {
                case WorkerTaskType.ArchiveJobs:
                    worker = new ArchiveJobsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.CreateExceptions:
                    worker = new CreateExceptionsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.CreateJobs:
                    worker = new CreateJobsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.JobScheduling:
                    worker = new JobSchedulingWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.Monitoring:
                    worker = new MonitoringWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.PerformAutoActivities:
                    worker = new PerformAutoActivitiesWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ProcessActivity:
                    worker = new ProcessActivityWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ProcessSessionTimeouts:
                    worker = new ProcessSessionTimeoutsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ProcessStateActions:
                    worker = new ProcessStateActionsWorker(workerTask, threadPools);
                    break;
                // The scheduled fetch and the run-now fetch share one worker; the task type tells
                // the worker which one it is handling.
                case WorkerTaskType.FtpFetch:
                case WorkerTaskType.FtpFetchNow:
                    worker = new FtpFetchWorker(workerTask, threadPools);
                    break;
                // Watch-folder import and run-now import share one worker in the same way.
                case WorkerTaskType.DocumentImportFromWatchFolder:
                case WorkerTaskType.ImportJobNow:
                    worker = new ImportSystemTask(workerTask, threadPools);
                    break;
                case WorkerTaskType.ProcessCaptureTimeouts:
                    worker = new ProcessCaptureTimeoutsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.DeviceMangementCleanup:
                    worker = new DeviceManagementCleanupWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.EvaluateJobs:
                    worker = new EvaluateJobsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.RetentionPolicy:
                    worker = new RetentionPolicyWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.LicenseMonitoring:
                    worker = new LicenseMonitoringWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.JobsUpgrade:
                    worker = new JobsUpgradeWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.UpgradeTenant:
                    worker = new UpgradeTenantWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.CaptureCleanUp:
                    worker = new CaptureDataCleanUpWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.OAuthTokenRefresh:
                    worker = new OAuthTokenRefreshWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.SystemExchangeEvents:
                    worker = new ExchangeEventsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.Telemetry:
                    worker = new TelemetryWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.CloudOCR:
                    worker = new CloudOCRWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.SharepointOnlineEvents:
                    worker = new SharepointOnlineEventsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.MonitorReporting:
                    worker = new MonitorReportingWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.GenerativeAiTasks:
                    worker = new GenerativeAIWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.AbandonedScanSessionsRetention:
                    worker = new AbandonedScanSessionsRetentionWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ManagementConsole:
                    worker = new ManagementConsoleWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.LicenseExpiration:
                    worker = new LicenseExpirationWorker(workerTask, threadPools);
                    break;
                default:
                    // Every case assigns worker before breaking, so the method never returns null;
                    // an unmapped type always ends up here instead.
                    throw new ArgumentException("Invalid WorkerTaskType", "workerTask");
            }

            return worker;
        }
    }
}
