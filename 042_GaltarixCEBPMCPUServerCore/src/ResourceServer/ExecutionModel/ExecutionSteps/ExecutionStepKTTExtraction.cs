/*
 * Runs extraction on documents that are already classified, taken either from the whole folder
 * cache or from the single document named by the parent task's input. BeginExecution passes each
 * candidate through AddClassifiedDocument. That method queues a KTTExtractionDocumentExecution for
 * a classified document and logs a warning for any other. When any document was queued,
 * BeginExecution opens an extraction batch session and assigns it to each queued extraction
 * execution. EndExecution runs folder field validation on success, then closes the batch session
 * as complete or cancelled and reports the step time.
 */
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Common;

using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.Reporting;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common;

using Galtarix.CEBPM.DataLayer.Extensions.Logical;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    public class ExecutionStepKTTExtraction : KTTActivityExecutionStep
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepKTTExtraction>();

        public ExecutionStepKTTExtraction(IActivityExecution activityExecution, KTTExecutionConfig config, ReportingSession reportingSession)
            : base(activityExecution, config, reportingSession)
        {
        }

        //--------------------------------------------------------------------------------------------
        public override bool BeginExecution()
        {
            using (_logger.StartNewActivity("Begin execution of step {0} for activity {1} from job {2}",
                                            this.GetType().Name, this.ParentActivity.JobActivity.Identity.ActivityName,
                                            this.ParentActivity.JobActivity.Identity.JobId))
            {
                // load folder and documents from repository
                IFolder folder;
                // For a folder input, every document in the cache is a candidate; otherwise the
                // input id is a document id, and that document's root folder is used for the batch
                // session.
                if (this.ParentTask.InputDataObjectType == DataObjectType.Folder)
                {
                    _logger.LogInfo("Folder Id ({0}) was passed to extraction activity as parameter",
                                    this.ParentTask.InputDataObjectId);
                    folder = this.ParentActivity.FolderCache.GetFolderById(this.ParentTask.InputDataObjectId);
                    foreach (IDocument document in this.ParentActivity.FolderCache.Documents)
                    {
                        this.AddClassifiedDocument(document);
                    }
                }
                else
                {
                    _logger.LogInfo("Document Id ({0}) was passed to extraction activity as parameter",
                                    this.ParentTask.InputDataObjectId);
                    IDocument document = this.ParentActivity.FolderCache.GetDocumentById(this.ParentTask.InputDataObjectId);
                    folder = document.RootFolder;
                    this.AddClassifiedDocument(document);
                }

                // Unclassified documents are not queued, so a folder of only unclassified
                // documents, or a single unclassified document, gives zero here; the step then
                // returns false without opening a session.
                bool stepSucceeded = this.DocumentsForProcessingCount > 0;
                if (stepSucceeded)
                {
                    // Stored in the base BatchSession property, which EndExecution closes.
                    BatchSession = CreateExtractionBatchSession(ReportingSession, folder);

                    foreach (DocumentExecution doc in DocumentsForExecution)
                    {
                        var extractionDocExecution = doc as KTTExtractionDocumentExecution;
                        if (extractionDocExecution != null)
                        {
                            extractionDocExecution.ExtractionReportingBatchSession = this.BatchSession;
                        }
                    }
                }
                return stepSucceeded;
            }
        }
        //--------------------------------------------------------------------------------------------
        public override void EndExecution(bool stepSucceeded)
        {
            using (_logger.StartNewActivity("Close reporting batch session for extraction step"))
            {
                try
                {
                    if (stepSucceeded)
                    {
                        using (new PerformanceExecutor("Folder field validation call"))
                        {
                            ValidateFolder();
                        }
                    }
                }              
                catch
                {
                    // Clearing the flag before rethrowing makes the finally block close the batch
                    // as CancelBatch.
                    stepSucceeded = false;                
                    throw;
                }
                finally
                {
                    using (_logger.StartNewActivity("Close reporting batch session for extraction step"))
                    {
                      // Closed in finally, so a validation failure still ends the batch before the
                      // step time is reported.
                      this.BatchSession.Close(stepSucceeded ? Galtarix.Reporting.Integration.BatchState.Complete : Galtarix.Reporting.Integration.BatchState.CancelBatch);
                    }
                    this.ReportStepExecutionTime();
                }
            }
        }
        //--------------------------------------------------------------------------------------------
        private void AddClassifiedDocument(IDocument document)
        {
            // The classified test is left to KTTDocumentExecution.IsClassifiedDocument; documents
            // that fail it are logged by id and never queued.
            if (KTTDocumentExecution.IsClassifiedDocument(document))
            {
                this.AddDocumentForExecution(this.CreateDocumentExecution(document));
            }
            else
            {
                _logger.LogWarning("Document {0} is not classified and will be skipped by Extraction activity", document.Id);
            }
        }
        //--------------------------------------------------------------------------------------------
        private KTTExtractionDocumentExecution CreateDocumentExecution(IDocument document)
        {
            var jobActivity = this.ParentActivity.JobActivity;
            // Unlike the classification steps, this execution is built without the configuration's
            // transformation project and DSKB.
            var documentExecution = new KTTExtractionDocumentExecution(this, document, this.ParentTask.Repository, this.ParentTransformationTask.CaptureProjectServiceManager, jobActivity.DueDate, jobActivity.Priority);
            documentExecution.DocumentProcessed += this.OnDocumentProcessed;
            return documentExecution;
        }
    }

}
