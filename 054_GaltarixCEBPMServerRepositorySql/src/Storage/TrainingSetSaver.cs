/*
 * Saves a project's training set only when the project exists, its latest summary shows a lock,
 * and the given resource holds that lock. The checks run in that order, and each failure throws a
 * user exception with its own error code. The stream is passed unchanged to whichever training set
 * accessor the storage service factory supplies.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;
using System.IO;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class TrainingSetSaver
    {
        public void Save(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, Stream memoryStream)
        {
            if (!StorageServiceFactory.GetService<ICaptureObjectStatus>().Exists(projectIdentity.Id, -1))
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CaptureObjectDoesNotExist, null);

            CaptureObjectSummary summary = StorageServiceFactory.GetService<ICaptureObjectSearch>().GetLatestSummary(projectIdentity.Id, false);

            if (summary?.LockedByUser == null)
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CaptureProjectNotLockedForCheckIn, null);

            if (!Compare.GuidsAreEqual(summary.LockedByUser.Id, resourceIdentity.Id))
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CaptureProjectLockedByOtherUser, null);

            StorageServiceFactory.GetService<ITrainingSetDatabaseAccessor>().SaveTrainingSet(projectIdentity, memoryStream);
        }
    }
}
