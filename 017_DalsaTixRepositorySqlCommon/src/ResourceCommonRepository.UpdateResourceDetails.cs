/*
 * Reads and writes AW_RESOURCE rows and related tables with hand-built SQL run through
 * DatabaseAccessor. Apart from BuildCaptureACLTypes, which only binds parameters to a caller's
 * command, each method opens its own accessor from MainDBConnectionString. Each binds ids as bytes
 * converted from their string form by BinaryConverter. Each turns a DbException raised inside its
 * try into a system exception with ErrorCode.DatabaseCommandOrConnectionFailed. The read paths map
 * reader columns by position into summaries: the groups a resource belongs to, filtered by
 * resource type, and the resources whose settings XML holds GIT token settings. The write paths
 * stamp a resource's last active time and update its full details, building the SET list and the
 * bound parameters from the resource kind, password change, lock state and Overwrite flag, so SQL
 * text and parameters must stay in step.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Localization;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.WorkAllocation;

    /// <summary>
    /// The repository provides database access for Resource entities.
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Builds capture acl types.
        /// </summary>
        /// <param name="databaseAccessor">Database accessor<see cref="DatabaseAccessor"/>.</param>
        /// <param name="databaseCommand">Database command<see cref="DatabaseCommand"/>.</param>
        private void BuildCaptureACLTypes(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Binds each capture permission to its AclType code as Int16, so every code used here
            // must fit in Int16. Each parameter takes the AclType that the stored ACLs carry
            // (the ones ResourceReader lists as capture ACLs).
            databaseAccessor.AddInParameter(databaseCommand, "@DeleteDocuments", DbType.Int16, AclType.DeleteDocuments);
            // Parameters are only added here and nothing is executed; the SQL text of the command
            // passed in must name each of them.
            databaseAccessor.AddInParameter(databaseCommand, "@MaintainDocumentAnnotation", DbType.Int16, AclType.MaintainDocumentAnnotation);
            databaseAccessor.AddInParameter(databaseCommand, "@RejectDocumentsPages", DbType.Int16, AclType.RejectDocumentsPages);
            databaseAccessor.AddInParameter(databaseCommand, "@OverrideProblems", DbType.Int16, AclType.OverrideProblems);
            databaseAccessor.AddInParameter(databaseCommand, "@OnlineLearning", DbType.Int16, AclType.OnlineLearning);
            databaseAccessor.AddInParameter(databaseCommand, "@ChangeDocumentClass", DbType.Int16, AclType.ChangeDocumentClass);
            databaseAccessor.AddInParameter(databaseCommand, "@OtherBatchEditingOperations", DbType.Int16, AclType.OtherBatchEditingOperations);
            databaseAccessor.AddInParameter(databaseCommand, "@AllowAddFolderCmd", DbType.Int16, AclType.AllowAddFolderCmd);
            databaseAccessor.AddInParameter(databaseCommand, "@DeletePages", DbType.Int16, AclType.DeletePages);
            databaseAccessor.AddInParameter(databaseCommand, "@DeleteFolders", DbType.Int16, AclType.DeleteFolders);
            databaseAccessor.AddInParameter(databaseCommand, "@AllowSplitOnBackPage", DbType.Int16, AclType.AllowSplitOnBackPage);
            databaseAccessor.AddInParameter(databaseCommand, "@SplitDocument", DbType.Int16, AclType.SplitDocument);
            databaseAccessor.AddInParameter(databaseCommand, "@RejectPages", DbType.Int16, AclType.RejectPages);
            databaseAccessor.AddInParameter(databaseCommand, "@RotatePages", DbType.Int16, AclType.RotatePages);
            databaseAccessor.AddInParameter(databaseCommand, "@CreateDocumentsAndPages", DbType.Int16, AclType.CreateDocumentsAndPages);
            // The parameter name and the AclType member differ here (@ModifyDocument takes
            // ModifyReadDocuments), as they do for @MergeDocument and @MaskImageAndRedact, so
            // search by either name when matching these to SQL.
            databaseAccessor.AddInParameter(databaseCommand, "@ModifyDocument", DbType.Int16, AclType.ModifyReadDocuments);
            databaseAccessor.AddInParameter(databaseCommand, "@ConfirmFields", DbType.Int16, AclType.ConfirmFields);
            databaseAccessor.AddInParameter(databaseCommand, "@MergeDocument", DbType.Int16, AclType.MergeDocuments);
            databaseAccessor.AddInParameter(databaseCommand, "@MaskImageAndRedact", DbType.Int16, AclType.MaskAndRedactImages);
            databaseAccessor.AddInParameter(databaseCommand, "@WebCaptureMaskImageAndRedact", DbType.Int16, AclType.WebCaptureMaskAndRedact);
        }

        /// <summary>
        /// Gets runtime Supervisor roles associated with a Worker.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity<see cref="ResourceIdentity"/>.</param>
        /// <param name="isFloatingRole">Floating Role type<see cref="bool"/></param>
        /// <returns>Returns <see cref="ResourceSummaryCollection"/>.</returns>
        private ResourceSummaryCollection GetRuntimeAssociatedGroupsForResource(ResourceIdentity resourceIdentity, bool isFloatingRole)
        {
            // Both checks run before any SQL is built, so a null identity or an empty Id fails
            // without touching the database.
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            // Create database accessor and prepare the sql statement to retrieve the data
            /* 0 Resource Id, 1 Resource Name, 2 Type, 3 Skill Max, 4 Skill Min, Max 5 Security Level, 
             * 6 Email, 7 Managerial Level, 8 Category Id, 9 Category Name */
            string resourceSqlScript = @"SELECT RESOURCE_ID, RESOURCE_NAME, RESOURCE_TYPE, SKILL_LEVEL_MAX, SKILL_LEVEL_MIN, SECURITY_LEVEL, EMAIL_ADDRESS, MANAGERIAL_LEVEL,
                          CATEGORY_ID , (SELECT NAME FROM CATEGORY WHERE CATEGORY_ID = AW_RESOURCE.CATEGORY_ID) AS CATEGORY_NAME FROM AW_RESOURCE WHERE
                          RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE MEMBER_RESOURCE_ID = @ResourceId) AND RESOURCE_TYPE IN ({0})";
            // Returned empty, not null, when the resource belongs to no group of a matching type.
            var collection = new ResourceSummaryCollection();
            var resourceSqlGenerator = new DalsaTix.Repository.SqlCommon.SqlGenerators.ResourceSqlGenerator();
            string argument = string.Empty;
            // The IN list is made of numeric type codes placed in the text, not bound parameters;
            // with isFloatingRole the FloatingRole code comes first, followed by " , " and then
            // whatever list the generator returns.
            if (isFloatingRole)
            {
                // The enum goes to Int16 and then to an invariant-culture string, so the code is
                // written as plain digits.
                argument = Convert.ToString(Convert.ToInt16(ResourceType.FloatingRole, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + " , ";
            }

            argument += resourceSqlGenerator.GetStringForGroupOfWorkersAndRoleTypes();
            // {0} is the only brace pair in the script, so string.Format puts the type list inside
            // RESOURCE_TYPE IN (...) and nowhere else.
            resourceSqlScript = string.Format(CultureInfo.InvariantCulture, resourceSqlScript, argument);
            // The accessor and command are created before the try, so only failures from binding,
            // executing and reading are wrapped as system exceptions.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(resourceSqlScript);
            try
            {
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // One summary is built per row; the subquery picks the groups that list this
                    // resource as a member in GROUP_MEMBERS.
                    while (reader.Read())
                    {
                        ResourceSummary resourceSummary = new ResourceSummary();
                        resourceSummary.Identity = new ResourceIdentity();
                        // Column 0 comes back as bytes and is turned back into the string id form;
                        // NULL names, emails and category names become empty strings, and TrimEnd
                        // with an empty array strips trailing whitespace.
                        resourceSummary.Identity.Id = reader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        resourceSummary.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd(Array.Empty<char>());
                        // Columns 2 to 5 and 7 are converted with no DBNull check, unlike columns
                        // 0, 1, 6, 8 and 9.
                        resourceSummary.Identity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resourceSummary.SkillLevelMax = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        resourceSummary.SkillLevelMin = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        resourceSummary.SecurityLevel = Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        resourceSummary.EmailAddress = reader.IsDBNull(6) ? string.Empty : Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).TrimEnd(Array.Empty<char>());
                        resourceSummary.ManagerialLevel = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // Category is set before the NULL check, so a row without CATEGORY_ID
                        // still yields an empty CategoryIdentity rather than null.
                        resourceSummary.Category = new CategoryIdentity();
                        if (!reader.IsDBNull(8))
                        {
                            resourceSummary.Category = new CategoryIdentity();
                            resourceSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                            resourceSummary.Category.Name = reader.IsDBNull(9) ? string.Empty : Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).TrimEnd(Array.Empty<char>());
                        }

                        // Every row gets the same relative icon URL.
                        resourceSummary.ResourceImageUrl = new Uri("/Images/Group-Icon.gif", UriKind.Relative);
                        collection.Add(resourceSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is converted; casting or conversion errors from the row mapping
                // propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandOrConnectionFailed, dbException);
            }

            return collection;
        }

        /// <summary>
        /// Gets resources for GIT processor based on their token details saved against Resource.
        /// </summary>
        /// <returns>Returns <see cref="ResourceExtraSettingsSummaryCollection"/>.</returns>
        private ResourceExtraSettingsSummaryCollection GetResourcesAuthorizedForGIT()
        {
            // Returned empty when no resource has GIT token settings.
            ResourceExtraSettingsSummaryCollection resourceExtraSettingsSummaryCollection = new ResourceExtraSettingsSummaryCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // We do need to fetch the entire XML because to match the token value we need to decrypt it.
                // As encryption value stored may be with different keyword and same value.
                string resourceSqlScript = @"SELECT RESOURCE_ID, SETTINGS_XML FROM AW_RESOURCE WHERE SETTINGS_XML.exist('/ResourceExtraSettings/SourceControlSettings/GITSettings/TokenSettings') = 1";
                // exist() yields 1 only for rows whose SETTINGS_XML contains the TokenSettings
                // element, so the filtering happens in SQL and only matching rows are
                // deserialized.
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(resourceSqlScript);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        var resourceExtraSettingsSummary = new ResourceExtraSettingsSummary();
                        resourceExtraSettingsSummary.Resource = new ResourceIdentity();
                        // RESOURCE_ID is cast straight to byte[], then converted to the string id
                        // form used by ResourceIdentity.
                        resourceExtraSettingsSummary.Resource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        string xmlString = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The whole document is deserialized into ResourceExtraSettings, the same
                        // type UpdateResourceDetails serializes into SETTINGS_XML for workers.
                        resourceExtraSettingsSummary.ResourceExtraSettings = XmlConverter.ConvertFromXml<ResourceExtraSettings>(xmlString);
                        resourceExtraSettingsSummaryCollection.Add(resourceExtraSettingsSummary);
                    }
                }

                return resourceExtraSettingsSummaryCollection;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandOrConnectionFailed, dbException);
            }
        }

        /// <summary>
        /// This method is used to update the last active time of a resource.
        /// </summary>
        /// <param name="lastModifiedDate"> Last Active time of the resource.</param>
        /// <param name="resourceId">Resource Id.</param>
        /// <returns> Return true if update succeed else false.</returns>
        public bool UpdateResourceLastActiveTime(DateTime lastModifiedDate, string resourceId)
        {
            try
            {
                DatabaseAccessor worker = new DatabaseAccessor(this.MainDBConnectionString);
                // Setting LAST_ACTIVE_TIME also resets IDLE_EXCEPTION_RAISED to 0, so recording
                // activity clears that flag in the same statement.
                string scriptText = "UPDATE RESOURCE_PERFORMANCE_DETAILS SET LAST_ACTIVE_TIME = @lastModifiedDate, IDLE_EXCEPTION_RAISED = 0 WHERE RESOURCE_ID = @resourceID";
                DatabaseCommand databaseCommand = worker.GetSqlStringCommand(scriptText);
                worker.AddInParameter(databaseCommand, "@lastModifiedDate", DbType.DateTime, lastModifiedDate);
                worker.AddInParameter(databaseCommand, "@resourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                int rowAffected = worker.ExecuteNonQuery(databaseCommand);
                // Zero rows means RESOURCE_PERFORMANCE_DETAILS has no row for this id, reported as
                // false instead of an exception; any positive count gives true.
                if (rowAffected <= 0)
                {
                    return false;
                }

                return true;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandOrConnectionFailed, dbException);
            }
        }

        /// <summary>
        /// This methods is used to update the resource details.
        /// </summary>
        /// <param name="resource"> The object that holds the details that need to be updated.</param>
        /// <param name="passwordChanged"> True if password has changed.</param>
        /// <param name="password">Resource Password.</param>
        /// <param name="managerialLevel">Managerial Level.</param>
        /// <param name="fixedCostRate">Fixed cost rate</param>
        /// <param name="variableCostRate"> Variable cost rate.</param>
        /// <param name="variableCostPeriod">Variable cost period.</param>
        /// <param name="workingCategory">Worker's Working Category</param>
        /// <param name="workingGroup">Worker's Working Role</param>
        /// <param name="startDate">Work start date / Fixed cost start date</param>
        /// <param name="endDate">Work end date / Fixed cost end date</param>
        /// <param name="workAllocationIdentity">Work allocation rule identity</param>
        /// <param name="lastModifiedResource">Logged In Resource.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        public void UpdateResourceDetails(
            Resource resource,
            bool passwordChanged,
            string password,
            short managerialLevel,
            double fixedCostRate,
            double variableCostRate,
            short variableCostPeriod,
            CategoryIdentity workingCategory,
            ResourceIdentity workingGroup,
            DateTime? startDate,
            DateTime? endDate,
            WorkAllocationRuleIdentity workAllocationIdentity,
            ResourceIdentity lastModifiedResource)
        {
            // These checks dereference resource.Identity and resource.Category, so both must be
            // non-null as well; lastModifiedResource.Id is only checked for null, so an empty
            // string passes.
            ArgumentValidator.ValidateForNotNull("Resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resource.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceName", resource.Identity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceCategoryId", resource.Category.Id);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("ResourceId", lastModifiedResource.Id);

            try
            {
                // The SET list is built in pieces, and each piece must be matched by the
                // parameters bound below, because SQL naming an unbound parameter fails when
                // executed.
                string resourceSqlScript = @"UPDATE AW_RESOURCE SET  SKILL_LEVEL_MAX = @SkillLevelMax,
                        SKILL_LEVEL_MIN = @SkillLevelMin,
                        SECURITY_LEVEL = @SecurityLevel,
                        CHARGE_FIXED_RATE = @ChargeFixedRate,
                        UNIT_CHARGE_RATE = @UnitChargeRate, UNIT_TYPE = @UnitType,
                        RESOURCE_NAME = @ResourceName,
                        SUPERVISOR_ID = @SupervisorId, 
                        MANAGERIAL_LEVEL = @ManagerialLevel, 
                        UNIT_DURATION_IN_SECONDS = @UnitDurationInSecs, ";

                // Without a password change the PASSWORD column is left out, so the stored value
                // is kept; the piece ends with ", " because EMAIL_ADDRESS follows.
                if (passwordChanged)
                {
                    resourceSqlScript += " PASSWORD = @Password, ";
                }

                // From END_DATE on, every appended piece starts with a comma, so the statement
                // stays valid whichever optional pieces are added.
                resourceSqlScript += " EMAIL_ADDRESS = @EmailAddress, \r\n                        CATEGORY_ID = @CategoryId, \r\n                        LAST_MODIFIED_DATE = @LastModifiedDate, \r\n                        LAST_MODIFIED_RESOURCE_ID = @LastModifiedUser, \r\n                        WORKING_CATEGORY_ID = @WorkingCategoryId, \r\n                        WORKING_GROUP_ID = @WorkingGroupId,\r\n                        WORKALLOCATIONRULE_ID = @WorkallocationruleId,\r\n                        START_DATE = @StartDate, \r\n                        END_DATE = @EndDate";

                var worker = resource as WorkerResource;
                // Called for every resource kind before the SQL is built; the same result decides
                // which lock columns are written here and which lock parameters are bound further
                // down, so both places see one value.
                bool isResourceLocked = IsResourceLocked(resource.Identity);
                if (worker != null)
                {
                    // PERSONA_ID and the lock and logon columns are only written for a
                    // WorkerResource; for other kinds they are not in the SET list and keep their
                    // stored values.
                    resourceSqlScript += ", PERSONA_ID = @PersonaId";
                    // When the stored row is already locked and the incoming worker is locked too,
                    // IS_LOCKED_OUT, LOCKED_OUT_DATETIME and FAILED_LOGON_ATTEMPTS are left out,
                    // so the stored lock time and failed logon count persist.
                    if (isResourceLocked && worker.IsLockedOut)
                    {
                        // don't unlock locked resource
                        resourceSqlScript += ", CHANGE_PASSWORD_ON_NEXT_LOGON = @ChangePasswordOnNextLogon";
                    }
                    else
                    {
                        // In every other worker case all four columns are written; with
                        // IsLockedOut false this clears the lock, with LOCKED_OUT_DATETIME bound
                        // as NULL and FAILED_LOGON_ATTEMPTS as 0 below.
                        resourceSqlScript += ", IS_LOCKED_OUT = @IsLockedOut, LOCKED_OUT_DATETIME = @LockedOutDateTime, " +
                                             "CHANGE_PASSWORD_ON_NEXT_LOGON = @ChangePasswordOnNextLogon, FAILED_LOGON_ATTEMPTS = @FailedLogonAttempts";
                    }
                }

                // PHONE_NUMBER and SETTINGS_XML are written for every resource kind; for
                // non-workers both are bound as NULL below, so this update clears them.
                resourceSqlScript += ", PHONE_NUMBER = @PhoneNumber ";
                resourceSqlScript += ", SETTINGS_XML = @SettingsXml";

                resourceSqlScript += " WHERE RESOURCE_ID = @ResourceId ";

                // With Overwrite false the update becomes an optimistic concurrency check that
                // only matches if the stored modified time, with milliseconds removed, equals the
                // one the caller holds.
                if (!resource.Overwrite)
                {
                    // MSSQL doesn't store milliseconds. Time +-40ms is fine.
                    resourceSqlScript += " AND  DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(resourceSqlScript);

                databaseAccessor.AddInParameter(databaseCommand, "@SkillLevelMax", DbType.Int16, resource.SkillLevelMax);
                databaseAccessor.AddInParameter(databaseCommand, "@SkillLevelMin", DbType.Int16, resource.SkillLevelMin);
                databaseAccessor.AddInParameter(databaseCommand, "@SecurityLevel", DbType.Int16, resource.SecurityLevel);
                databaseAccessor.AddInParameter(databaseCommand, "@ChargeFixedRate", DbType.Double, fixedCostRate);
                databaseAccessor.AddInParameter(databaseCommand, "@UnitChargeRate", DbType.Double, variableCostRate);
                databaseAccessor.AddInParameter(databaseCommand, "@UnitType", DbType.Int16, variableCostPeriod);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
                this.CheckResourceNameLength(resource);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceName", DbType.String, resource.Identity.Name);

                if (passwordChanged)
                {
                    // A changed password that is null or empty is written as NULL rather than as
                    // an empty string.
                    if (!string.IsNullOrEmpty(password))
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@Password", DbType.String, password);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@Password", DbType.String, DBNull.Value);
                    }
                }

                // A missing supervisor, or one with an empty Id, sets SUPERVISOR_ID to NULL.
                if (resource.Supervisor != null && !string.IsNullOrEmpty(resource.Supervisor.Id))
                {
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@SupervisorId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(resource.Supervisor.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SupervisorId", DbType.Binary, DBNull.Value);
                }

                // UNIT_DURATION_IN_SECONDS comes from variableCostPeriod: 0 gives 86400 (seconds
                // in a day), 1 gives 3600, 2 gives 60 and any other value keeps 1; e.g.
                // variableCostPeriod 1 stores UNIT_TYPE 1 with duration 3600.
                int convertToSeconds = 1;
                if (variableCostPeriod == 0)
                {
                    convertToSeconds = 86400;
                }
                else if (variableCostPeriod == 1)
                {
                    convertToSeconds = 3600;
                }
                else if (variableCostPeriod == 2)
                {
                    convertToSeconds = 60;
                }

                databaseAccessor.AddInParameter(databaseCommand, "@UnitDurationInSecs", DbType.Int32, convertToSeconds);
                databaseAccessor.AddInParameter(databaseCommand, "@ManagerialLevel", DbType.Int16, managerialLevel);
                // An empty email address is stored as NULL, not as an empty string.
                if (!string.IsNullOrEmpty(resource.EmailAddress))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@EmailAddress", DbType.String, resource.EmailAddress);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@EmailAddress", DbType.String, DBNull.Value);
                }

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Category.Id));
                // LAST_MODIFIED_DATE takes the local clock at bind time; a later concurrency check
                // on this row compares against this value to the second.
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

                if (workingCategory != null && !string.IsNullOrEmpty(workingCategory.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkingCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(workingCategory.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkingCategoryId", DbType.Binary, DBNull.Value);
                }

                // The working group must also pass IsWorkingGroupPresentOnSystem; a group that
                // fails it is stored as NULL rather than rejected.
                if (workingGroup != null && !string.IsNullOrEmpty(workingGroup.Id) && this.IsWorkingGroupPresentOnSystem(workingGroup))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkingGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(workingGroup.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkingGroupId", DbType.Binary, DBNull.Value);
                }

                // A whitespace-only rule id counts as absent here because IsNullOrWhiteSpace is
                // used, while the other ids use IsNullOrEmpty.
                if (workAllocationIdentity != null && !string.IsNullOrWhiteSpace(workAllocationIdentity.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkallocationruleId", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkallocationruleId", DbType.Binary, DBNull.Value);
                }

                // The nullable dates are passed as they are, without the explicit DBNull.Value
                // used for the other optional fields.
                databaseAccessor.AddInParameter(databaseCommand, "@StartDate", DbType.DateTime, startDate);
                databaseAccessor.AddInParameter(databaseCommand, "@EndDate", DbType.DateTime, endDate);

                if (!resource.Overwrite)
                {
                    // Milliseconds are subtracted to mirror the DATEADD/DATEPART expression in the
                    // WHERE clause; e.g. 10:15:30.457 becomes 10:15:30.000 on both sides, so the
                    // times are compared to the whole second.
                    DateTime roundedLmd = resource.LastModifiedDate.AddMilliseconds(-resource.LastModifiedDate.Millisecond);
                    ArgumentValidator.ValidateDateTime("LastModifiedDate", resource.LastModifiedDate);

                    databaseAccessor.AddInParameter(databaseCommand, "@OriginalDateTimeModified", DbType.DateTime, roundedLmd);
                }

                // A worker with no persona, or an empty persona id, gets NULL in PERSONA_ID.
                if (worker != null && worker.PersonaIdentity != null && !string.IsNullOrEmpty(worker.PersonaIdentity.Id))
                {
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@PersonaId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(worker.PersonaIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@PersonaId", DbType.Binary, DBNull.Value);
                }

                if (worker != null && worker.PhoneNumber != null && !string.IsNullOrEmpty(worker.PhoneNumber))
                {
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@PhoneNumber",
                        DbType.String,
                        worker.PhoneNumber);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@PhoneNumber", DbType.String, DBNull.Value);
                }

                if (worker != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@IsLockedOut", DbType.Boolean, ((WorkerResource)resource).IsLockedOut);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@IsLockedOut", DbType.Boolean, false);
                }

                // Lock parameters follow the SQL cases above: a newly locked worker gets its own
                // LockedOutDateTime, or the current time if none is set, with failed logons reset
                // to 0; a worker locked both in the row and in the object gets neither parameter,
                // since those columns are not in the SET list; every other case binds NULL and 0.
                if (worker != null && worker.IsLockedOut)
                {
                    if (!isResourceLocked)
                    {
                        if (worker.LockedOutDateTime.HasValue)
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@LockedOutDateTime", DbType.DateTime, worker.LockedOutDateTime);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@LockedOutDateTime", DbType.DateTime, DateTime.Now);
                        }

                        databaseAccessor.AddInParameter(databaseCommand, "@FailedLogonAttempts", DbType.Int16, 0);
                    }
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LockedOutDateTime", DbType.DateTime, DBNull.Value);
                    databaseAccessor.AddInParameter(databaseCommand, "@FailedLogonAttempts", DbType.Int16, 0);
                }

                if (worker != null)
                {
                    // ChangePasswordOnNextLogon appears in both worker SQL variants, so it is
                    // bound for every worker even when the lock columns are skipped.
                    databaseAccessor.AddInParameter(databaseCommand, "@ChangePasswordOnNextLogon", DbType.Boolean, worker.ChangePasswordOnNextLogon);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ChangePasswordOnNextLogon", DbType.Boolean, false);
                }

                if (worker != null && worker.ExtraSettings != null)
                {
                    // ExtraSettings is serialized to the XML that GetResourcesAuthorizedForGIT
                    // reads back with ConvertFromXml; a worker without settings, or any
                    // non-worker, stores NULL.
                    databaseAccessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(worker.ExtraSettings));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, DBNull.Value);
                }

                // Zero rows with Overwrite false can mean the id matched nothing or the
                // modified-time check failed, so the case goes to VerifyResourceUpdateSucceeded;
                // with Overwrite true a zero count is not acted on here.
                int rowAffected = databaseAccessor.ExecuteNonQuery(databaseCommand);
                if (rowAffected <= 0 && !resource.Overwrite)
                {
                    this.VerifyResourceUpdateSucceeded(resource);
                }

                // The NT name is written by a separate call after the main UPDATE, and only when
                // NTName is non-empty; otherwise the stored NT name is untouched.
                if (resource.NTName != null && resource.NTName.Length > 0)
                {
                    this.CheckUserNameLength(resource);
                    this.UpdateResourceNTName(resource);
                }

                // Extension fields are saved on this path every time, including when Overwrite is
                // true and the main UPDATE changed no row.
                this.AddResourceExtension(resource.ExtensionFields, resource.Identity, lastModifiedResource);
            }
            catch (DbException dbException)
            {
                // Argument validation failures and any exception that is not a DbException pass
                // through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandOrConnectionFailed, dbException);
            }
        }
    }
}
