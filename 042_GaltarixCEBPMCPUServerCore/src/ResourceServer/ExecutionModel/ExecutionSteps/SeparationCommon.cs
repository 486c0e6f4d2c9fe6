using System;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Core.Reporting;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.Reporting.Integration;
using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    /// <summary>
    /// What the separation steps share: separation changes the folder's structure, so the step
    /// holds the activity's folder exclusively from its begin to its end, queues one execution per
    /// document and reports the folder as one batch.
    /// </summary>
    public static class SeparationCommon
    {
        /// <summary>
        /// Only page images can be separated; a document of a PDF source without pages cannot.
        /// </summary>
        public static bool CanSeparateDocument(IDocument document)
        {
            return document.Pages.Count > 0;
        }

        /// <summary>
        /// Locks the folder and queues its documents. With no document to separate, the lock is
        /// released at once and false is returned: the step is then skipped, so EndExecution is not
        /// called for it.
        /// </summary>
        public static bool BeginExecution(ReportingSession reportingSession, Func<IDocument, DocumentExecution> createDocumentExecution,
            string stepName, Logger logger, ExecutionStep step, out IFolder folder)
        {
            var activity = (IActivityExecution)step.ParentTask;
            using (logger.StartNewActivity("Begin execution of step {0} for activity {1} from job {2}", stepName, activity.Task.Name, activity.Task.JobId))
            {
                folder = activity.Repository.GetFolderById(activity.InputDataObjectId, FolderLockType.Exclusive, CPUServerOptions.ThisInstanceOfTs);
                try
                {
                    activity.FolderCache.Update(folder);
                    foreach (IDocument document in folder.Documents.ToList())
                    {
                        step.AddDocumentForExecution(createDocumentExecution(document));
                    }

                    if (step.DocumentsForProcessingCount == 0)
                    {
                        logger.LogInfo("Folder {0} has no documents to separate", folder.Id);
                        activity.Repository.UnlockFolder(folder);
                        return false;
                    }

                    step.BatchSession = reportingSession.OpenBatchSession(activity.ApiFactory.CaptureProjectService,
                        activity.ApiFactory.CaptureConfigurationService, activity, folder);
                    return true;
                }
                catch (Exception)
                {
                    activity.Repository.UnlockFolder(folder);
                    throw;
                }
            }
        }

        /// <summary>
        /// Commits the separated folder when the step succeeded, closes the batch and releases the
        /// folder's lock whatever the outcome.
        /// </summary>
        public static void EndExecution(bool stepSucceeded, string stepName, Logger logger, ExecutionStep step, IFolder folder)
        {
            var activity = (IActivityExecution)step.ParentTask;
            using (logger.StartNewActivity("End execution of step {0} for folder {1}", stepName, folder.Id))
            {
                try
                {
                    if (stepSucceeded)
                    {
                        folder.Commit();
                        activity.FolderCache.Update(folder);
                    }
                }
                finally
                {
                    if (step.BatchSession != null)
                    {
                        step.BatchSession.Close(stepSucceeded ? BatchState.Complete : BatchState.CancelBatch);
                    }

                    if (folder.Locked && folder.LockedBy == CPUServerOptions.ThisInstanceOfTs)
                    {
                        activity.Repository.UnlockFolder(folder);
                    }
                }
            }
        }
    }
}
