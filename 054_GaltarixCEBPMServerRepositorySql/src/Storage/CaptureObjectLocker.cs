/*
 * Places and clears the lock on the newest version of a capture object by updating its
 * LOCKED_BY_USER and LOCKED_BY_MODULE columns in the main database. The public Lock, Unlock and
 * ForceUnlock calls each build one parameterized UPDATE, add the object-type constraint for the
 * given GroupType and treat exactly one affected row as success. The user id and module stored in
 * a lock come from the instance supplied at construction, so a normal unlock only matches locks
 * made with that same identity and module. Database errors are rethrown as system exceptions with
 * ErrorCode.DatabaseQueryFailed, while a row that does not match only returns false and logs a
 * warning.
 */
using System.Text;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    /// <summary>
    /// Each instance is bound to one user identity and one module; every lock it writes, and every
    /// non-forced unlock it tries, uses that pair.
    /// </summary>
    internal class CaptureObjectLocker : BaseRepository
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();
        private readonly TransConfModule _transConfModule;
        private readonly ResourceIdentity _resourceIdentity;

        public CaptureObjectLocker(TransConfModule transConfModule, ResourceIdentity resourceIdentity)
        {
            _transConfModule = transConfModule;
            _resourceIdentity = resourceIdentity;
        }

        /// <summary>
        /// Returns false, without throwing, when the object is missing, is of another type or is
        /// already locked. For example, if the newest row is locked by this same resource, passing
        /// true relocks it and returns true, while passing false matches no row and returns false.
        /// </summary>
        public bool Lock(GroupType groupType, string id, bool allowUserToRepeatLocking)
        {
            return LockGroupByType(id, groupType, allowUserToRepeatLocking);
        }

        /// <summary>
        /// Clears the lock only if this instance's user and module hold it.
        /// </summary>
        public bool Unlock(GroupType groupType, string id)
        {
            return UnlockGroup(id, groupType, false);
        }

        /// <summary>
        /// Clears the lock whoever holds it, but still returns false if the object is not locked at
        /// all.
        /// </summary>
        public bool ForceUnlock(GroupType groupType, string id)
        {
            return UnlockGroup(id, groupType, true);
        }

        /// <summary>
        /// Only the newest version is targeted because of the MAX(VERSION) subquery, so lock
        /// columns on older versions are left as they are. The lock holds only if no one else has
        /// set LOCKED_BY_USER when the UPDATE runs, because that check sits in its WHERE clause.
        /// </summary>
        private bool LockGroupByType(string id, GroupType groupType, bool allowUserToRepeatLocking)
        {
            Log.LogInfo("Locking the {0} (ID = {1}).", groupType, id);
            bool isSuccessful = true;
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                var builder =
                    new StringBuilder(
                        @" UPDATE
                                    CAPTURE_OBJECT
                                    SET
                                          LOCKED_BY_USER = @ResourceId
                                        , LOCKED_BY_MODULE = @LockedByModule
                                    WHERE
                                        ID = @GroupId 
                                        AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @GroupId)");
                // With repeat locking allowed, a lock this user already holds counts as a success
                // and its module value is overwritten with this instance's module.
                if (allowUserToRepeatLocking)
                {
                    builder.Append(" AND (LOCKED_BY_USER IS NULL OR LOCKED_BY_USER = @ResourceId) ");
                }
                else
                {
                    builder.Append(" AND (LOCKED_BY_USER IS NULL) ");
                }

                // GetConstraints and AddInParameters are always used together on the same command,
                // so the type clause and its parameters stay matched.
                builder.Append(ObjectTypeConstraintClause.GetConstraints(groupType));
                DatabaseCommand lockGroupCommand = accessor.GetSqlStringCommand(builder.ToString());
                lockGroupCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                ObjectTypeConstraintClause.AddInParameters(accessor, lockGroupCommand);
                accessor.AddInParameter(
                    lockGroupCommand,
                    "@ResourceId",
                    System.Data.DbType.Binary,
                    _resourceIdentity.Id.ConvertStringToByte());
                accessor.AddInParameter(
                    lockGroupCommand,
                    "@LockedByModule",
                    System.Data.DbType.Int16,
                    _transConfModule);
                accessor.AddInParameter(
                    lockGroupCommand,
                    "@GroupId",
                    System.Data.DbType.Binary,
                    id.ConvertStringToByte());

                // Any count other than one, including zero rows when the lock is held by someone
                // else, becomes false rather than an exception.
                if (accessor.ExecuteNonQuery(lockGroupCommand) != 1)
                {
                    Log.LogWarning("Locking the {0} (ID = {1}) failed.", groupType, id);
                    isSuccessful = false;
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                // Only DbException is wrapped; other exceptions reach the caller unchanged.
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.DatabaseQueryFailed,
                    ex);
            }

            return isSuccessful;
        }

        /// <summary>
        /// Logs the attempt, noting a forced one, and delegates to UnlockGroupByType.
        /// </summary>
        private bool UnlockGroup(string id, GroupType groupType, bool forceUnlock)
        {
            Log.LogInfo("Unlocking the {0} (ID = {1}){2}.", groupType, id, forceUnlock ? " forcibly" : string.Empty);
            return UnlockGroupByType(id, groupType, forceUnlock);
        }

        /// <summary>
        /// Builds an UPDATE that sets both lock columns of the newest version to NULL and reports
        /// whether exactly one row changed.
        /// </summary>
        private bool UnlockGroupByType(string id, GroupType groupType, bool forceUnlock)
        {
            bool isSuccessful = true;

            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString);
                var builder = new StringBuilder(@"UPDATE CAPTURE_OBJECT
                                SET
                                    LOCKED_BY_USER = NULL
                                    , LOCKED_BY_MODULE = NULL
                                WHERE
                                    ID = @GroupId
                                    AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT where ID = @GroupId) ");
                // A normal unlock must match both the user and the module that placed the lock; a
                // lock taken by the same user through another module stays in place.
                if (!forceUnlock)
                {
                    builder.Append(@"AND LOCKED_BY_USER = @LockedByUser
                                        AND LOCKED_BY_MODULE = @LockedBymodule");
                }

                // Added in both modes, so an object that is already unlocked matches no row and
                // returns false instead of counting as a success.
                builder.Append(@"        AND LOCKED_BY_USER IS NOT NULL");

                builder.Append(ObjectTypeConstraintClause.GetConstraints(groupType));

                DatabaseCommand unlockGroupCommand = accessor.GetSqlStringCommand(builder.ToString());
                unlockGroupCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                ObjectTypeConstraintClause.AddInParameters(accessor, unlockGroupCommand);
                accessor.AddInParameter(
                    unlockGroupCommand,
                    "@GroupId",
                    System.Data.DbType.Binary,
                    id.ConvertStringToByte());
                // These two parameters are bound only when their placeholders were appended above,
                // so the SQL and the parameter list stay consistent.
                if (!forceUnlock)
                {
                    accessor.AddInParameter(
                        unlockGroupCommand,
                        "@LockedByUser",
                        System.Data.DbType.Binary,
                        _resourceIdentity.Id.ConvertStringToByte());
                    accessor.AddInParameter(
                        unlockGroupCommand,
                        "@LockedByModule",
                        System.Data.DbType.Int16,
                        _transConfModule);
                }

                // The warning covers every zero-row outcome: already unlocked, held by another
                // user or module, wrong type, or unknown id.
                if (accessor.ExecuteNonQuery(unlockGroupCommand) != 1)
                {
                    Log.LogWarning("Unlocking the {0} (ID = {1}){2} failed. It could already have been unlocked.", groupType, id, forceUnlock ? " forcibly" : string.Empty);
                    isSuccessful = false;
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.DatabaseQueryFailed,
                    ex);
            }

            return isSuccessful;
        }
    }
}
