/*
 * Deletes a folder type in three steps: it locks the folder type for the resource given at
 * construction, removes its CAPTURE_OBJECT rows through the ICaptureObjectDeleter service
 * restricted to folder types, and only then removes the matching CAPTURE_FOLDER_TYPE rows. A
 * failed lock or a delete that removes nothing ends in a user exception, and in both cases the
 * folder type table is left untouched.
 */
using System.Data.Common;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Interfaces.Repository;

using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class FolderTypeDelete : BaseRepository
    {
        /// <summary>
        /// Used both to take the lock and as the lock owner that the capture object delete checks.
        /// </summary>
        private readonly ResourceIdentity _resourceIdentity;

        /// <summary>
        /// A version equal to this value removes every version of the folder type.
        /// </summary>
        private const double DeleteAllVersionsMapping = 0.000;

        public FolderTypeDelete(ResourceIdentity resourceIdentity)
        {
            _resourceIdentity = resourceIdentity;
        }

        public void Delete(FolderTypeIdentity folderTypeIdentity, bool deletePreviousVersions)
        {
            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.ConfigurationServer, _resourceIdentity);

            // The folder type is locked (again, when this user holds the lock); failing to lock
            // stops the delete before anything is removed.
            if (!locker.Lock(GroupType.FolderType, folderTypeIdentity.Id, true))
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TCS_OBJECTLOCKED_COULDNT_LOCK_CAPTUREGROUP);
            }

            ICaptureObjectDeleter captureObjectDeleter = StorageServiceFactory.GetService<ICaptureObjectDeleter>();
            // Returns false when no row matched, which includes rows locked by another resource;
            // version 0.000 removes all versions.
            bool isDeleted = captureObjectDeleter.Delete(_resourceIdentity, GroupType.FolderType, folderTypeIdentity.Id, version: folderTypeIdentity.Version, deletePreviousVersions: deletePreviousVersions);

            if (isDeleted)
            {
                DeleteRootFolderType(folderTypeIdentity);
            }

            else
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TCS_DELETIONFAILED_NOT_FOUND);
            }
        }

        /// <summary>
        /// Unlike the capture object delete, this has no exact-version form: a nonzero version
        /// removes that version and every lower one, so 2.000 removes 1.000 and 2.000, and the
        /// all-versions value removes every row of the id.
        /// </summary>
        private void DeleteRootFolderType(FolderTypeIdentity rootFolderTypeIdentity)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string commandText = @"DELETE FROM CAPTURE_FOLDER_TYPE
                               WHERE
                                    ID = @FolderTypeId ";

                if (!Compare.VersionsAreEqual(rootFolderTypeIdentity.Version, DeleteAllVersionsMapping))
                {
                    commandText += @" AND VERSION <= @FolderTypeVersion;";
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                databaseAccessor.AddInParameter(dbCommand, "@FolderTypeId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(rootFolderTypeIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@FolderTypeVersion", System.Data.DbType.Decimal, rootFolderTypeIdentity.Version);

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }

            catch (DbException dbEx)
            {
                // Only DbException maps to TCS_DATABASE_UPDATEFAILURE; the affected row count is
                // not checked.
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.TCS_DATABASE_UPDATEFAILURE,
                    dbEx);
            }
        }
    }
}
