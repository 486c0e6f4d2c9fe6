/*
 * Runs parameterised SQL Server queries against the resource tables for a resource repository. It
 * counts resources, loads the work allocation rule linked to a group, resolves a resource identity
 * by id or name, then by user id, then by e-mail address, checks category access, and gathers
 * process and skin skill levels. Each query method creates its own DatabaseAccessor on the
 * repository's MainDBConnectionString; only GetResourceCount can be given another connection
 * string. Ids travel as strings and are bound as binary through BinaryConverter. Any DbException
 * is rethrown as a system exception carrying General_SystemError, while user exceptions pass
 * through unchanged.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkAllocation;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Repository operations for Resources.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public partial class ResourceCommonRepository : BaseRepository,
        IResourceRepository
    {
        /// <summary>
        /// Validate the resources.
        /// </summary>
        /// <param name="resources">The resources.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="securityLevel">The security level.</param>
        /// <returns>The validated resource check.</returns>
        public ValidateResourcesCheck ValidateResources(
            ResourceIdentityCollection resources,
            short skillLevel,
            short securityLevel)
        {
            // The null check runs before the try block, so whatever the validator throws is not
            // caught by the DbException handler below.
            ArgumentValidator.ValidateForNotNull("resources", resources);

            try
            {
                // Delegates all of the work to ValidateResourcesInternal. Only a DbException from
                // it is translated here; any other exception type propagates unchanged.
                return this.ValidateResourcesInternal(
                    resources, skillLevel, securityLevel);
            }
            catch (DbException dbException)
            {
                // Wraps the provider error as a system exception that keeps the original
                // exception. Callers then see one repository-level error code no matter which
                // database call failed.
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.General_SystemError,
                    dbException);
            }
        }

        /// <summary>
        /// Gets the users count for working category.
        /// </summary>
        /// <param name="workingCategoryId">The working category id.</param>
        /// <returns>The number of users.</returns>
        public int GetUsersCountForWorkingCategory(string workingCategoryId)
        {
            // Stays 0 if the reader yields no row.
            var resourceCount = 0;

            try
            {
                var accessor = new DatabaseAccessor(
                    this.MainDBConnectionString, DatabaseType.SqlServer);
                // Counts only rows with RESOURCE_TYPE 0 whose WORKING_CATEGORY_ID matches the
                // given category.
                const string SQL = @"select count(RESOURCE_ID) from AW_RESOURCE where RESOURCE_TYPE = 0 AND
                            WORKING_CATEGORY_ID = @WorkingCategoryId";

                var command = accessor.GetSqlStringCommand(SQL);
                // The category id arrives as a string and is turned into bytes, so it compares
                // against the binary WORKING_CATEGORY_ID column.
                accessor.AddInParameter(
                    command, "@WorkingCategoryId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(
                        workingCategoryId));

                using (var dataReader = accessor.ExecuteReader(command))
                {
                    // An aggregate COUNT without GROUP BY returns exactly one row, so this loop
                    // body runs once and its value is the result.
                    while (dataReader.Read())
                    {
                        resourceCount = Convert.ToInt32(
                            dataReader.GetColumnValue(0),
                            CultureInfo.InvariantCulture);
                    }
                }

                return resourceCount;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.General_SystemError,
                    dbException);
            }
        }

        /// <summary>
        /// Gets the resource count.
        /// </summary>
        /// <param name="resourceType">Type of the resource.</param>
        /// <param name="connectionString">The connection string; the main database is used when empty.</param>
        /// <returns>The resource count.</returns>
        public int GetResourceCount(ResourceType resourceType, string connectionString)
        {
            try
            {
                // A null or empty connection string falls back to the main database. Otherwise the
                // same count runs against whatever database the caller names.
                if (string.IsNullOrEmpty(connectionString))
                {
                    connectionString = this.MainDBConnectionString;
                }

                var accessor = new DatabaseAccessor(
                    connectionString, DatabaseType.SqlServer);
                // Two fixed resource ids are excluded from every count. They are bound as binary
                // parameters just below.
                var sql = @"SELECT COUNT(RESOURCE_ID) FROM AW_RESOURCE WHERE AW_RESOURCE.RESOURCE_ID " +
                    " <> @SystemResourceId AND AW_RESOURCE.RESOURCE_ID <> @CustomerResourceId ";
                // ResourceType.Person adds no type filter, so the count spans every resource type
                // except the two excluded ids. For example, Person binds two parameters; any other
                // type appends the RESOURCE_TYPE clause and binds three.
                if (!resourceType.Equals(ResourceType.Person))
                {
                    sql += " AND RESOURCE_TYPE = @ResourceType";
                }

                var command = accessor.GetSqlStringCommand(sql);

                accessor.AddInParameter(
                    command,
                    "@SystemResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
                accessor.AddInParameter(
                    command,
                    "@CustomerResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte("BCE5F4910FB311D493A7005004AE9629"));

                // This must test the same condition as the SQL branch above. The @ResourceType
                // parameter is bound exactly when the SQL text refers to it.
                if (!resourceType.Equals(ResourceType.Person))
                {
                    accessor.AddInParameter(
                        command,
                        "@ResourceType",
                        DbType.Int32,
                        ((int)resourceType));
                }

                // ExecuteScalar returns the single COUNT value, which is converted with the
                // invariant culture.
                return Convert.ToInt32(
                    accessor.ExecuteScalar(command),
                    CultureInfo.InvariantCulture);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.General_SystemError,
                    dbException);
            }
        }

        /// <summary>
        /// Gets work allocation rule associated to group.
        /// </summary>
        /// <param name="groupId">group Id.</param>
        /// <returns>Work Allocation Rule</returns>
        public WorkAllocationRuleEntity GetWorkAllocationRuleForGroup(
        string groupId)
        {
            // Stays empty unless the group's row holds a non-null rule id.
            string ruleId = string.Empty;
            // This entity is returned even when nothing is found, so the caller gets a
            // default-valued object rather than null. Check its Id to tell whether a rule was
            // loaded.
            WorkAllocationRuleEntity workAllocationRule = new WorkAllocationRuleEntity();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(
                    this.MainDBConnectionString,
                    DatabaseType.SqlServer);
                // First step: read the rule id stored on the group's own AW_RESOURCE row.
                string sql = @"SELECT WORKALLOCATIONRULE_ID FROM AW_RESOURCE
                       WHERE RESOURCE_ID =@GroupID";

                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(
                    command,
                    "@GroupID",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(groupId));

                using (DatabaseReader dataReader = accessor.ExecuteReader(
                    command))
                {
                    // With no matching group row, or a null rule id, the rule query is skipped and
                    // the empty entity is returned.
                    if (dataReader.Read() &&
                        !dataReader.IsDBNull(0))
                    {
                        // The binary rule id is turned into a string and converted back to bytes
                        // for the next parameter. The string form is kept in ruleId.
                        ruleId = BinaryConverter.ConvertByteToString(
                            (byte[])dataReader.GetColumnValue(0));

                        // The LEFT OUTER JOIN keeps the rule even when LAST_MODIFIED_RESOURCE has
                        // no matching AW_RESOURCE row. In that case RESOURCE_NAME comes back null.
                        sql = @"SELECT WAR.RULE_ID, WAR.CATEGORY_ID,
                                        WAR.RULE_NAME, WAR.RULE_DESCRIPTION,
                                        WAR.RULE_DATA, WAR.LAST_MODIFIED_DATE,
                                        WAR.LAST_MODIFIED_RESOURCE, AW_RESOURCE.RESOURCE_NAME
                                        FROM WORK_ALLOCATION_RULE WAR LEFT OUTER JOIN AW_RESOURCE
                                        ON WAR.LAST_MODIFIED_RESOURCE = AW_RESOURCE.RESOURCE_ID
                                        WHERE RULE_ID = @RULE_ID";
                        // The command variable is reused for the second query while the outer
                        // reader's using block is still open.
                        command = accessor.GetSqlStringCommand(sql);
                        accessor.AddInParameter(
                            command,
                            "@RULE_ID",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(ruleId));
                        using (DatabaseReader dataReader1 = accessor.ExecuteReader(
                            command))
                        {
                            // Only the first row for this RULE_ID is mapped.
                            if (dataReader1.Read())
                            {
                                workAllocationRule.Id = BinaryConverter.ConvertByteToString(
                                    (byte[])dataReader1.GetColumnValue(0));
                                workAllocationRule.CategoryID = BinaryConverter.ConvertByteToString(
                                    (byte[])dataReader1.GetColumnValue(1));
                                workAllocationRule.Name = Convert.ToString(
                                    dataReader1.GetColumnValue(2),
                                    CultureInfo.InvariantCulture).Trim();
                                // Description is optional. It keeps its default when column 3 is
                                // null.
                                if (!dataReader1.IsDBNull(3))
                                {
                                    workAllocationRule.Description = Convert.ToString(
                                        dataReader1.GetColumnValue(3),
                                        CultureInfo.InvariantCulture).Trim();
                                }

                                // RULE_DATA holds XML text, which is trimmed and then deserialised
                                // into a WorkAllocationRuleDataCollection. The cast expects the
                                // converter to return that type.
                                workAllocationRule.RuleData = (WorkAllocationRuleDataCollection)XmlConverter.ConvertFromXml(
                                    Convert.ToString(
                                        dataReader1.GetColumnValue(4),
                                        CultureInfo.InvariantCulture).Trim(),
                                    typeof(WorkAllocationRuleDataCollection));
                                workAllocationRule.LastModifiedDate = Convert.ToDateTime(
                                    dataReader1.GetColumnValue(5),
                                    CultureInfo.InvariantCulture);
                                workAllocationRule.LastModifiedResourceId = BinaryConverter.ConvertByteToString(
                                    (byte[])dataReader1.GetColumnValue(6));
                                // A null name means the outer join found no resource for the last
                                // modifier, so "Unknown" is stored instead.
                                if (!dataReader1.IsDBNull(7))
                                {
                                    workAllocationRule.LastModifiedResourceName = Convert.ToString(
                                    dataReader1.GetColumnValue(7),
                                    CultureInfo.InvariantCulture).Trim();
                                }
                                else
                                {
                                    workAllocationRule.LastModifiedResourceName = "Unknown";
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.General_SystemError,
                    dbException);
            }

            return workAllocationRule;
        }

        /// <summary>
        /// Populates the resource identity from the database.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="useResourceType">Use Resource type to fetch Resource Identity.</param>
        /// <param name="fetchExtraSettings">If set to <c>true</c> [fetch extra settings].</param>
        /// <returns>
        /// The resource extra settings, if fetched.
        /// </returns>
        /// <remarks>
        /// The resource id is given preference if it's set; otherwise the name, then the user id, then the e-mail address is used.
        /// </remarks>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "OK")]
        public ResourceExtraSettings GetResourceIdentity(
            ResourceIdentity resourceIdentity,
            bool useResourceType = false,
            bool fetchExtraSettings = false)
        {
            // The validation sits outside the try block, so its exception is not translated into a
            // system error.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // Stays null unless fetchExtraSettings is true and a matched row carries a non-null
            // SETTINGS_XML.
            ResourceExtraSettings resourceExtraSettings = null;
            try
            {
                var accessor = new DatabaseAccessor(
                    this.MainDBConnectionString,
                    DatabaseType.SqlServer);

                var resourceExists = false;

                // Cleared before the lookups below assign Id, UserId, Name, EmailAddress and
                // ResourceType on the caller's object.
                resourceIdentity.AutomaticallyPopulate = false;
                // In this template, {0} takes the WHERE condition and {1} takes the optional
                // settings column. For example, a set Id with fetchExtraSettings true gives
                // "...RESOURCE_TYPE , AW_RESOURCE.SETTINGS_XML FROM ... WHERE
                // AW_RESOURCE.RESOURCE_ID = @ResourceId ".
                var sql = @"SELECT AW_RESOURCE.RESOURCE_ID, NT_RESOURCE.NT_NAME, EMAIL_ADDRESS, RESOURCE_TYPE {1}
                                     FROM AW_RESOURCE LEFT JOIN NT_RESOURCE
                                         ON AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID
                                     WHERE {0} ";

                string settingsXML = string.Empty;
                // The leading comma appends SETTINGS_XML as one extra column. That is why the
                // readers look for it at index 4 in the first two queries and index 5 in the
                // e-mail query.
                if (fetchExtraSettings)
                {
                    settingsXML = ", AW_RESOURCE.SETTINGS_XML ";
                }

                // A non-empty Id takes precedence over Name. The same test is repeated when
                // binding parameters, and the two tests must stay in step so the bound parameter
                // matches the SQL.
                if (!string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    sql = string.Format(CultureInfo.InvariantCulture, sql, "AW_RESOURCE.RESOURCE_ID = @ResourceId ", settingsXML);
                }
                else
                {
                    sql = string.Format(CultureInfo.InvariantCulture, sql, "RESOURCE_NAME = @ResourceName ", settingsXML);
                }

                // The trailing space left after each WHERE condition lets this clause be appended
                // directly. The type filter applies only to this first query, not to the user id
                // or e-mail fallbacks.
                if (useResourceType)
                {
                    sql += "AND RESOURCE_TYPE = @ResourceType ";
                }

                var command = accessor.GetSqlStringCommand(sql);
                if (!string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    accessor.AddInParameter(
                        command,
                        "@ResourceId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }
                else
                {
                    accessor.AddInParameter(
                        command,
                        "@ResourceName",
                        DbType.String,
                        resourceIdentity.Name);
                }

                if (useResourceType)
                {
                    // The type is bound as Int16 here, whereas GetResourceCount binds it as Int32.
                    accessor.AddInParameter(
                        command,
                        "@ResourceType",
                        DbType.Int16,
                        ((short)resourceIdentity.ResourceType));
                }

                using (var dataReader = accessor.ExecuteReader(command))
                {
                    // The break below means only the first returned row is used. Because there is
                    // no ORDER BY, a name shared by several resources resolves to whichever row
                    // the server returns first.
                    while (dataReader.Read())
                    {
                        resourceExists = true;
                        // Id is overwritten from the row even when the lookup was by Id. This
                        // branch does not assign Name, so the caller's value is kept.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString(
                            (byte[])dataReader.GetColumnValue(0));
                        resourceIdentity.UserId = Convert.ToString(
                            dataReader.GetColumnValue(1),
                            CultureInfo.InvariantCulture);
                        // TrimEnd strips trailing padding from the e-mail column; UserId is taken
                        // as read.
                        resourceIdentity.EmailAddress = Convert.ToString(
                            dataReader.GetColumnValue(2),
                            CultureInfo.InvariantCulture).TrimEnd();
                        resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(
                                dataReader.GetColumnValue(3),
                                CultureInfo.InvariantCulture);

                        if (fetchExtraSettings &&
                            !dataReader.IsDBNull(4))
                        {
                            resourceExtraSettings = XmlConverter.ConvertFromXml<ResourceExtraSettings>(Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture));
                        }

                        break;
                    }
                }

                // Check for User resource
                if (!resourceExists)
                {
                    // Second attempt, made only when the first query matched nothing: an inner
                    // join that finds the resource whose NT_NAME equals UserId. Column 1 is
                    // RESOURCE_NAME here rather than NT_NAME, and the optional settings column is
                    // still index 4.
                    sql = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.EMAIL_ADDRESS, AW_RESOURCE.RESOURCE_TYPE {0}
						    FROM AW_RESOURCE,NT_RESOURCE
						    WHERE AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID
						    AND  NT_RESOURCE.NT_NAME = @UserId";

                    sql = string.Format(CultureInfo.InvariantCulture, sql, settingsXML);
                    // A new command replaces the earlier one, and only @UserId is bound to it.
                    command = accessor.GetSqlStringCommand(sql);
                    accessor.AddInParameter(
                        command,
                        "@UserId",
                        DbType.String,
                        resourceIdentity.UserId);
                    using (var dataReader = accessor.ExecuteReader(command))
                    {
                        // Only the first row is read. A hit here prevents the e-mail lookup from
                        // running.
                        if (dataReader.Read())
                        {
                            resourceExists = true;
                            resourceIdentity.Id = BinaryConverter.ConvertByteToString(
                                (byte[])dataReader.GetColumnValue(0));
                            resourceIdentity.UserId = resourceIdentity.UserId;
                            resourceIdentity.Name = Convert.ToString(
                                dataReader.GetColumnValue(1),
                                CultureInfo.InvariantCulture).TrimEnd();
                            resourceIdentity.EmailAddress = Convert.ToString(
                                dataReader.GetColumnValue(2),
                                CultureInfo.InvariantCulture).TrimEnd();
                            resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(
                                dataReader.GetColumnValue(3),
                                CultureInfo.InvariantCulture);

                            if (fetchExtraSettings &&
                                !dataReader.IsDBNull(4))
                            {
                                resourceExtraSettings = XmlConverter.ConvertFromXml<ResourceExtraSettings>(Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }

                // Check for person resource.
                if (!resourceExists &&
                    !string.IsNullOrEmpty(resourceIdentity.EmailAddress))
                {
                    // An e-mail address shared by several resources stops the lookup with
                    // Resource_DuplicateEmailsFound instead of resolving to one of them. This user
                    // exception is not a DbException, so it leaves the method unwrapped.
                    if (this.CheckIfMultipleResourcesExistWithSameEmail(resourceIdentity.EmailAddress, false))
                    {
                        throw ExceptionHandler.CreateUserException(
                            ErrorCode.Resource_DuplicateEmailsFound, null);
                    }

                    // This query adds RESOURCE_NAME as column 4, which pushes the optional
                    // SETTINGS_XML to index 5.
                    sql = @"SELECT AW_RESOURCE.RESOURCE_ID, NT_RESOURCE.NT_NAME, AW_RESOURCE.EMAIL_ADDRESS, AW_RESOURCE.RESOURCE_TYPE, AW_RESOURCE.RESOURCE_NAME {0}
                                     FROM AW_RESOURCE LEFT JOIN NT_RESOURCE
                                         ON AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID
                                     WHERE EMAIL_ADDRESS = @EmailAddress";

                    sql = string.Format(CultureInfo.InvariantCulture, sql, settingsXML);

                    command = accessor.GetSqlStringCommand(sql);

                    accessor.AddInParameter(
                        command, "@EmailAddress", DbType.String, resourceIdentity.EmailAddress);

                    using (var dataReader = accessor.ExecuteReader(command))
                    {
                        // Only the first matching row is mapped; the duplicate check above is
                        // meant to leave at most one.
                        if (dataReader.Read())
                        {
                            resourceExists = true;
                            resourceIdentity.Id = BinaryConverter.ConvertByteToString(
                                (byte[])dataReader.GetColumnValue(0));
                            resourceIdentity.UserId = Convert.ToString(
                                dataReader.GetColumnValue(1),
                                CultureInfo.InvariantCulture);
                            resourceIdentity.EmailAddress = resourceIdentity.EmailAddress;
                            resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(
                                dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            resourceIdentity.Name = Convert.ToString(
                                dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            if (fetchExtraSettings &&
                                !dataReader.IsDBNull(5))
                            {
                                resourceExtraSettings = XmlConverter.ConvertFromXml<ResourceExtraSettings>(Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }

                // Reached when every attempt failed, including the case where no e-mail address
                // was available for the last attempt.
                if (!resourceExists)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.Resource_ResourceDoesNotExist, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.General_SystemError,
                    dbException);
            }

            // The main result is the caller's resourceIdentity, filled in place. The return value
            // only carries the extra settings, or null.
            return resourceExtraSettings;
        }

        /// <summary>
        /// Determines whether [that resource has access to category] [the specified category id].
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>
        /// true if the particular resource has access to the category; false otherwise.
        /// </returns>
        public bool DoesResourceHasAccessToCategory(string categoryId, string resourceId)
        {
            // Stays false unless the query returns a row.
            bool does_we_have_access = false;
            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Access counts either when the resource itself appears in CATEGORY_ACCESS or when
                // it is a direct member of a group that appears there. Only one level of group
                // membership is followed. NOLOCK reads GROUP_MEMBERS without taking shared locks.
                var sql = @"Select DISTINCT C.CATEGORY_ID FROM CATEGORY_ACCESS CA, CATEGORY C WHERE
                           C.CATEGORY_ID = CA.CATEGORY_ID AND C.CATEGORY_ID = @CategoryId AND
                           (RESOURCE_ID = @ResourceId OR RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE MEMBER_RESOURCE_ID = @ResourceId))";
                var command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                // The SQL uses @ResourceId twice, and this single parameter binds both
                // occurrences.
                accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                using (var dataReader = accessor.ExecuteReader(command))
                {
                    // The presence of any row is enough to grant access; the column value itself
                    // is not read.
                    if (dataReader.Read())
                    {
                        does_we_have_access = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.General_SystemError,
                    dbException);
            }

            return does_we_have_access;
        }

        /// <summary>
        /// Gets the process skill levels for resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>A skill level collection.</returns>
        public ResourceProcessSkillLevelCollection GetProcessSkillLevelsForResource(ResourceIdentity resourceIdentity)
        {
            // These flags record whether each of the two queries returned rows; they drive the
            // merge at the end.
            var has_processes = false;
            var has_skins = false;
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // A resource id is required because both queries filter on it.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            var skill_level_collection = new ResourceProcessSkillLevelCollection();
            var skin_skill_level_collection = new ResourceProcessSkillLevelCollection();
            try
            {
                var accessor = new DatabaseAccessor(
                    this.MainDBConnectionString,
                    DatabaseType.SqlServer);

                // Only the highest VERSION of each business process is joined, so a process with
                // several versions yields one row. Results are sorted by process name.
                const string PROCESS_SKILL_LEVEL_SQL = @"SELECT DISTINCT RES_PROCESS_SKILL_LEVEL.RESOURCE_ID,
                            AW_RESOURCE.RESOURCE_NAME, RES_PROCESS_SKILL_LEVEL.PROCESS_ID,
                            BUSINESS_PROCESS.PROCESS_NAME, RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL,
                            SKILL_LEVEL.NAME, RES_PROCESS_SKILL_LEVEL.LAST_MODIFIED_DATE
                            FROM RES_PROCESS_SKILL_LEVEL, AW_RESOURCE,
                            BUSINESS_PROCESS, SKILL_LEVEL WHERE RES_PROCESS_SKILL_LEVEL.RESOURCE_ID = @ResourceId
                            AND AW_RESOURCE.RESOURCE_ID = RES_PROCESS_SKILL_LEVEL.RESOURCE_ID
                            AND RES_PROCESS_SKILL_LEVEL.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID
                            AND RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL =  SKILL_LEVEL.[LEVEL]
                            AND BUSINESS_PROCESS.VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP2.PROCESS_ID= BUSINESS_PROCESS.PROCESS_ID)
                            ORDER BY BUSINESS_PROCESS.PROCESS_NAME ASC";

                var command = accessor.GetSqlStringCommand(PROCESS_SKILL_LEVEL_SQL);
                accessor.AddInParameter(
                    command,
                    "@ResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (var dataReader = accessor.ExecuteReader(command))
                {
                    // Each row becomes a new ResourceProcessSkillLevel with fresh identity
                    // objects. Column 4 is the numeric level and column 5 its display name.
                    while (dataReader.Read())
                    {
                        has_processes = true;
                        var processSkillLevel = new ResourceProcessSkillLevel();
                        processSkillLevel.Identity = new ResourceIdentity();

                        processSkillLevel.Identity.Id = BinaryConverter.ConvertByteToString(
                            (byte[])dataReader.GetColumnValue(0));
                        processSkillLevel.Identity.Name = Convert.ToString(
                            dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        processSkillLevel.Process = new ProcessIdentity();
                        processSkillLevel.Process.Id = BinaryConverter.ConvertByteToString(
                            (byte[])dataReader.GetColumnValue(2));
                        processSkillLevel.Process.Name = Convert.ToString(
                            dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        processSkillLevel.SkillLevel = Convert.ToInt32(
                            dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processSkillLevel.SkillLevelName = Convert.ToString(
                            dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        processSkillLevel.LastModifiedDateTime = Convert.ToDateTime(
                            dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        skill_level_collection.Add(processSkillLevel);
                    }
                }

                // This query uses the same seven-column layout as the process query, so the same
                // mapping applies. PROCESS_ID is matched against PROCESS_SKIN.SKIN_ID, and column
                // 3 is the skin name.
                const string SKIN_SKILL_LEVEL_SQL = @"SELECT DISTINCT RES_PROCESS_SKILL_LEVEL.RESOURCE_ID,
										AW_RESOURCE.RESOURCE_NAME, RES_PROCESS_SKILL_LEVEL.PROCESS_ID,
										PROCESS_SKIN.NAME, RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL,
										SKILL_LEVEL.NAME, RES_PROCESS_SKILL_LEVEL.LAST_MODIFIED_DATE FROM RES_PROCESS_SKILL_LEVEL, AW_RESOURCE,
										PROCESS_SKIN, SKILL_LEVEL WHERE RES_PROCESS_SKILL_LEVEL.RESOURCE_ID = @ResourceId
										AND AW_RESOURCE.RESOURCE_ID = RES_PROCESS_SKILL_LEVEL.RESOURCE_ID
										AND RES_PROCESS_SKILL_LEVEL.PROCESS_ID = PROCESS_SKIN.SKIN_ID
										AND RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL =  SKILL_LEVEL.[LEVEL]
										ORDER BY PROCESS_SKIN.NAME ASC";

                command = accessor.GetSqlStringCommand(SKIN_SKILL_LEVEL_SQL);
                accessor.AddInParameter(
                    command,
                    "@ResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (var dataReader = accessor.ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        has_skins = true;
                        var processSkillLevel = new ResourceProcessSkillLevel();
                        processSkillLevel.Identity = new ResourceIdentity();

                        processSkillLevel.Identity.Id = BinaryConverter.ConvertByteToString(
                            (byte[])dataReader.GetColumnValue(0));
                        processSkillLevel.Identity.Name = Convert.ToString(
                            dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        processSkillLevel.Process = new ProcessIdentity();
                        processSkillLevel.Process.Id = BinaryConverter.ConvertByteToString(
                            (byte[])dataReader.GetColumnValue(2));
                        processSkillLevel.Process.Name = Convert.ToString(
                            dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        processSkillLevel.SkillLevel = Convert.ToInt32(
                            dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processSkillLevel.SkillLevelName = Convert.ToString(
                            dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        processSkillLevel.LastModifiedDateTime = Convert.ToDateTime(
                            dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        skin_skill_level_collection.Add(processSkillLevel);
                    }
                }

                // If only skins were found, the skin collection replaces the empty process
                // collection. If both were found, skins are appended after processes. Otherwise
                // the process collection is returned as is. For example, two process rows and one
                // skin row give three items: the processes in name order, then the skin.
                if (!has_processes && has_skins != false)
                {
                    skill_level_collection = skin_skill_level_collection;
                }
                else if (has_processes)
                {
                    if (has_skins)
                    {
                        skill_level_collection.AddRange(skin_skill_level_collection);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.General_SystemError,
                    dbException);
            }

            // Never null; it is empty when neither query matched any row.
            return skill_level_collection;
        }
    }
}
