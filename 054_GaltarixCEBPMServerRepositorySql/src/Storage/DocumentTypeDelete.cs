/*
 * Deletes a set of document type versions from CAPTURE_DOCUMENT_TYPE in one statement. The
 * constructor fixes one version comparison for all entries: either an exact match, or that version
 * and every lower one of the same ID. DeleteDocumentTypes then joins one numbered condition per
 * entry with OR, binds the matching numbered parameters and checks the affected row count.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Interfaces.Repository;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class DocumentTypeDelete : BaseRepository
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();
        private readonly DocumentTypeIdentityCollection _documentTypesToDelete;
        private readonly string _versionCompareString;

        public DocumentTypeDelete(
            DocumentTypeIdentityCollection documentTypesToDelete,
            bool deletePreviousVersions
        )
        {
            _documentTypesToDelete = documentTypesToDelete;
            // With deletePreviousVersions, an entry for ID X at version 3 removes X's rows at
            // version 3 and every lower version. Without it, only the version-3 row is removed.
            _versionCompareString = deletePreviousVersions ? "<=" : "=";
        }

        public void DeleteDocumentTypes()
        {
            // An empty list deletes nothing. The collection must not be null, because Count is
            // read without a check.
            if (_documentTypesToDelete.Count == 0)
            {
                return;
            }
            Log.LogVerboseFunc(@"Deleting the following document types:{0}", LazyPrint.ListDocumentTypeIdentities(_documentTypesToDelete));
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var sqlQuery = new StringBuilder(@"DELETE FROM  CAPTURE_DOCUMENT_TYPE WHERE ");
                // The index written into each condition must match the index used when binding
                // parameters below, so both loops walk the collection in the same order.
                for (int i = 0; i < _documentTypesToDelete.Count; i++)
                {
                    sqlQuery.Append(GetDeleteConditionString(i));
                    sqlQuery.Append(@" OR");
                }
                // Cuts 'OR' from the last ' OR', which leaves a space before the closing
                // semicolon.
                sqlQuery.Length -= 2;
                sqlQuery.Append(@";");
                var command = databaseAccessor.GetSqlStringCommand(sqlQuery.ToString());
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                for (int index = 0; index < _documentTypesToDelete.Count; index++)
                {
                    AddInDeleteParameter(index, databaseAccessor, command, _documentTypesToDelete[index]);
                }

                // The affected row count is compared with the number of listed types. A shortfall,
                // or any mismatch when only exact versions are deleted, raises a user exception,
                // and only a DbException is wrapped as a system exception.
                var deletedRows = databaseAccessor.ExecuteNonQuery(command);
                // Example with '<=': one entry at version 3 whose ID also has versions 1 and 2
                // deletes three rows. That passes, because only a shortfall is rejected in this
                // mode.
                if (_versionCompareString == "=" ? deletedRows != _documentTypesToDelete.Count : deletedRows < _documentTypesToDelete.Count)
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.Gen_DbFailedToDeleteDocTypes);
                }
            }
            catch(DbException exc)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(
                       ErrorCode.Gen_DbOptFailed,
                       exc
                   );
            }
        }

        private string GetDeleteConditionString(int index)
        {
            // For index 0 with '<=', this produces '([VERSION] <= @Version0 AND [ID] =
            // @DocTypeId0)' on a new line.
            return $@"{Environment.NewLine} ([VERSION] {_versionCompareString} @Version{index} AND [ID] = @DocTypeId{index})";
        }

        private void AddInDeleteParameter(
            int index,
            DatabaseAccessor databaseAccessor,
            DatabaseCommand databaseCommand,
            DocumentTypeIdentity documentTypeIdentity
        )
        {
            databaseAccessor.AddInParameter(
                databaseCommand,
                $@"@DocTypeId{index}",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id)
            );
            databaseAccessor.AddInParameter(
                databaseCommand,
                $@"@Version{index}",
                DbType.Decimal,
                documentTypeIdentity.Version
            );
        }
    }
}
