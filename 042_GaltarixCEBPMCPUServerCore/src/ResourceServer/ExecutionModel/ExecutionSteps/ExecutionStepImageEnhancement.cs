using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Core.Reporting;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.DataLayer.Api;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    /// <summary>
    /// Image processing action of a capture activity: the pages of the activity's documents go
    /// through the processing service (enhancement, blank page and barcode detection).
    /// </summary>
    public class ExecutionStepImageEnhancement : ExecutionStep
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepImageEnhancement>();

        public ExecutionStepImageEnhancement(IActivityExecution activityExecution, ImageProcessingSettings imageProcessingSettings,
            ReportingSession reportingSession)
            : base(activityExecution, reportingSession)
        {
            ImageProcessingSettings = imageProcessingSettings;
        }

        /// <summary>
        /// The composite activity adds the barcode detection the separation that follows needs.
        /// </summary>
        public ImageProcessingSettings ImageProcessingSettings { get; private set; }

        /// <summary>
        /// Queues the activity's documents that have pages; false when there is none.
        /// </summary>
        public override bool BeginExecution()
        {
            var activity = (IActivityExecution)ParentTask;
            using (_logger.StartNewActivity("Begin execution of step {0} for activity {1} from job {2}", GetType().Name, activity.Task.Name, activity.Task.JobId))
            {
                foreach (IDocument document in GetInputDocuments(activity).Where(d => d.Pages.Count > 0))
                {
                    var documentExecution = new CSPPImageEnhancementDocumentExecution(this, document, activity.Task.DueDate, activity.Task.Priority);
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
