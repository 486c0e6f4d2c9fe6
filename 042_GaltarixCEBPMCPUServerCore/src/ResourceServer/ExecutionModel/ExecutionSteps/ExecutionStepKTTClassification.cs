/*
 * Runs a classification step on the documents in the activity's folder cache that are not yet
 * marked as classified. BeginExecution queues one KTTClassificationDocumentExecution for each such
 * document. When at least one was queued, it opens a classification reporting batch session and
 * gives it to every queued classification execution. EndExecution validates the folder for review
 * if the step succeeded. It then closes the batch session as complete or cancelled and reports the
 * step time, whether or not validation threw.
 */
using System.Linq;

using Galtarix.CEBPM.CPUServer.Common;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.Reporting;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    public class ExecutionStepKTTClassification : KTTActivityExecutionStep
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepKTTClassification>();
        public ExecutionStepKTTClassification(IActivityExecution activityExecution, KTTExecutionConfig config, ReportingSession reportingSession)
            : base(activityExecution, config, reportingSession)
        {
        }
        //--------------------------------------------------------------------------------------------
        public override bool BeginExecution()
        {
            using (_logger.StartNewActivity("Begin execution of step {0} for activity {1} from job {2}", this.GetType().Name, ParentActivity.JobActivity.Identity.ActivityName, ParentActivity.JobActivity.Identity.JobId))
            {
                // load folder and documents from repository
                IFolder folder = this.ParentActivity.FolderCache.GetFolderById(this.ParentTask.InputDataObjectId);
                foreach (IDocument document in this.ParentActivity.FolderCache.Documents)
                {
                    // don't classify classified documents
                    if (document.GetTextExtension("Galtarix.CEBPM.Document.Classified") != bool.TrueString)
                    {
                       this.AddDocumentForExecution(this.CreateDocumentExecution(document));
                    }
                }

                // A step with nothing left to classify returns false and opens no batch session;
                // for example, a folder whose documents are all marked "True" ends here with
                // false.
                bool stepSucceeded = this.DocumentsForProcessingCount > 0;

                if (stepSucceeded)
                {
                    BatchSession = CreateClassificationBatchSession(ReportingSession, folder);

                    foreach (DocumentExecution doc in this.DocumentsForExecution)
                    {
                        var docExecution = doc as KTTClassificationDocumentExecution;
                        if (docExecution != null)
                        {
                            // All queued classification executions receive the same session object
                            // held in BatchSession.
                            docExecution.ClassificationReportingBatchSession = this.BatchSession;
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
                    using (new PerformanceExecutor("Structure folder validation call"))
                    {
                        ValidateFolderForReview();
                    }
                }
            }
            catch
            {
                // Setting the flag before rethrowing makes the finally block close the batch as
                // CancelBatch instead of Complete.
                stepSucceeded = false;
                throw;
            }
            finally
            {
                //close batch sessions
                using (_logger.StartNewActivity("Close reporting batch session for classification step"))
                {
                  // Runs in finally, so the session is closed after successful validation, after
                  // validation throws, and when stepSucceeded arrived false.
                  this.BatchSession.Close(stepSucceeded ? Galtarix.Reporting.Integration.BatchState.Complete : Galtarix.Reporting.Integration.BatchState.CancelBatch);
                }

                this.ReportStepExecutionTime();
            }            
        }
        //--------------------------------------------------------------------------------------------
        private DocumentExecution CreateDocumentExecution(IDocument document)
        {
            var jobActivity = this.ParentActivity.JobActivity;
            var documentExecution = new KTTClassificationDocumentExecution(this, base.Configuration.TransformationProject, base.Configuration.DSKB, document, this.ParentTask.Repository, this.ParentTransformationTask.CaptureProjectServiceManager, jobActivity.DueDate, jobActivity.Priority);
            documentExecution.DocumentProcessed += this.OnDocumentProcessed;
            return documentExecution;
        }
    }
    
}
