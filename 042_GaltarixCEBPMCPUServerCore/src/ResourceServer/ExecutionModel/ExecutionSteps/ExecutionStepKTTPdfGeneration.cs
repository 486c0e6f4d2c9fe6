/*
 * Runs PDF generation on classified documents, taken from the folder cache or from the single
 * document named by the parent task's input. BeginExecution queues a
 * KTTPdfGenerationDocumentExecution for each classified document and warns about and skips the
 * others. When anything was queued, it opens a batch session directly from ReportingSession, using
 * the parent task's capture project and configuration services. If opening that session fails, the
 * error is logged and rethrown wrapped in a CPUServerException. EndExecution only closes the batch
 * session, as complete or cancelled, with no validation step.
 */
using System;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.Reporting;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    public class ExecutionStepKTTPdfGeneration : KTTActivityExecutionStep
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepKTTPdfGeneration>();

        public ExecutionStepKTTPdfGeneration(IActivityExecution activityExecution, KTTExecutionConfig config, ReportingSession reportingSession)
            : base(activityExecution, config, reportingSession)
        {
        }

        //--------------------------------------------------------------------------------------------
        public override bool BeginExecution()
        {
            using (_logger.StartNewActivity("Begin execution of step {0} for activity {1} from job {2}", this.GetType().Name, this.ParentActivity.JobActivity.Identity.ActivityName, this.ParentActivity.JobActivity.Identity.JobId))
            {
                // load folder and documents from repository
                IFolder folder;
                // For a folder input, every cached document is a candidate; otherwise the input id
                // names one document, and its root folder is used to open the batch session.
                if (this.ParentTask.InputDataObjectType == DataObjectType.Folder)
                {
                    _logger.LogInfo("Folder Id ({0}) was passed to pdf generation activity as parameter", this.ParentTask.InputDataObjectId);
                    folder = this.ParentActivity.FolderCache.GetFolderById(this.ParentTask.InputDataObjectId);
                    foreach (IDocument document in this.ParentActivity.FolderCache.Documents)
                    {
                        this.AddClassifiedDocument(document);
                    }
                }
                else
                {
                    _logger.LogInfo("Document Id ({0}) was passed to pdf generation activity as parameter", this.ParentTask.InputDataObjectId);
                    IDocument document = this.ParentActivity.FolderCache.GetDocumentById(this.ParentTask.InputDataObjectId);
                    folder = document.RootFolder;
                    this.AddClassifiedDocument(document);
                }

                // Zero classified documents give false here, and the try block then opens no
                // session.
                bool stepSucceeded = this.DocumentsForProcessingCount > 0;

                try
                {
                    if (stepSucceeded)
                    {
                        using (new PerformanceExecutor("Open reporting batch session"))
                        {
                            // Unlike the other KTT steps, the session is opened directly on
                            // ReportingSession with the parent activity and folder, not through
                            // CreateExtractionBatchSession or CreateClassificationBatchSession,
                            // and it is not handed to the document executions.
                            BatchSession = ReportingSession.OpenBatchSession(ParentTask.ApiFactory.CaptureProjectService, ParentTask.ApiFactory.CaptureConfigurationService, ParentActivity, folder);
                        }
                    }
                }
                catch(Exception ex)
                {
                    _logger.LogError("Failed to open reporting batch session in step {0} for activity {1} from job {2} due to: {3}",GetType().Name, ParentActivity.JobActivity.Identity.ActivityName,ParentActivity.JobActivity.Identity.JobId,ex.ToString());
                    // The original exception is kept as the inner exception, so the caller gets a
                    // CPUServerException with the cause attached after its full text has been
                    // logged.
                    throw new CPUServerException("Failed to open batch session for PDF generation step.", ex);
                }
                return stepSucceeded;
            }
        }
        //--------------------------------------------------------------------------------------------
        public override void EndExecution(bool stepSucceeded)
        {
            using (_logger.StartNewActivity("Close reporting batch session for PDF Generation step"))
            {
                // Closes the session opened in BeginExecution, with Complete when the flag is true
                // and CancelBatch when it is false.
                this.BatchSession.Close(stepSucceeded ? Galtarix.Reporting.Integration.BatchState.Complete : Galtarix.Reporting.Integration.BatchState.CancelBatch);
            }
        }
        //--------------------------------------------------------------------------------------------
        private void AddClassifiedDocument(IDocument document)
        {
            // Documents that fail IsClassifiedDocument are logged by id and not queued.
            if (KTTDocumentExecution.IsClassifiedDocument(document))
            {
                this.AddDocumentForExecution(this.CreateDocumentExecution(document));
            }
            else
            {
                _logger.LogWarning("Document {0} is not classified and will be skipped by PDF Generation activity", document.Id);
            }
        }
        //--------------------------------------------------------------------------------------------
        private KTTPdfGenerationDocumentExecution CreateDocumentExecution(IDocument document)
        {
            var jobActivity = this.ParentActivity.JobActivity;
            var documentExecution = new KTTPdfGenerationDocumentExecution(this, document, this.ParentTask.Repository, this.ParentTransformationTask.CaptureProjectServiceManager, jobActivity.DueDate, jobActivity.Priority);
            documentExecution.DocumentProcessed += this.OnDocumentProcessed;
            return documentExecution;
        }
    }
}
