/*
 * Takes queued OCR input tasks from the core server, runs each document through cloud OCR on a
 * background task, and reports the result back by completing the worker task. Each DoWork pass
 * takes a bounded batch and parses every task's document configuration in the loop. It then starts
 * the blob fetch, job creation, document building and page-volume accounting with Task.Run and
 * does not wait for them. After dispatch, a small state model kept as XML on the system worker
 * task holds the last-run times of three housekeeping jobs, so each runs only once its own
 * configured interval has elapsed. The base DoWork is called last with the configured processing
 * interval.
 */
namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.CloudOCR;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.CloudOCR;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// UTILITY - CloudOCR Worker - processes OCR worker tasks
    /// </summary>
    public class CloudOCRWorker : TaskWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CloudOCRWorker"/> class.
        /// </summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="threadPools">The thread pools.</param>
        public CloudOCRWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools)
        {
        }
        /// <summary>
        /// Does the work.
        /// </summary>
        /// <param name="waitTime">How long to wait before being re-called</param>
        /// <param name="currentTime">The current time.</param>
        /// <param name="takenTimeoutPeriodInSeconds">The taken timeout period in seconds.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "As this is for logging, hard-code strings are ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogErrorMessage(System.String,System.Exception)", Justification = "Its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all the errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)", Justification = "As this is for logging, Culture is not needed")]
        public override void DoWork(TimeSpan waitTime, DateTime? currentTime, int? takenTimeoutPeriodInSeconds)
        {
            // Any exception in this block skips the remaining steps of this pass, including saving
            // the housekeeping timestamps, but the scheduling call after the catch still runs.
            try
            {
                Logger.LogMessage("DoWork() >> Cloud OCR - process the tasks...", LogCategory.Debug);

                // The server removes the returned tasks from its queue, so each one must be
                // completed below or later be reset by the timed-out task housekeeping.
                var workerTasks = this.GetOCRWorkerTasks();

                // Returns once every task's background job has been started, not when they finish;
                // results are written back from those background tasks.
                this.ProcessWorkerTasks(workerTasks);

                // When no state has been saved yet, a new model is created instead of parsing; on
                // later passes the timestamps saved at the end of the previous pass are read back.
                var asyncTaskModel = string.IsNullOrWhiteSpace(this.SystemWorkerTask.DataXML) ? 
                    new OCRAsyncTask() : XmlConverter.ConvertFromXml<OCRAsyncTask>(this.SystemWorkerTask.DataXML);

                // Each check compares the current time with its own last-run stamp. For example,
                // with a 300-second interval and a stamp 290 seconds old nothing happens; at 300
                // seconds or more the server call runs and the stamp moves to now.
                ResetTimeoutWorkerTasks(ref asyncTaskModel);
                DeleteTimedOutOcrResults(ref asyncTaskModel);
                RecordOutstandingWorkerTasksMetric(ref asyncTaskModel);

                // save settings on system task
                this.SystemWorkerTask.DataXML = XmlConverter.ConvertToXml(asyncTaskModel);

                Logger.LogMessage("DoWork() >> Cloud OCR - finished processing all the tasks.", LogCategory.Debug);

            }
            catch (Exception ex)
            {
                // The error is logged and passed to the exception handler rather than rethrown, so
                // the worker is still rescheduled below.
                Logger.LogErrorMessage("Error occurred while processing Cloud OCR: ", ex);
                ExceptionHandler.ProcessException(true, ex);
            }

            // The incoming waitTime is always replaced. A setting of 5 gives a 5-second wait
            // before the next pass, whether or not this pass failed.
            waitTime = new TimeSpan(0, 0, ApplicationSettings.OcrAsyncProcessingIntervalInSecs);
            base.DoWork(waitTime, currentTime, takenTimeoutPeriodInSeconds);
        }

        /// <summary>
        /// Gets the cloud OCR worker tasks.
        /// </summary>
        /// <returns>WorkerTaskCollection.</returns>
        private WorkerTaskCollection GetOCRWorkerTasks()
        {
            var workerTasks = new WorkerTaskCollection();

            // A fresh channel factory is created for this call and disposed at the end of the
            // using block. The channel is used only inside it, and any exception from the service
            // call propagates to DoWork.
            using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                var serviceChannel = channelFactory.CreateChannel();

                // The cap bounds the batch. With a setting of 10, at most 10 OcrInput tasks are
                // taken per pass even if more are queued.
                var filter = new WorkerTaskFilter
                { 
                    MaxNumberOfTasks = ApplicationSettings.NumberOfOcrTasksToTake
                }; // get the specified tasks based on settings

                // only look for CloudOCR tasks
                filter.TaskType.Add(WorkerTaskType.OcrInput);

                // take the tasks off the queue
                workerTasks = serviceChannel.TakeWorkerTasks(GlobalSettings.SystemSessionId, filter);
            }

            return workerTasks;
        }

        /// <summary>
        /// Processes the worker tasks.
        /// </summary>
        /// <param name="workerTasks">The worker task.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogErrorMessage(System.String,System.Exception)", Justification = "Its for logging")]
        private void ProcessWorkerTasks(WorkerTaskCollection workerTasks)
        {
            // for each worker task create a job and attach the job callback to the worker task
            foreach (var workerTask in workerTasks)
            {
                Logger.LogMessage("CreateJob() >> creating job for operationId: {0}", workerTask.Identity.Id);

                // This is parsed outside Task.Run. Malformed DataXML completes this task with the
                // error and the loop moves on to the remaining tasks in this batch.
                OCRDocumentConfig documentConfig;
                try
                {
                    documentConfig = XmlConverter.ConvertFromXml<OCRDocumentConfig>(workerTask.DataXML);
                }
                catch (Exception ex)
                {
                    Logger.LogErrorMessage("Error occurred: ", ex);
                    ExceptionHandler.ProcessException(ex);
                    // The task is completed with only the error message so it is not left in the
                    // taken state. No blob is deleted on this path because no document id could be
                    // read.
                    this.UpdateWorkerTask(workerTask, new OCRDocumentResult { ErrorMessage = ex.Message });
                    continue;
                }
                // The returned Task is neither kept nor awaited, so tasks from one batch can run
                // concurrently. Because workerTask and documentConfig are declared inside the loop
                // body, each lambda captures its own values.
                Task.Run(() =>
                {
                    // A helper is created per task, so concurrent jobs do not share helper state.
                    var helper = new CloudOCRHelper();
                    // Both stay null if an earlier step throws. The result built below then
                    // carries no document, and for a null job it reports zero pages.
                    SyncJobWithDocuments job = null;
                    OCRDocument accumulatedResultOCRDocument = null;

                    string errorMessage = null;

                    try
                    {
                        // The input document is downloaded from blob storage here. All fields are
                        // always requested, and a perfected image is requested only when both
                        // ImagePerfection and CreatePerfectedImage are set.
                        var runtimeDocument = new RuntimeDocument
                        {
                            Data = helper.GetFromBlobStorage(documentConfig.DocumentId),
                            MimeType = documentConfig.MimeType,
                            ReturnFullTextOcr = documentConfig.ReturnOCRData,
                            ReturnAllFields = true,
                            ReturnGeneratedPDF = documentConfig.CreatePdf,
                            ReturnPerfectedImage = documentConfig.ImagePerfection && documentConfig.CreatePerfectedImage
                        };

                        // build cloud capture job
                        Logger.LogMessage("Creating job for operationId {0}", workerTask.Identity.Id);
                        job = helper.CreateJob(documentConfig, runtimeDocument, CloudOCRMode.Enhanced);

                        // build ocr document result
                        Logger.LogMessage("Building OCR document from Job for operationId {0}", workerTask.Identity.Id);
                        accumulatedResultOCRDocument = helper.BuildDocumentFromJob(job, documentConfig.CreatePdf,
                            documentConfig.CreatePerfectedImage,
                            documentConfig.ReturnOCRData, true);

                        // add number of pages consumed
                        Logger.LogMessage("Adding page volume consumed for operationId {0}", workerTask.Identity.Id);
                        // Page volume is charged only after the document was built. If building
                        // throws, nothing is charged, but job is already set, so the result below
                        // still reports the job's page count.
                        helper.AddPageVolumeConsumed(documentConfig.ApiKey, job.ReturnedDocumentField.PageCount);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogErrorMessage("Error occurred: ", ex);
                        // Only the message is kept. It becomes the result's ErrorMessage, so the
                        // task is still completed rather than left taken.
                        errorMessage = ex.Message;
                        Common.ErrorHandling.ExceptionHandler.ProcessException(ex);
                    }

                    // The input blob is removed whether OCR succeeded or failed, and before the
                    // result is written back.
                    DeleteInputDocBlob(documentConfig.DocumentId, helper);

                    // For example, if CreateJob throws, job stays null, so NumberOfPagesConsumed
                    // is 0, OCRDocument is null and ErrorMessage holds the exception text.
                    var documentResult = new OCRDocumentResult()
                    {
                        APIKey = documentConfig.ApiKey,
                        ErrorMessage = errorMessage,
                        OCRDocument = accumulatedResultOCRDocument,
                        NumberOfPagesConsumed = job?.ReturnedDocumentField.PageCount ?? 0
                    };

                    // update the worker task
                    Logger.LogMessage("Updating result in worker task for operationId {0}", workerTask.Identity.Id);
                    this.UpdateWorkerTask(workerTask, documentResult);

                    // Runs after the task is completed, so a metrics failure cannot prevent the
                    // result from being stored.
                    LogMetricsToApplicationInsights(documentConfig.ApiKey, documentResult);
                });

                Logger.LogMessage("CreateJob() >> finished creating job for operationId: {0}", workerTask.Identity.Id);
            }
        }
        /// <summary>
        /// Logs metrics to application insights.
        /// </summary>
        /// <param name="apiKey">The API key.</param>
        /// <param name="documentResult">The document result.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors must be caught")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Its for logging")]
        private void LogMetricsToApplicationInsights(string apiKey, OCRDocumentResult documentResult)
        {
            // Failures while reading the license volume or tracking the metric go to the exception
            // handler and are not rethrown, so the background task ends normally.
            try
            {
                Logger.LogMessage("ApplicationInsights >> tracking metric", LogCategory.Debug);

                var reader = new CloudOCRReader();
                var licenseVolume = reader.GetLicenseVolume(apiKey);

                // For example, a remaining volume of 1000 with 3 pages consumed reports 997; with
                // a failed job that had no pages, the remaining volume is reported unchanged.
                var pageVolumeRemainingAfterConsumed = licenseVolume.VolumeRemaining - documentResult.NumberOfPagesConsumed;

                CloudOCRMetrics.TrackPageVolumeAllocationUsedMetric(apiKey, pageVolumeRemainingAfterConsumed);

                Logger.LogMessage("ApplicationInsights >> finished tracking metric", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
            }
        }

        /// <summary>Updates the worker  task.
        /// Updates the specified worker task with the OCR Document</summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="documentResult">The document result.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogErrorMessage(System.String,System.Exception)", Justification = "Its for logging")]
        private void UpdateWorkerTask(WorkerTask workerTask, OCRDocumentResult documentResult)
        {
            try
            {
                // The status is Complete even when ErrorMessage is set, so callers reading the
                // result distinguish failure by ErrorMessage, not by status.
                documentResult.Status = OcrResultStatus.Complete;
                documentResult.CompletedDate = DateTime.Now;

                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serviceChannel = channelFactory.CreateChannel();

                    // The passed worker task is modified in place and then sent whole to the
                    // server, with its id also passed separately as the identity to complete.
                    workerTask.Status = WorkerTaskStatus.Completed;
                    workerTask.DataXML = XmlConverter.ConvertToXml(documentResult);

                    serviceChannel.CompleteWorkerTask(GlobalSettings.SystemSessionId, new WorkerTaskIdentity { Id = workerTask.Identity.Id }, workerTask);
                }
            }
            catch (Exception ex)
            {
                // we don't want this exception to bubble up - otherwise task might end up not being updated
                Logger.LogErrorMessage("UpdateWorkerTask() >> Error occurred while updating worker task", ex);
                ExceptionHandler.ProcessException(ex);
            }
        }

        /// <summary>Deletes the input document blob. Cleans up the input document file from blob storage as it is no longer needed</summary>
        /// <param name="blobId">The Blob ID.</param>
        /// <param name="helper">The helper.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are caught")]
        private void DeleteInputDocBlob(string blobId, CloudOCRHelper helper)
        {
            try
            {
                // Any exception is swallowed, so a failed delete leaves the blob in place and does
                // not stop the result from being written back.
                helper.RemoveFromBlobStorage(blobId);
            }
            catch (Exception)
            {
                // no exception should bubble up
            }
        }

        /// <summary>
        /// Asks the server to reset timed-out worker tasks once the configured interval has
        /// elapsed. The stamp is updated only after the call returns, so a failed call leaves it
        /// unchanged and is retried on the next pass.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Its for logging")]
        private void ResetTimeoutWorkerTasks(ref OCRAsyncTask asyncTaskModel)
        {
            // TotalSeconds includes fractions, so a stamp 299.9 seconds old does not yet meet a
            // 300-second interval.
            if (DateTime.Now.Subtract(asyncTaskModel.OcrAsyncProcessingResetLastRun).TotalSeconds >= ApplicationSettings.OcrAsyncProcessingResetTasksIntervalInSecs)
            {
                Logger.LogMessage("ResetTimeoutWorkerTasks() >> resetting timed out OCR tasks", LogCategory.Debug);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serviceChannel = channelFactory.CreateChannel();

                    serviceChannel.ResetTimedOutWorkerTasks(GlobalSettings.SystemSessionId);
                }

                asyncTaskModel.OcrAsyncProcessingResetLastRun = DateTime.Now;
            }
        }

        /// <summary>
        /// Asks the server to delete timed-out OCR results on its own interval. A failure here
        /// propagates to DoWork, which skips the metric step and the state save for this pass.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Its for logging")]
        private void DeleteTimedOutOcrResults(ref OCRAsyncTask asyncTaskModel)
        {
            if (DateTime.Now.Subtract(asyncTaskModel.OcrAsyncResultsDeleteTasksIntervalLastRun).TotalSeconds >= ApplicationSettings.OcrAsyncResultsDeleteTasksIntervalInSecs)
            {
                Logger.LogMessage("DeleteTimedOutOcrResults() >> deleting timed out OCR tasks", LogCategory.Debug);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serviceChannel = channelFactory.CreateChannel();

                    serviceChannel.DeleteTimedOutOcrResults(GlobalSettings.SystemSessionId);
                }

                // The stamp is taken after the server call returns, so the next run is measured
                // from its completion rather than its start.
                asyncTaskModel.OcrAsyncResultsDeleteTasksIntervalLastRun = DateTime.Now;
            }
        }

        /// <summary>
        /// Reads the number of outstanding OCR worker tasks from the server and records it as a
        /// metric on its own interval. The count is tracked inside the using block while the
        /// channel is still open.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Its for logging")]
        private void RecordOutstandingWorkerTasksMetric(ref OCRAsyncTask asyncTaskModel)
        {
            if (DateTime.Now.Subtract(asyncTaskModel.RecordOutstandingTasksIntervalLastRun).TotalSeconds >= ApplicationSettings.RecordOutstandingTasksIntervalInSecs)
            {
                Logger.LogMessage("RecordOutstandingWorkerTasksMetric() >> record outstanding tasks metric", LogCategory.Debug);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serviceChannel = channelFactory.CreateChannel();
                    var numberOfOustandingTasks = serviceChannel.GetOutstandingOcrWorkerTasks(GlobalSettings.SystemSessionId);

                    CloudOCRMetrics.TrackOutstandingWorkerTasksMetric(numberOfOustandingTasks);
                }

                // As with the other housekeeping steps, this stamp persists only once DoWork saves
                // the model to DataXML.
                asyncTaskModel.RecordOutstandingTasksIntervalLastRun = DateTime.Now;
            }
        }
    }
}
