/*
 * Runs classification and extraction together, either on the whole folder or on a single document
 * named by the parent task's input. BeginExecution queues a
 * KTTClassificationExtractionBaseExecution for every document in scope. Each execution has
 * extraction on, and classification on only for documents not marked classified. When anything was
 * queued, BeginExecution opens an extraction and a classification batch session and hands both to
 * each queued execution. EndExecution runs review and field validation on success, then closes
 * both sessions as complete or cancelled. Dispose releases whichever sessions are still held.
 */
using System.Linq;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Common;

using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.Reporting;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.DataLayer.Common;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    public class ExecutionStepKTTClassificationExtraction : KTTActivityExecutionStep
    {
        /// <summary>
        /// This step keeps two reporting sessions of its own and passes null to the base
        /// constructor; the methods here open batches from these two fields rather than from the
        /// base's session.
        /// </summary>
        private readonly ReportingSession _classificationReportingSession;
        private readonly ReportingSession _extractionReportingSession;
        
        /// <summary>
        /// Both batch sessions stay null until BeginExecution queues at least one document;
        /// EndExecution and Dispose read them afterward.
        /// </summary>
        private BatchSession _extractionBatchSession;
        private BatchSession _classificationBatchSession;
        /// <summary>
        /// Makes repeated Dispose calls return early after the first.
        /// </summary>
        private bool _disposed;
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepKTTExtraction>();

        public ExecutionStepKTTClassificationExtraction(IActivityExecution activityExecution, KTTExecutionConfig config, ReportingSession classificationReportingSession, ReportingSession extractionReportingSession)
            : base(activityExecution, config, null)
        {
            _classificationReportingSession = classificationReportingSession;
            _extractionReportingSession = extractionReportingSession;
        }
        
        //--------------------------------------------------------------------------------------------
        public override bool BeginExecution()
        {
            using (_logger.StartNewActivity("Begin execution of step {0} for activity {1} from job {2}", this.GetType().Name, ParentActivity.JobActivity.Identity.ActivityName, ParentActivity.JobActivity.Identity.JobId))
            {
                // load folder and documents from repository
                IFolder folder;
                // A folder input processes every document in the folder cache; any other input
                // type is read as a document id, and that document's root folder becomes the batch
                // folder.
                if (this.ParentTask.InputDataObjectType == DataObjectType.Folder)
                {
                    _logger.LogInfo("Folder Id ({0}) was passed to extraction activity as parameter", this.ParentTask.InputDataObjectId);
                    folder = ParentActivity.FolderCache.GetFolderById(this.ParentTask.InputDataObjectId);
                    foreach (IDocument document in ParentActivity.FolderCache.Documents)
                    {
                        this.AddDocumentForExecution(this.CreateDocumentExecution(document));
                    }
                }
                else
                {
                    _logger.LogInfo("Document Id ({0}) was passed to extraction activity as parameter", this.ParentTask.InputDataObjectId);
                    IDocument document = ParentActivity.FolderCache.GetDocumentById(this.ParentTask.InputDataObjectId);
                    // The batch sessions below take a folder, so a single-document run uses the
                    // document's root folder.
                    folder = document.RootFolder;
                    this.AddDocumentForExecution(this.CreateDocumentExecution(document));
                }

                // With zero queued documents, for example an empty folder cache, no batch sessions
                // are opened and the step returns false.
                bool stepSucceeded = this.DocumentsForProcessingCount > 0;

                if (stepSucceeded)
                {
                    _extractionBatchSession = this.CreateExtractionBatchSession(_extractionReportingSession, folder);
                    // Both sessions are opened for the same folder, each from one of the two
                    // reporting sessions given to the constructor.
                    _classificationBatchSession = this.CreateClassificationBatchSession(_classificationReportingSession, folder);

                    foreach (DocumentExecution doc in this.DocumentsForExecution)
                    {
                        KTTClassificationExtractionBaseExecution docExecution = doc as KTTClassificationExtractionBaseExecution;
                        if (docExecution != null)
                        {
                            docExecution.ClassificationReportingBatchSession = _classificationBatchSession;
                            // Every queued execution receives the same pair of session objects.
                            docExecution.ExtractionReportingBatchSession = _extractionBatchSession;
                        }
                    }
                }
                return stepSucceeded;
            }
        }
        //--------------------------------------------------------------------------------------------
        public override void EndExecution(bool stepSucceeded)
        {
            try
            {
                if (stepSucceeded)
                {
                    using (new PerformanceExecutor("Field/Structure Validation calls"))
                    {
                        ValidateFolderForReview();
                        ValidateFolder();
                    }
                }
            }
            catch
            {
                // Setting the flag before rethrowing makes the finally block close both sessions
                // as CancelBatch.
                stepSucceeded = false;
                throw;
            }
            finally
            {
                using (_logger.StartNewActivity("Close reporting batch session for classification/extraction step"))
                {
                    // The classification session is closed before the extraction session, and both
                    // get the same state.
                    _classificationBatchSession.Close(stepSucceeded ? Galtarix.Reporting.Integration.BatchState.Complete : Galtarix.Reporting.Integration.BatchState.CancelBatch);
                    _extractionBatchSession.Close(stepSucceeded ? Galtarix.Reporting.Integration.BatchState.Complete : Galtarix.Reporting.Integration.BatchState.CancelBatch);
                }
            }
        }
        //--------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Batch sessions are released only when disposing is true; the fields are set to null
            // so that they are not disposed a second time.
            if (disposing)
            {
                if (_classificationBatchSession != null)
                {
                    _classificationBatchSession.Dispose();
                    _classificationBatchSession = null;
                }

                if (_extractionBatchSession != null)
                {
                    _extractionBatchSession.Dispose();
                    _extractionBatchSession = null;
                }
            }
            _disposed = true;

            // Call the base class's Dispose Method
            base.Dispose(disposing);
        }
        //--------------------------------------------------------------------------------------------
        private DocumentExecution CreateDocumentExecution(IDocument document)
        {
            var jobActivity = this.ParentActivity.JobActivity;
            var documentExecution = new KTTClassificationExtractionBaseExecution(this, base.Configuration.TransformationProject, base.Configuration.DSKB, document, this.ParentTask.Repository, this.ParentTransformationTask.CaptureProjectServiceManager, jobActivity.DueDate, jobActivity.Priority);
            // Documents whose extension is exactly "True" skip classification but are still
            // extracted, so one execution type covers both kinds of document.
            documentExecution.DoClassification = document.GetTextExtension("Galtarix.CEBPM.Document.Classified") != bool.TrueString;
            documentExecution.DoExtraction = true;            

            documentExecution.DocumentProcessed += this.OnDocumentProcessed;
            return documentExecution;
        }
    }
    
}
