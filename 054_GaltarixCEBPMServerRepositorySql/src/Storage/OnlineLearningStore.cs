/*
 * Stores, reads and removes a mapping in CAPTURE_ONLINE_LEARNING_MAPPING from a project id to an
 * online learning folder id. Both ids travel as strings and are converted to bytes with
 * BinaryConverter for the binary columns, then back to strings when read. Add and Update first run
 * the private existence check, so Update falls back to Add when no row exists, and Add returns
 * without writing when one does. Each method builds its own DatabaseAccessor on
 * MainDBConnectionString and applies the configured command timeout. Database exceptions are
 * rewrapped as system exceptions with the database error code, and an unexpected row count becomes
 * a user exception.
 */
using System.Collections.Generic;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    /// <summary>
    /// This class providing functionality for manipulating online learning config in the database
    /// </summary>
    class OnlineLearningStore : BaseRepository, IOnlineLearningStore, IDatabaseService
    {
        /// <summary>
        /// Shared by all instances; it records only informational messages about adds, updates and
        /// deletes.
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();

        public void AddOnlineLearningMapping(DalsaTix.Core.Model.Capture.Projects.ProjectIdentity identity, string onlineLearningFolderId)
        {
            // The existence check runs as a separate query before the insert, so a second call for
            // the same project neither writes nor changes the stored folder id;
            // UpdateOnlineLearningMapping is the path that changes it.
            if (HasOnlineLearningMapping(identity.Id))
            {
                return; //already added
            }

            Log.LogInfo("OnlineLearningStore::AddOnlineLearningMapping for project {0} to folder id {1}",
                identity.Id, onlineLearningFolderId);
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.Default);
                var command = dbAccessor.GetSqlStringCommand(
                   @"   INSERT INTO 
                                            CAPTURE_ONLINE_LEARNING_MAPPING (
                                                  CAPTURE_OBJECT_ID
                                                , ONLINE_LEARNING_FOLDER_ID )
                                            VALUES (@Id, @FolderId)");
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                // Every method converts the project id the same way, so lookups, updates and
                // deletes match the key written here.
                dbAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                // A null or empty folder id binds a null value, so the row exists with a NULL
                // folder id; GetOnlineLearningFolderId then returns null for it and
                // GetOnlineLearningFolderIds leaves it out.
                dbAccessor.AddInParameter(command, "@FolderId", System.Data.DbType.Binary, string.IsNullOrEmpty(onlineLearningFolderId) ?
                    null : BinaryConverter.ConvertStringToByte(onlineLearningFolderId));

                long rowsAffected = dbAccessor.ExecuteNonQuery(command);
                // Exactly one inserted row is expected. The user exception thrown here is not a
                // DbException, so the catch below lets it reach the caller unchanged.
                if (rowsAffected != 1)
                {
                    throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.E_CAPTURE_COULD_NOT_UPDATE_OBJECT);
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                // Only DbException is translated, and the original is kept as the inner exception;
                // any other exception propagates as thrown.
                throw ExceptionHandlerWrapper.CreateSystemException((ErrorCode)ErrorCode.E_TRANSCONF_DATABASE_ERRPR, ex);
            }
        }

        public void UpdateOnlineLearningMapping(DalsaTix.Core.Model.Capture.Projects.ProjectIdentity identity, string onlineLearningFolderId)
        {
            // When no row exists the call is handed to AddOnlineLearningMapping, which repeats the
            // existence check before it inserts.
            if (!HasOnlineLearningMapping(identity.Id))
            {//not added yet. so just add it
                this.AddOnlineLearningMapping(identity, onlineLearningFolderId);
                return;
            }
            // An empty folder id is logged as a placeholder text so the message still shows that
            // the folder was cleared.
            Log.LogInfo("OnlineLearningStore: Update the online learning mapping for the project {0} / {1} to the folder id {2}",
                           identity.Name, identity.Id, string.IsNullOrEmpty(onlineLearningFolderId) ? "<none given>" : onlineLearningFolderId);

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.Default);
                var command = dbAccessor.GetSqlStringCommand(
                   @"   UPDATE               
                                            CAPTURE_ONLINE_LEARNING_MAPPING
                                        SET
                                            ONLINE_LEARNING_FOLDER_ID = @FolderId
                                        WHERE
                                            CAPTURE_OBJECT_ID = @Id");
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                dbAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                // Binding null here clears the folder id of an existing row while keeping the row,
                // so the project still counts as mapped afterwards.
                dbAccessor.AddInParameter(command, "@FolderId", System.Data.DbType.Binary, string.IsNullOrEmpty(onlineLearningFolderId) ?
                    null : BinaryConverter.ConvertStringToByte(onlineLearningFolderId));

                long rowsAffected = dbAccessor.ExecuteNonQuery(command);
                // A matched count of zero or more than one raises the user exception rather than
                // silently succeeding.
                if (rowsAffected != 1)
                {
                    throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.E_CAPTURE_COULD_NOT_UPDATE_OBJECT);
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException((ErrorCode)ErrorCode.E_TRANSCONF_DATABASE_ERRPR, ex);
            }
        }

        /// <summary>
        /// No existence check is made and the affected row count is ignored, so deleting a project
        /// that has no mapping completes without error and still writes the log entry.
        /// </summary>
        public void DeleteOnlineLearningMapping(DalsaTix.Core.Model.Capture.Projects.ProjectIdentity identity)
        {
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.Default);
                string sqlQuery = @"DELETE FROM
                                    CAPTURE_ONLINE_LEARNING_MAPPING
                                WHERE 
                                    CAPTURE_OBJECT_ID = @Id";
                var sqlCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                sqlCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                dbAccessor.AddInParameter(sqlCommand, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));

                dbAccessor.ExecuteNonQuery(sqlCommand);

                // Reached only after the delete ran without a database exception.
                Log.LogInfo("OnlineLearningStore: Deleted the online learning mapping for the project {0} / {1}",
                    identity.Name, identity.Id);
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException((ErrorCode)ErrorCode.E_TRANSCONF_DATABASE_ERRPR, ex);
            }
        }

        /// <summary>
        /// Returns the folder id string for the project, or null when there is no row or its folder
        /// id column is NULL.
        /// </summary>
        public string GetOnlineLearningFolderId (DalsaTix.Core.Model.Capture.Projects.ProjectIdentity identity)
        {
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                var command = dbAccessor.GetSqlStringCommand(
                    @" SELECT
                                    ONLINE_LEARNING_FOLDER_ID
                                FROM
                                    CAPTURE_ONLINE_LEARNING_MAPPING
                                WHERE 
                                        CAPTURE_OBJECT_ID = @Id;"
                );
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                dbAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(command))
                {
                    // Only the first row is read; the IsDBNull test sends a NULL column to the
                    // null return below instead of casting it.
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        // The binary column comes back as a byte array and is turned back into the
                        // string form the callers passed in.
                        return BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException((ErrorCode)ErrorCode.E_TRANSCONF_DATABASE_ERRPR, ex);
            }
            // Reached when no row matched or the stored folder id was NULL.
            return null;
        }

        /// <summary>
        /// Returns true when at least one row carries this project id; no column value is read,
        /// only whether a row exists.
        /// </summary>
        private bool HasOnlineLearningMapping(string projectId)
        {
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                var command = dbAccessor.GetSqlStringCommand(
                    @" SELECT
                                    CAPTURE_OBJECT_ID
                                FROM
                                    CAPTURE_ONLINE_LEARNING_MAPPING
                                WHERE 
                                        CAPTURE_OBJECT_ID = @Id;"
                );
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                dbAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(projectId));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(command))
                {
                    // A single successful Read is enough; further matching rows are not examined.
                    if (dataReader.Read())
                    {//found it
                        return true;
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException((ErrorCode)ErrorCode.E_TRANSCONF_DATABASE_ERRPR, ex);
            }
            return false;
        }

        /// <summary>
        /// Collects the folder ids of all projects; with no mapped folders it returns an empty list
        /// rather than null.
        /// </summary>
        public List<string> GetOnlineLearningFolderIds()
        {
            try
            {
                List<string> ids = new List<string>();
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                var command = dbAccessor.GetSqlStringCommand(
                    @" SELECT
                                    ONLINE_LEARNING_FOLDER_ID
                                FROM
                                    CAPTURE_ONLINE_LEARNING_MAPPING
                                WHERE 
                                        ONLINE_LEARNING_FOLDER_ID IS NOT NULL;"
                );
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        // The SQL filter already drops NULL folder ids, so this check only guards
                        // the cast below.
                        if (!dataReader.IsDBNull(0))
                        {
                            var id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            // Ids that convert to an empty or whitespace string are skipped. The
                            // query has no DISTINCT, so two projects mapped to the same folder
                            // yield that id twice.
                            if(!string.IsNullOrWhiteSpace(id))
                                ids.Add(id);
                        }
                    }
                }
                // The list is returned from inside the try, so a database error partway through
                // the read discards what was collected and raises the system exception instead.
                return ids;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException((ErrorCode)ErrorCode.E_TRANSCONF_DATABASE_ERRPR, ex);
            }
        }
    }
}
