/*
 * Reads the source control items that are currently checked out and returns a map from each item
 * id to the id of the user holding it. Both ids are stored as binary and converted to strings.
 * Database errors are rethrown as a DatabaseAccessFailed system exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class SourceControlItemAccessor : BaseRepository
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// Get collection of Checked Out SCC item IDs and user IDs
        /// </summary>
        /// <returns>The Checked Out SCC item IDs and user IDs</returns>
        public Dictionary<string, string> GetCheckedOutItems()
        {
            Dictionary<string, string> checkedOutItems = new Dictionary<string, string>();

            try
            {
                // The filter requires checked-out status and a non-NULL CHECKED_OUT_BY, so the
                // byte[] cast of column 1 never meets a NULL.
                string sqlCommand = @"SELECT 
                                    ITEM_ID, 
                                    CHECKED_OUT_BY
                                 FROM SOURCE_CONTROL_ITEM 
                                 WHERE STATUS = @ItemStatus and CHECKED_OUT_BY IS NOT NULL";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand);
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // The status is bound as Int16, matching the short cast of the enum value.
                databaseAccessor.AddInParameter(command, "@ItemStatus", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                {
                    // A null reader leaves the dictionary empty, and the empty dictionary is
                    // returned.
                    if (dataReader != null)
                    {
                        while (dataReader.Read())
                        {
                            string itemId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            string userId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                            // Indexer assignment means a repeated ITEM_ID does not throw; the last
                            // row read wins.
                            checkedOutItems[itemId] = userId;
                        }
                    }

                    return checkedOutItems;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessFailed, ex);
            }
        }
    }
}
