/*
 * Deletes a project or group capture object through the ICaptureObjectDeleter service. If the
 * Exists check on ICaptureObjectStatus with version -1.0 then reports false, it also removes the
 * object's training set and online learning mapping. When the deleter returns false, a user
 * exception is thrown instead. Its error code depends on whether the group exists, whether the
 * resource has access and which GroupType was given. Every service comes from
 * StorageServiceFactory, so registered replacements are used when present.
 */
using System;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class ProjectDeletion : BaseRepository
    {
        private readonly ProjectIdentity _projectIdentity;
        private readonly GroupType _groupType;
        private readonly ResourceIdentity _resourceIdentity;

        #region Public Methods

        /// <summary>
        /// The identities and group type are fixed for each instance and are shared by both delete
        /// paths and the error builders.
        /// </summary>
        public ProjectDeletion(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, GroupType groupType)
        {
            _resourceIdentity = resourceIdentity;
            _projectIdentity = projectIdentity;
            _groupType = groupType;
        }

        /// <summary>
        /// Passes deletePreviousVersions to the deleter. ForceDeleteProject below takes the same
        /// steps but calls ForceDelete, which takes no previous-versions flag.
        /// </summary>
        public void DeleteProject(bool deletePreviousVersions)
        {
            if (!StorageServiceFactory.GetService<ICaptureObjectDeleter>().Delete(_resourceIdentity, _groupType, _projectIdentity.Id, _projectIdentity.Version, deletePreviousVersions))
            {
                ThrowDeletionFailedError();
            }
            else
            {
                // If there are no more instances of this CAPTURE_OBJECT, delete the training set
                if (!StorageServiceFactory.GetService<ICaptureObjectStatus>().Exists(_projectIdentity.Id, -1.0))
                {
                    // The training set is deleted before the mapping cleanup runs, and both run
                    // only when the Exists check above reports false.
                    StorageServiceFactory.GetService<ITrainingSetDatabaseAccessor>().DeleteTrainingSet(_projectIdentity);
                    DeleteOnlineLearningMapping();
                }
            }
        }

        public void ForceDeleteProject()
        {
            if (!StorageServiceFactory.GetService<ICaptureObjectDeleter>().ForceDelete(_resourceIdentity, _groupType, _projectIdentity.Id, _projectIdentity.Version))
            {
                ThrowDeletionFailedError();
            }
            else
            {
                // If there are no more instances of this CAPTURE_OBJECT, delete the training set
                if (!StorageServiceFactory.GetService<ICaptureObjectStatus>().Exists(_projectIdentity.Id, -1.0))
                {
                    StorageServiceFactory.GetService<ITrainingSetDatabaseAccessor>().DeleteTrainingSet(_projectIdentity);
                    DeleteOnlineLearningMapping();
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The checks run in order: a missing group takes precedence over denied access. Only when
        /// both checks pass is a generic delete failure reported. The access check runs after the
        /// failed delete, so it reflects the state at that moment.
        /// </summary>
        private void ThrowDeletionFailedError()
        {
            bool isAccessAllowed = new CaptureObjectStatus().IsAccessAllowed(_resourceIdentity, _projectIdentity.Id, out bool groupExist);

            UserException exception;

            if (!groupExist)
            {
                exception = GetGroupDoesNotExistUserException();
            }
            else if (!isAccessAllowed)
            {
                exception = GetAccessDeniedUserException();
            }
            else
            {
                exception = GetGroupDeleteFailedUserException();
            }

            throw exception;
        }

        private UserException GetGroupDoesNotExistUserException()
        {
            switch (_groupType)
            {
                case GroupType.ClassificationGroup:
                    // Only this case uses a parameterized message, and it carries the project
                    // name.
                    return ExceptionHandlerWrapper.CreateParameterizedUserExceptionWithTraceComment(DalsaTix.Common.ErrorHandling.ErrorCode.CLASSIFICATION_GROUP_NOT_FOUND_USER_EXC, _projectIdentity.Name, string.Empty);
                case GroupType.DocumentGroup:
                    return ExceptionHandlerWrapper.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.DOCUMENT_GROUP_NOT_FOUND_USER_EXC, null, string.Empty);
            }

            // Any GroupType other than the two listed cases falls back to a project-level code,
            // here and in GetGroupDeleteFailedUserException.
            return ExceptionHandlerWrapper.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.CAPTURE_PROJECT_OBJECT_NOT_FOUND, null);
        }

        private UserException GetAccessDeniedUserException()
        {
            return ExceptionHandlerWrapper.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ACCESS_DENIED_USER_EXC, null);
        }

        private UserException GetGroupDeleteFailedUserException()
        {
            switch (_groupType)
            {
                case GroupType.ClassificationGroup:
                    return ExceptionHandlerWrapper.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.FAILED_DELETE_CLASSIFICATION_GROUP_USER_EXC, null);
                case GroupType.DocumentGroup:
                    return ExceptionHandlerWrapper.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.FAILED_DELETE_DOCUMENT_GROUP_USER_EXC, null);
            }

            return ExceptionHandlerWrapper.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.FAILED_DELETE_CAPTURE_PROJECT_USER_EXC, null);
        }

        private void DeleteOnlineLearningMapping()
        {
            // The mapping is removed only when this exact version is also reported as absent.
            if (!StorageServiceFactory.GetService<ICaptureObjectStatus>().Exists(_projectIdentity.Id, _projectIdentity.Version))
            {
                StorageServiceFactory.GetService<IOnlineLearningStore>().DeleteOnlineLearningMapping(_projectIdentity);
            }
        }

        #endregion Private Methods
    }
}
