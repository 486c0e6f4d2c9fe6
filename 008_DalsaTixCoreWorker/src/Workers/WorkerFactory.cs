/*
 * Chooses the concrete TaskWorker subclass for a worker task by its TaskType and builds it with
 * the same task and thread pools. Before choosing, it logs the incoming task tagged "CTW", so
 * every task that reaches the switch is logged once even if its type is rejected. Most task types
 * map to their own worker class, while the two FTP fetch types share one worker and the two ingest
 * types share another. A type with no case throws instead of returning, so callers always get a
 * non-null worker or an exception.
 */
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
    /// Stateless and static, so it can be called from any thread without creating an instance.
    /// </summary>
    public static class WorkerFactory
    {
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Can't refactor further as all switch cases are required")]
        public static TaskWorker CreateTaskWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
        {
            // A null task throws here, before it is logged or dispatched; threadPools is not
            // checked and is passed through as given.
            ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

            // Stays null only until a case assigns it, since the default case throws rather than
            // breaking.
            TaskWorker worker = null;

            // The single task is wrapped in a collection because LogWorkerTasks takes a
            // collection.
            WorkerTaskCollection workerTasks = new WorkerTaskCollection();
            workerTasks.Add(workerTask);
            WorkerTask.LogWorkerTasks(workerTasks, "CTW");
            // Each case builds a new worker per call, so no worker instance is reused between
            // tasks.
            switch (workerTask.TaskType)
            {
                case WorkerTaskType.ArchiveJobsSystemTask:
                    worker = new ArchiveJobsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.CreateExceptionsSystemTask:
                    worker = new CreateExceptionsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.CreateJobsSystemTask:
                    worker = new CreateJobsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.SchedulingSystemTask:
                    worker = new JobSchedulingWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.MonitoringSystemTask:
                    worker = new MonitoringWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.PerformAutoActivitiesSystemTask:
                    worker = new PerformAutoActivitiesWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ProcessActivitiesSystemTask:
                    worker = new ProcessActivityWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ProcessSessionTimeoutsSystemTask:
                    worker = new ProcessSessionTimeoutsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ProcessStateActionsSystemTask:
                    worker = new ProcessStateActionsWorker(workerTask, threadPools);
                    break;
                // Both FTP fetch types fall through to the same FtpFetchWorker, which gets the
                // task unchanged and can tell them apart by its TaskType.
                case WorkerTaskType.ObrefenFtpFetchSystemTask:
                case WorkerTaskType.KMFtpFetchSystemTask:
                    worker = new FtpFetchWorker(workerTask, threadPools);
                    break;
                // Ingest and direct ingest share ImportSystemTask, so adding a new ingest variant
                // here means adding another case label above this one.
                case WorkerTaskType.IngestSystemTask:
                case WorkerTaskType.DirectIngestTask:
                    worker = new ImportSystemTask(workerTask, threadPools);
                    break;
                case WorkerTaskType.ProcessCaptureTimeoutsSystemTask:
                    worker = new ProcessCaptureTimeoutsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.DeviceManagementCleanupSystemTask:
                    worker = new DeviceManagementCleanupWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.EvaluateJobsSystemTask:
                    worker = new EvaluateJobsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.RetentionPolicySystemTask:
                    worker = new RetentionPolicyWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.LicenseMonitoringSystemTask:
                    worker = new LicenseMonitoringWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.UpgradeJobsSystemTask:
                    worker = new JobsUpgradeWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.UpgradeTenantTask:
                    worker = new UpgradeTenantWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.CaptureDataCleanUpSystemTask:
                    worker = new CaptureDataCleanUpWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.OAuthServerTokenRefreshSystemTask:
                    worker = new OAuthTokenRefreshWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ExchangeEventsSystemTask:
                    worker = new ExchangeEventsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.TelemetrySystemTask:
                    worker = new TelemetryWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.CloudOCRSystemTask:
                    worker = new CloudOCRWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.SharepointOnlineEventsSystemTask:
                    worker = new SharepointOnlineEventsWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.MonitorReportingSystemTask:
                    worker = new MonitorReportingWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.GenerativeAISystemTask:
                    worker = new GenerativeAIWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.AbandonedScanSessionsRetentionSystemTask:
                    worker = new AbandonedScanSessionsRetentionWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.ManagementConsoleSystemTask:
                    worker = new ManagementConsoleWorker(workerTask, threadPools);
                    break;
                case WorkerTaskType.LicenseExpirationSystemTask:
                    worker = new LicenseExpirationWorker(workerTask, threadPools);
                    break;
                // Any WorkerTaskType value without a case, including one added to the enumeration
                // later, lands here and fails with the parameter name "workerTask".
                default:
                    throw new ArgumentException("Invalid WorkerTaskType", "workerTask");
            }

            // Reached only through a matching case, so the returned worker is never null.
            return worker;
        }
    }
}
