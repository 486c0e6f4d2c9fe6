/*
 * Base class for KTT steps that adds configuration ownership and folder handling on top of
 * ExecutionStep. The parent task must be an ITransformationTaskExecution; ParentActivity is the
 * same object seen as IActivityExecution. ExclusivelyLockFolder fetches the task's folder under an
 * exclusive lock held in this server instance's name, and CommitFolder writes it back and
 * refreshes the folder cache. The two validation methods call the capture document service only
 * when the task cannot complete partially. When a service call throws and the tenant rejects
 * documents on exceptions, the documents that FolderExplorer.FindAllDocuments finds are rejected
 * and marked finished, and the exception does not fail the step.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.Reporting;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Extensions;
using DalsaTix.Core.Model.Capture.Validation;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    public abstract class KttExecutionStep : ExecutionStep
    {
        private readonly ITransformationTaskExecution _activityExecution;

        protected KttExecutionStep(ITaskExecution activityExecution, KTTExecutionConfig config, ReportingSession reportingSession)
            : base(activityExecution, reportingSession)
        {
            if (null == config)
            {
                throw new ArgumentNullException("config");
            }

            // The base constructor has already rejected a null task. This check fires when the
            // task is not an ITransformationTaskExecution, and that case is still reported as
            // ArgumentNullException.
            _activityExecution = activityExecution as ITransformationTaskExecution;

            if (null == _activityExecution)
            {
                throw new ArgumentNullException("activityExecution");
            }

            Configuration = config;
        }

        public KTTExecutionConfig Configuration
        { 
            get
            {
                return _configuration;
            }
            // Replacing the configuration disposes the previous one, so the step owns every
            // configuration assigned through this setter.
            protected set
            {
                if(_configuration != null)
                {
                    _configuration.Dispose();
                }
                _configuration = value;
            }
        }

        public ITransformationTaskExecution ParentTransformationTask
        {
            get { return _activityExecution; }
        }

        public IActivityExecution ParentActivity
        {
            // Null when the parent task does not implement IActivityExecution.
            get { return _activityExecution as IActivityExecution; }
        }

        protected IFolder ExclusivelyLockFolder()
        {
            IFolder folder;
            try
            {
                using (_logger.StartNewActivity("Get and lock folder {0} from repository", this.ParentActivity.Task.DataObjectId))
                using (new PerformanceExecutor("Get and lock folder from repository"))
                {
                    // The lock is taken in the name of CPUServerOptions.ThisInstanceOfTs.
                    // ValidateFolder later compares LockedBy with that value to decide whether to
                    // unlock.
                    folder = ParentActivity.Repository.GetFolderById(ParentActivity.Task.DataObjectId, FolderLockType.Exclusive, CPUServerOptions.ThisInstanceOfTs);
                }
            }
            catch (RepositoryObjectLockException ex)
            {
                // Only a lock conflict is turned into a CPUServerException; any other repository
                // error propagates unchanged.
                _logger.LogError("Failed to obtain lock for folder {0}:\n{1}", ParentActivity.Task.DataObjectId, ex);
                throw new CPUServerException("Failed to obtain lock on folder since it is already locked");
            }
            return folder;
        }

        protected void ValidateFolderForReview()
        {
            // Runs only for folder tasks that cannot complete partially; in every other case the
            // method returns without calling the capture service.
            if (this.ParentActivity.Task.DataObjectType == DataObjectType.Folder && IsFolderValidationRequired())
            {
                using (_logger.StartNewActivity("Validate folder '{0}' for review", ParentActivity.Task.DataObjectId))
                {
                    var captureService = ParentTask.ApiFactory.CaptureDocumentService;
                    // The folder type is read from the folder cache rather than the repository, so
                    // the validation call itself takes no lock.
                    var folderForValidation = this.ParentActivity.FolderCache.GetFolderById(ParentActivity.Task.DataObjectId);
                    var apiType = new DalsaTix.Core.Model.Capture.FolderTypeIdentity
                    {
                        Id = folderForValidation.FolderType.Id, 
                        Name = folderForValidation.FolderType.Name, 
                        Version = folderForValidation.FolderType.Version
                    };

                    try
                    {
                        var reviewValidationResult = captureService.ValidateFolderForReviewWithType(ParentTask.Tenant, ParentActivity.Task.DataObjectId, apiType);
                        // An invalid result is only logged; the step continues and no document is
                        // rejected.
                        if (!reviewValidationResult.ReviewValid)
                        {
                            _logger.LogInfo(string.Format(CultureInfo.InvariantCulture, "Folder '{0}' for review is not valid.Reason:\n{1}",
                                ParentActivity.Task.DataObjectId, reviewValidationResult.ErrorDescription));
                        }
                        else
                        {
                            _logger.LogVerbose(string.Format(CultureInfo.InvariantCulture, "Folder '{0}' for review is valid",
                                ParentActivity.Task.DataObjectId));
                        }
                    }
                    catch (Exception ex) // Prevent crashing Renderer process
                    {
                        // With rejection enabled, a failing service call rejects the folder's
                        // documents with the exception message and adds them to FinishedDocuments,
                        // which AddDocumentForExecution checks by Id. The folder is locked only
                        // for this update and then committed back. Otherwise the original
                        // exception is rethrown.
                        if (ParentActivity.Tenant.RejectDocumentsOnExceptions) 
                        {
                            var folder = ExclusivelyLockFolder();
                            FolderExplorer.FindAllDocuments(folder, (document) =>
                            {
                                ExecutionTracking.Reject(document, ex.Message);
                                ParentActivity.FinishedDocuments.Add(document);
                            });
                            CommitFolder(folder);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is thrown but later")]
        protected void ValidateFolder()
        {
            if (ParentActivity.Task.DataObjectType == DataObjectType.Folder && IsFolderValidationRequired())
            {
                using (_logger.StartNewActivity("Validate folder '{0}'", ParentActivity.Task.DataObjectId))
                {
                    // Unlike ValidateFolderForReview, this method locks the folder before the
                    // service call, and the block after the try checks that it does not stay
                    // locked.
                    var folder = ExclusivelyLockFolder();
                    Exception validationException = null;
                    
                    try
                    {
                        var captureService = ParentTask.ApiFactory.CaptureDocumentService;
                        var folderTypeIdentity = new DalsaTix.Core.Model.Capture.FolderTypeIdentity
                        {
                            Id = folder.FolderType.Id, 
                            Name = folder.FolderType.Name, 
                            Version = folder.FolderType.Version
                        };

                        // InMemoryRepository inherits from DatabaseRepository, but it has the own IFolder implementation. 
                        // ValidateFolderWithType have to use original Repository instead of inherited.
                        var repoForValidateFolder = ParentActivity.Repository; 
                        if (repoForValidateFolder is Core.SmartMobileComponents.InMemoryRepository)
                        {
                            repoForValidateFolder = ((Core.SmartMobileComponents.InMemoryRepository) repoForValidateFolder).Repository;
                        }
                        try
                        {
                            var result = false;
                            // The service returns the folder instance to use from here on. It
                            // replaces the locked instance, and the later commit and unlock act on
                            // the returned object.
                            folder = captureService.ValidateFolderWithType(ParentTask.Tenant, folderTypeIdentity, folder, repoForValidateFolder, out result);

                            // As in ValidateFolderForReview, an invalid result is only logged.
                            if (!result)
                            {
                                _logger.LogInfo(string.Format(CultureInfo.InvariantCulture, "Folder '{0}' is not valid.", ParentActivity.Task.DataObjectId));
                            }
                            else
                            {
                                _logger.LogVerbose(string.Format(CultureInfo.InvariantCulture, "Folder '{0}' is valid", ParentActivity.Task.DataObjectId));
                            }

                        }
                        catch (Exception ex) // Prevent crashing Renderer process
                        {
                            // Rejection reuses the folder already locked above instead of locking
                            // again, and the commit below saves the rejections.
                            if (ParentActivity.Tenant.RejectDocumentsOnExceptions) 
                            {
                                var folderToAction = folder; //to avoid closure with resharper partial line of access
                                FolderExplorer.FindAllDocuments(folderToAction, (document) =>
                                {
                                    ExecutionTracking.Reject(document, ex.Message);
                                    ParentActivity.FinishedDocuments.Add(document);
                                });
                            }
                            else
                            {
                                throw;
                            }
                        }
                        
                        // Reached after successful validation or after rejection. A commit failure
                        // goes to the outer catch like any other error.
                        CommitFolder(folder);
                    }
                    catch (Exception ex)
                    {
                        validationException = ex;
                        // lets try to unlock folder if it is still locked by us and re-throw exception
                        _logger.LogError("Exception thrown by ValidateFolderWithType: {0}", ex.Message);
                    }

                    // Cleanup runs whether validation failed or not. The folder is unlocked only
                    // if it is still locked by this server instance, for example when the service
                    // call threw and rejection was disabled.
                    try
                    {
                        if (folder.Locked && folder.LockedBy == CPUServerOptions.ThisInstanceOfTs)
                        {
                            _logger.LogInfo("Folder {0} remained locked. Try to unlock it", folder.Id);
                            ParentTask.Repository.UnlockFolder(folder);
                        }
                    }
                    catch(Exception e)
                    {
                        _logger.LogWarning("Cannot unlock folder {0}: {1}", folder.Id, e.ToString());
                        if(validationException == null) //if validation exception occurs, do not break because it is more significant
                        {
                            throw;
                        }
                    }
                    
                    // The validation error is rethrown only after the unlock attempt, so an unlock
                    // failure never replaces it.
                    if (validationException != null)
                    {
                        throw validationException;
                    }
                }
            }
        }

        protected void CommitFolder(IFolder folder)
        {
             using ( _logger.StartNewActivity("Commit folder {0} back to repository",folder.Id))           
            try
            {
                // Folders that are neither locked nor in memory are skipped. In-memory folders are
                // not committed but still update the folder cache, while locked repository folders
                // are committed first and then cached.
                if (folder.Locked || folder.IsInMemory())
                {
                    if (!folder.IsInMemory())
                    {
                        folder.Commit();
                    }
                    ParentActivity.FolderCache.Update(folder);
                }
            }
            catch (Exception e)
            {
                // Errors are logged with the folder id and rethrown, so callers such as
                // ValidateFolder receive the original exception.
                _logger.LogError("Failed to commit folder {0}: {1}", folder.Id, e.ToString());
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // This class keeps a disposed flag separate from the base class, so the configuration
            // is disposed at most once while base.Dispose still runs its own guarded cleanup.
            if (!_disposed)
            {
                _disposed = true;
                if(disposing && this.Configuration != null)
                {
                    this.Configuration.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // Validate folder if it is required by configuration (ex. activity completed non-partly)
        // Document will be rejected, but in most cases this folder could be validated by Validation during commit folder.
        private bool IsFolderValidationRequired()
        {
            // For example, a task with CanCompletePartial true skips both validation methods; with
            // false and a non-null ParentActivity, both run.
            return ParentActivity != null && !ParentActivity.Task.CanCompletePartial;
        }

        private KTTExecutionConfig _configuration;
        private readonly Logger _logger = Logger.GetAssemblyLogger<KttExecutionStep>();
        private bool _disposed = false;
    }
}
