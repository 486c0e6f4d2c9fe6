/*
 * Writes a process's roles, role members, cached map XML, notes and references into the main
 * repository database, using the connection string shared through BaseRepository. Each write
 * builds parameterised SQL on a DatabaseAccessor, turns string ids into binary values with
 * BinaryConverter, and sends missing optional values as DBNull. AddProcessRoles works as a
 * replace: it works out which stored roles are no longer wanted, inserts the given roles as
 * resource rows and then as process-role rows, and refreshes each role's members through the
 * member helpers. Database errors mostly become GeneralError system exceptions. Some constraint
 * errors are turned into user errors, ignored for cached map data, or turned into an update when
 * references are upgraded.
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
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Integration.Common.Utilities;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Saves the given roles for a process and removes stored roles that are no longer in the
        /// list. Data passes through several separate statements in a fixed order: resource rows
        /// for every role first, then process-role rows with member refresh, then member cleanup
        /// for dropped roles, then the floating-role flag. A null serverId or one that is only
        /// white space falls back to GlobalSettings.ServerId.
        /// </summary>
        public void AddProcessRoles(ProcessIdentity processIdentity, RoleCollection roles, string serverId)
        {
            // Both arguments must be non-null; the validator throws before any database work
            // starts.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("roles", roles);

            try
            {
                //While updating a process, existing roles should be updated in the repository.
                //So, while updating a process, the roles are deleted and again added to the repository.

                RoleCollection existingRoles = GetProcessRoles(processIdentity, null);
                // Collects stored roles whose ids are missing from the incoming list, so that
                // their members can be cleared after the new roles are saved.
                RoleCollection deletedRoles = new RoleCollection();             
                 
           
                // The id comparison runs only when both lists have entries. For example, stored
                // {A, B, C} and incoming {B, D} give deleted roles {A, C}.
                if(existingRoles != null && existingRoles.Count > 0 && roles != null && roles.Count >0)
                {
                    // Each stored role is looked up by Identity.Id in the incoming list; names
                    // play no part in the match.
                    foreach(Role role in existingRoles)
                    {
                           Role matched = roles.Find(x => x.Identity.Id == role.Identity.Id);

                           if (matched == null)
                           {   
                               deletedRoles.Add(role);
                           }
                    }
                }
                else
                {
                    // When either list is empty, every stored role counts as deleted. For example,
                    // an empty incoming list with stored {A, B} gives deleted {A, B}.
                    deletedRoles = existingRoles;
                }
                // Dropped roles are removed through DeleteProcessRoles before the incoming roles
                // go through the same call.
                if (deletedRoles.Count > 0)
                {
                    DeleteProcessRoles(processIdentity, deletedRoles);
                }
                
                
                // The incoming roles are also passed to DeleteProcessRoles so that the inserts
                // below can write them again without clashing with earlier rows.
                DeleteProcessRoles(processIdentity, roles);
                
                // First pass: one AW_RESOURCE row per role. This runs before the
                // BUSINESS_PROCESS_ROLES inserts in the next loop.
                foreach (Role role in roles)
                {
                    // A role without a security key gets a new GUID string. It is written back
                    // onto the Role object, so the caller sees the key that was stored.
                    if (String.IsNullOrEmpty(role.SecurityKey))
                        role.SecurityKey = BinaryConverter.GenerateGuid();

                    // The role is stored as a resource of type Role. Charge, unit, logon and
                    // lockout columns get fixed values, because these columns take no value from
                    // the Role object.
                    string insertResourceSql = @"INSERT INTO AW_RESOURCE
                                        (RESOURCE_ID, RESOURCE_TYPE, SKILL_LEVEL_MAX, SKILL_LEVEL_MIN, SECURITY_LEVEL,
                                        CHARGE_FIXED_RATE, UNIT_CHARGE_RATE, UNIT_TYPE,SERVER_ID, UNIT_DURATION_IN_SECONDS,
								        RESOURCE_NAME, MANAGERIAL_LEVEL, CATEGORY_ID, WORKING_CATEGORY_ID,
								        SUPERVISOR_ID, PASSWORD, EMAIL_ADDRESS, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, SECURITY_KEY, FAILED_LOGON_ATTEMPTS, IS_LOCKED_OUT, CHANGE_PASSWORD_ON_NEXT_LOGON)
							       VALUES
                                        (@RoleId, @ResourceType, @SkillLevelMax, @SkillLevelMin, @SecurityLevel, 
									    @FixedChargeRate, @UnitChargeRate, @UnitType, @ServerId, @UnitDuration, 
                                        @ResourceName, @ManagerialLevel, @CategoryId, @WorkingCategoryId, 
                                        @SupervisorId, @Password, @EmailAddress, @LastModifiedDate, @LastModifiedResource, @SecurityKey, @FailedLogonAttempts, @IsLockedOut, @ChangePasswordOnNextLogon)";

                    // A new accessor and command are created for each role; nothing is shared
                    // between iterations.
                    DatabaseAccessor createResourceDb = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainRepositoryDatabase);
                    DatabaseCommand insertResourceCommand = createResourceDb.GetSqlStringCommand(insertResourceSql);
                    createResourceDb.AddInParameter(insertResourceCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));
                    // The enum is cast to short to match the Int16 parameter type.
                    createResourceDb.AddInParameter(insertResourceCommand, "@ResourceType", DbType.Int16, (short)ResourceType.Role);
                    createResourceDb.AddInParameter(insertResourceCommand, "@SkillLevelMax", DbType.Int16, role.MaxSkillLevel);
                    createResourceDb.AddInParameter(insertResourceCommand, "@SkillLevelMin", DbType.Int16, role.MinSkillLevel);
                    createResourceDb.AddInParameter(insertResourceCommand, "@SecurityLevel", DbType.Int16, role.SecurityLevel);
                    // Both charge rates are stored as zero, the unit type as seconds and the unit
                    // duration as 1, whatever the role holds.
                    createResourceDb.AddInParameter(insertResourceCommand, "@FixedChargeRate", DbType.Double, 0d);
                    createResourceDb.AddInParameter(insertResourceCommand, "@UnitChargeRate", DbType.Double, 0d);
                    createResourceDb.AddInParameter(insertResourceCommand, "@UnitType", DbType.Int16, (short)ChangeRateUnitType.Seconds);
                    // An explicit serverId wins; otherwise the global server id is stored.
                    if (String.IsNullOrWhiteSpace(serverId))
                        createResourceDb.AddInParameter(insertResourceCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                    else
                        createResourceDb.AddInParameter(insertResourceCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverId));
                    createResourceDb.AddInParameter(insertResourceCommand, "@UnitDuration", DbType.Int32, 1);
                    // The name is trimmed for the resource row. The process-role row in the second
                    // loop stores the name exactly as given.
                    createResourceDb.AddInParameter(insertResourceCommand, "@ResourceName", DbType.String, role.Identity.Name.Trim());
                    // Managerial level is always the fixed value 99 for role resources written
                    // here.
                    createResourceDb.AddInParameter(insertResourceCommand, "@ManagerialLevel", DbType.Int32, 99);
                    // Category and working category are both set to the same fixed binary id.
                    createResourceDb.AddInParameter(insertResourceCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                    createResourceDb.AddInParameter(insertResourceCommand, "@WorkingCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                    // Logon counters start cleared: no failed attempts, not locked out, and no
                    // forced password change.
                    createResourceDb.AddInParameter(insertResourceCommand, "@FailedLogonAttempts", DbType.Int16, 0);
                    createResourceDb.AddInParameter(insertResourceCommand, "@IsLockedOut", DbType.Int16, 0);
                    createResourceDb.AddInParameter(insertResourceCommand, "@ChangePasswordOnNextLogon", DbType.Int16, 0);
                    
                    // A missing supervisor and a supervisor with an empty id both store NULL.
                    if (role.Supervisor != null)
                    {
                        if (!string.IsNullOrEmpty(role.Supervisor.Id))
                            createResourceDb.AddInParameter(insertResourceCommand, "@SupervisorId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Supervisor.Id));
                        else
                            createResourceDb.AddInParameter(insertResourceCommand, "@SupervisorId", DbType.Binary, DBNull.Value);
                    }
                    else
                        createResourceDb.AddInParameter(insertResourceCommand, "@SupervisorId", DbType.Binary, DBNull.Value);

                    // Role resources are stored without a password.
                    createResourceDb.AddInParameter(insertResourceCommand, "@Password", DbType.String, DBNull.Value);

                    // A null email is stored as NULL; an empty string is stored as given.
                    if (role.EmailAddress != null)
                        createResourceDb.AddInParameter(insertResourceCommand, "@EmailAddress", DbType.String, role.EmailAddress);
                    else
                        createResourceDb.AddInParameter(insertResourceCommand, "@EmailAddress", DbType.String, DBNull.Value);

                    // The last-modified date uses local time from DateTime.Now.
                    createResourceDb.AddInParameter(insertResourceCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                    // The last-modified resource is always this fixed binary id, not the caller.
                    createResourceDb.AddInParameter(insertResourceCommand, "@LastModifiedResource", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
                    // Uses the security key set above, so it is never empty at this point.
                    createResourceDb.AddInParameter(insertResourceCommand, "@SecurityKey", DbType.Binary, BinaryConverter.ConvertStringToByte(role.SecurityKey));

                    createResourceDb.ExecuteNonQuery(insertResourceCommand);
                }

                // Second pass: links each role to the process in BUSINESS_PROCESS_ROLES and then
                // refreshes its members.
                foreach (Role role in roles)
                {
                    string insertRoleSQL = @"INSERT INTO BUSINESS_PROCESS_ROLES
                                        (PROCESS_ID, ROLE_NAME, ROLE_ID, SUPERVISOR_ID, EMAIL_ADDRESS, 
                                        SKILL_LEVEL_MAX, SKILL_LEVEL_MIN, SECURITY_LEVEL, TYPE)
							       VALUES
                                        (@ProcessId, @RoleName, @RoleId, @SupervisorId, @EmailAddress, 
                                        @SkillLevelMax, @SkillLevelMin, @SecurityLevel, @Type)";

                    DatabaseAccessor createProcessDb = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainRepositoryDatabase);
                    DatabaseCommand insertRoleCommand = createProcessDb.GetSqlStringCommand(insertRoleSQL);
                    createProcessDb.AddInParameter(insertRoleCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    // The role name is passed without trimming, unlike the resource insert above.
                    createProcessDb.AddInParameter(insertRoleCommand, "@RoleName", DbType.String, role.Identity.Name);
                    createProcessDb.AddInParameter(insertRoleCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));
                    // Supervisor and email follow the same NULL rules as the resource row, so both
                    // tables agree.
                    if (role.Supervisor != null)
                    {
                        if (!string.IsNullOrEmpty(role.Supervisor.Id))
                            createProcessDb.AddInParameter(insertRoleCommand, "@SupervisorId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Supervisor.Id));
                        else
                            createProcessDb.AddInParameter(insertRoleCommand, "@SupervisorId", DbType.Binary, DBNull.Value);
                    }
                    else
                        createProcessDb.AddInParameter(insertRoleCommand, "@SupervisorId", DbType.Binary, DBNull.Value);

                    if (role.EmailAddress != null)
                        createProcessDb.AddInParameter(insertRoleCommand, "@EmailAddress", DbType.String, role.EmailAddress);
                    else
                        createProcessDb.AddInParameter(insertRoleCommand, "@EmailAddress", DbType.String, DBNull.Value);
                    createProcessDb.AddInParameter(insertRoleCommand, "@SkillLevelMax", DbType.Int16, role.MaxSkillLevel);
                    createProcessDb.AddInParameter(insertRoleCommand, "@SkillLevelMin", DbType.Int16, role.MinSkillLevel);
                    createProcessDb.AddInParameter(insertRoleCommand, "@SecurityLevel", DbType.Int16, role.SecurityLevel);
                    // RoleType goes through int to short to fit the Int16 TYPE column.
                    createProcessDb.AddInParameter(insertRoleCommand, "@Type", DbType.Int16, (short)(int)role.RoleType);

                    createProcessDb.ExecuteNonQuery(insertRoleCommand);

                    // Members are cleared and then saved again from the Role object, so the stored
                    // members match what the caller passed. The order matters: saving first would
                    // leave the old members in place next to the new ones.
                    DeleteProcessRoleMembers(role);
                    SaveProcessRoleMembers(role);
                }

                // Roles dropped from the process have their members cleared only after all
                // incoming roles are saved.
                if (deletedRoles.Count > 0)
                {
                    foreach (Role deletedRole in deletedRoles)
                    {
                        DeleteProcessRoleMembers(deletedRole);
                    }
                }
                
                // The floating-role flag is written only when the process identity has version 0;
                // other versions keep their stored flag.
                if (processIdentity.Version == 0)
                {
                    string updateProcessSQL = @"UPDATE BUSINESS_PROCESS 
                                   SET HAS_FLOATING_ROLES = @FloatingRole
								   WHERE PROCESS_ID = @ProcessID";

                    DatabaseAccessor createProcessDb = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainRepositoryDatabase);
                    DatabaseCommand updateProcessCommand = createProcessDb.GetSqlStringCommand(updateProcessSQL);
                    createProcessDb.AddInParameter(updateProcessCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    // Any incoming role sets the flag to True; an empty list sets it to False.
                    if (roles.Count > 0)
                        createProcessDb.AddInParameter(updateProcessCommand, "@FloatingRole", DbType.Int16, (int)FloatingRoleType.True);
                    else
                        createProcessDb.AddInParameter(updateProcessCommand, "@FloatingRole", DbType.Int16, (int)FloatingRoleType.False);

                    createProcessDb.ExecuteNonQuery(updateProcessCommand);
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralError, dbEx);
            }
        }

        /// <summary>
        /// Replaces every member of a role with the given resources. It checks the role against the
        /// process, deletes all existing GROUP_MEMBERS rows for the role id, and then inserts one
        /// row per resource. An empty collection leaves the role with no members.
        /// </summary>
        public void ReplaceProcessRoleMembers(ProcessIdentity processIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
        {
            string sqlString = string.Empty;
            // The argument checks sit inside the try, but they do not throw DbException, so the
            // catch below leaves them as they are.
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

                // The role must resolve, by id or name, within this process; otherwise a
                // RoleDoesntExistInRepository user error is raised before anything is deleted.
                if (!IsValidRoleIDorRoleName(processIdentity.Id, roleIdentity))
                {
                    //Role with name '%0' does not exist. Recheck the process to verify and make corrections if necessary.
                    throw ExceptionHandler.CreateUserException(ErrorCode.RoleDoesntExistInRepository, null);
                }

                // delete existing assigninments

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainRepositoryDatabase);
                // The delete is keyed only on the role id, so it removes that role's members
                // whatever process added them.
                sqlString = @"DELETE FROM GROUP_MEMBERS WHERE GROUP_RESOURCE_ID = @roleId ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(dbCommand, "@roleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);

                // A null collection is rejected with the same error code as an unknown resource.
                if (resources != null)
                {
                    // new assignment
                    foreach (var resource in resources)
                    {
                        // Every member written here is marked internal; Convert.ToInt16(true)
                        // stores 1.
                        bool member_internal = true;

                        string resourceId = resource.Id;
                        // Each resource id is checked before its insert. An unknown id stops the
                        // loop, and the rows already inserted are kept.
                        if (!IsValidResource(resource.Id))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ResourceIdDoesntExists, null);
                        }

                        // A new accessor is created for each member insert.
                        databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainRepositoryDatabase);

                        sqlString = @"INSERT INTO GROUP_MEMBERS (GROUP_RESOURCE_ID,MEMBER_RESOURCE_ID,INTERNAL) VALUES(@roleId,@associatedResourceId,@groupMemberInternal)";
                        dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                        databaseAccessor.AddInParameter(dbCommand, "@roleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleIdentity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@associatedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                        databaseAccessor.AddInParameter(dbCommand, "@groupMemberInternal", DbType.Int16, Convert.ToInt16(member_internal, CultureInfo.InvariantCulture));
                        databaseAccessor.ExecuteNonQuery(dbCommand);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceIdDoesntExists, null);
                }
            }
            catch (DbException dbEx)
            {
                // A unique-constraint failure, such as the same resource listed twice, becomes a
                // DuplicateResource user error; every other database error becomes a GeneralError.
                if (DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType.MainRepositoryDatabase))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateResource, dbEx);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralError, dbEx);
                }
            }
        }
        /// <summary>
        /// Caches the map control XML for one process version under the current UI culture name,
        /// for example "en-GB". A row with the same key is left alone rather than overwritten.
        /// </summary>
        public void StoreCachedMapControlXml(string processId, double version, string mapControlXml)
        {
            // Only processId is checked; the XML is passed on as given.
            ArgumentValidator.ValidateForNotNull("processId", processId);
            
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainRepositoryDatabase);
                string sqlString = @"INSERT INTO CACHED_MAP_DATA (PROCESS_ID, VERSION, CACHED_MAPCONTROL_XML, Language)
                                   VALUES(@ProcessId, @Version, @MapXml, @Language)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(dbCommand, "@MapXml", DbType.String, mapControlXml);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                // The version arrives as a double and is bound as a Decimal parameter.
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                // The current culture's name becomes part of the stored row, so each language gets
                // its own cached XML.
                databaseAccessor.AddInParameter(
                    dbCommand,
                    "@Language",
                    DbType.String,
                    LocalisationHelper.GetCurrentCulture().Name);

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbEx)
            {
                //if there has been a primary key violation, don't do anything.  
                //it just means the process has been added as cached already, so this is not an error
                if (!DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.MainRepositoryDatabase))
                {
                    // Any database failure other than a primary-key clash is raised as a
                    // GeneralError.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralError, dbEx);
                }
            }
        }

        /// <summary>
        /// Inserts one note for a process. Before the SQL runs, the method checks the actioned
        /// rules and the note text, fills in a missing id, and splits the creation time into a
        /// whole-second date plus a separate millisecond column.
        /// </summary>
        public void AddProcessNote(ProcessIdentity processIdentity, ProcessNote processNote)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("notes", processNote);
            try
            {
                // A note marked as actioned must carry actioned text; this is checked before the
                // command is built.
                if (processNote.Actioned == Convert.ToInt16(ActionedType.Yes, CultureInfo.InvariantCulture) && string.IsNullOrEmpty(processNote.ActionedText))
                {
                    // User errors raised inside the try are not DbException, so they reach the
                    // caller unwrapped.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidActionedProcessNote, null);
                }
                string sqlString = @"INSERT INTO BUSINESS_PROCESS_NOTE 
                                    (UNIQUE_ID, PROCESS_ID, CREATOR_ID, CREATION_DATE, CREATION_DATE_MILLISECS, PROCESS_NOTE, 
                                    ACTIONED, ACTIONED_BY, ACTIONED_DATE, ACTIONED_TEXT)
                               VALUES 
                                    (@UniqueId, @ProcessId, @ResourceId, @CreationDate, @CreationDateMilliSecs, @Notes, 
                                    @Actioned, @ActionedBy, @ActionedDate, @ActionedText)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainRepositoryDatabase);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                // Null or empty note text is rejected with EmptyProcessNote.
                if (string.IsNullOrEmpty(processNote.Notes))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EmptyProcessNote, null);
                }
                // A note without an id gets a new GUID string, written back onto the note object.
                if (string.IsNullOrEmpty(processNote.Identity.Id))
                {
                    processNote.Identity.Id = BinaryConverter.GenerateGuid();
                }

                databaseAccessor.AddInParameter(dbCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(processNote.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The creator's id is stored as the note's resource id.
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(processNote.Creator.Id));
                DateTime processNow = DateTime.Now;
                // The current time is cut down to whole seconds; the milliseconds are stored in
                // their own column.
                DateTime now = new DateTime(processNow.Year, processNow.Month, processNow.Day, processNow.Hour, processNow.Minute, processNow.Second);
                if (processNote.CreatedDate == default(DateTime))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CreationDate", DbType.DateTime, now);
                    // The milliseconds come from the same processNow read as the creation date.
                    // For example, 10:15:30.457 gives CreationDate 10:15:30 and
                    // CreationDateMilliSecs 457.
                    databaseAccessor.AddInParameter(dbCommand, "@CreationDateMilliSecs", DbType.Int32, processNow.Millisecond);

                }
                else
                {
                    // A caller-supplied creation date is passed as given, and its millisecond part
                    // is also stored separately.
                    databaseAccessor.AddInParameter(dbCommand, "@CreationDate", DbType.DateTime, processNote.CreatedDate);
                    databaseAccessor.AddInParameter(dbCommand, "@CreationDateMilliSecs", DbType.Int32, processNote.CreatedDate.Millisecond);

                }
                databaseAccessor.AddInParameter(dbCommand, "@Notes", DbType.String, processNote.Notes);
                // The actioned value is stored as given; only the Yes value leads to actioned
                // details being written.
                databaseAccessor.AddInParameter(dbCommand, "@Actioned", DbType.Int16, processNote.Actioned);

                // adding actioned details
                if (processNote.Actioned == Convert.ToInt16(ActionedType.Yes, CultureInfo.InvariantCulture))
                {
                    // An actioned note stores who actioned it and the text, both taken from the
                    // note.
                    databaseAccessor.AddInParameter(dbCommand, "@ActionedBy", DbType.Binary,
                                     BinaryConverter.ConvertStringToByte(processNote.ActionedByResource.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@ActionedText", DbType.String, processNote.ActionedText);
                    // A missing (null or default) ActionedDate defaults to the current time with its
                    // milliseconds kept, unlike the creation date.
                    if (processNote.ActionedDate.GetValueOrDefault() == default(DateTime))
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@ActionedDate", DbType.DateTime, DateTime.Now);
                    }
                    else
                    {
                        // The caller's ActionedDate is used when it holds a non-default value.
                        databaseAccessor.AddInParameter(dbCommand, "@ActionedDate", DbType.DateTime, processNote.ActionedDate);
                    }
                }
                else
                {
                    // A note that is not actioned stores NULL for all three actioned columns.
                    databaseAccessor.AddInParameter(dbCommand, "@ActionedBy", DbType.Binary, DBNull.Value);
                    databaseAccessor.AddInParameter(dbCommand, "@ActionedDate", DbType.DateTime, DBNull.Value);
                    databaseAccessor.AddInParameter(dbCommand, "@ActionedText", DbType.String, DBNull.Value);
                }

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralError, dbEx);
            }
        }

        /// <summary>
        /// Inserts one PROCESS_REFERENCE row per .NET reference, all tagged with the process id and
        /// version from processIdentity. An empty collection returns without touching the database.
        /// </summary>
        public void AddProcessDotNetReferences(ProcessIdentity processIdentity, DotNetReferenceIdentityCollection associatedDotNetReferences)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("associatedDotNetReferences", associatedDotNetReferences);

            // The empty check happens before the try, so no accessor is created for an empty list.
            if (associatedDotNetReferences.Count() == 0)
                return;

            try
            {
                string sqlString = @"INSERT INTO PROCESS_REFERENCE (PROCESS_ID, VERSION, REFERENCE_ID, REFERENCE_TYPE, REFERENCE_NAME)
                VALUES (@ProcessId, @Version, @ReferenceId, @ReferenceType, @ReferenceName)";
                // One accessor is shared by the loop; each reference gets its own command.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainRepositoryDatabase);

                foreach (DotNetReferenceIdentity associatedDotNetReference in associatedDotNetReferences)
                {
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    // Every row takes its version from processIdentity, not from the reference.
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@ReferenceId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedDotNetReference.ReferenceId));
                    // ReferenceType is passed as held on the reference, under an Int16 parameter.
                    databaseAccessor.AddInParameter(dbCommand, "@ReferenceType", DbType.Int16, associatedDotNetReference.ReferenceType);
                    //Add ReferenceName
                    if (!string.IsNullOrEmpty(associatedDotNetReference.ReferenceName))
                        databaseAccessor.AddInParameter(dbCommand, "@ReferenceName", DbType.String, associatedDotNetReference.ReferenceName);
                    else
                        databaseAccessor.AddInParameter(dbCommand, "@ReferenceName", DbType.String, DBNull.Value);
                    // A failure on one reference stops the loop; rows inserted before it are kept.
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbEx)
            {
                // Database errors from any insert become a GeneralError system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralError, dbEx);
            }
        }

        /// <summary>
        /// Inserts process references, each carrying its own process id and version. During an
        /// upgrade a primary-key clash on a named reference updates the existing row, and the loop
        /// goes on to the next reference.
        /// </summary>
        public void AddProcessReferences(ProcessReferenceCollection references, bool isUpgrade)
        {
            ArgumentValidator.ValidateForNotNull("references", references);
            // Each reference has its own try, so an upgrade clash on one reference does not stop
            // the rest.
            foreach (ProcessReference associatedDotNetReference in references)
            {
                try
                {
                    string sqlString = @"INSERT INTO PROCESS_REFERENCE (PROCESS_ID, VERSION, REFERENCE_ID, REFERENCE_TYPE, REFERENCE_NAME)
							   VALUES (@ProcessId, @Version, @ReferenceId, @ReferenceType, @ReferenceName)";

                    // A new accessor and command are created for every reference.
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString,DatabaseType.MainRepositoryDatabase);
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedDotNetReference.ProcessIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, associatedDotNetReference.ProcessIdentity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@ReferenceId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedDotNetReference.Id));
                    // The name is bound as given; unlike the .NET reference insert, an empty name
                    // is not turned into NULL here.
                    databaseAccessor.AddInParameter(dbCommand, "@ReferenceName", DbType.String, associatedDotNetReference.Name);
                    // ReferenceType goes through int to short to fit the Int16 parameter.
                    databaseAccessor.AddInParameter(dbCommand, "@ReferenceType", DbType.Int16, (short)(int)associatedDotNetReference.ReferenceType);
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                   
                }
                catch (DbException dbEx)
                {
                    // The update path applies only when both hold: the error is a primary-key
                    // clash and isUpgrade is true.
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.MainRepositoryDatabase) && isUpgrade)
                    {
                        //On upgrade the reference may already exist, so the existing row is updated instead.
                        if (!string.IsNullOrEmpty(associatedDotNetReference.Name))
                        {
                            // UpdateProcessReference receives the whole reference, so the stored
                            // row takes the values now held on it.
                            UpdateProcessReference(associatedDotNetReference);
                        }
                        else
                        {
                            // An upgrade clash on a reference without a name cannot be updated and
                            // is raised as a GeneralError.
                            throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralError, dbEx);
                        }
                    }
                    else
                    {
                        // Outside an upgrade, or for any other database error, the exception is
                        // wrapped and the loop stops; references inserted before it stay in place.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralError, dbEx);
                    }
                }
            }
        }

    }
}
