/*
 * Stores training sets through TrainingSetStream, keyed by the project id parsed as a Guid, and
 * also reaches the blob table through a TrainingSetDatabaseAccessor. Reads try file storage first
 * and fall back to the blob table. Saves write file storage and then remove the blob row, and
 * deletes clear the CAPTURE_TRAINING_SETS_FILE_STORAGE row and then the blob row.
 * IsTrainingSetFileStorageEnabled tells whether this storage applies: the global blob storage type
 * must be FileStorage, and that table must exist in the schema.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.SqlFileStream;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class TrainingSetFileStorageAccessor : ITrainingSetDatabaseAccessor, IDatabaseService
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();
        /// <summary>
        /// This blob-table accessor serves read fallbacks and removes blob rows on save and delete.
        /// </summary>
        private readonly TrainingSetDatabaseAccessor _trainingSetDatabaseAccessor = new TrainingSetDatabaseAccessor();

        public void SaveTrainingSet(ProjectIdentity projectIdentity, Stream trainingSet)
        {
            ArgumentValidator.ValidateForNotNull(nameof(trainingSet), trainingSet);
            ArgumentValidator.ValidateForNotNull(nameof(projectIdentity), projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                nameof(projectIdentity) + "." + nameof(projectIdentity.Id), projectIdentity.Id);

            Log.LogInfo("TrainingSetFileStorageAccessor::Save training set for project id {0}",
                        projectIdentity.Id);

            // Guid construction throws a FormatException for an id not in Guid format, before any
            // storage is opened.
            var id = new Guid(projectIdentity.Id);

            try
            {
                using (TrainingSetStream tableWriteStream = TrainingSetStream.OpenWrite(id))
                {
                    try
                    {
                        // Rewinding a seekable stream copies its whole content even if the caller
                        // left the position at the end, as after writing to a MemoryStream; a
                        // non-seekable stream is copied from where it stands.
                        if (trainingSet.CanSeek)
                        {
                            trainingSet.Seek(0, SeekOrigin.Begin);
                        }
                        trainingSet.CopyTo(tableWriteStream);
                    }
                    catch
                    {
                        // On any failure the write stream is flagged before the using block
                        // disposes it, and the original exception is rethrown unchanged.
                        tableWriteStream.SetError();
                        throw;
                    }
                }

                // The caller's stream is disposed only after a successful copy; on failure it
                // stays open.
                trainingSet.Dispose();
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.UnexpectedDBError, ex);
            }

            // Delete the row from the BLOB table.
            try
            {
                // Any error removing the blob row is discarded, so a save that wrote file storage
                // does not fail here; reads prefer file storage, so a leftover blob row is reached
                // only when file storage returns nothing.
                _trainingSetDatabaseAccessor.DeleteTrainingSet(projectIdentity);
            }
            catch
            {
            }
        }


        public Stream GetTrainingSet(ProjectIdentity projectIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(projectIdentity), projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                nameof(projectIdentity) + "." + nameof(projectIdentity.Id), projectIdentity.Id);

            Log.LogInfo("TrainingSetFileStorageAccessor::Get the training set for project '{0}'",
                        projectIdentity.Id);

            // Both null and Stream.Null from OpenRead mean file storage has nothing, so the blob
            // accessor is asked instead, and it returns Stream.Null when it is empty too.
            Stream tableStream = TrainingSetStream.OpenRead(new Guid(projectIdentity.Id));
            if (tableStream != null && tableStream != Stream.Null)
            {
                return tableStream;
            }

            return _trainingSetDatabaseAccessor.GetTrainingSet(projectIdentity);
        }

        public void DeleteTrainingSet(ProjectIdentity projectIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(projectIdentity), projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                nameof(projectIdentity) + "." + nameof(projectIdentity.Id), projectIdentity.Id);

            Log.LogInfo("TrainingSetFileStorageAccessor::Deleting the training set for project '{0}'",
                        projectIdentity.Id);

            try
            {
                var id = new Guid(projectIdentity.Id);
                // The connection string comes from GlobalSettings, since this class has no base
                // repository to inherit one from.
                var databaseAccessor = new DatabaseAccessor(GlobalSettings.MainDBConnectionString, DatabaseType.SqlServer);

                const string deleteStatement = @"DELETE 
                                    FROM
                                            [CAPTURE_TRAINING_SETS_FILE_STORAGE]
                                    WHERE
                                            [CAPTURE_OBJECT_ID] = @Id";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                // The id is bound as a Guid here, whereas the blob table key is the id converted
                // to bytes.
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Guid, id);

                int rowsAffected = databaseAccessor.ExecuteNonQuery(dbCommand);

                if (1 != rowsAffected)
                {
                    Log.LogInfo("The training set didn't exist in the filestream table. " + projectIdentity.Id);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.UnexpectedDBError, ex);
            }

            // Delete the row from the BLOB table. The blob accessor wraps a database error as a
            // system exception, which is passed on, or later reads would fall back to the blob row.
            _trainingSetDatabaseAccessor.DeleteTrainingSet(projectIdentity);
        }


        public byte[] GetTrainingSetBytes(ProjectIdentity projectIdentity)
        {
            Log.LogInfo("TrainingSetFileStorageAccessor::Get the training set for project '{0}'",
                        projectIdentity.Id);

            using (Stream tableStream = GetTrainingSet(projectIdentity))
            {
                // GetTrainingSet has already fallen back to the blob table, so Stream.Null means
                // neither table had data; the call below then reads the blob table again and
                // returns null.
                if (tableStream != Stream.Null)
                {
                    // The fixed-size MemoryStream over this buffer cannot grow, so the copy relies
                    // on Length matching the stream's content.
                    var result = new byte[tableStream.Length];
                    using (var ms = new MemoryStream(result))
                    {
                        tableStream.CopyTo(ms);
                    }

                    return result;
                }
            }

            return _trainingSetDatabaseAccessor.GetTrainingSetBytes(projectIdentity);
        }

        public static bool IsTrainingSetFileStorageEnabled()
        {
            // Checked first, so the schema query runs only when the setting asks for file storage.
            if (GetGlobalSettingBlobStorageType() != BlobStorageType.FileStorage)
                return false;

            try
            {
                var databaseAccessor = new DatabaseAccessor(GlobalSettings.MainDBConnectionString, DatabaseType.SqlServer);

                const string selectTableStatement = @"SELECT * 
                 FROM INFORMATION_SCHEMA.TABLES 
                 WHERE TABLE_NAME = 'CAPTURE_TRAINING_SETS_FILE_STORAGE'";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(selectTableStatement);
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // True when the INFORMATION_SCHEMA query returns any row, meaning a table with
                    // that name exists.
                    return reader.Read();
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.UnexpectedDBError, ex);
            }
        }

        /// <summary>
        /// Any exception while reading the setting yields (BlobStorageType)(-1), so the enabled
        /// check compares against that value instead of failing.
        /// </summary>
        private static BlobStorageType GetGlobalSettingBlobStorageType()
        {
            try
            {
                return GlobalSettings.GetBlobStorageType;
            }
            catch
            {
                // Ensure this does not fail - If it does fail there's probably bigger problems.
            }
            return (BlobStorageType)(-1);
        }
    }
}
