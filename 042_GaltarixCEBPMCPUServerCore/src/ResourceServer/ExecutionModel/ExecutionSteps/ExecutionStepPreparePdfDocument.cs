using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.DataLayer.Api;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    /// <summary>
    /// First step of a capture action: the documents of the activity that came as a single
    /// multi-page file get their pages (and the text of PDF pages) from the processing service.
    /// </summary>
    public class ExecutionStepPreparePdfDocument : ExecutionStep
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepPreparePdfDocument>();

        public ExecutionStepPreparePdfDocument(IActivityExecution activityExecution, PdfPreparationSettings pdfPreparationSettings)
            : base(activityExecution, null)
        {
            PdfPreparationSettings = pdfPreparationSettings ?? new PdfPreparationSettings();
        }

        public PdfPreparationSettings PdfPreparationSettings { get; private set; }

        /// <summary>
        /// Queues the activity's documents that have a source file and no pages yet; false when
        /// there is none, so the step is skipped.
        /// </summary>
        public override bool BeginExecution()
        {
            var activity = (IActivityExecution)ParentTask;
            using (_logger.StartNewActivity("Begin execution of step {0} for activity {1} from job {2}", GetType().Name, activity.Task.Name, activity.Task.JobId))
            {
                foreach (IDocument document in GetInputDocuments(activity).Where(d => d.Pages.Count == 0 && d.SourceFile != null))
                {
                    var documentExecution = new CSPPPrepareDocumentForExecution(this, document, activity.Task.DueDate, activity.Task.Priority);
                    documentExecution.DocumentProcessed += OnDocumentProcessed;
                    AddDocumentForExecution(documentExecution);
                }

                return DocumentsForProcessingCount > 0;
            }
        }

        public override void EndExecution(bool stepSucceeded)
        {
            ReportStepExecutionTime();
        }

        private static IEnumerable<IDocument> GetInputDocuments(IActivityExecution activity)
        {
            if (activity.InputDataObjectType == DataObjectType.Folder)
            {
                activity.FolderCache.GetFolderById(activity.InputDataObjectId);
                return activity.FolderCache.Documents.ToList();
            }

            return new[] { activity.FolderCache.GetDocumentById(activity.InputDataObjectId) };
        }
    }
}
