/*
 * Drives online learning for one project. BeginExecution takes the latest knowledge base extension
 * for update from the project's online learning folder and stores it in the configuration. It then
 * queues a KttOnlineLearningExecution for each document in that folder and reports whether
 * anything was queued. EndExecution writes the knowledge base back from the folder only when the
 * step succeeded.
 */
using System;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.DataLayer.Api;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    /// <summary>
    /// Online learning of one project: the documents of its online learning folder are learnt into
    /// the latest knowledge base taken for update, which is stored back from the folder when the
    /// step succeeds.
    /// </summary>
    public class ExecutionStepOnlineLearning : KTTExecutionStep
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStepOnlineLearning>();
        private readonly OnlineLearningExecution _execution;

        /// <summary>
        /// No reporting session is passed, and the configuration holds only the project;
        /// BeginExecution fills in DSKB.
        /// </summary>
        public ExecutionStepOnlineLearning(OnlineLearningExecution execution, TransformationProjectData project)
            : base(execution, new KTTExecutionConfig { TransformationProject = project }, null)
        {
            _execution = execution;
        }

        private string OnlineLearningFolderId
        {
            get { return Configuration.TransformationProject.Data.OnlineLearningFolderId; }
        }

        public override bool BeginExecution()
        {
            using (_logger.StartNewActivity("Begin online learning of project {0}", Configuration.TransformationProject.Data.Identity.Id))
            {
                IRepository repository = ParentTask.Repository;
                // Must come before the loop, since each document execution is given
                // Configuration.DSKB.
                Configuration.DSKB = _execution.DSKBManager.GetLatestDskbExtensionForUpdate(repository, OnlineLearningFolderId, ParentTask.Tenant);

                IFolder folder = repository.GetFolderById(OnlineLearningFolderId);
                foreach (IDocument document in folder.Documents)
                {
                    var documentExecution = new KttOnlineLearningExecution(this, Configuration.TransformationProject, Configuration.DSKB,
                        document, _execution.CaptureProjectServiceManager, DateTime.Now, 0, repository);
                    documentExecution.DocumentProcessed += OnDocumentProcessed;
                    AddDocumentForExecution(documentExecution);
                }
                // An empty folder queues nothing and returns false.
                return DocumentsForProcessingCount > 0;
            }
        }

        public override void EndExecution(bool stepSucceeded)
        {
            // On failure, the knowledge base taken for update is not written back.
            if (stepSucceeded)
            {
                _execution.DSKBManager.UpdateDskbFromFolder(ParentTask.Repository, OnlineLearningFolderId, Configuration.DSKB);
            }
        }
    }
}
