/*
 * Inserts resources and roles into the SQL Server tables behind the main connection string. Each
 * public method builds its own DatabaseAccessor and parameterised commands, and converts every
 * string id to binary with BinaryConverter before binding. The server id and the default query ids
 * come from GlobalSettings, which is shared process state. SQL failures go through
 * ExceptionHandler: a primary key clash becomes a user exception with the resource id or name
 * code, and any other SQL error becomes a system exception with the connection-failure code. Some
 * inputs are updated on the caller's objects as part of the insert.
 */
#define CODE_ANALYSIS
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net.NetworkInformation;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.Server;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Database;
using Microsoft.Data.SqlClient;


namespace DalsaTix.Repository.SqlCommon
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        private const string INRESOURCEIDS = "{inResourceIds}";

        /// <summary>
        /// add a new resource
        /// </summary>        
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public void AddResourceDetails(Resource resource,
                    string password,
                    short managerialLevel,
                    double fixedCostRate,
                    double variableCostRate,
                    short variableCostPeriod,
                    CategoryIdentity workingCategory,
                    ResourceIdentity workingGroup,
                    DateTime? startDate,
                    DateTime? endDate,
                    string securityKey,
                    ResourceIdentity lastModifiedResource,
                    WorkAllocationRuleIdentity workAllocationIdentity,
                    bool isImport, ResourceExtraSettings resourceExtraSettings = null)
        {
            // Validates the resource and binds one insert into AW_RESOURCE, then executes it.
            // After that it writes the dependent records in order: the network name entry when
            // NTName is set, then the performance detail, then the extension fields. These
            // argument checks run before the try block, so their exceptions reach the caller
            // without the SQL error mapping at the end of the method.
            ArgumentValidator.ValidateForNotNull("WorkerResource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resource.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceName", resource.Identity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceCategoryId", resource.Category.Id);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", lastModifiedResource);
            // Only the id of the modifying resource is required. It is written as
            // LAST_MODIFIED_RESOURCE_ID and is also the subject of the category access check
            // below.
            ArgumentValidator.ValidateForNotNull("ResourceId", lastModifiedResource.Id);

          
            // Everything in this block is covered by the catch at the end. That catch maps SQL
            // Server errors and rethrows all other exceptions unchanged, including the validation
            // errors raised here.
            try
            {
                // Skill and security levels must lie in 1 to 10 inclusive. For example,
                // SkillLevelMax 0 or 11 is rejected and 10 passes. All three bounds are checked
                // before any database access.
                if (resource.SkillLevelMax > 10 || resource.SkillLevelMax < 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_VALIDATION_SKILL_LEVEL_OUTOFRANGE, null);
                }

                if (resource.SkillLevelMin > 10 || resource.SkillLevelMin < 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_VALIDATION_SKILL_LEVEL_OUTOFRANGE, null);
                }
                if (resource.SecurityLevel > 10 || resource.SecurityLevel < 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_VALIDATION_SECURITY_LEVEL_OUTOFRANGE, null);
                }

                var categoryReader = new DalsaTix.Core.Categories.CategoryReader();

                if (string.IsNullOrEmpty(resource.Category.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_DATABASE_CONSTRAINT_NOCATEGORYID, null);
                }

                // The modifying resource must have access to the category the new resource is
                // placed in. Otherwise the insert is refused with a security violation before
                // anything is written.
                if (!categoryReader.HasAccess(lastModifiedResource, resource.Category))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_SECURITY_VIOLATION_FOR_RESOURCE, null);
                }

                // A missing Server object is created first so that the next line cannot fail on
                // null.
                if (resource.Server == null)
                {
                    resource.Server = new ServerIdentity();
                }

                // The server id is always replaced with the current server's id from
                // GlobalSettings. This overwrites any value the caller set on the resource.
                resource.Server.Id = GlobalSettings.ServerId;

                // Imports skip CheckSupervisor, so imported records are written with whatever
                // supervisor they carry.
                if (!isImport)
                {
                    CheckSupervisor(resource.Supervisor, managerialLevel);
                }

                //aw_resource
                string addResourceStatement = @"INSERT INTO AW_RESOURCE (RESOURCE_TYPE, SKILL_LEVEL_MAX, SKILL_LEVEL_MIN, SECURITY_LEVEL, CHARGE_FIXED_RATE, UNIT_CHARGE_RATE,UNIT_TYPE,RESOURCE_ID, RESOURCE_NAME,SUPERVISOR_ID,SERVER_ID, UNIT_DURATION_IN_SECONDS, MANAGERIAL_LEVEL, PASSWORD, EMAIL_ADDRESS, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, 
			                 WORKING_CATEGORY_ID,WORKING_GROUP_ID,WORKALLOCATIONRULE_ID,START_DATE,END_DATE, SECURITY_KEY, PERSONA_ID, JOBLIST_QUERY_ID, WORKQUEUE_QUERY_ID, PHONE_NUMBER, FAILED_LOGON_ATTEMPTS, IS_LOCKED_OUT, CHANGE_PASSWORD_ON_NEXT_LOGON, LOCKED_OUT_DATETIME {0}) 
                             VALUES(@ResourceType, @SkillLevelMax, @SkillLevelMin, @SecurityLevel, @ChargeFixedRate, @UnitChargeRate, @UnitType, @ResourceId, @ResourceName, @SupervisorId, @ServerId, @UnitDurationInSeconds, @ManagerialLevel, @Password, @EmailAddress, @CategoryId, @LastModifiedDate, @LastModifiedResourceId, 
			                 @WorkingCategoryId, @WorkingGroupId, @WorkallocationruleId, @StartDate, @EndDate, @SecurityKey, @PersonaId, @JobListQueryId, @WorkQueueQueryId, @PhoneNumber, @FailedLogonAttempts, @IsLockedOut, @ChangePasswordOnNextLogon, @LockedOutDateTime {1})";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string xmlSettings = string.Empty;
                string xmlSettingsParameter = string.Empty;
                // The statement's {0} and {1} placeholders receive the SETTINGS_XML column and its
                // @SettingsXml parameter only when extra settings are supplied. With null settings
                // both become empty strings, so the column is left out. @SettingsXml is then never
                // bound, which matches the check near the end of the method.
                if (resourceExtraSettings != null)
                {
                    xmlSettings = ", AW_RESOURCE.SETTINGS_XML ";
                    xmlSettingsParameter = ", @SettingsXml ";
                }
                addResourceStatement = string.Format(CultureInfo.InvariantCulture, addResourceStatement, xmlSettings, xmlSettingsParameter);

                DatabaseCommand dbAddResourceCommand = databaseAccessor.GetSqlStringCommand(addResourceStatement);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@ResourceType", DbType.Int16, resource.Identity.ResourceType);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@SkillLevelMax", DbType.Int16, resource.SkillLevelMax);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@SkillLevelMin", DbType.Int16, resource.SkillLevelMin);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@SecurityLevel", DbType.Int16, resource.SecurityLevel);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@ChargeFixedRate", DbType.Double, fixedCostRate);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@UnitChargeRate", DbType.Double, variableCostRate);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@UnitType", DbType.Int16, variableCostPeriod);
                // Ids are held as strings and stored as binary, so every id column goes through
                // BinaryConverter.ConvertStringToByte.
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
                // The name length check runs before the command executes, so any exception it
                // raises leaves no row written.
                CheckResourceNameLength(resource);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@ResourceName", DbType.String, resource.Identity.Name);

                // A supervisor is optional: a null supervisor or an empty id is written as NULL.
                if (resource.Supervisor != null && !string.IsNullOrEmpty(resource.Supervisor.Id))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@SupervisorId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Supervisor.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@SupervisorId", DbType.Binary, DBNull.Value);
                }
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                // Maps the cost period code to a unit length in seconds. Code 0 gives 86400 (one
                // day), 1 gives 3600 (one hour), and any other value, such as 2 or -1, gives 60
                // (one minute). The initial 1 is always replaced by one of the branches.
                int unitDurationInSeconds = 1;
                if (variableCostPeriod == 0)
                {
                    unitDurationInSeconds = 1 * 3600 * 24;
                }
                else if (variableCostPeriod == 1)
                {
                    unitDurationInSeconds = 1 * 3600;
                }
                else
                {
                    unitDurationInSeconds = 1 * 60;
                }

                databaseAccessor.AddInParameter(dbAddResourceCommand, "@UnitDurationInSeconds", DbType.Int32, unitDurationInSeconds);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@ManagerialLevel", DbType.Int16, managerialLevel);

                // A null or empty password is stored as NULL rather than as an empty string. The
                // email address below follows the same rule.
                if (!string.IsNullOrEmpty(password))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@Password", DbType.String, password);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@Password", DbType.String, DBNull.Value);
                }

                if (!string.IsNullOrEmpty(resource.EmailAddress))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@EmailAddress", DbType.String, resource.EmailAddress);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@EmailAddress", DbType.String, DBNull.Value);
                }

                databaseAccessor.AddInParameter(dbAddResourceCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Category.Id));
                // DateTime.MinValue marks an unset date. It is replaced with the local current
                // time and written back to the caller's resource, so the object and the row carry
                // the same value.
                if (resource.LastModifiedDate == DateTime.MinValue)
                {
                    resource.LastModifiedDate = DateTime.Now;
                }

                databaseAccessor.AddInParameter(dbAddResourceCommand, "@LastModifiedDate", DbType.DateTime, resource.LastModifiedDate);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

                //Add Working Category
                if (workingCategory != null && !string.IsNullOrEmpty(workingCategory.Id))
                {
                    // A null working category or an empty id yields NULL.
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@WorkingCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(workingCategory.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@WorkingCategoryId", DbType.Binary, DBNull.Value);
                }

                // The working group is stored only when IsWorkingGroupPresentOnSystem confirms it.
                // A group that fails that check is written as NULL instead of raising an error.
                // The null and empty tests come first, so the lookup is skipped for missing ids.
                if (workingGroup != null && !string.IsNullOrEmpty(workingGroup.Id) && IsWorkingGroupPresentOnSystem(workingGroup))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@WorkingGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(workingGroup.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@WorkingGroupId", DbType.Binary, DBNull.Value);
                }

                // This id uses IsNullOrWhiteSpace, unlike the other optional ids, so an id made
                // only of spaces is also written as NULL.
                if (workAllocationIdentity != null && !string.IsNullOrWhiteSpace(workAllocationIdentity.Id))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@WorkallocationruleId", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@WorkallocationruleId", DbType.Binary, DBNull.Value);
                }

                databaseAccessor.AddInParameter(dbAddResourceCommand, "@StartDate", DbType.DateTime, startDate);
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@EndDate", DbType.DateTime, endDate);

                // The security key follows the same optional rule: an empty or null key is stored
                // as NULL.
                if (!string.IsNullOrEmpty(securityKey))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@SecurityKey", DbType.Binary, BinaryConverter.ConvertStringToByte(securityKey));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@SecurityKey", DbType.Binary, DBNull.Value);
                }

                // Persona, phone number, lock-out state and the password-change flag exist only on
                // WorkerResource. For any other resource the cast yields null, and these columns
                // get NULL or false.
                WorkerResource workerResource = resource as WorkerResource;
                if (workerResource != null && workerResource.PersonaIdentity != null && !string.IsNullOrEmpty(workerResource.PersonaIdentity.Id))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@PersonaId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerResource.PersonaIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@PersonaId", DbType.Binary, DBNull.Value);
                }

                //the default joblist query id and the default workqueue query id will be saved
                databaseAccessor.AddInParameter(dbAddResourceCommand, "@JobListQueryId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(GlobalSettings.ServerSettings.ServerEntity.DefaultJobListQueryIdentity.Id));

                databaseAccessor.AddInParameter(dbAddResourceCommand, "@WorkQueueQueryId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(GlobalSettings.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity.Id));

                // Phone Number
                if ((workerResource != null) && ((workerResource.PhoneNumber != null) && (!string.IsNullOrEmpty(workerResource.PhoneNumber))))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@PhoneNumber", DbType.String, workerResource.PhoneNumber);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@PhoneNumber", DbType.String, DBNull.Value);
                }

               // A new resource always starts with zero failed logon attempts, whatever the object
               // carries.
               databaseAccessor.AddInParameter(dbAddResourceCommand, "@FailedLogonAttempts", DbType.Int16, 0);
                if ((workerResource != null))
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@IsLockedOut", DbType.Boolean, workerResource.IsLockedOut);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@IsLockedOut", DbType.Boolean, false);
                }
                
                // The lock-out time is stored only for a locked-out worker. A locked worker with a
                // stored time keeps that time, and one without a time gets the current local time.
                // Unlocked and non-worker resources get NULL. For example, IsLockedOut true with
                // LockedOutDateTime null writes DateTime.Now.
                if ((workerResource != null)  && (workerResource.IsLockedOut == true))
                {
                    if ((workerResource.LockedOutDateTime.HasValue))
                    {
                        databaseAccessor.AddInParameter(dbAddResourceCommand, "@LockedOutDateTime", DbType.DateTime, workerResource.LockedOutDateTime);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(dbAddResourceCommand, "@LockedOutDateTime", DbType.DateTime, DateTime.Now);
                    }
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@LockedOutDateTime", DbType.DateTime, DBNull.Value);
                }
                if (workerResource != null)
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@ChangePasswordOnNextLogon", DbType.Boolean, workerResource.ChangePasswordOnNextLogon);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@ChangePasswordOnNextLogon", DbType.Boolean, false);
                }

                // This matches the placeholder choice above: @SettingsXml is bound only when the
                // column was added to the statement. The federated provider date is stamped on the
                // caller's object before serialisation, so the stored XML carries the insert time.
                if (resourceExtraSettings != null)
                {
                    if (resourceExtraSettings.FederatedSecuritySettings != null)
                    {
                        resourceExtraSettings.FederatedSecuritySettings.ProviderLastModifiedDate = DateTime.Now;
                    }
                    databaseAccessor.AddInParameter(dbAddResourceCommand, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(resourceExtraSettings));
                }

                // The AW_RESOURCE row is written here, and the follow-up steps below run only
                // after this succeeds.
                databaseAccessor.ExecuteNonQuery(dbAddResourceCommand);

                // When an NT name is set, its length is checked and a network resource entry is
                // added. Without one, resource types 0 and 32 raise a user error that names the
                // resource. Other types continue without a network entry.
                if (!string.IsNullOrEmpty(resource.NTName))
                {
                    CheckUserNameLength(resource);
                    AddToNetworkResource(resource);
                }
                else if (resource.ResourceType == 0 || resource.ResourceType == 32)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_VALIDATION_NTNAME_REQUIRED, null, resource.Identity.Name);
                }

                //adding the resource performance detail
                this.AddResourcePerformanceDetails(resource.Identity, 1, 1, null, isImport);

                // Extension fields are saved last and attributed to the same modifying resource.
                this.AddResourceExtension(resource.ExtensionFields, resource.Identity, lastModifiedResource);
            }
            catch (Exception ex)
            {
                // SQL Server errors from any step above, including the follow-up writes, are
                // translated here. A primary key clash becomes a user error with the resource id
                // or name constraint code, and any other SQL error becomes a system error. Other
                // exceptions are rethrown with a bare throw, so their original stack trace is
                // kept.
                SqlException sqlExp = ex as SqlException;
                if (sqlExp != null)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(sqlExp, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.S_DATABASE_CONSTRAINT_RESOURCEIDORNAME, sqlExp);
                    }
                    throw ExceptionHandler.CreateSystemException(ErrorCode.S_DB_CONNECTION_FAILED, sqlExp);
                }
                throw;
            }
        }

        /// <summary>
        /// add a resource/group into manual work allocation excluding resource
        /// </summary>
        /// <param name="resourceIdentity">The identity of the resource/group</param>
        public void ExcludeFromManualWorkAllocation(ResourceIdentity resourceIdentity)
        {
            // Adds one MANUAL_ALLOC_EXCL_RES row holding the binary form of the resource id.
            // Adding an id that is already present counts as success, because the inner catch
            // swallows the primary key error. The call can therefore be repeated for the same
            // resource.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);
            try
            {
                string insertStatement = @"INSERT INTO MANUAL_ALLOC_EXCL_RES (RESOURCE_ID) VALUES (@ResourceId)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(insertStatement);
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                try
                {
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
                catch (SqlException sqlExp)
                {
                    // Only primary key clashes are ignored. Any other failure of the insert
                    // becomes a system exception.
                    if (!DatabaseAccessor.IsPrimaryKeyConstraintError(sqlExp, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.S_DB_CONNECTION_FAILED, sqlExp);
                    }
                }
            }
            catch (SqlException sqlExp)
            {
                // This outer handler covers SQL errors raised while the accessor and command are
                // being prepared, outside the inner try.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(sqlExp, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_DATABASE_CONSTRAINT_RESOURCEIDORNAME, sqlExp);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.S_DB_CONNECTION_FAILED, sqlExp);
            }
        }

        /// <summary>
        /// add roles
        /// </summary>
        public void AddRoles(RoleCollection roles, RoleType roleType, bool ignoreDuplicates, ResourceIdentity lastModifiedResource)
        {
            // Writes each role whose RoleType equals roleType as an AW_RESOURCE row, then links
            // its associated resources in GROUP_MEMBERS. Roles of other types are skipped without
            // error. Each role has its own error handling, so rows already written for earlier
            // roles stay in place when a later role fails.
            ArgumentValidator.ValidateForNotNull("roles", roles);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                foreach (Role role in roles)
                {
                    try
                    {
                        if (roleType != role.RoleType)
                        {
                            continue;
                        }

                        // A role without a security key gets a newly generated key. The role
                        // object itself is updated, so the caller sees the value that was stored.
                        if (string.IsNullOrEmpty(role.SecurityKey))
                        {
                            role.SecurityKey = BinaryConverter.GenerateGuid();
                        }

                        string addResourceRoleCommand = @"INSERT INTO AW_RESOURCE (RESOURCE_TYPE,SKILL_LEVEL_MAX,SKILL_LEVEL_MIN,SECURITY_LEVEL,CHARGE_FIXED_RATE,
                                       UNIT_CHARGE_RATE,UNIT_TYPE,RESOURCE_ID,RESOURCE_NAME,SUPERVISOR_ID,SERVER_ID, UNIT_DURATION_IN_SECONDS,
                                       MANAGERIAL_LEVEL, PASSWORD, EMAIL_ADDRESS, CATEGORY_ID, WORKING_CATEGORY_ID, 
                                       LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, SECURITY_KEY, FAILED_LOGON_ATTEMPTS, IS_LOCKED_OUT, CHANGE_PASSWORD_ON_NEXT_LOGON) VALUES
                                       (@ResourceType, @SkillLevelMax, @SkillLevelMin, @SecurityLevel, @ChargeFixedRate, 
                                        @UnitChargeRate, @UnitType, @ResourceId, @ResourceName, @SupervisorId, @ServerId,@UnitDurationInSeconds,
                                        @ManagerialLevel,@Password, @EmailAddress,@CategoryId,@WorkingCategoryId, @LastModifiedDate, @LastModifiedResourceId, @SecurityKey, @FailedLogonAttempts, @IsLockedOut, @ChangePasswordOnNextLogon)";

                        DatabaseCommand dbRoleCommand = databaseAccessor.GetSqlStringCommand(addResourceRoleCommand);


                        // Administrator roles are stored with the administrator resource type, and
                        // every other matching role type is stored as auditor.
                        if (roleType == RoleType.Administrator)
                        {
                            databaseAccessor.AddInParameter(dbRoleCommand, "@ResourceType", DbType.Int16, ResourceType.Administrator);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(dbRoleCommand, "@ResourceType", DbType.Int16, ResourceType.Auditor);
                        }

                        // Roles carry their own skill and security levels. Their cost fields are
                        // zero, the unit duration is 1, the managerial level is fixed at 99, and
                        // no password is stored.
                        databaseAccessor.AddInParameter(dbRoleCommand, "@SkillLevelMax", DbType.Int16, role.MaxSkillLevel);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@SkillLevelMin", DbType.Int16, role.MinSkillLevel);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@SecurityLevel", DbType.Int16, role.SecurityLevel);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@ChargeFixedRate", DbType.Double, 0);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@UnitChargeRate", DbType.Double, 0);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@UnitType", DbType.Int16, 0);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));
                        databaseAccessor.AddInParameter(dbRoleCommand, "@ResourceName", DbType.String, role.Identity.Name);

                        if (role.Supervisor != null && !string.IsNullOrEmpty(role.Supervisor.Id))
                        {
                            databaseAccessor.AddInParameter(dbRoleCommand, "@SupervisorId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Supervisor.Id));
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(dbRoleCommand, "@SupervisorId", DbType.Binary, DBNull.Value);
                        }
                        databaseAccessor.AddInParameter(dbRoleCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                        databaseAccessor.AddInParameter(dbRoleCommand, "@UnitDurationInSeconds", DbType.Int32, 1);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@ManagerialLevel", DbType.Int16, 99);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@Password", DbType.String, DBNull.Value);
                        if (!string.IsNullOrEmpty(role.EmailAddress))
                        {
                            databaseAccessor.AddInParameter(dbRoleCommand, "@EmailAddress", DbType.String, role.EmailAddress);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(dbRoleCommand, "@EmailAddress", DbType.String, DBNull.Value);
                        }
                        // Category and working category are both set to the same fixed id rather
                        // than taken from the role.
                        databaseAccessor.AddInParameter(dbRoleCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                        databaseAccessor.AddInParameter(dbRoleCommand, "@WorkingCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                        databaseAccessor.AddInParameter(dbRoleCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
                        databaseAccessor.AddInParameter(dbRoleCommand, "@SecurityKey", DbType.Binary, BinaryConverter.ConvertStringToByte(role.SecurityKey));
                        // Failed logon attempts, lock-out and password-change are bound as Int16
                        // zero here, whereas AddResourceDetails binds the two flags as Boolean
                        // false.
                        databaseAccessor.AddInParameter(dbRoleCommand, "@FailedLogonAttempts", DbType.Int16, 0);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@IsLockedOut", DbType.Int16, 0);
                        databaseAccessor.AddInParameter(dbRoleCommand, "@ChangePasswordOnNextLogon", DbType.Int16, 0);

                        databaseAccessor.ExecuteNonQuery(dbRoleCommand);

                        // Each associated resource becomes one GROUP_MEMBERS row, with the role as
                        // the group and Internal set to 1. The command variables are reused for
                        // these inserts, and nothing is written when the collection is null or
                        // empty.
                        if (role.AssociatedResources != null && role.AssociatedResources.Count > 0)
                        {
                            foreach (ResourceIdentity resource in role.AssociatedResources)
                            {
                                addResourceRoleCommand = @"INSERT INTO GROUP_MEMBERS (GROUP_RESOURCE_ID, MEMBER_RESOURCE_ID,INTERNAL) 
                                       VALUES(@ParentGroupId, @MemberResourceId, @Internal)";

                                dbRoleCommand = databaseAccessor.GetSqlStringCommand(addResourceRoleCommand);
                                databaseAccessor.AddInParameter(dbRoleCommand, "@ParentGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));
                                databaseAccessor.AddInParameter(dbRoleCommand, "@MemberResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                                databaseAccessor.AddInParameter(dbRoleCommand, "@Internal", DbType.Int16, 1);
                                databaseAccessor.ExecuteNonQuery(dbRoleCommand);
                            }
                        }
                    }
                    catch (SqlException sqlExp)
                    {
                        // When ignoreDuplicates is set, a key clash for this role is dropped and
                        // the loop moves on to the next role. Other SQL failures are still raised.
                        // Member rows not yet inserted for this role are skipped.
                        if (!ignoreDuplicates || !DatabaseAccessor.IsPrimaryKeyConstraintError(sqlExp, DatabaseType.SqlServer))
                        {
                            if (DatabaseAccessor.IsPrimaryKeyConstraintError(sqlExp, DatabaseType.SqlServer))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.S_DATABASE_CONSTRAINT_RESOURCEIDORNAME, sqlExp);
                            }
                            throw ExceptionHandler.CreateSystemException(ErrorCode.S_DB_CONNECTION_FAILED, sqlExp);
                        }
                    }
                }
            }
            catch (SqlException sqlExp)
            {
                // SQL errors raised outside the per-role handler, such as during accessor setup,
                // become system exceptions with the connection-failure code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.S_DB_CONNECTION_FAILED, sqlExp);
            }
        }
    }
}
