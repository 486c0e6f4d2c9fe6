/*
 * Returns a project's training set after an access check. The capture object status service
 * reports whether access is allowed and also sets an out flag. Each false result raises its own
 * user exception, with the flag checked first. The stream comes from whichever training set
 * accessor the storage service factory supplies.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;
using System.IO;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class TrainingSetGetter
    {
        public Stream GetTrainingSet(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            bool databaseIsLocked;
            bool isAccessAllowed = StorageServiceFactory.GetService<ICaptureObjectStatus>()
                .IsAccessAllowed(resourceIdentity, projectIdentity.Id, out databaseIsLocked);

            if (!databaseIsLocked)
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CaptureObjectDoesNotExist, null);

            if (!isAccessAllowed)
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CaptureProjectNotLockedForCheckIn, null);

            return StorageServiceFactory.GetService<ITrainingSetDatabaseAccessor>().GetTrainingSet(projectIdentity);
        }
    }
}
