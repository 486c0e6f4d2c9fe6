/*
 * Deletes abandoned scan sessions older than a configured number of days through an SDK document
 * service, and adds what that cleanup returns to the capture processor's unload-batch audit list.
 * It then passes a wait of the task's interval to the base worker. That call sits outside the try,
 * so a failed cleanup is reported and the next wait is still set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Server;
using Galtarix.TaldeRo.DocumentServices.Api;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// A worker to periodically delete the abandoned scan sessions
    /// </summary>
    public class AbandonedScanSessionsRetentionWorker : TaskWorker
    {
        public AbandonedScanSessionsRetentionWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools)
        {
        }

        /// <summary>
        /// Execute worker job
        /// </summary>        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Its ok")]
        public override void DoWork(TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            try
            {
                Logger.LogMessage("AbandonedScanSessionsRetentionWorker - Before running Task");

                // The service context is built from an empty CommonInfo, an empty byte array, an
                // empty string and -1. The using block disposes the service even when the cleanup
                // throws.
                using (var sdkDocumentService = CaptureDsUtility.GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(new Core.Model.Capture.CommonInfo(), new byte[0], string.Empty, -1)))
                {
                    var retentionIntervalInDays = GlobalSettings.ServerSettings.ServerEntity.ScanSessionsRetentionIntervalInDays;
                    // The retention interval is read from the server entity's settings on each
                    // run, so a changed setting takes effect on the next pass.
                    CaptureProcessor.AddUnloadBatchAuditList(sdkDocumentService.CleanupAbandonedSessions(retentionIntervalInDays));
                }

                Logger.LogMessage("AbandonedScanSessionsRetentionWorker - After running Task");
            }
            catch (System.Exception e)
            {
                ExceptionHandler.ProcessException(true, e);
            }

            // The caller's waitTime is replaced by the system task's interval. For example, an
            // IntervalPeriodInSeconds of 300 gives a five-minute wait.
            waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
            base.DoWork(waitTime);
        }

    }
}
