/*
 * Stores and removes resource data for a repository through direct SQL statements: delegation
 * rows, performance totals and last-active time, passcodes, NT names, manual-allocation
 * exclusions, skill-level ratios and work allocation rule links, plus guarded resource deletion
 * and a logon table reset. Each method opens its own DatabaseAccessor on MainDBConnectionString
 * and DatabaseType, binds string ids as binary values through BinaryConverter, and runs one
 * statement. Database failures become system exceptions with InternalDatabaseOperationFailure, and
 * broken business rules become user exceptions with specific error codes. Delegation writes end up
 * in ModifyDelegationInternal, which can use CHANGE_DATE as an optimistic lock, so timestamps are
 * cut to whole seconds before they are stored or compared. UpdatePerformanceValuesInternal hands
 * zero-target updates to UpdateLastActiveTimeInternal.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;

    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        #region IResourceRepository Members

        #region Private Methods

        #region VA014
        /// <summary>
        /// Tries an INSERT first. Whether it succeeds or hits a primary key conflict, it then runs
        /// ModifyDelegationInternal, so the row's final contents come from that update step. A
        /// conflict with Overwrite false stops with DelegationAlreadyExists before any update runs.
        /// No argument validation runs here, so the caller must supply non-null Delegator,
        /// Delegatee, CreatedBy and server identities.
        /// </summary>
        private void DelegateFromToInternal(DelegateInfo delegateInfo,
           ServerIdentity delegateeServerId)
        {
            try
            {
                DateTime currentDateTime;
                DateTime now = DateTime.Now;
                // Drops the sub-second part, e.g. 10:15:30.742 becomes 10:15:30, so the stored
                // CHANGE_DATE can later equal LastModifiedDate exactly in the locked update's
                // WHERE clause.
                currentDateTime = new DateTime(now.Year, now.Month,
                    now.Day, now.Hour, now.Minute, now.Second);

                DateTime changeDate = currentDateTime;

                bool throwForDuplicate = false;

                string insertQuery = null;

                // The two INSERT texts differ only in the END_DATE column. Without an end date,
                // that column is left out and receives whatever the table supplies.
                if (delegateInfo.EndDate != null)
                {
                    // for end date
                    insertQuery = @"INSERT INTO DELEGATION (DELEGATOR , DELEGATEE, 
                                        DELEGATEE_SERVER_ID, CREATOR, CREATION_DATE,
                                        LAST_MODIFY_RESOURCE, CHANGE_DATE, USE_END_DATE, END_DATE)
                                        VALUES (@DelegatorId, @DelegateeId, @ServerId, @Creator,
                                                @CreationDate, @LastModifiedBy, @ChangeDate, @UseEndDate, @EndDate)";
                }
                else
                {
                    insertQuery = @"INSERT INTO DELEGATION (DELEGATOR , DELEGATEE, 
                                        DELEGATEE_SERVER_ID, CREATOR, CREATION_DATE,
                                        LAST_MODIFY_RESOURCE, CHANGE_DATE, USE_END_DATE)
                                        VALUES (@DelegatorId, @DelegateeId, @ServerId, @Creator,
                                                @CreationDate, @LastModifiedBy, @ChangeDate, @UseEndDate)";
                }
                bool endDateEnabled = false;
                if (delegateInfo.EndDate != null)
                {
                    endDateEnabled = true;
                }

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand delegationStatement = accessor.GetSqlStringCommand(insertQuery);

                accessor.AddInParameter(delegationStatement, "@DelegatorId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegateInfo.Delegator.Id));
                accessor.AddInParameter(delegationStatement, "@DelegateeId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegateInfo.Delegatee.Id));
                accessor.AddInParameter(delegationStatement, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegateeServerId.Id));
                // CreatedBy fills both CREATOR and LAST_MODIFY_RESOURCE, so a new row starts with
                // its creator as its last modifier.
                accessor.AddInParameter(delegationStatement, "@Creator", DbType.Binary, BinaryConverter.ConvertStringToByte(delegateInfo.CreatedBy.Id));
                accessor.AddInParameter(delegationStatement, "@CreationDate", DbType.DateTime, currentDateTime);
                accessor.AddInParameter(delegationStatement, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(delegateInfo.CreatedBy.Id));
                accessor.AddInParameter(delegationStatement, "@ChangeDate", DbType.DateTime, changeDate);
                // USE_END_DATE is true only when EndDate is set, the same condition that chose the
                // query text and decides whether @EndDate is bound below.
                accessor.AddInParameter(delegationStatement, "@UseEndDate", DbType.Int16, endDateEnabled);

                if (delegateInfo.EndDate != null)
                {
                    accessor.AddInParameter(delegationStatement, "@EndDate", DbType.DateTime, delegateInfo.EndDate);
                }

                try
                {
                    // SqlException derives from DbException, so this inner handler sees SQL Server
                    // errors first. Only a primary key conflict is allowed through, as a flag;
                    // every other database error is rethrown at once as a system exception.
                    accessor.ExecuteNonQuery(delegationStatement);
                }
                catch (Microsoft.Data.SqlClient.SqlException exception)
                {
                    if (!DatabaseAccessor.IsPrimaryKeyConstraintError(exception, DatabaseType))
                    {
                        // some other database error, this error should be dealt as SystemError
                        throw ExceptionHandler.CreateSystemException(
                            ErrorCode.InternalDatabaseOperationFailure, exception);
                    }
                    // indicates the delegator Resource Id already exists 
                    throwForDuplicate = true;
                }
                // Example: the delegator already has a row and Overwrite is false, so the method
                // throws DelegationAlreadyExists. With Overwrite true, it continues and the update
                // below replaces the existing row.
                if (throwForDuplicate && !delegateInfo.Overwrite)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.DelegationAlreadyExists, null);
                }

                delegateInfo.LastModifiedDate = currentDateTime;
                // ignoreLocking is set to Overwrite. When Overwrite is true, the update matches
                // the delegator's row whatever its CHANGE_DATE. When Overwrite is false, this
                // point is reached only after a fresh insert, and the lock matches that inserted
                // row through the timestamp set above.
                ModifyDelegationInternal(delegateInfo, delegateInfo.CreatedBy, delegateInfo.Overwrite, delegateeServerId); //VA043
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseOperationFailure, exception);
            }
        }
        #endregion

        #region VA019
        /// <summary>
        /// Adds one batch of activity durations to a resource's running totals and marks it active
        /// now. The argument checks run outside the try, so their exceptions reach the caller
        /// unwrapped.
        /// </summary>
        private void UpdatePerformanceValuesInternal(ResourceIdentity resourceId,
            long targetDuration, long actualDuration)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId valid", resourceId.Id);

            DateTime currentDateTime = DateTime.Now;
            DateTime convertedCurrentDateTime = new DateTime(currentDateTime.Year,
                        currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour,
                        currentDateTime.Minute, currentDateTime.Second);

            // A zero target duration skips the totals entirely, ignoring actualDuration even when
            // it is non-zero, and only refreshes LAST_ACTIVE_TIME through
            // UpdateLastActiveTimeInternal.
            if (targetDuration != 0)
            {
                try
                {
                    // The durations are added to the stored totals rather than replacing them.
                    // Example: stored totals of 600 target and 500 actual seconds with inputs 120
                    // and 90 become 720 and 590. IDLE_EXCEPTION_RAISED is reset to 0 in the same
                    // statement.
                    string updateQuery =
                        @"UPDATE RESOURCE_PERFORMANCE_DETAILS
                                        SET TRGET_DUR_OF_ACTVTIES_IN_SECS = TRGET_DUR_OF_ACTVTIES_IN_SECS + @TargetDuration,
                                        ACTUAL_DUR_OF_ACTVTIES_IN_SECS = ACTUAL_DUR_OF_ACTVTIES_IN_SECS + @ActualDuration,
                                        LAST_ACTIVE_TIME = @CurrentTime, IDLE_EXCEPTION_RAISED = 0
                                        WHERE RESOURCE_ID = @ResourceId ";

                    DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                    DatabaseCommand resourcePerformanceStatement = accessor.GetSqlStringCommand(updateQuery);

                    accessor.AddInParameter(resourcePerformanceStatement, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));
                    accessor.AddInParameter(resourcePerformanceStatement, "@CurrentTime", DbType.DateTime, convertedCurrentDateTime);
                    accessor.AddInParameter(resourcePerformanceStatement, "@TargetDuration", DbType.Int64, targetDuration);
                    accessor.AddInParameter(resourcePerformanceStatement, "@ActualDuration", DbType.Int64, actualDuration);
                    // The affected row count is not checked, so a resource with no
                    // RESOURCE_PERFORMANCE_DETAILS row is updated silently with no effect.
                    accessor.ExecuteNonQuery(resourcePerformanceStatement);
                }
                catch (DbException exception)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseOperationFailure, exception);
                }
            }
            else
            {
                // Passes the time already truncated to seconds. The callee wraps its own database
                // errors, which is why this branch sits outside the try.
                UpdateLastActiveTimeInternal(resourceId, convertedCurrentDateTime);
            }
        }
        #endregion

        #region VA021
        /// <summary>
        /// Sets or clears a resource's passcode together with the time it was sent. The row count
        /// is not checked, so an unknown resource id changes nothing and raises no error.
        /// </summary>
        private void UpdatePasscodeInternal(ResourceIdentity resourceId, string encryptedPasscode)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId valid", resourceId.Id);

            try
            {
                string query = @"UPDATE AW_RESOURCE
                                    SET PASSCODE = @encryptedPasscode, PASSCODE_SENT_DATETIME = @passcodeSentDateTime
                                    WHERE RESOURCE_ID = @ResourceId ";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand statement = accessor.GetSqlStringCommand(query);

                accessor.AddInParameter(statement, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));
                // A null or empty passcode clears both PASSCODE and PASSCODE_SENT_DATETIME to
                // database null rather than storing an empty string.
                if (string.IsNullOrEmpty(encryptedPasscode))
                {
                    accessor.AddInParameter(statement, "@encryptedPasscode", DbType.String, System.DBNull.Value);
                    accessor.AddInParameter(statement, "@passcodeSentDateTime", DbType.DateTime, System.DBNull.Value);
                }
                else
                {
                    accessor.AddInParameter(statement, "@encryptedPasscode", DbType.String, encryptedPasscode);
                    // This send time keeps its full precision, unlike the whole-second timestamps
                    // used elsewhere in this class.
                    accessor.AddInParameter(statement, "@passcodeSentDateTime", DbType.DateTime, DateTime.Now);
                }

                accessor.ExecuteNonQuery(statement);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseOperationFailure, exception);
            }
        }
        #endregion VA021

        #region VA022
        /// <summary>
        /// Sets LAST_ACTIVE_TIME to the given value and resets IDLE_EXCEPTION_RAISED. As with the
        /// performance update, a missing row is not reported.
        /// </summary>
        private void UpdateLastActiveTimeInternal(ResourceIdentity resourceId, DateTime lastActiveTime)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId valid", resourceId.Id);

            try
            {
                string updateQuery = @"UPDATE RESOURCE_PERFORMANCE_DETAILS
                                    SET LAST_ACTIVE_TIME = @LastActiveTime,
                                    IDLE_EXCEPTION_RAISED = 0 
                                WHERE RESOURCE_ID = @ResourceId";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand resourcePerformanceStatement = accessor.GetSqlStringCommand(updateQuery);
                accessor.AddInParameter(resourcePerformanceStatement, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));
                accessor.AddInParameter(resourcePerformanceStatement, "@LastActiveTime", DbType.DateTime, lastActiveTime);
                accessor.ExecuteNonQuery(resourcePerformanceStatement);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseOperationFailure, exception);
            }
        }
        #endregion

        #region VA023
        /// <summary>
        /// Validates a delegation change, checking that the ids differ and that both resources are
        /// valid for activity, before handing it to ModifyDelegationInternal.
        /// </summary>
        private void InternalModifyDelegation(DelegateInfo delegateInfo, ResourceIdentity lastModifiedBy,
            bool ignoreLocking)//VA043
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegateeResourceId", delegateInfo.Delegatee.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegatorResourceId", delegateInfo.Delegator.Id);
            ArgumentValidator.ValidateForNotNull("lastModifiedBy", lastModifiedBy);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("lastModifiedById", lastModifiedBy.Id);

            // The self-delegation test uses ordinal string equality, so the two ids must match
            // exactly, letter case included, to be rejected.
            try
            {
                // VA008 Start
                // User shall not be allowed to delegate to himself
                if (delegateInfo.Delegator.Id == delegateInfo.Delegatee.Id)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.DelegatorSameAsDelegatee, null);
                }

                // The same new ServerIdentity instance goes to both validity checks and then
                // becomes the delegatee server id written by the update. The update rejects it
                // unless its Id is non-empty by then.
                ServerIdentity delegateeServerId = new ServerIdentity();
                bool isDelegatorActive = IsValidResourceForActivity(delegateInfo.Delegator, delegateeServerId);

                bool isDelegateeActive = IsValidResourceForActivity(delegateInfo.Delegatee, delegateeServerId);
                
                // If either resource fails the check, the call stops with
                // UnauthorizedObjectRequested before anything is written.
                if (!isDelegatorActive || !isDelegateeActive)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.UnauthorizedObjectRequested, null);
                }

                ModifyDelegationInternal(delegateInfo, lastModifiedBy, ignoreLocking, delegateeServerId);//VA043
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseOperationFailure,
                    exception);
            }
        }
        #endregion

        #region VA043
        /// <summary>
        /// Rewrites the delegator's delegation row. When ignoreLocking is false, the update applies
        /// only if the stored CHANGE_DATE still equals delegateInfo.LastModifiedDate, an optimistic
        /// lock against concurrent edits.
        /// </summary>
        private void ModifyDelegationInternal(DelegateInfo delegateInfo, ResourceIdentity lastModifiedBy,
            bool ignoreLocking, ServerIdentity delegateeServerId)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegateeResourceId", delegateInfo.Delegatee.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegatorResourceId", delegateInfo.Delegator.Id);
            ArgumentValidator.ValidateForNotNull("lastModifiedBy", lastModifiedBy);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("lastModifiedById", lastModifiedBy.Id);
            ArgumentValidator.ValidateForNotNull("delegateeServerId", delegateeServerId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("delegatee Server Id", delegateeServerId.Id);

            try
            {
                DateTime currentDateTime;
                DateTime now = DateTime.Now;
                // Whole-second precision keeps the new CHANGE_DATE comparable with
                // LastModifiedDate values that later callers pass back.
                currentDateTime = new DateTime(now.Year, now.Month,
                    now.Day, now.Hour, now.Minute, now.Second);
                // END_DATE is always assigned from EndDate. The insert path, by contrast, leaves
                // the column out when there is no end date.
                string updateQuery = @"UPDATE DELEGATION SET DELEGATEE = @DelegateeId, DELEGATEE_SERVER_ID = @ServerId, 
                                    LAST_MODIFY_RESOURCE = @LastModifiedBy, CHANGE_DATE = @ChangeDate, 
                                    USE_END_DATE = @UseEndDate, END_DATE = @EndDate ";

                bool endDateEnabled = false;
                if (delegateInfo.EndDate != null)
                {
                    endDateEnabled = true;
                }
                // Rows are keyed by DELEGATOR alone, so each delegator has at most the one row
                // this statement targets.
                updateQuery += " WHERE DELEGATOR = @DelegatorId "; //VA043
                if (!ignoreLocking) //VA043
                {
                    // Appended only in locking mode, and @LastModifiedDate is bound under the same
                    // condition further down so the SQL text and the parameters stay in step.
                    updateQuery += " AND CHANGE_DATE = @LastModifiedDate";
                }
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand statement = accessor.GetSqlStringCommand(updateQuery);

                accessor.AddInParameter(statement, "@DelegateeId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegateInfo.Delegatee.Id));
                accessor.AddInParameter(statement, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegateeServerId.Id));
                accessor.AddInParameter(statement, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedBy.Id));
                accessor.AddInParameter(statement, "@ChangeDate", DbType.DateTime, currentDateTime);
                accessor.AddInParameter(statement, "@UseEndDate", DbType.Int16, endDateEnabled);
                accessor.AddInParameter(statement, "@EndDate", DbType.DateTime, delegateInfo.EndDate);
                accessor.AddInParameter(statement, "@DelegatorId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegateInfo.Delegator.Id));
                if (!ignoreLocking) //VA043
                {
                    accessor.AddInParameter(statement, "@LastModifiedDate", DbType.DateTime, delegateInfo.LastModifiedDate);
                }

                int rowsAffected = accessor.ExecuteNonQuery(statement);
                // With no lock, zero rows means no delegation exists for the delegator. With the
                // lock, zero rows may mean the row is missing or changed. Example: a caller read
                // CHANGE_DATE 10:15:30, another writer set it to 10:16:02, so nothing matches and
                // InvalidRecordLastModifiedTime is thrown.
                if (rowsAffected < 1) //VA043
                {
                    if (ignoreLocking) //VA043
                    {
                        throw ExceptionHandler.CreateUserException(
                            ErrorCode.DelegationDoesNotExist, null);
                    }
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.InvalidRecordLastModifiedTime, null);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseOperationFailure,
                    exception);
            }
        }
        #endregion

        #region VA032
        /// <summary>
        /// Replaces the NT name stored for a resource. A constraint violation is reported as a user
        /// error, meaning the NT id is already taken.
        /// </summary>
        private void UpdateResourceNTName(Resource resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            try
            {
                string updateQuery = @"UPDATE NT_RESOURCE SET NT_NAME = @NTId WHERE RESOURCE_ID = @ResourceId ";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand ntNameStatement = accessor.GetSqlStringCommand(updateQuery);

                accessor.AddInParameter(ntNameStatement, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
                accessor.AddInParameter(ntNameStatement, "@NTId", DbType.String, resource.NTName);

                // Only SqlException is handled below, so other DbException types leave this method
                // unwrapped. The row count is not checked.
                accessor.ExecuteNonQuery(ntNameStatement);
            }
            catch (Microsoft.Data.SqlClient.SqlException exception)
            {
                // VA032
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception, DatabaseType) ||
                    DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType))
                {
                    // indicates the NT ID is already associated with a resource
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.ResourceNTIdAlreadyExits, exception);
                }

                // some other database error, this error should be dealt as SystemError VA032
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InternalDatabaseOperationFailure, exception);
            }
        }
        #endregion VA032
        #endregion

        #region VA020. Delete Resource
        /// <summary>
        /// Deletes a resource only after a chain of guards passes. Each guard can end the call with
        /// a user exception, and DeleteInternal runs only when none of them throws.
        /// </summary>
        public void DeleteResource(ResourceIdentity resourceIdentity, bool checkMaps,
            bool overrideSupervisorCheck) //VA030
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "Resource Id", resourceIdentity.Id);

            try
            {
                checkMaps = true;
                // These three checks run first, in this order, and are expected to throw when the
                // resource is protected from deletion or still used in maps or skins.
                CheckNoDeleteResources(resourceIdentity.Id);
                CheckNotInUseInMaps(resourceIdentity.Id);
                CheckNotInUseInSkins(resourceIdentity.Id);

                // VA007 Start
                bool isLogged = false;
                // The result comes back through the ref flag, which starts false.
                IsLoggedOn(resourceIdentity.Id, ref isLogged);
                if (isLogged)
                {
                    // indicates the resource already logged in
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.CannotDeleteLoggedInResource, null);
                }

                // When overrideSupervisorCheck is true, the subordinate check is skipped and a
                // supervisor can be deleted.
                if (!overrideSupervisorCheck) //VA030
                {
                    // The category id set here is passed to GetDirectSubordinates along with false
                    // for both flags below.
                    CategoryIdentity SupervisorCategory = new CategoryIdentity();
                    SupervisorCategory.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    bool directSubOnly = false;
                    bool includeOwnResource = false;
                    SubordinateCollection directSub = GetDirectSubordinates(resourceIdentity,
                        SupervisorCategory, directSubOnly, includeOwnResource);

                    // A null or empty collection lets deletion continue. Any subordinate blocks it
                    // with ResourceSupervisesSubordinates.
                    if (directSub != null && directSub.Count > 0)
                    {
                        throw ExceptionHandler.CreateUserException(
                            ErrorCode.ResourceSupervisesSubordinates, null);
                    }
                }

                if (IsWorkingGroup(resourceIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.ResourceIsUsedByWorkGroup, null);
                }

                if (IsResourceUsedInACLs(resourceIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.ResourceIsUsedInACLs, null);
                }
                // Reached only after the logon, supervisor, work group and ACL checks have all
                // passed.
                DeleteInternal(resourceIdentity.Id);
                // VA007 End
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalDatabaseOperationFailure,
                    exception);
            }
        }
        #endregion VA020. Delete Resource

        #region VA049. Reset Logon status
        /// <summary>
        /// Empties AW_LOGGEDON_USER entirely with no filter, so every resource appears logged off
        /// afterwards, including to the logon check in DeleteResource.
        /// </summary>
        public void ResetLogOnStatus()
        {
            // Do not clean the SYSTEM_LOGON_USER & SYSTEM_USER_MACHINE
            string query = "DELETE FROM AW_LOGGEDON_USER";
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand statement = accessor.GetSqlStringCommand(query);
                accessor.ExecuteNonQuery(statement);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InternalDatabaseOperationFailure, exception);
            }
        }
        #endregion VA049. Reset Logon status

        #region IResourceRepository members

        #region VA054. Remove Exclusion From Manual work Allocation
        /// <summary>
        /// Deletes every exclusion row for the resource. Finding no rows is not an error, so
        /// repeated calls succeed.
        /// </summary>
        public void RemoveExclusionFromManualWorkAllocation(
            ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "Resource Id", resourceIdentity.Id);
            try
            {
                string query = @"DELETE FROM MANUAL_ALLOC_EXCL_RES WHERE RESOURCE_ID = @ResourceId";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand statement = accessor.GetSqlStringCommand(query);

                accessor.AddInParameter(statement, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                accessor.ExecuteNonQuery(statement);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InternalDatabaseOperationFailure, exception);
            }
        }
        #endregion VA054. Remove Exclusion From Manual work Allocation

        #region VA064
        public bool RemoveSkillLevelForResourceAndProcess(ResourceIdentity resourceIdentity,
          ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull(
                "resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "Resource Id", resourceIdentity.Id);

            ArgumentValidator.ValidateForNotNull(
                "processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "Process Id", processIdentity.Id);

            try
            {
                // Argument checks run before the try, so their exceptions are not turned into
                // system exceptions. Only database errors from the helper are wrapped.
                return InternalRemoveSkillLevelForResourceAndProcess(resourceIdentity, processIdentity);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InternalDatabaseOperationFailure, e);
            }
        }
        #endregion

        #region VA068
        /// <summary>
        /// Deletes the skill-level ratio row that matches all three keys. Deleting nothing raises
        /// no error.
        /// </summary>
        public void RemoveProcessSkillLevelRatio(ProcessIdentity processIdentity,
            short skillLevel, short ratioType)
        {
            ArgumentValidator.ValidateForNotNull(
                "processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "Process Id", processIdentity.Id);

            try
            {
                // Levels 1 through 10 are accepted, and -1 is also allowed. For example, 0 and 11
                // both fail with PropertyNotFound.
                if ((skillLevel < 1 || skillLevel > 10) &&
                    (skillLevel != -1))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.PropertyNotFound, null);
                }

                // Only ratio types 0, 1 and 2 pass. Anything else throws
                // InvalidSkillRoundRobinType before any database work.
                if (ratioType < 0 || ratioType > 2)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.InvalidSkillRoundRobinType, null);
                }

                string deleteQuery = @"DELETE FROM SKILL_LEVEL_PROCESS_RATIO 
                                WHERE SKILL_LEVEL = @SkillLevel AND 
                                        TYPE = @RatioType AND 
                                        PROCESS_ID = @ProcessId";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand skillLevelRatioStatement = accessor.GetSqlStringCommand(deleteQuery);

                accessor.AddInParameter(skillLevelRatioStatement, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(skillLevelRatioStatement, "@RatioType", DbType.Int16, ratioType);
                accessor.AddInParameter(skillLevelRatioStatement, "@SkillLevel", DbType.Int16, skillLevel);

                accessor.ExecuteNonQuery(skillLevelRatioStatement);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InternalDatabaseOperationFailure, e);
            }
        }
        #endregion VA068

        #region VA139
        /// <summary>
        /// The group and rule ids are not validated here. Both are converted straight to binary
        /// parameters.
        /// </summary>
        public void RemoveWorkAllocationRuleFromGroup(string groupId,
            string ruleId)
        {
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(
                    MainDBConnectionString, DatabaseType);

                // The rule is cleared only when it is currently assigned to the group, so a
                // different rule on that group is left in place.
                string query = @"UPDATE AW_RESOURCE 
                                    SET WORKALLOCATIONRULE_ID = null
                                    WHERE RESOURCE_ID = @GroupID AND WORKALLOCATIONRULE_ID = @RuleID ";

                DatabaseCommand groupsQuery = accessor.GetSqlStringCommand(query);
                accessor.AddInParameter(groupsQuery, "@GroupID", DbType.Binary, BinaryConverter.ConvertStringToByte(groupId));
                accessor.AddInParameter(groupsQuery, "@RuleID", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleId));
                int resultUpdate = accessor.ExecuteNonQuery(groupsQuery);

                // Zero rows covers both an unknown group and a group holding some other rule.
                // Either way the call ends with GroupAssignmentNotFound.
                if (resultUpdate == 0)
                {
                    // Specified group assignment is not set for the group
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.GroupAssignmentNotFound, null);
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InternalDatabaseOperationFailure, e);
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
