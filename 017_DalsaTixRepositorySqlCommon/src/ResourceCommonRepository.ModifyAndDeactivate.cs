/*
 * Writes changes to resource rows, mostly in AW_RESOURCE, covering working group, work allocation
 * rule, supervisor, passwords, deactivation, profile, the SETTINGS_XML document, logon statistics
 * and process skill levels. Each method creates its own DatabaseAccessor on MainDBConnectionString
 * and runs a parameterized SQL Server command, converting string ids to binary first. Most public
 * methods turn a DbException into an UnableToProcessRequest system exception. Some methods report
 * a zero-row update as a user exception. Several methods build on others here: ModifySupervisor
 * first asks IsSupervisorValid, EncryptResourcesGITDetails saves each resource through
 * UpdateResourceExtraSettings, and InternalApplySkillLevelToResourceAndProcess updates first and
 * falls back to an insert.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Data.SqlClient;

using Agility.Common.Validation;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;


namespace DalsaTix.Repository.SqlCommon 
{
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Sets or clears the working group of one resource row; a resourceId that matches no row
        /// raises ResourceNotFound as a user exception.
        /// </summary>
        public void ModifyResourceWorkingGroup(string resourceId, string workingGroupId)
        {
            try
            {
                string updateQuery = @"UPDATE aw_resource 
                                    SET WORKING_GROUP_ID = @WorkingGroupID
                                    WHERE Resource_Id = @ResourceID";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(updateQuery);

                // Ids arrive as strings but the columns are binary, so each id is passed through
                // BinaryConverter.ConvertStringToByte before binding; every id parameter in this
                // file goes through the same conversion.
                dbAccessor.AddInParameter(updateCommand, "@ResourceID", System.Data.DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceId));

                // An empty string is treated like null, so "" clears WORKING_GROUP_ID instead of
                // being converted.
                if (string.IsNullOrEmpty(workingGroupId))
                {
                    dbAccessor.AddInParameter(updateCommand, "@WorkingGroupID", DbType.Binary, DBNull.Value);
                }
                else
                {
                    dbAccessor.AddInParameter(updateCommand, "@WorkingGroupID", System.Data.DbType.Binary,
                        BinaryConverter.ConvertStringToByte(workingGroupId));
                }

                int recordsAffected = dbAccessor.ExecuteNonQuery(updateCommand);

                // ExecuteNonQuery returns the number of matched rows, and zero means no
                // AW_RESOURCE row has this Resource_Id; SQL Server also counts a row whose value
                // is rewritten unchanged, so repeating the same call does not throw.
                if (recordsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFound, null);
                }
            }
            catch(DbException dbException)
            {
                // Database failures reach callers as an UnableToProcessRequest system exception
                // that carries the original DbException; most methods below wrap errors the same
                // way.
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// The group is found by Resource_Id in AW_RESOURCE, so groups are rows of the resource
        /// table; a null or empty ruleId clears WORKALLOCATIONRULE_ID, and a groupId that matches
        /// no row raises ResourceNotFound.
        /// </summary>
        public void AssignWorkAllocationRuleToGroup(string groupId, string ruleId)
        {
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string updateQuery = @"UPDATE AW_RESOURCE 
                                    SET WORKALLOCATIONRULE_ID = @RuleID
                                    WHERE Resource_Id = @GroupID";
                DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(updateQuery);

                dbAccessor.AddInParameter(updateCommand, "@GroupID", System.Data.DbType.Binary,
                    BinaryConverter.ConvertStringToByte(groupId));

                if (!string.IsNullOrEmpty(ruleId))
                {
                    dbAccessor.AddInParameter(updateCommand, "@RuleID", System.Data.DbType.Binary,
                        BinaryConverter.ConvertStringToByte(ruleId));
                }
                else
                {
                    dbAccessor.AddInParameter(updateCommand, "@RuleID", System.Data.DbType.Binary,
                        DBNull.Value);
                }

                int recordsAffected = dbAccessor.ExecuteNonQuery(updateCommand);

                if (recordsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Validation runs before any write: when IsSupervisorValid returns false,
        /// InvalidSupervisor is thrown and AW_RESOURCE is not touched.
        /// </summary>
        public void ModifySupervisor(string resourceId, string supervisorId)
        {
            try
            {
                bool result = IsSupervisorValid(resourceId, supervisorId);
                if (result)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString,
                                                            DatabaseType.SqlServer);
                    string sqlQuery = @"UPDATE AW_RESOURCE SET SUPERVISOR_ID = @SupervisorId
							WHERE RESOURCE_ID = @ResourceId";
                    DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(sqlQuery);

                    dbAccessor.AddInParameter(updateCommand, "@ResourceId", System.Data.DbType.Binary,
                        BinaryConverter.ConvertStringToByte(resourceId));
                    // A null or empty supervisorId writes NULL, but only after IsSupervisorValid
                    // has already accepted that value.
                    if (!string.IsNullOrEmpty(supervisorId))
                    {
                        dbAccessor.AddInParameter(updateCommand, "@SupervisorId", System.Data.DbType.Binary,
                            BinaryConverter.ConvertStringToByte(supervisorId));
                    }
                    else
                    {
                        dbAccessor.AddInParameter(updateCommand, "@SupervisorId", DbType.Binary, DBNull.Value);
                    }

                    // This method does not check the affected-row count, so a resourceId that
                    // matches no row finishes without an exception.
                    dbAccessor.ExecuteNonQuery(updateCommand);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSupervisor, null);
                }
            }
            catch (DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Writes each user's password together with one change-on-next-logon flag that applies to
        /// the whole batch.
        /// </summary>
        public void UpdateResourcesWithNewPassword(
            UserSummaryCollection userSummaries, bool changePasswordOnNextLogOn)
        {
            //Validate Arguments
            ArgumentValidator.ValidateForNotNull("userSummaries", userSummaries);

            // An empty collection returns before any accessor is created; the validator above has
            // already rejected a null collection.
            if (userSummaries.Count() == 0)
            {
                return;			
            }

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(
                    MainDBConnectionString, DatabaseType.SqlServer);

                // Each summary gets its own command and execution, and no transaction is opened
                // here, so a DbException on one user stops the loop while rows written earlier
                // stay written.
                foreach (UserSummary userSummary in userSummaries)
                {
                    string updateQuery = @"UPDATE AW_RESOURCE SET PASSWORD = @Password, CHANGE_PASSWORD_ON_NEXT_LOGON = @ChangePasswordOnNextLogOn WHERE RESOURCE_ID = @ResourceId";
                    DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(updateQuery);

                    dbAccessor.AddInParameter(updateCommand, "@ChangePasswordOnNextLogOn", 
                        DbType.Boolean, changePasswordOnNextLogOn);

                    dbAccessor.AddInParameter(updateCommand, "@ResourceId", 
                        DbType.Binary, BinaryConverter.ConvertStringToByte(userSummary.ResourceIdentity.Id));

                    // The value from UserIdentityWithPassword.Password is stored exactly as given;
                    // this method does no hashing or encryption of its own.
                    dbAccessor.AddInParameter(updateCommand, "@Password", 
                        DbType.String, userSummary.UserIdentityWithPassword.Password);
                    dbAccessor.ExecuteNonQuery(updateCommand);
                }
            }
            catch (DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Deactivates a resource by setting END_DATE instead of deleting the row, and records who
        /// made the change and when.
        /// </summary>
        public void DeactivateResource(string resourceId, ResourceIdentity lastModifiedResource)
        {
            //Validate Arguments
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            try
            {
                // Both timestamps come from a single local DateTime.Now read, so END_DATE is
                // exactly one day before LAST_MODIFIED_DATE; a call at 14:00 sets the end date to
                // 14:00 of the previous day, which is already in the past.
                DateTime currentDate = DateTime.Now;
                DateTime deactivationDate = currentDate.AddDays(-1);

                string UpdateQuery = @"UPDATE AW_RESOURCE SET END_DATE = @DeactivatedDate, LAST_MODIFIED_DATE = @UpdatedDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedResource WHERE RESOURCE_ID= @ResourceID";
                DatabaseAccessor DbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand UpdateCommand = DbAccessor.GetSqlStringCommand(UpdateQuery);

                DbAccessor.AddInParameter(UpdateCommand, "@ResourceID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                DbAccessor.AddInParameter(UpdateCommand, "@LastModifiedResource", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
                DbAccessor.AddInParameter(UpdateCommand, "@UpdatedDate", System.Data.DbType.DateTime, currentDate);
                DbAccessor.AddInParameter(UpdateCommand, "@DeactivatedDate", System.Data.DbType.DateTime, deactivationDate);

                int recordsAffected = DbAccessor.ExecuteNonQuery(UpdateCommand);
                // Zero rows means resourceId matched nothing, and this is reported as
                // ResourceNotFound.
                if (recordsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFound, null);
                }
            }
            catch(DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Rewrites the name, working category, profile settings and SETTINGS_XML of one resource,
        /// and also the picture columns when the picture condition holds; the SQL text and the
        /// parameter bindings are both chosen by the same conditions and must stay in step.
        /// </summary>
        public void UpdateResourceProfile(ResourceProfile resourceProfile , ResourceExtraSettings resourceExtraSettings)
        {
            ArgumentValidator.ValidateForNotNull("resourceProfile", resourceProfile);
            ArgumentValidator.ValidateForNotNull("resourceProfile Identity", resourceProfile.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceProfile Identity Id", resourceProfile.Identity.Id);

            try
            {                
                //Update profile picture only when  resource is not loaded from database.. since image is not loaded from DB,null check is sufficient
                bool isProfilePictureUpdate = (resourceProfile.ProfilePicture != null 
                        && resourceProfile.ProfilePicture.Length > 0) ||string.IsNullOrEmpty(resourceProfile.ProfilePictureName);

                // isProfilePictureUpdate is true when the picture bytes are non-empty or when
                // ProfilePictureName is null or empty. With null bytes and the name "a.png" both
                // picture columns stay untouched; with null bytes and an empty name they are
                // rewritten from those empty values.
                string updateQuery = @"UPDATE AW_RESOURCE
                                    SET RESOURCE_NAME = @resourceName, 
                                        WORKING_CATEGORY_ID = @WorkingCategoryId,
                                        PROFILE_SETTINGS = @ProfileSettings,
                                        SETTINGS_XML = @SettingsXml";
                     
                if (isProfilePictureUpdate)
                {
                    updateQuery += @", PROFILE_PICTURE_FILENAME = @ProfilePictureName";
                    // On Azure only PROFILE_PICTURE_FILENAME is written and PROFILE_PICTURE is
                    // left out of the statement; the binding block below applies the same IsAzure
                    // test.
                    if (!ConfigSettings.IsAzure())
                    {
                        updateQuery += ", PROFILE_PICTURE = @ProfilePicture";
                    }
                }

                // The WHERE clause is appended last, after every optional SET fragment.
                updateQuery += " WHERE RESOURCE_ID = @ResourceId";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(
                    MainDBConnectionString   , DatabaseType.SqlServer);

                DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(updateQuery);

                dbAccessor.AddInParameter(updateCommand, "@ResourceId", 
                    DbType.Binary, BinaryConverter.ConvertStringToByte(resourceProfile.Identity.Id));
                
                // WorkingCategory is read without a null check, so every profile passed in must
                // have it set.
                dbAccessor.AddInParameter(updateCommand, "@WorkingCategoryId", 
                    DbType.Binary, BinaryConverter.ConvertStringToByte(resourceProfile.WorkingCategory.Id));

                dbAccessor.AddInParameter(updateCommand, "@ResourceName", 
                    DbType.String, resourceProfile.DisplayName);


                // UseRecentList is the only value serialized into PROFILE_SETTINGS.
                string profileSettingsXml = XmlConverter.ConvertToXml(new ResourceProfileSettings { UseRecentList = resourceProfile.UseRecentList });
                StringBuilder profileSettingsSB = new StringBuilder();
                // Only this exact UTF-16 declaration text is removed, so the stored string starts
                // at the root element; any other declaration text from XmlConverter.ConvertToXml
                // would stay in the string.
                profileSettingsXml = profileSettingsXml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                profileSettingsSB.Append(profileSettingsXml);

                // SETTINGS_XML is always in the SET list, so a null resourceExtraSettings binds
                // DBNull and erases any stored settings, such as GIT token settings or the default
                // designer.
                if (resourceExtraSettings != null)
                {
                    dbAccessor.AddInParameter(updateCommand, "@SettingsXml",
                    DbType.Xml, XmlConverter.ConvertToXml(resourceExtraSettings));
                
                }
                else
                {
                    dbAccessor.AddInParameter(updateCommand, "@SettingsXml",
                        DbType.Xml, DBNull.Value);
                }    

                // PROFILE_SETTINGS is bound as a string, while SETTINGS_XML is bound as Xml.
                dbAccessor.AddInParameter(updateCommand, "@ProfileSettings", DbType.String, profileSettingsSB.ToString());

                // These conditions repeat the ones that built the SQL text; if a parameter the
                // text uses is not bound, SQL Server rejects the command.
                if (isProfilePictureUpdate)
                {
                    if (!ConfigSettings.IsAzure())
                    {
                        dbAccessor.AddInParameter(updateCommand, "@ProfilePicture", DbType.Binary, resourceProfile.ProfilePicture);
                    }

                    dbAccessor.AddInParameter(updateCommand, "@ProfilePictureName", DbType.String, resourceProfile.ProfilePictureName);
                }

                dbAccessor.ExecuteNonQuery(updateCommand);
            }
            catch (DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Deletes the TokenSettings node under
        /// ResourceExtraSettings/SourceControlSettings/GITSettings from every resource that has
        /// SETTINGS_XML. XML DML keeps the rest of each document, rows without that node keep their
        /// content, and the WHERE clause skips rows whose settings are NULL.
        /// </summary>
        public void ClearAccessTokensForResources()
        {
            try
            {
                string updateQuery = @"UPDATE awRes
                            SET SETTINGS_XML.modify('delete (/ResourceExtraSettings/SourceControlSettings/GITSettings/TokenSettings)')
                            FROM AW_RESOURCE awRes where SETTINGS_XML IS NOT NULL";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(updateQuery);

                dbAccessor.ExecuteNonQuery(updateCommand);
            }
            catch(DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Replaces the whole SETTINGS_XML document of one resource with the serialized
        /// ResourceExtraSettings, with no merging, so any setting absent from the object is lost;
        /// zero matched rows raises ResourceSettingsNotFound.
        /// </summary>
        public void UpdateResourceExtraSettings(ResourceExtraSettingsSummary federatedSecuritySettingsSummary)
        {
            //Validate Arguments
            ArgumentValidator.ValidateForNotNull("federatedSecuritySettingsSummary", federatedSecuritySettingsSummary);
            ArgumentValidator.ValidateForNotNull("federatedSecuritySettingsSummary.Resource", federatedSecuritySettingsSummary.Resource);

            try
            {
                string updateQuery = @"UPDATE AW_RESOURCE
                                    SET SETTINGS_XML = @settingsXml WHERE RESOURCE_ID = @ResourceId";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(
                    MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(updateQuery);

                dbAccessor.AddInParameter(updateCommand, "@ResourceId", System.Data.DbType.Binary,
                    BinaryConverter.ConvertStringToByte(federatedSecuritySettingsSummary.Resource.Id));
                
                dbAccessor.AddInParameter(updateCommand, "@SettingsXml", System.Data.DbType.Xml, XmlConverter.ConvertToXml(federatedSecuritySettingsSummary.ResourceExtraSettings));

                int recordsAffected = dbAccessor.ExecuteNonQuery(updateCommand);

                if (recordsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceSettingsNotFound, null);
                }
            }
            catch(DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        public void UpdateResourceLogOnDetails(string resourceId, DateTime logOnTime)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateForNotNull("logOnTime", logOnTime);

            try
            {
                // Both columns are incremented inside SQL instead of being read and written back,
                // so each call adds to the stored totals; when no RESOURCE_PERFORMANCE_DETAILS row
                // exists for the resource nothing changes and no error is raised.
                string updateQuery = @"UPDATE RESOURCE_PERFORMANCE_DETAILS SET TOTAL_LOGGED_IN_TIME_IN_SECS = TOTAL_LOGGED_IN_TIME_IN_SECS + @Time, NO_OF_LOGONS = NO_OF_LOGONS + 1 WHERE RESOURCE_ID = @ResourceId";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(
                    MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(updateQuery);

                dbAccessor.AddInParameter(updateCommand, "@ResourceId", System.Data.DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceId));

                // Elapsed time is the local DateTime.Now minus logOnTime, so logOnTime must also
                // be local; a logon 90 seconds ago adds 90 to TOTAL_LOGGED_IN_TIME_IN_SECS. The
                // double from TotalSeconds is bound as Int32.
                dbAccessor.AddInParameter(updateCommand, "@Time", System.Data.DbType.Int32, DateTime.Now.Subtract(logOnTime).TotalSeconds);
                dbAccessor.ExecuteNonQuery(updateCommand);
            }
            catch (DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Re-keys the stored GIT tokens of each resource returned by GetResourcesAuthorizedForGIT.
        /// Both tokens are decrypted with oldSecurityKey and encrypted again with newSecurityKey,
        /// using the resource id in every call, and then the full settings document is saved.
        /// </summary>
        public void EncryptResourcesGITDetails(string oldSecurityKey, string newSecurityKey)
        {
            try
            {
                ResourceExtraSettingsSummaryCollection resources = GetResourcesAuthorizedForGIT();
                foreach (ResourceExtraSettingsSummary resourceExtraSettings in resources)
                {
                    // This chain is read without null checks, so every returned entry must carry
                    // SourceControlSettings, GITSettings and TokenSettings.
                    string accessToken = resourceExtraSettings.ResourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessToken;
                    string refreshToken = resourceExtraSettings.ResourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.RefreshToken;

                    // Both tokens are decrypted before either is encrypted again, and each
                    // CryptoHelper call receives the resource id together with the key.
                    accessToken = CryptoHelper.Decrypt(accessToken, resourceExtraSettings.Resource.Id, oldSecurityKey);
                    refreshToken = CryptoHelper.Decrypt(refreshToken, resourceExtraSettings.Resource.Id, oldSecurityKey);

                    accessToken = CryptoHelper.Encrypt(accessToken, resourceExtraSettings.Resource.Id, newSecurityKey);
                    resourceExtraSettings.ResourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessToken = accessToken;

                    refreshToken = CryptoHelper.Encrypt(refreshToken, resourceExtraSettings.Resource.Id, newSecurityKey);
                    resourceExtraSettings.ResourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.RefreshToken = refreshToken;

                    // Each resource is saved as soon as it has been re-keyed, so a failure partway
                    // through leaves earlier resources under newSecurityKey and the remaining ones
                    // under oldSecurityKey.
                    UpdateResourceExtraSettings(resourceExtraSettings);
                }
            }
            catch(DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Marks every resource that has a stored password to change it at next logon; resources
        /// whose PASSWORD is NULL are left unchanged.
        /// </summary>
        public void UpdateChangePasswordOnNextLogOn()
        {
            try
            {
                DatabaseAccessor DbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string UpdateQuery = @"UPDATE AW_RESOURCE SET CHANGE_PASSWORD_ON_NEXT_LOGON = 1 WHERE PASSWORD is not null";
                DatabaseCommand UpdateCommand = DbAccessor.GetSqlStringCommand(UpdateQuery);
                DbAccessor.ExecuteNonQuery(UpdateCommand);
            }
            catch(DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Stores the default designer inside SETTINGS_XML. A resource with no settings document
        /// receives a new one that holds only DefaultDesigner, while an existing document has only
        /// its first DefaultDesigner text replaced and keeps all other settings.
        /// </summary>
        public void SaveDefaultDesigner(ResourceIdentity resource, short defaultDesigner)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("resource", resource);
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                ResourceExtraSettings resourceExtraSettings = new ResourceExtraSettings();
                resourceExtraSettings.DefaultDesigner = defaultDesigner;

                // The number is placed into the modify() string as a literal instead of being
                // bound, so defaultDesigner 3 produces "with 3". If the row does not exist, EXISTS
                // is false and the ELSE update matches nothing, so nothing is written and no error
                // is raised.
                string updateQuery = string.Format(@" IF(EXISTS(SELECT 1 FROM AW_RESOURCE WHERE RESOURCE_ID = @resourceId AND SETTINGS_XML IS NULL))
                                BEGIN
                                    UPDATE AW_RESOURCE SET SETTINGS_XML= @settingsXML WHERE RESOURCE_ID = @resourceId
                                END
                                ELSE
                                BEGIN
                                    UPDATE AW_RESOURCE SET SETTINGS_XML.modify('replace value of (/ResourceExtraSettings/DefaultDesigner/text())[1] with {0}')
                                    WHERE RESOURCE_ID = @resourceId
                                END", defaultDesigner);

                DatabaseCommand updateCommand = dbAccessor.GetSqlStringCommand(updateQuery);

                dbAccessor.AddInParameter(updateCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                // @settingsXML is bound in both branches, though only the IF branch uses it.
                dbAccessor.AddInParameter(updateCommand, "@settingsXML", DbType.Xml, XmlConverter.ConvertToXml(resourceExtraSettings));

                dbAccessor.ExecuteNonQuery(updateCommand);
            }
            catch (DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Returns false in two cases: when the two ids are equal ignoring case, which stops a
        /// resource from supervising itself, or when GetResourceSummary reports ManagerialLevel 99
        /// for the proposed supervisor. In every other case it returns true.
        /// </summary>
        private bool IsSupervisorValid(string resourceId, string supervisorId)
        {
            bool isValid = true;
            try
            {
                //make sure that the resource is not being assigned as the supervisor of self
                if (String.Compare(resourceId, supervisorId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    isValid = false;
                }
                else
                {
                    // The lookup uses a new ResourceIdentity that carries only supervisorId.
                    ResourceIdentity newSupervisor = new ResourceIdentity ();
                    newSupervisor.Id = supervisorId;

                    if (GetResourceSummary (newSupervisor).ManagerialLevel == 99)
                        isValid=false;
                }

                return isValid;
            }
            catch (DbException dbException)
            {
                throw
                    ExceptionHandler
                        .CreateSystemException(ErrorCode.UnableToProcessRequest, dbException);
            }
        }

        /// <summary>
        /// Writes one skill level for a resource and process as an UPDATE, followed by an INSERT
        /// when no row was updated. It returns the timestamp it wrote as LAST_MODIFIED_DATE.
        /// </summary>
        private DateTime InternalApplySkillLevelToResourceAndProcess(ResourceIdentity resourceIdentity
            , ProcessIdentity processId, SkillLevel skillLevel, bool overwrite)
        {
            DateTime lastModifiedDate = DateTime.Now;
            string sqlQuery = null;
            // With overwrite false, the UPDATE matches only when the stored LAST_MODIFIED_DATE,
            // with its milliseconds stripped by DATEADD/DATEPART, equals the caller's date after
            // DateHelper.RemoveMilliseconds; a stored 10:15:30.457 compares as 10:15:30.000. With
            // overwrite true this condition is dropped.
            if (!overwrite)
            {
                sqlQuery = @"UPDATE RES_PROCESS_SKILL_LEVEL SET SKILL_LEVEL = @SkillLevel, LAST_MODIFIED_DATE = @CurrentDate, 
                                    LAST_MODIFIED_RESOURCE_ID = @LastModifiedBy 
                        WHERE PROCESS_ID = @ProcessId  AND RESOURCE_ID = @ResourceId
                                    AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @LastModifiedDate";
            }
            else
            {
                sqlQuery = @"UPDATE RES_PROCESS_SKILL_LEVEL SET SKILL_LEVEL = @SkillLevel, LAST_MODIFIED_DATE = @CurrentDate, 
                                    LAST_MODIFIED_RESOURCE_ID = @LastModifiedBy 
                        WHERE PROCESS_ID = @ProcessId  AND RESOURCE_ID = @ResourceId";
            }
            DatabaseAccessor  dbAccessor = new DatabaseAccessor(MainDBConnectionString,   DatabaseType.SqlServer);
            DatabaseCommand updateCommand =  dbAccessor.GetSqlStringCommand(sqlQuery);

            dbAccessor.AddInParameter(updateCommand, "@CurrentDate", DbType.DateTime, lastModifiedDate);
            dbAccessor.AddInParameter(updateCommand, "@LastModifiedBy", System.Data.DbType.Binary,
                                BinaryConverter.ConvertStringToByte(skillLevel.LastModifiedResource.Id));
            dbAccessor.AddInParameter(updateCommand, "@ProcessId", System.Data.DbType.Binary,
                BinaryConverter.ConvertStringToByte(processId.Id));
            dbAccessor.AddInParameter(updateCommand, "@ResourceId", System.Data.DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
            dbAccessor.AddInParameter(updateCommand, "@SkillLevel", System.Data.DbType.Int16,
                skillLevel.Level);

            if (!overwrite)
            {
                // This parameter is bound only when overwrite is false, because only that SQL text
                // refers to it.
                dbAccessor.AddInParameter(updateCommand, "@LastModifiedDate", DbType.DateTime, DateHelper.RemoveMilliseconds(skillLevel.LastModifiedDate));
            }

            // Zero rows means either that no row exists or that the stored date differed, and the
            // INSERT below tells these cases apart; a DbException from this UPDATE is not caught
            // in this method.
            int rowsAffected = dbAccessor.ExecuteNonQuery(updateCommand);
			if (rowsAffected == 0)
            {
                sqlQuery = @"INSERT INTO RES_PROCESS_SKILL_LEVEL (RESOURCE_ID, PROCESS_ID, SKILL_LEVEL, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID) 
                            VALUES (@ResourceId2,@ProcessId2,@SkillLevel2,@LastModifiedDate2,@LastModifiedBy2)";

                // The insert uses a second accessor and its own parameter names ending in 2, built
                // independently of the update command.
                DatabaseAccessor dbAccessor2 = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand insertCommand = dbAccessor2.GetSqlStringCommand(sqlQuery);

                dbAccessor2.AddInParameter(insertCommand, "@LastModifiedBy2", System.Data.DbType.Binary,
                                    BinaryConverter.ConvertStringToByte(skillLevel.LastModifiedResource.Id));
                dbAccessor2.AddInParameter(insertCommand, "@ProcessId2", System.Data.DbType.Binary,
                    BinaryConverter.ConvertStringToByte(processId.Id));
                dbAccessor2.AddInParameter(insertCommand, "@ResourceId2", System.Data.DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                dbAccessor2.AddInParameter(insertCommand, "@SkillLevel2", System.Data.DbType.Int16,
                    skillLevel.Level);
                dbAccessor2.AddInParameter(insertCommand, "@LastModifiedDate2", DbType.DateTime, lastModifiedDate);

                bool itemAlreadyAssigned = false;
                try
                {
                    dbAccessor2.ExecuteNonQuery(insertCommand);
                }
                catch (SqlException sqlException)
                {
                    // A primary key violation means the row already exists, so the UPDATE missed
                    // only because the stored date did not match the caller's; this becomes
                    // UpdateConflictAssignmentAlreadyPresent. Any other SqlException becomes
                    // UnableToProcessRequest.
                    if (!DatabaseAccessor.IsPrimaryKeyConstraintError(sqlException, DatabaseType.SqlServer))
                    {
                        throw
                            ExceptionHandler.CreateSystemException(ErrorCode.UnableToProcessRequest, sqlException);
                    }
                    itemAlreadyAssigned = true;
                }

                if (itemAlreadyAssigned)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UpdateConflictAssignmentAlreadyPresent,
                                                                          null);
                }
            }

            return lastModifiedDate;
        }

        /// <summary>
        /// Checks a delegation before passing it to DelegateFromToInternal. The delegator and
        /// delegatee ids must differ, compared with case-sensitive == unlike the case-insensitive
        /// supervisor check, and both must pass IsValidResourceForActivity.
        /// </summary>
        private void InternalDelegateFromTo(DelegateInfo delegateInfo)
        {
            if (delegateInfo.Delegator.Id == delegateInfo.Delegatee.Id)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDelegationDelegateeIsSameAsDelegator, null);
            }
            // A single new ServerIdentity with default values is shared by both validity checks
            // and by DelegateFromToInternal.
            ServerIdentity currentServerIdentity = new ServerIdentity();
            bool isValidDelegator = IsValidResourceForActivity(delegateInfo.Delegator, currentServerIdentity);
            bool isValidDelegatee = IsValidResourceForActivity(delegateInfo.Delegatee, currentServerIdentity);
            if ((!isValidDelegator) || (!isValidDelegatee))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResource, null);
            }
            DelegateFromToInternal(delegateInfo, currentServerIdentity);
        }
    }
}
