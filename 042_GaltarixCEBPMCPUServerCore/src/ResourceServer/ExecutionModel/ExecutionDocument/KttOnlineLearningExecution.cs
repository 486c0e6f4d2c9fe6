/*
 * Learns one document into a knowledge base on a worker process. The document is saved to a folder
 * on disk, and an online learning task is built from that folder, the transformation project's
 * folder, the knowledge base folder and the page count. The task is run, and the task it returns
 * is handled. Any failure is logged and turned into a failed DocumentExecutedEventArgs. Either
 * way, SafelyFinishDocumentProcessing runs PostClean with the saved folder path and the process.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.Server.Scheduler.Interface;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
{
    /// <summary>
    /// Learns one document of a project's online learning folder into the knowledge base through
    /// the recognition engine (the dispatcher gives it a process that can write the knowledge base).
    /// </summary>
    public class KttOnlineLearningExecution : KTTDocumentExecution
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<KttOnlineLearningExecution>();

        /// <summary>
        /// The caller supplies Dskb and TransformationProject here instead of having them looked
        /// up, and Execute reads the folder paths of both.
        /// </summary>
        public KttOnlineLearningExecution(
            KTTExecutionStep parentStep, TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dskb,
            IDocument document, ICaptureProjectServiceManager projectManager, DateTime dueDate, short priority, IRepository repository)
            : base(parentStep, document, projectManager, dueDate, priority, repository)
        {
            Dskb = dskb;
            TransformationProject = transProject;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public override void Execute(IServiceProcess serviceProcess)
        {
            using (_logger.StartNewActivity("Perform online learning on document {0}", Document.Id))
            {
                DocumentExecutedEventArgs docExecutedEventArgs = null;
                // Starts empty so that PostClean gets an empty path when saving the document fails
                // before any folder exists.
                var xfolderPath = string.Empty;

                try
                {
                    xfolderPath = SaveDocumentToDisk(Document);
                    var learningTask = CreateTask(ServerExecutionTask.OnlineLearning, xfolderPath,
                        TransformationProject.FolderPath, Dskb.FolderPath, string.Empty, Document.Pages.Count);
                    // HandleReturnTask runs before the success arguments are built, so a failure
                    // it raises marks the run as failed.
                    HandleReturnTask(ProcessTransformationTask(serviceProcess, learningTask));

                    docExecutedEventArgs = new DocumentExecutedEventArgs(this, true, null);
                }
                catch (Exception ex)
                {
                    _logger.LogError("Failed to perform online learning on document {0}: {1}", Document.Id, ex.ToString());
                    docExecutedEventArgs = new DocumentExecutedEventArgs(this, false, ex);
                }
                finally
                {
                    SafelyFinishDocumentProcessing(docExecutedEventArgs, () => this.PostClean(xfolderPath, serviceProcess));
                }
            }
        }
    }
}
