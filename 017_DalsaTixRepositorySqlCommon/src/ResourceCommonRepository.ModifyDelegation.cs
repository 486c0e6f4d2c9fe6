/*
 * Saves resource access-control entries, delegations, activity and performance values, passcodes
 * and skill-level data to SQL Server for ResourceCommonRepository. Each public method first checks
 * its arguments with ArgumentValidator. It then either hands off to an Internal helper of the
 * class or builds parameterized SQL itself through a DatabaseAccessor on MainDBConnectionString.
 * In every case a DbException is rethrown as a system exception with ErrorCode.UnknownSystemError.
 * The name-based delegation variants first resolve Delegatee and Delegator ids from their names
 * and write those ids back into the passed DelegateInfo, then run the same internal step as the
 * id-based variants. The skill-level ratio writers validate ranges and try an UPDATE, optionally
 * guarded by a last-modified timestamp. When no row changed they fall back to an INSERT, and a
 * primary-key clash on that insert is reported as a last-modified conflict.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using Microsoft.Data.SqlClient;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This is a common provider class for Resource related operations
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Saves the ACL information.
        /// </summary>
        /// <param name="resourceAclCollection">The resource ACL collection.</param>
        /// <returns>new acl collection with removed items</returns>
        public ResourceAclCollection SaveAclInfo(ResourceAclCollection resourceAclCollection)
        {
            // A null collection is rejected before any database work; an empty collection is
            // allowed and takes the range-delete path below.
            ArgumentValidator.ValidateForNotNull("resourceAclCollection", resourceAclCollection);
            // Holds the rows removed by the delete statements, not the rows inserted, so the
            // caller gets back the entries that were in the table before this save.
            var returnCollection = new ResourceAclCollection();

            try
            {
                // One accessor serves every delete and insert below, and each statement is
                // executed as its own command.
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Grouping by AclType means each distinct type is deleted once even if several
                // entries share it; for example, entries of types A, A and B give two groups and
                // so two delete statements.
                var aclGroup = resourceAclCollection.GroupBy(acl => acl.AclType);
                // Zero groups happens only when the input collection is empty. In that case every
                // row whose ACL_TYPE lies in the inclusive range from DeleteDocuments to
                // SplitDocument, by their short values, is removed, and the later loops then do
                // nothing.
                if (aclGroup.Count() == 0)
                {
                    // The OUTPUT clause returns the deleted rows to the reader, so removing and
                    // reading happen in one statement; its column order fixes the ordinals read
                    // below: 0 permission, 1 resource id, 2 ACL type.
                    const string deleteQueryString1 = @"Delete from ACCESS_CONTROL_ENTRY OUTPUT DELETED.ACCESS_PERMISSION, DELETED.RESOURCE_ID, DELETED.ACL_TYPE where ACL_TYPE BETWEEN @DeleteDocumentsAClType AND @SplitDocumentACLType;";

                    DatabaseCommand selectDatabaseCommand1 = databaseAccessor.GetSqlStringCommand(deleteQueryString1);
                    databaseAccessor.AddInParameter(selectDatabaseCommand1, "@DeleteDocumentsAClType", DbType.Int16, (short)AclType.DeleteDocuments);
                    databaseAccessor.AddInParameter(selectDatabaseCommand1, "@SplitDocumentACLType", DbType.Int16, (short)AclType.SplitDocument);
                    using (var reader = databaseAccessor.ExecuteReader(selectDatabaseCommand1))
                    {
                        while (reader.Read())
                        {
                            var acl = new ResourceAcl();
                            acl.PermissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            acl.ResourceIdentity = new ResourceIdentity();
                            // RESOURCE_ID is stored as binary and is turned back into the string
                            // form that ResourceIdentity.Id uses.
                            acl.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                            // The type is read from column 2 because this range delete can return
                            // rows of several types.
                            acl.AclType = (AclType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                            returnCollection.Add(acl);
                        }
                    }
                }

                // For a non-empty input, every existing row of each submitted ACL type is deleted,
                // not only the rows for the submitted resources, so the insert loop rebuilds the
                // whole set for those types; types absent from the input keep their rows.
                foreach (var group in aclGroup)
                {
                    // This OUTPUT lists only permission and resource id, so the ACL type comes
                    // from the group key rather than from a column.
                    const string deleteQueryString = @"Delete from ACCESS_CONTROL_ENTRY OUTPUT DELETED.ACCESS_PERMISSION, DELETED.RESOURCE_ID
                                   where ACL_TYPE = @ACLType";

                    DatabaseCommand selectDatabaseCommand = databaseAccessor.GetSqlStringCommand(deleteQueryString);
                    databaseAccessor.AddInParameter(selectDatabaseCommand, "@ACLType", DbType.Int16, (short)group.Key);

                    using (var reader = databaseAccessor.ExecuteReader(selectDatabaseCommand))
                    {
                        while (reader.Read())
                        {
                            var acl = new ResourceAcl();

                            acl.ResourceIdentity = new ResourceIdentity();
                            acl.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                            acl.PermissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            acl.AclType = group.Key;

                            returnCollection.Add(acl);
                        }
                    }
                }

                // Insert ACL
                foreach (var acl in resourceAclCollection)
                {
                    // Entries without a resource id are not inserted, yet their type's rows were
                    // already deleted above, so such an entry still clears its type.
                    if (acl.ResourceIdentity.Id != null)
                    {
                        const string InsertQueryString = @"INSERT INTO  ACCESS_CONTROL_ENTRY
								(ACL_TYPE, RESOURCE_ID, ACCESS_PERMISSION)
								VALUES
								(@ACLType, @ResourceId, @AccessPermission)";

                        DatabaseCommand selectDatabaseCommand = databaseAccessor.GetSqlStringCommand(InsertQueryString);
                        databaseAccessor.AddInParameter(selectDatabaseCommand, "@ACLType", DbType.Int16, (short)acl.AclType);
                        // The string id is converted back to bytes to match the binary RESOURCE_ID
                        // column.
                        databaseAccessor.AddInParameter(selectDatabaseCommand, "@ResourceId", DbType.Binary, (object)BinaryConverter.ConvertStringToByte(acl.ResourceIdentity.Id));
                        databaseAccessor.AddInParameter(selectDatabaseCommand, "@AccessPermission", DbType.Int16, (short)acl.PermissionType);

                        // Each entry becomes a separate INSERT, and these new rows are not added
                        // to the returned collection.
                        databaseAccessor.ExecuteNonQuery(selectDatabaseCommand);
                    }
                }

            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped; other exceptions, such as a failed cast of a column
                // value, propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }

            return returnCollection;
        }

        /// <summary>
        /// Modifies the delegation.
        /// </summary>
        /// <param name="delegateInfo">delegate information.</param>
        /// <param name="lastModifiedBy">last modified by.</param>
        /// <param name="overwrite">overwrite flag.</param>
        /// <exception cref="UserException">LockTimeoutException</exception>
        public void ModifyDelegation(DelegateInfo delegateInfo, ResourceIdentity lastModifiedBy, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            // Both ids must already be non-empty, so Delegatee and Delegator must be set on
            // delegateInfo before this call.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegateeResourceId", delegateInfo.Delegatee.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegatorResourceId", delegateInfo.Delegator.Id);
            ArgumentValidator.ValidateForNotNull("lastModifiedBy", lastModifiedBy);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("lastModifiedById", lastModifiedBy.Id);
            try
            {
                // The overwrite flag goes unchanged to the shared InternalModifyDelegation step,
                // which the name-based variant also uses.
                this.InternalModifyDelegation(delegateInfo, lastModifiedBy, overwrite);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }
        }

        /// <summary>
        /// Modifies the delegation.
        /// </summary>
        /// <param name="delegateInfo">delegate information using name.</param>
        /// <param name="lastModifiedBy">last modified by.</param>
        /// <param name="ignoreLocking">ignore the unique key restriction.</param>
        public void ModifyDelegationUsingNTName(DelegateInfo delegateInfo, ResourceIdentity lastModifiedBy, bool ignoreLocking)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            ArgumentValidator.ValidateForNotNull("lastModifiedBy", lastModifiedBy);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("lastModifiedById", lastModifiedBy.Id);
            // Here the names must be present rather than the ids, because the ids are looked up
            // from the names below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegatorResourceId Name", delegateInfo.Delegator.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegateeResourceId Name", delegateInfo.Delegatee.Name);
            try
            {
                // Both lookups run before anything is written.
                ResourceIdentity deleResource = this.GetIdFromNtName(delegateInfo.Delegatee);
                ResourceIdentity delerResource = this.GetIdFromNtName(delegateInfo.Delegator);

                // The resolved ids overwrite the Id properties on the caller's DelegateInfo, so
                // the object passed in is changed after this call.
                delegateInfo.Delegatee.Id = deleResource.Id;
                delegateInfo.Delegator.Id = delerResource.Id;

                // ignoreLocking is passed in the same argument position that ModifyDelegation
                // fills with overwrite.
                this.InternalModifyDelegation(delegateInfo, lastModifiedBy, ignoreLocking);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }
        }

        /// <summary>
        /// Updates the last active time.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="lastActiveTime">The last active time.</param>
        public void UpdateLastActiveTime(ResourceIdentity resourceId, DateTime lastActiveTime)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId valid", resourceId.Id);
            try
            {
                // Rebuilds the value from its parts down to whole seconds, which drops the
                // fractional second; for example, 14:05:09.873 becomes 14:05:09. The rebuilt
                // DateTime has Kind Unspecified whatever the input's Kind was.
                DateTime lastActiveTimeWithoutMilliseconds = new DateTime(lastActiveTime.Year, lastActiveTime.Month, lastActiveTime.Day, lastActiveTime.Hour, lastActiveTime.Minute, lastActiveTime.Second);
                this.UpdateLastActiveTimeInternal(resourceId, lastActiveTimeWithoutMilliseconds);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }
        }

        /// <summary>
        /// Updates the performance values.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="targetDuration">The target duration.</param>
        /// <param name="actualDuration">The actual duration.</param>
        public void UpdatePerformanceValues(ResourceIdentity resourceId, long targetDuration, long actualDuration)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId valid", resourceId.Id);
            try
            {
                // This method does no range check on either duration before passing them on.
                this.UpdatePerformanceValuesInternal(resourceId, targetDuration, actualDuration);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }
        }

        /// <summary>
        /// Updates the passcode.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="encryptedPasscode">The encrypted passcode.</param>
        public void UpdatePasscode(ResourceIdentity resourceId, string encryptedPasscode)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId valid", resourceId.Id);
            try
            {
                // encryptedPasscode is not validated here, so a null or empty value reaches
                // UpdatePasscodeInternal as given.
                this.UpdatePasscodeInternal(resourceId, encryptedPasscode);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }
        }

        /// <summary>
        /// Set default delegation for leave.
        /// </summary>
        /// <param name="delegateInfo">delegate information.</param>
        /// <exception cref="UserException">LockTimeoutException</exception>
        public void DelegateFromTo(DelegateInfo delegateInfo)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            ArgumentValidator.ValidateForNotNull("createdBy", delegateInfo.CreatedBy);
            // These checks require only non-null values; the ids must already be present because,
            // unlike the name-based variant, no lookup happens.
            ArgumentValidator.ValidateForNotNull("createdBy", delegateInfo.CreatedBy.Id);
            ArgumentValidator.ValidateForNotNull("DelegatorResourceId", delegateInfo.Delegator);
            ArgumentValidator.ValidateForNotNull("DelegateeResourceId", delegateInfo.Delegatee);
            ArgumentValidator.ValidateForNotNull("DelegatorResourceId Id", delegateInfo.Delegator.Id);
            ArgumentValidator.ValidateForNotNull("DelegateeResourceId Id", delegateInfo.Delegatee.Id);
            try
            {
                // Both this method and DelegateFromToUsingNTName end in the same
                // InternalDelegateFromTo step.
                this.InternalDelegateFromTo(delegateInfo);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }
        }

        /// <summary>
        /// Set default delegation for leave using NTName.
        /// </summary>
        /// <param name="delegateInfo">delegate information.</param>
        public void DelegateFromToUsingNTName(DelegateInfo delegateInfo)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            ArgumentValidator.ValidateForNotNull("createdBy", delegateInfo.CreatedBy);
            ArgumentValidator.ValidateForNotNull("createdBy", delegateInfo.CreatedBy.Id);
            ArgumentValidator.ValidateForNotNull("DelegatorResourceId", delegateInfo.Delegator);
            ArgumentValidator.ValidateForNotNull("DelegateeResourceId", delegateInfo.Delegatee);
            // Names are required instead of ids because the ids are resolved from them before the
            // internal step runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegatorResourceId Name", delegateInfo.Delegator.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegateeResourceId Name", delegateInfo.Delegatee.Name);
            try
            {
                ResourceIdentity deleResource = this.GetIdFromNtName(delegateInfo.Delegatee);
                ResourceIdentity delerResource = this.GetIdFromNtName(delegateInfo.Delegator);

                // As in ModifyDelegationUsingNTName, the caller's DelegateInfo receives the
                // resolved ids.
                delegateInfo.Delegatee.Id = deleResource.Id;
                delegateInfo.Delegator.Id = delerResource.Id;

                this.InternalDelegateFromTo(delegateInfo);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }
        }

        /// <summary>
        /// Update a process skill level ratio.
        /// </summary>
        /// <param name="processIdentity">Process object</param>
        /// <param name="skillLevelProcessRatio">SkillLevelProcessRatio object.</param>
        /// <param name="overwrite">overwrite flag</param>
        /// <returns>LastModifiedDate</returns>
        public DateTime UpdateProcessSkillLevelRatio(ProcessIdentity processIdentity, SkillLevelProcessRatio skillLevelProcessRatio, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("SkillLevelProcessRatio", skillLevelProcessRatio);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);
            // LastModifiedResource must be set, since its Id is validated here and written as
            // LAST_MODIFIED_RESOURCE_ID.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LastModifiedResource Id", skillLevelProcessRatio.LastModifiedResource.Id);

            // Taken once so that the same timestamp is written as LAST_MODIFIED_DATE and returned;
            // the caller can supply it as LastModifiedDateTime on a later non-overwrite call.
            DateTime currentDate = DateTime.Now;

            try
            {
                // Value must lie between 0 and 100 inclusive; 100.0 passes and 100.01 fails.
                if (skillLevelProcessRatio.Value < 0.0 || skillLevelProcessRatio.Value > 100.0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidProcessSkillLevelRatio, null);
                }

                // Accepted skill levels are 1 through 10 plus the single value -1; for example, 0
                // and 11 are rejected while -1 is allowed.
                if ((skillLevelProcessRatio.SkillLevel < 1 || skillLevelProcessRatio.SkillLevel > 10) && skillLevelProcessRatio.SkillLevel != -1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSkillLevel, null);
                }

                // RatioType must be 0, 1 or 2; an out-of-range type reports the same error code as
                // an out-of-range value.
                if (skillLevelProcessRatio.RatioType < 0 || skillLevelProcessRatio.RatioType > 2)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidProcessSkillLevelRatio, null);
                }

                string queryString = null;
                // Without overwrite, the update only matches when the stored LAST_MODIFIED_DATE,
                // with milliseconds removed, equals the supplied LastModifiedDateTime, which also
                // has its milliseconds removed below. For example, a stored 10:15:30.457 and a
                // supplied 10:15:30.120 both compare as 10:15:30, so the row is updated.
                if (!overwrite)
                {
                    queryString = @"UPDATE SKILL_LEVEL_PROCESS_RATIO SET SKILL_LEVEL_PROCESS_RATIO.VALUE = @RatioValue,
                                    LAST_MODIFIED_DATE = @CurrentDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedBy
                                WHERE SKILL_LEVEL = @SkillLevel AND 
                                        TYPE = @RatioType AND
                                        PROCESS_ID = @ProcessId 
                                        AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @LastModifiedDate";

                }
                else
                {
                    // With overwrite there is no timestamp guard, so the row for this level, type
                    // and process is replaced whatever its last modification time.
                    queryString = @"UPDATE SKILL_LEVEL_PROCESS_RATIO SET SKILL_LEVEL_PROCESS_RATIO.VALUE = @RatioValue,
                                    LAST_MODIFIED_DATE = @CurrentDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedBy
                                WHERE SKILL_LEVEL = @SkillLevel AND 
                                        TYPE = @RatioType AND
                                        PROCESS_ID = @ProcessId";
                }
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var updateDatabaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(updateDatabaseCommand, "@RatioValue", DbType.Double, skillLevelProcessRatio.Value);
                databaseAccessor.AddInParameter(updateDatabaseCommand, "@CurrentDate", DbType.DateTime, currentDate);
                databaseAccessor.AddInParameter(updateDatabaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(skillLevelProcessRatio.LastModifiedResource.Id));
                databaseAccessor.AddInParameter(updateDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(updateDatabaseCommand, "@RatioType", DbType.Int16, skillLevelProcessRatio.RatioType);
                databaseAccessor.AddInParameter(updateDatabaseCommand, "@SkillLevel", DbType.Int16, skillLevelProcessRatio.SkillLevel);
                if (!overwrite)
                {
                    // The parameter is added only on this branch because only the guarded query
                    // references @LastModifiedDate.
                    databaseAccessor.AddInParameter(updateDatabaseCommand, "@LastModifiedDate", DbType.DateTime, DateHelper.RemoveMilliseconds(skillLevelProcessRatio.LastModifiedDateTime));
                }

                int affectedNumber = databaseAccessor.ExecuteNonQuery(updateDatabaseCommand);
                // Zero rows means either that no row exists yet for this level, type and process,
                // or that the guarded update met a different timestamp; the insert below tells the
                // two cases apart.
                if (affectedNumber == 0)
                {
                    queryString = @"INSERT INTO SKILL_LEVEL_PROCESS_RATIO (SKILL_LEVEL, TYPE, PROCESS_ID, VALUE,
                                                                LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
                        VALUES (@SkillLevel2,@RatioType2,@ProcessId2,@RatioValue2,@LastModifiedDate2,@LastModifiedBy2)";

                    // A second accessor and command with distinct parameter names carry the
                    // insert, and the new row gets currentDate as its LAST_MODIFIED_DATE.
                    var databaseAccessor2 = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    var insertDatabaseCommand = databaseAccessor2.GetSqlStringCommand(queryString);
                    databaseAccessor2.AddInParameter(insertDatabaseCommand, "@RatioValue2", DbType.Double, skillLevelProcessRatio.Value);
                    databaseAccessor2.AddInParameter(insertDatabaseCommand, "@LastModifiedBy2", DbType.Binary, BinaryConverter.ConvertStringToByte(skillLevelProcessRatio.LastModifiedResource.Id));
                    databaseAccessor2.AddInParameter(insertDatabaseCommand, "@ProcessId2", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor2.AddInParameter(insertDatabaseCommand, "@RatioType2", DbType.Int16, skillLevelProcessRatio.RatioType);
                    databaseAccessor2.AddInParameter(insertDatabaseCommand, "@SkillLevel2", DbType.Int16, skillLevelProcessRatio.SkillLevel);
                    databaseAccessor2.AddInParameter(insertDatabaseCommand, "@LastModifiedDate2", DbType.DateTime, currentDate);

                    bool sameRecordExisting = false;
                    // A primary key violation here means the row did exist, so the earlier update
                    // missed it only because of the timestamp guard.
                    try
                    {
                        databaseAccessor2.ExecuteNonQuery(insertDatabaseCommand);
                    }
                    catch (SqlException ex)
                    {
                        // Any other SQL error is wrapped as a system error at once.
                        if (!DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                        {
                            throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, ex);
                        }
                        else
                        {
                            sameRecordExisting = true;
                        }
                    }

                    // The flag defers the conflict until the SqlException handler has finished,
                    // and it is then raised as a user exception with a last-modified conflict
                    // code.
                    if (sameRecordExisting)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SubrecordLastModifiedTimeConflict, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }

            // The same value is returned on both the update and the insert path, matching the
            // LAST_MODIFIED_DATE just written.
            return currentDate;
        }

        /// <summary>
        /// Update a set of process skill level ratio.
        /// </summary>
        /// <param name="processIdentity">Process object</param>
        /// <param name="skillLevelProcessRatioCollection">SkillLevelProcessRatio collection.</param>
        /// <param name="overwrite">overwrite flag</param>
        /// <returns>LastModifiedDate</returns>
        public DateTime UpdateProcessSkillLevelRatios(ProcessIdentity processIdentity, SkillLevelProcessRatioCollection skillLevelProcessRatioCollection, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
            // Unlike the single-ratio method, LastModifiedResource ids are not validated up front;
            // each entry's id is only converted to bytes when its statements are built.
            ArgumentValidator.ValidateForNotNull("SkillLevelProcessRatio", skillLevelProcessRatioCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

            // One timestamp is shared by every entry written in this call and is returned, so all
            // rows touched get the same LAST_MODIFIED_DATE.
            DateTime currentDate = DateTime.Now;

            try
            {
                // Entries are validated and written one at a time through their own commands, so
                // an invalid or conflicting entry stops the loop after the earlier entries have
                // already been written.
                foreach (SkillLevelProcessRatio skillLevelProcessRatio in skillLevelProcessRatioCollection)
                {
                    // The ranges are the same as in the single-ratio method: Value 0 to 100,
                    // SkillLevel 1 to 10 or -1, and RatioType 0 to 2.
                    if (skillLevelProcessRatio.Value < 0.0 || skillLevelProcessRatio.Value > 100.0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidProcessSkillLevelRatio, null);
                    }

                    if ((skillLevelProcessRatio.SkillLevel < 1 || skillLevelProcessRatio.SkillLevel > 10) && skillLevelProcessRatio.SkillLevel != -1)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSkillLevel, null);
                    }

                    if (skillLevelProcessRatio.RatioType < 0 || skillLevelProcessRatio.RatioType > 2)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidProcessSkillLevelRatio, null);
                    }

                    string queryString = null;
                    if (!overwrite)
                    {
                        // This guard compares LAST_MODIFIED_DATE exactly, milliseconds included,
                        // whereas the single-ratio method strips milliseconds on both sides; a
                        // supplied 10:15:30.000 does not match a stored 10:15:30.457.
                        queryString = @"UPDATE SKILL_LEVEL_PROCESS_RATIO SET SKILL_LEVEL_PROCESS_RATIO.VALUE = @RatioValue,
                                    LAST_MODIFIED_DATE = @CurrentDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedBy
                                WHERE SKILL_LEVEL = @SkillLevel AND 
                                        TYPE = @RatioType AND
                                        PROCESS_ID = @ProcessId 
                                        AND LAST_MODIFIED_DATE = @LastModifiedDate";

                    }
                    else
                    {
                        queryString = @"UPDATE SKILL_LEVEL_PROCESS_RATIO SET SKILL_LEVEL_PROCESS_RATIO.VALUE = @RatioValue,
                                    LAST_MODIFIED_DATE = @CurrentDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedBy
                                WHERE SKILL_LEVEL = @SkillLevel AND 
                                        TYPE = @RatioType AND
                                        PROCESS_ID = @ProcessId";
                    }
                    var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    var updateDatabaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                    databaseAccessor.AddInParameter(updateDatabaseCommand, "@RatioValue", DbType.Double, skillLevelProcessRatio.Value);
                    databaseAccessor.AddInParameter(updateDatabaseCommand, "@CurrentDate", DbType.DateTime, currentDate);
                    databaseAccessor.AddInParameter(updateDatabaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(skillLevelProcessRatio.LastModifiedResource.Id));
                    databaseAccessor.AddInParameter(updateDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(updateDatabaseCommand, "@RatioType", DbType.Int16, skillLevelProcessRatio.RatioType);
                    databaseAccessor.AddInParameter(updateDatabaseCommand, "@SkillLevel", DbType.Int16, skillLevelProcessRatio.SkillLevel);
                    if (!overwrite)
                    {
                        // The value is passed without RemoveMilliseconds, so it must carry the
                        // same fraction as the stored value to match.
                        databaseAccessor.AddInParameter(updateDatabaseCommand, "@LastModifiedDate", DbType.DateTime, skillLevelProcessRatio.LastModifiedDateTime);
                    }

                    int affectedNumber = databaseAccessor.ExecuteNonQuery(updateDatabaseCommand);
                    // As in the single-ratio method, zero rows leads to an insert, and a primary
                    // key clash on that insert becomes a last-modified conflict.
                    if (affectedNumber == 0)
                    {
                        queryString = @"INSERT INTO SKILL_LEVEL_PROCESS_RATIO (SKILL_LEVEL, TYPE, PROCESS_ID, VALUE,
                                                                LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
                        VALUES (@SkillLevel2,@RatioType2,@ProcessId2,@RatioValue2,@LastModifiedDate2,@LastModifiedBy2)";
                        var databaseAccessor2 = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                        var insertDatabaseCommand = databaseAccessor2.GetSqlStringCommand(queryString);
                        databaseAccessor2.AddInParameter(insertDatabaseCommand, "@RatioValue2", DbType.Double, skillLevelProcessRatio.Value);
                        databaseAccessor2.AddInParameter(insertDatabaseCommand, "@LastModifiedBy2", DbType.Binary, BinaryConverter.ConvertStringToByte(skillLevelProcessRatio.LastModifiedResource.Id));
                        databaseAccessor2.AddInParameter(insertDatabaseCommand, "@ProcessId2", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        databaseAccessor2.AddInParameter(insertDatabaseCommand, "@RatioType2", DbType.Int16, skillLevelProcessRatio.RatioType);
                        databaseAccessor2.AddInParameter(insertDatabaseCommand, "@SkillLevel2", DbType.Int16, skillLevelProcessRatio.SkillLevel);
                        // New rows get the shared currentDate, the same value this method returns.
                        databaseAccessor2.AddInParameter(insertDatabaseCommand, "@LastModifiedDate2", DbType.DateTime, currentDate);

                        bool sameRecordExisting = false;
                        try
                        {
                            databaseAccessor2.ExecuteNonQuery(insertDatabaseCommand);
                        }
                        catch (SqlException ex)
                        {
                            if (!DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                            {
                                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, ex);
                            }
                            else
                            {
                                sameRecordExisting = true;
                            }
                        }

                        if (sameRecordExisting)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.SubrecordLastModifiedTimeConflict, null);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }

            // Reached only after every entry has been written, by update or insert.
            return currentDate;
        }

        /// <summary>
        /// Applies the skill level to resource and process.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processId">The process identity.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>LastModifiedDate</returns>
        public DateTime ApplySkillLevelToResourceAndProcess(ResourceIdentity resourceIdentity, ProcessIdentity processId, Core.Model.Server.SkillLevel skillLevel, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId valid", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processId", processId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId valid", processId.Id);
            ArgumentValidator.ValidateForNotNull("skillLevel", skillLevel);
            // skillLevel.LastModifiedResource must be non-null, since its Id is read here.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LastModified Resource Id", skillLevel.LastModifiedResource.Id);

            try
            {
                // Only levels 1 through 10 are accepted here, so the -1 that process ratios allow
                // is rejected, as is 0.
                if (skillLevel.Level < 1 || skillLevel.Level > 10)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSkillLevel, null);
                }

                // Whatever date the internal step returns is passed straight back as the
                // last-modified date.
                return this.InternalApplySkillLevelToResourceAndProcess(resourceIdentity, processId, skillLevel, overwrite);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownSystemError, dbException);
            }
        }
    }
}
