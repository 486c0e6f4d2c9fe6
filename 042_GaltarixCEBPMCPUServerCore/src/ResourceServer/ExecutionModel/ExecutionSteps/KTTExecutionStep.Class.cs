/*
 * Base for steps that act on a transformation task and handle its input folder. The constructor
 * requires a config and a parent that implements ITransformationTaskExecution, and rejects either
 * otherwise. ValidateFolder locks the folder exclusively, validates it against its folder type,
 * commits it through CommitFolder, then unlocks it if this instance still holds the lock, and
 * rethrows the first error after that. ValidateFolderForReview reads the folder from the folder
 * cache without locking and only logs the verdict. Both do nothing unless the input is a folder
 * and the parent task cannot complete partially.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.Reporting;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.Reporting.Integration;
using Galtarix.Server.Scheduler.Interface;
using DalsaTix.Core.Model.Capture.Validation;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

#endregion

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    /// <summary>
    ///     Base class for Actions performed on a transformation task.
    /// </summary>
    public abstract class KTTExecutionStep : ExecutionStep
    {
        /// <summary>
        /// Holds the parent as ITransformationTaskExecution. ParentActivity casts it again and
        /// yields null if it is not also an IActivityExecution.
        /// </summary>
        private readonly ITransformationTaskExecution _activityExecution;
        private readonly Logger _logger = Logger.GetAssemblyLogger<KTTExecutionStep>();

        /// <summary>
        ///     Consruct a new instance of the ExecutionStep class.
        /// </summary>
        /// <param name="activityExecution">The parent of the this Exectution Step</param>
        /// <param name="config">Identifies the Action class that is used for execution and parameters</param>
        /// <param name="reportingSession">Repoting session</param>
        protected KTTExecutionStep(ITaskExecution activityExecution, KTTExecutionConfig config, ReportingSession reportingSession)
            : base(activityExecution, reportingSession)
        {
            // Checked before the parent, so a missing config is reported first.
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            // The as-cast turns a non-null parent of the wrong type into null, so both a null
            // parent and a wrong-typed one end in the same ArgumentNullException.
            _activityExecution = activityExecution as ITransformationTaskExecution;
            if (_activityExecution == null)
            {
                throw new ArgumentNullException("activityExecution");
            }

            Configuration = config;
        }

        /// <summary>
        ///     Save the Execution Parameters.
        /// </summary>
        public KTTExecutionConfig Configuration { get; protected set; }

        /// <summary>
        ///     Gets the parent Transformation Task Execution of this Execution Step
        /// </summary>
        public ITransformationTaskExecution ParentTransformationTask
        {
            get { return _activityExecution; }
        }

        /// <summary>
        ///     Gets the parent Activity Execution of this Execution Step
        /// </summary>
        public IActivityExecution ParentActivity
        {
            get { return _activityExecution as IActivityExecution; }
        }


        /// <summary>
        ///     Locks the input folder for this instance if the source for this instance is a folder
        /// </summary>
        /// <returns>Locked folder of the Activity if the source is a folder. Else returns null.</returns>
        protected DataLayer.Api.IFolder ExclusivelyLockFolder()
        {
            DataLayer.Api.IFolder folder;
            try
            {
                using (_logger.StartNewActivity("Get and lock folder {0} from repository", ParentTask.InputDataObjectId))
                using (new PerformanceExecutor("Get and lock folder from repository"))
                {
                    // The lock owner is ThisInstanceOfTs. ValidateFolder later compares LockedBy
                    // with this same value to decide whether the lock is its own to release.
                    folder = ParentActivity.Repository.GetFolderById(
                        ParentActivity.InputDataObjectId, FolderLockType.Exclusive, CPUServerOptions.ThisInstanceOfTs);
                }
            }
            catch (RepositoryObjectLockException lockException)
            {
                // Only lock conflicts are translated. Other repository errors pass up unchanged.
                // The lock error is logged here because the new exception is built from a message
                // alone.
                _logger.LogError("Failed to obtain lock for folder {0}:\n{1}", ParentActivity.InputDataObjectId, lockException);
                throw new Common.CPUServerException("Failed to obtain lock on folder since it is already locked");
            }

            return folder;
        }


        /// <summary>
        ///     Validate folder.
        ///     This method executes transaction and should be called when folder is locked.
        /// </summary>
        protected void ValidateFolderForReview()
        {
            if (ParentTask.InputDataObjectType == DataObjectType.Folder && IsFolderValidationRequired())
            {
                using (var activityScope = _logger.StartNewActivity("Validate folder '{0}' for review", ParentTask.InputDataObjectId))
                {
                    var CaptureDocumentServiceForTenant = ParentTask.ApiFactory.CaptureDocumentService;
                    // Reads the cached copy without taking a lock. The summary leaves holding the
                    // lock to the caller.
                    var folder = ParentActivity.FolderCache.GetFolderById(ParentTask.InputDataObjectId);




                    // The folder type identity is built from the cached folder, so validation uses
                    // the type the cache holds.
                    var folderTypeIdentity = new FolderTypeIdentity()
                    {
                        Id = folder.FolderType.Id,
                        Name = folder.FolderType.Name,
                        Version = folder.FolderType.Version
                    };

                    var result = CaptureDocumentServiceForTenant.ValidateFolderForReviewWithType(ParentTask.Tenant, ParentTask.InputDataObjectId, folderTypeIdentity);

                    // The verdict only chooses the log level. The method neither throws nor
                    // returns it.
                    if (!result.ReviewValid)
                    {
                        _logger.LogInfo(
                            String.Format(CultureInfo.InvariantCulture,
                                "Folder '{0}' for review is not valid.Reason:\n{1}",
                                ParentTask.InputDataObjectId, result.ErrorDescription));

                    }
                    else
                    {
                        _logger.LogVerbose(String.Format(CultureInfo.InvariantCulture,
                            "Folder '{0}' for review is valid",
                            ParentTask.InputDataObjectId));
                    }
                }
            }
        }

        /// <summary>
        ///     Validate folder.
        ///     This method executes transaction and should be called when folder is locked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Exception is thrown but later")]
        protected void ValidateFolder()
        {
            if (ParentTask.InputDataObjectType == DataObjectType.Folder && IsFolderValidationRequired())
            {
                using (var activityScope = _logger.StartNewActivity("Validate folder '{0}'", ParentTask.InputDataObjectId))
                {
                    // Taken outside the try below. If locking fails, the exception leaves at once,
                    // and there is no folder to unlock.
                    var folder = ExclusivelyLockFolder();
                    // Keeps the first failure so the unlock attempt below still runs before
                    // anything is rethrown.
                    Exception exc = null;
                    try
                    {
                        var CaptureDocumentServiceForTenant = ParentTask.ApiFactory.CaptureDocumentService;
                        var folderTypeIdentity = new FolderTypeIdentity()
                        {
                            Id = folder.FolderType.Id,
                            Name = folder.FolderType.Name,
                            Version = folder.FolderType.Version
                        };
                       
                        bool result;
                        // The service returns a folder that replaces the locked instance. The
                        // commit and unlock below act on that returned object.
                        folder = CaptureDocumentServiceForTenant.ValidateFolderWithType(ParentTask.Tenant, folderTypeIdentity, folder, ParentTask.Repository, out result);
                        
                        // An invalid folder is still committed. The flag only selects info or
                        // verbose logging.
                        if (!result)
                        {
                            _logger.LogInfo(
                                String.Format(CultureInfo.InvariantCulture,
                                    "Folder '{0}' is not valid.",
                                    ParentTask.InputDataObjectId));

                        }
                        else
                        {
                            _logger.LogVerbose(String.Format(CultureInfo.InvariantCulture,
                                "Folder '{0}' is valid", ParentTask.InputDataObjectId));
                        }

                        CommitFolder(folder);
                    }
                    catch (Exception e)
                    {
                        exc = e;
                    }

                    // Runs after both success and failure of the validation block.
                    try
                    {
                        // Releases only a lock this server instance holds. A folder that is no
                        // longer locked, or that is locked by another instance, is left alone.
                        if (folder.Locked && folder.LockedBy == CPUServerOptions.ThisInstanceOfTs)
                        {
                            _logger.LogInfo("Folder {0} remained locked. Try to unlock it", folder.Id);
                            ParentTask.Repository.UnlockFolder(folder);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.LogWarning("Cannot unlock folder {0}: {1}", folder.Id, e.ToString());

                        // An unlock failure surfaces only when validation itself succeeded.
                        // Otherwise the earlier exception takes precedence and this one is merely
                        // logged.
                        if (exc == null)
                        {
                            throw;
                        }
                    }

                    // The first error from validation or commit is raised only after the unlock
                    // attempt.
                    if (exc != null)
                        throw exc;
                }
            }
        }

        /// <summary>
        ///     Commits current input folder of this activity if the folder was locked.
        /// </summary>
        protected void CommitFolder(DataLayer.Api.IFolder folder)
        {
            using (var activityScope = _logger.StartNewActivity("Commit folder {0} back to repository", folder.Id))
            {
                try
                {
                    // A folder that is not locked is skipped silently, with no commit and no cache
                    // update.
                    if (folder.Locked)
                    {
                        folder.Commit();
                        // The cache is refreshed after the commit, so later reads through
                        // FolderCache, such as ValidateFolderForReview, see the committed folder.
                        ParentActivity.FolderCache.Update(folder);

                    }
                }
                catch (Exception exc)
                {
                    _logger.LogError("Failed to commit folder {0}: {1}", folder.Id, exc.ToString());
                    // A bare rethrow keeps the original exception, which ValidateFolder catches
                    // and holds until the unlock attempt is done.
                    throw;
                }
            }
        }

        private bool IsFolderValidationRequired()
        {
            // we don't need to validate folder explicitly for partial completion enabled activity
            // cause it's validated at ProcessFolder method under pc lock 
            bool validationRequired = false;

            // Without a parent activity, the method returns false and validation is skipped.
            var parentActivity = ParentActivity;

            if (parentActivity != null)
            {

                // For example, CanCompletePartial true gives false, so both validate methods do
                // nothing. CanCompletePartial false gives true.
                validationRequired = !parentActivity.Task.CanCompletePartial; 
            }
            return validationRequired;
        }
    }
}
