/*
 * Deletes the rows of one id from CAPTURE_OBJECT, narrowed by version and by the object types that
 * a GroupType allows, and then removes the matching access tokens once at least one row is gone.
 * The SQL is built in steps: the base DELETE, the id condition, an optional version condition, and
 * last the clause from ObjectTypeConstraintClause, whose placeholders must be bound with
 * AddInParameters. Delete removes only rows that are unlocked or locked by the caller; ForceDelete
 * ignores locks. Both turn database errors into a system exception and report whether anything was
 * deleted.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    using System;
    using System.Data.Common;
    using System.Text;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using Interfaces;
    using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
    
    internal class CaptureObjectDeleter : BaseRepository, ICaptureObjectDeleter, IDatabaseService
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// When the requested version equals this value (compared through
        /// Compare.VersionsAreEqual), the version condition is dropped and every version of the id
        /// is deleted; any other value limits the delete to that version, or to it and lower ones.
        /// </summary>
        private const double DeleteAllVersionsMapping = 0.000;

        /// <summary>
        /// Returns true only when the statement removed at least one row; rows locked by a
        /// different resource are left in place, so a locked object yields false rather than an
        /// error.
        /// </summary>
        public bool Delete(ResourceIdentity resourceIdentity, GroupType groupType, string id, double version, bool deletePreviousVersions)
        {
            int rowsAffected = 0;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder commandText = new StringBuilder(
                @" DELETE FROM
                                    CAPTURE_OBJECT ");
                // Rows qualify when they have no lock or a lock held by the caller's resource id;
                // the object id and the resource id are both bound as binary converted from their
                // string form.
                commandText.Append(
                @" WHERE
                                    ID = @GroupId
                                    AND (LOCKED_BY_USER is NULL OR LOCKED_BY_USER = @ResourceId) ");

                // Example: version 2.000 with deletePreviousVersions true removes 1.000 and 2.000,
                // with false only 2.000; version 0.000 removes all versions whichever flag is
                // given.
                if (!Compare.VersionsAreEqual(version, DeleteAllVersionsMapping))
                {
                    if (deletePreviousVersions)
                    {
                        commandText.Append(
                        @"       AND VERSION <= @GroupVersion ");
                    }

                    else
                    {
                        commandText.Append(
                        @"       AND VERSION = @GroupVersion ");
                    }
                }

                // Appended last because the clause begins with AND; GroupType values it doesn't
                // list add nothing, so rows of any object type match.
                commandText.Append(ObjectTypeConstraintClause.GetConstraints(groupType));

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                databaseAccessor.AddInParameter(dbCommand, "@GroupId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                databaseAccessor.AddInParameter(dbCommand, "@GroupVersion", System.Data.DbType.Decimal, version);
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // Supplies the object type placeholders used by the clause appended above; without
                // this call the command would reference undeclared parameters.
                ObjectTypeConstraintClause.AddInParameters(databaseAccessor, dbCommand);

                Log.LogInfo("Deleting a {0} object with {1}/{2:F3}", new object[] { groupType, id, version });

                rowsAffected = databaseAccessor.ExecuteNonQuery(dbCommand);
            }

            catch (DbException dbEx)
            {
                // Only DbException is translated into TCS_DATABASE_UPDATEFAILURE; any other
                // exception propagates unchanged.
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.TCS_DATABASE_UPDATEFAILURE,
                    dbEx);
            }

            // Access tokens are deleted only after rows were removed, with the same id, version
            // and flag, so an empty or failed delete keeps the tokens.
            if (rowsAffected > 0)
            {
                AccessToken.DeleteAccessTokens(id, version, deletePreviousVersions);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the same statement as Delete without the lock condition, so locked rows are removed
        /// too; a nonzero version always deletes that version and every lower one.
        /// </summary>
        public bool ForceDelete(ResourceIdentity resourceIdentity, GroupType groupType, string id, double version)
        {
            int rowsAffected = 0;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder commandText = new StringBuilder(
                @" DELETE FROM
                                    CAPTURE_OBJECT ");
                commandText.Append(
                @" WHERE
                                    ID = @GroupId ");

                if (!Compare.VersionsAreEqual(version, DeleteAllVersionsMapping))
                {
                    commandText.Append(
                    @"       AND VERSION <= @GroupVersion ");
                }

                commandText.Append(ObjectTypeConstraintClause.GetConstraints(groupType));

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                databaseAccessor.AddInParameter(dbCommand, "@GroupId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                databaseAccessor.AddInParameter(dbCommand, "@GroupVersion", System.Data.DbType.Decimal, version);
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                ObjectTypeConstraintClause.AddInParameters(databaseAccessor, dbCommand);

                Log.LogInfo("Deleting a {0} object with {1}/{2:F3}", new object[] { groupType, id, version });

                rowsAffected = databaseAccessor.ExecuteNonQuery(dbCommand);
            }

            catch (DbException dbEx)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.TCS_DATABASE_UPDATEFAILURE,
                    dbEx);
            }

            if (rowsAffected > 0)
            {
                // The previous-versions flag passed to the token delete is true for a nonzero
                // version, matching the <= condition above, and false for the all-versions value.
                AccessToken.DeleteAccessTokens(id, version, !Compare.VersionsAreEqual(version, DeleteAllVersionsMapping));

                return true;
            }

            return false;
        }
    }
}
