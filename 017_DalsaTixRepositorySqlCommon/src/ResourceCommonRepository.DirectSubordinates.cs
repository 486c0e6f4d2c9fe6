/*
 * Reads resources, group members, subordinates, delegation flags and process links from the main
 * SQL Server database for the resource repository. Most methods first validate their arguments.
 * They then build parameterised SQL, open a new DatabaseAccessor on MainDBConnectionString and
 * bind ids that BinaryConverter turns from strings into binary values. The rows they read become
 * model objects, with binary id columns converted back to strings. Several public methods only add
 * argument checks and error translation around internal helpers, such as
 * GetDirectSubordinatesInternal, GetMembersOfGroupInternal, GetRuntimeMembersOfGroupInternal and
 * the delegate checks. Every method catches only DbException and rethrows it as a system exception
 * with DL_DATABASE_ERROR.
 */
namespace DalsaTix.Repository.SqlCommon
{
    #region Imports

    using System;
    using System.Data;
    using System.Data.Common;
    using System.Text;

    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Interfaces.Repository;

    #endregion
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {        
        /// <summary>
        /// Returns the design-time members of a group, ordered by name and optionally capped in
        /// number. The CA1305 suppression covers the culture-free int ToString used to build the
        /// TOP clause, and the CA1026 suppression covers the optional maxNumberToRetrieve
        /// parameter, whose default of 0 means no cap.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public ResourceSummaryCollection GetGroupResourceMembers(ResourceIdentity resourceIdentity, int maxNumberToRetrieve = 0)
        {
            // A null identity is rejected before any SQL is built. The Id itself is not checked
            // here, so an empty Id still reaches BinaryConverter.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            ResourceSummaryCollection resourceCollection = null;
            try
            {
                string sResourceId = resourceIdentity.Id;
                // Worked example: maxNumberToRetrieve 25 gives " TOP 25", so the text starts
                // "SELECT  TOP 25 AW_RESOURCE.RESOURCE_ID". A value of 0 or any negative value
                // adds nothing and returns every member. Only the digits of an int enter the SQL
                // text here.
                var TOP = maxNumberToRetrieve > 0 ? " TOP " + maxNumberToRetrieve.ToString() : String.Empty;
                var getResourceByIdForGroupResource = "SELECT " + TOP;
                // The INNER JOIN drops members whose SERVER_ID has no KNOWN_SERVERS row. The LEFT
                // OUTER JOIN keeps members without a category, leaving CATEGORY.NAME and
                // CATEGORY_ID NULL. Membership comes from GROUP_MEMBERS_DESIGN rows where
                // SOURCE_RESOURCE_ID equals GROUP_RESOURCE_ID. Because TOP works together with
                // ORDER BY, a cap returns the first N members by name.
                getResourceByIdForGroupResource += @" AW_RESOURCE.RESOURCE_ID,
                                    AW_RESOURCE.RESOURCE_NAME,
                                    AW_RESOURCE.RESOURCE_TYPE,
                                    AW_RESOURCE.SKILL_LEVEL_MAX,
                                    AW_RESOURCE.SKILL_LEVEL_MIN,
                                    AW_RESOURCE.SECURITY_LEVEL,
                                    AW_RESOURCE.SERVER_ID,
                                    KNOWN_SERVERS.SERVER_NAME,
                                    AW_RESOURCE.EMAIL_ADDRESS,
                                    AW_RESOURCE.MANAGERIAL_LEVEL,
                                    AW_RESOURCE.CATEGORY_ID,
                                    CATEGORY.NAME
                                FROM AW_RESOURCE
                                INNER JOIN KNOWN_SERVERS ON AW_RESOURCE.SERVER_ID = KNOWN_SERVERS.SERVER_ID
                                LEFT OUTER JOIN CATEGORY ON AW_RESOURCE.CATEGORY_ID  = CATEGORY.CATEGORY_ID
                                WHERE RESOURCE_ID IN  (SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS_DESIGN
                                WHERE SOURCE_RESOURCE_ID = GROUP_RESOURCE_ID AND GROUP_RESOURCE_ID = @ResourceId )
                                ORDER BY AW_RESOURCE.RESOURCE_NAME";

                // The collection is created inside the try, so a DbException during the query
                // surfaces as the translated system exception and no partial collection is
                // returned.
                resourceCollection = new ResourceSummaryCollection();
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(getResourceByIdForGroupResource);
                // RESOURCE_ID is compared as binary, so the string id is converted to bytes before
                // binding.
                accessor.AddInParameter(cmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(sResourceId));

                // The using statement has no braces and covers only the while loop, so the reader
                // is disposed once the last row is read or an exception leaves the loop.
                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                    while (reader.Read())
                    {
                        var resource = new ResourceSummary();
                        resource.Identity = new ResourceIdentity();
                        resource.Category = new CategoryIdentity();
                        // The column indexes 0 to 11 follow the order of the SELECT list above, so
                        // adding or moving a selected column means renumbering every
                        // GetColumnValue call below.
                        resource.Identity.Id = reader.IsDBNull(0) ? String.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // A NULL name becomes an empty string, and trailing whitespace is stripped
                        // from a non-null name.
                        resource.Identity.Name = reader.IsDBNull(1) ? String.Empty : Convert.ToString(reader.GetColumnValue(1)).TrimEnd();
                        // The stored short is cast straight to the ResourceType enum. A value with
                        // no named member still casts without error.
                        resource.Identity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(2));

                        // IsResourceGroup is derived from the type, so a member that is itself a
                        // group can be told apart by callers without comparing enum values.
                        if (resource.Identity.ResourceType == ResourceType.ResourceGroup)
                        {
                            resource.IsResourceGroup = true;
                        }

                        resource.SkillLevelMax = Convert.ToInt16(reader.GetColumnValue(3));
                        resource.SkillLevelMin = Convert.ToInt16(reader.GetColumnValue(4));
                        resource.SecurityLevel = Convert.ToInt16(reader.GetColumnValue(5));
                        resource.Server = new ServerIdentity();
                        // The server columns come from the inner join, but each is still
                        // null-checked and mapped to an empty string like the other optional
                        // columns.
                        resource.Server.Id = reader.IsDBNull(6) ? String.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        resource.Server.Name = reader.IsDBNull(7) ? String.Empty : Convert.ToString(reader.GetColumnValue(7)).TrimEnd();
                        // A member without an email address gets an empty string rather than null.
                        resource.EmailAddress = reader.IsDBNull(8) ? String.Empty : Convert.ToString(reader.GetColumnValue(8)).TrimEnd();
                        resource.ManagerialLevel = Convert.ToInt16(reader.GetColumnValue(9));

                        resource.Category = new CategoryIdentity();
                        // When the LEFT OUTER JOIN finds no category, both category columns are
                        // NULL and the Id and Name become empty strings, while Category itself
                        // stays a non-null object.
                        resource.Category.Id = reader.IsDBNull(10) ? String.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(10));
                        resource.Category.Name = reader.IsDBNull(11) ? String.Empty : Convert.ToString(reader.GetColumnValue(11)).TrimEnd();

                        resourceCollection.Add(resource);
                    }
            }
            catch (DbException ex) { throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex); }

            // A group with no design-time members yields an empty collection, not null.
            return resourceCollection;
        }

        /// <summary>
        /// GetDirectSubordinatesUsingManagerialLevel
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="managerialLevel"></param>
        /// <param name="useWorkerResourceType"></param>
        /// <returns></returns>
        public SubordinateCollection GetDirectSubordinatesUsingManagerialLevel(ResourceIdentity resourceId, short managerialLevel, bool useWorkerResourceType )
        {
            // Both the identity and its Id must be present. A null identity or an empty Id fails
            // validation before any database work.
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);

            // The query selects resources whose SUPERVISOR_ID is the given resource and whose
            // managerial level does not exceed the limit. With managerialLevel 2, subordinates at
            // levels 0, 1 and 2 are returned and one at level 3 is left out. The join to
            // KNOWN_SERVERS is written in the WHERE clause, so resources on unknown servers are
            // excluded.
            string getSubordinatesUsingManagerialLevel = @"SELECT AW_RESOURCE.RESOURCE_ID , AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SERVER_ID,
                                KNOWN_SERVERS.SERVER_NAME, AW_RESOURCE.MANAGERIAL_LEVEL
                            FROM AW_RESOURCE , KNOWN_SERVERS
                            WHERE                             
                            AW_RESOURCE.RESOURCE_ID  <> @SystemResourceID
                            AND KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
                            AND AW_RESOURCE.SUPERVISOR_ID = @ResourceID
                            AND AW_RESOURCE.MANAGERIAL_LEVEL <= @ManagerialLevel";

            // This clause and the @WorkerType binding further down are both keyed on
            // useWorkerResourceType. They must change together, or the SQL would name a parameter
            // that was never bound.
            if (useWorkerResourceType) getSubordinatesUsingManagerialLevel += @" AND AW_RESOURCE.RESOURCE_TYPE = @WorkerType";

            // ORDER BY is appended last because it has to follow every optional WHERE condition.
            getSubordinatesUsingManagerialLevel += @"  ORDER BY AW_RESOURCE.RESOURCE_NAME";

            try
            {
                Subordinate subordinate = null;
                SubordinateCollection subordinateCollection = new SubordinateCollection();

                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(getSubordinatesUsingManagerialLevel);

                // The Worker enum value is bound as Int32 to filter RESOURCE_TYPE.
                if (useWorkerResourceType) accessor.AddInParameter(cmd, "@WorkerType", DbType.Int32, ResourceType.Worker);

                // The resource whose id equals this fixed value is always excluded, even if its
                // SUPERVISOR_ID matches.
                accessor.AddInParameter(cmd, "@SystemResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));

                accessor.AddInParameter(cmd, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));

                // The limit is bound as Int16, matching the short parameter.
                accessor.AddInParameter(cmd, "@ManagerialLevel", DbType.Int16, managerialLevel);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // The Identity and Server properties are set directly without being
                        // assigned first, so this relies on Subordinate creating both objects.
                        subordinate = new Subordinate();
                        subordinate.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Trim removes whitespace at both ends here, whereas most other readers in
                        // this class use TrimEnd. These columns are read without DBNull checks.
                        subordinate.Identity.Name = Convert.ToString(reader.GetColumnValue(1)).Trim();
                        subordinate.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        subordinate.Server.Name = Convert.ToString(reader.GetColumnValue(3)).Trim();
                        subordinate.ManagerialLevel = Convert.ToInt16(reader.GetColumnValue(4));
                        subordinateCollection.Add(subordinate);
                    }
                }

                // A resource with no matching subordinates yields an empty collection.
                return subordinateCollection;

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
        }

        /// <summary>
        /// GetDirectSubordinates
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="categoryId"></param>
        /// <param name="useCategory"></param>
        /// <param name="useResourceType"></param>
        /// <returns></returns>
        public SubordinateCollection GetDirectSubordinates(ResourceIdentity resourceId, CategoryIdentity categoryId, bool useCategory, bool useResourceType )
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);

            try
            {
                // ResourceType.Worker is passed as the type value, the fifth argument is fixed to
                // false, and the caller's category and flags are forwarded.
                // GetDirectSubordinatesInternal decides whether the category and type are actually
                // applied.
                return this.GetDirectSubordinatesInternal(resourceId, categoryId, useCategory, (int)ResourceType.Worker, false, useResourceType);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
        }
        
        /// <summary>
        /// GetDirectSubordinatesOfType
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="resourceType"></param>
        /// <returns></returns>
        public SubordinateCollection GetDirectSubordinatesOfType(ResourceIdentity resourceId, short resourceType)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);
            
            try
            {
                // No category is used, so null and false are passed. The caller's resourceType is
                // passed and the last flag is fixed to true.
                return this.GetDirectSubordinatesInternal(resourceId, null, false, resourceType, false,true);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
        }

        /// <summary>
        /// DoesResourceHaveADelegate
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        public bool DoesResourceHaveADelegate(ResourceIdentity resourceId)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);
            try
            {
                // A new, empty ServerIdentity is handed to the validity check, and its contents
                // are not read afterwards in this method.
                ServerIdentity serverId = new ServerIdentity();

                // First check if the Resource is valid
                if (!IsValidResourceForActivity(resourceId, serverId))
                {
                    // An unknown resource raises a user exception. It is thrown inside the try,
                    // but the catch handles only DbException, so it is not turned into
                    // DL_DATABASE_ERROR.
                    throw ExceptionHandler.CreateUserException(ErrorCode.BS_INVALID_RESOURCE, null);
                }
                // The delegate lookup runs only after the resource has passed the validity check.
                return DoesResourceHaveADelegateInternal(resourceId);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
        }

        /// <summary>
        /// DoesResourceHaveDelegators
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        public bool DoesResourceHaveDelegators(ResourceIdentity resourceId)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);
            try
            {
                ServerIdentity serverId = new ServerIdentity();

                // First check if the Resource is valid
                if (!IsValidResourceForActivity(resourceId, serverId))
                {
                    // As in DoesResourceHaveADelegate, an invalid resource stops the call before
                    // the delegator lookup runs.
                    throw ExceptionHandler.CreateUserException(ErrorCode.BS_INVALID_RESOURCE, null);
                }
                // This is the same pattern as the delegate check, but it asks whether others have
                // delegated to this resource.
                return DoesResourceHaveDelegatorsInternal(resourceId);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
        }

        /// <summary>
        /// GetAssociatedMaps
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        public ProcessIdentityCollection GetAssociatedMaps(ResourceIdentity resourceId)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);
            // The query returns one row per process that has an activity assigned to the resource,
            // with the highest such version from MAX(AR.VERSION). Example: if the resource appears
            // on versions 1 and 3 of process P, one row for P with version 3 is returned. The join
            // on VERSION counts only versions that exist in BUSINESS_PROCESS.
            const string GetAssociatedMapsSql = @" SELECT AR.PROCESS_ID, BP.PROCESS_NAME, MAX(AR.VERSION) FROM ACTIVITY_RESOURCE AR INNER JOIN BUSINESS_PROCESS BP ON AR.PROCESS_ID = BP.PROCESS_ID AND AR.VERSION = BP.VERSION WHERE AR.RESOURCE_ID = @ResourceId GROUP BY AR.PROCESS_ID, BP.PROCESS_NAME ORDER BY BP.PROCESS_NAME";

            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(GetAssociatedMapsSql);

                // The resource id is bound as binary to match AR.RESOURCE_ID.
                accessor.AddInParameter(cmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));

                var processIdentityCollection = new ProcessIdentityCollection();
                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        var processIdentity = new ProcessIdentity();
                        processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        processIdentity.Name = Convert.ToString(reader.GetColumnValue(1)).Trim();
                        // The aggregated version column is converted to double to fit
                        // ProcessIdentity.Version.
                        processIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2));

                        processIdentityCollection.Add(processIdentity);
                    }
                }

                // Processes are returned ordered by name. If the resource is on no activity, the
                // collection is empty.
                return processIdentityCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
        }

        /// <summary>
        /// GetMembersOfGroup
        /// </summary>
        /// <param name="groupResourceId"></param>
        /// <param name="useManualWorkAllocationExclusion"></param>
        /// <param name="returnCategoryName"></param>
        /// <returns></returns>
        public ResourceCollection GetMembersOfGroup(ResourceIdentity groupResourceId, bool useManualWorkAllocationExclusion, bool returnCategoryName)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", groupResourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", groupResourceId.Id);

            try
            {
                // The argument checks above happen here, and the query and both flags are handled
                // by GetMembersOfGroupInternal.
                return this.GetMembersOfGroupInternal(groupResourceId, useManualWorkAllocationExclusion, returnCategoryName);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
        }
        
        /// <summary>
        /// Retrieve resource for group
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public ResourceCollection GetResourcesForGroup(string groupId)
        {
            // The group id arrives as a string and is validated as non-empty before
            // BinaryConverter turns it into bytes.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("GroupId Id", groupId);
            ResourceCollection resourceCollection = new ResourceCollection();
                       
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // WITH (NOLOCK) reads AW_RESOURCE without shared locks, so rows from uncommitted
                // transactions can appear. Membership uses the same design-time rule as
                // GetGroupResourceMembers, where SOURCE_RESOURCE_ID equals GROUP_RESOURCE_ID.
                string getResourceById = @"	SELECT	AW.RESOURCE_ID,
								AW.RESOURCE_NAME,
								AW.RESOURCE_TYPE,
								AW.SERVER_ID
						FROM	AW_RESOURCE AW WITH (NOLOCK)
                        WHERE RESOURCE_ID
                        IN (SELECT MEMBER_RESOURCE_ID
                                    FROM    GROUP_MEMBERS_DESIGN
                                    WHERE   GROUP_RESOURCE_ID = SOURCE_RESOURCE_ID
                                    AND     GROUP_RESOURCE_ID = @GroupId)
						ORDER BY AW.RESOURCE_NAME";

                DatabaseCommand cmd = accessor.GetSqlStringCommand(getResourceById);
                accessor.AddInParameter(cmd, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(groupId));

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // This relies on Resource creating its Identity and Server objects, since
                        // they are written to without being assigned.
                        Resource resource = new Resource();
                        resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        resource.Identity.Name = reader.IsDBNull(1) ? String.Empty : Convert.ToString(reader.GetColumnValue(1)).TrimEnd();
                        // The type is stored as a plain short here, not cast to the ResourceType
                        // enum.
                        resource.ResourceType = Convert.ToInt16(reader.GetColumnValue(2));
                        resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        resourceCollection.Add(resource);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
            return resourceCollection;
        }

        /// <summary>
        /// There is no argument validation, so a null or empty emailId skips the filter and the
        /// query runs over all of AW_RESOURCE.
        /// </summary>
        public ResourceIdentityCollection GetResourceIdentityUsingEmailId(string emailId)
        {
            ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();
            try
            {
                StringBuilder getResourceByEmailIdForAllResources = new StringBuilder();
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                getResourceByEmailIdForAllResources.Append(@"SELECT RESOURCE_ID, RESOURCE_NAME, EMAIL_ADDRESS from AW_RESOURCE ");

                // The WHERE clause and the @EmailId binding below test the same condition, so the
                // SQL never names an unbound parameter.
                if ((!String.IsNullOrEmpty(emailId)))
                    getResourceByEmailIdForAllResources.Append(@" WHERE EMAIL_ADDRESS LIKE @EmailId");

                DatabaseCommand cmd = accessor.GetSqlStringCommand(getResourceByEmailIdForAllResources.ToString());

                if ((!String.IsNullOrEmpty(emailId)))
                    accessor.AddInParameter(cmd, "@EmailId", DbType.String, emailId + "%");

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        resourceIdentity.Name = reader.IsDBNull(1) ? String.Empty : Convert.ToString(reader.GetColumnValue(1)).TrimEnd();
                        resourceIdentity.EmailAddress = reader.IsDBNull(2) ? String.Empty : Convert.ToString(reader.GetColumnValue(2)).TrimEnd();
                        resourceIdentityCollection.Add(resourceIdentity);
                    }
                }
            }
            catch (DbException ex) { throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex); }

            return resourceIdentityCollection;
        }

        public string GetNTNameByEmailAddress(string emailId)
        {
            // Only a non-empty address is accepted.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("EmailAddress", emailId);

            string result = String.Empty;

            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // UPPER on both sides makes the comparison case-insensitive whatever the column
                // collation, so "Ann@Host" matches a stored "ann@host". The inner join means only
                // resources that have an NT_RESOURCE row can match.
                const string getResourceIdByEmailAddressSql = @"SELECT NT_NAME FROM AW_RESOURCE AWR INNER JOIN NT_RESOURCE NR ON AWR.RESOURCE_ID = NR.RESOURCE_ID WHERE UPPER(EMAIL_ADDRESS)= UPPER(@EmailAddress)";

                DatabaseCommand cmd = accessor.GetSqlStringCommand(getResourceIdByEmailAddressSql);

                accessor.AddInParameter(cmd, "@EmailAddress", DbType.String, emailId);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        // With no ORDER BY, the first row read decides the result when several
                        // rows match.
                        result = Convert.ToString(reader.GetColumnValue(0));
                    }
                    else
                    {
                        // No matching NT name raises BS_INVALID_EMAIL_RESOURCE instead of
                        // returning an empty string.
                        throw ExceptionHandler.CreateUserException(ErrorCode.BS_INVALID_EMAIL_RESOURCE, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }

            return result;
        }

        /// <summary>
        /// GetIdFromResourceName
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        public ResourceIdentity GetIdFromResourceName(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The lookup is by name, so Name must be non-empty, while Id may be empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Name", resourceIdentity.Name);

            ResourceIdentity result = null;

            // The name must match exactly, and the column collation decides case sensitivity.
            string getResourceIdFromResourceName = @"SELECT RESOURCE_ID, RESOURCE_TYPE FROM AW_RESOURCE WHERE RESOURCE_NAME = @ResourceName";
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(getResourceIdFromResourceName);

                accessor.AddInParameter(cmd, "@ResourceName", DbType.String, resourceIdentity.Name);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        // The returned identity is new and carries only Id and ResourceType. The
                        // caller's Name is not copied into it.
                        result = new ResourceIdentity();
                        result.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        result.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(1));
                    }
                    else
                    {
                        // No match raises BS_RESOURCE_NOT_FOUND, so callers never receive the
                        // initial null.
                        throw ExceptionHandler.CreateUserException(ErrorCode.BS_RESOURCE_NOT_FOUND, null);
                    }
                }
            }
            catch (DbException ex) { throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex); }

            return result;
        }

        /// <summary>
        /// GetResourceIdAndName
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        public ResourceIdentity GetResourceIdAndName(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Name", resourceIdentity.Name);

            ResourceIdentity result = null;

            // The input is matched against nt_resource.nt_name, not resource_name, and the
            // resource name of the matching AW_RESOURCE row is returned.
            const string GetResourceIdAndNameByResourceNameSql = @"SELECT aw_resource.resource_id, resource_name FROM aw_resource,nt_resource
                            where aw_resource.resource_id = nt_resource.resource_id and nt_resource.nt_name = @ResourceName";
            
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(GetResourceIdAndNameByResourceNameSql);
                // The name is upper-cased with the invariant culture before binding, so a match
                // depends on how nt_name is stored and on the column collation.
                String sResourceName = resourceIdentity.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                 accessor.AddInParameter(command, "@ResourceName", DbType.String, sResourceName);
                    
                 using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        result = new ResourceIdentity();
                        result.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Only the name is trimmed at the end. ResourceType is left at its
                        // default.
                        result.Name = Convert.ToString(reader.GetColumnValue(1)).TrimEnd();
                    }
                    else
                    {
                         // An unmatched NT name raises BS_INVALID_USER.
                         throw ExceptionHandler.CreateUserException(ErrorCode.BS_INVALID_USER, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }

            return result;        
        }

        /// <summary>
        /// GetRuntimeMembersOfGroup
        /// </summary>
        /// <param name="groupResourceId"></param>
        /// <param name="returnEmailId"></param>
        /// <returns></returns>
        public ResourceCollection GetRuntimeMembersOfGroup(ResourceIdentity groupResourceId, bool returnEmailId)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", groupResourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", groupResourceId.Id);

            try
            {
                // The first and last flags of GetRuntimeMembersOfGroupInternal are fixed to false,
                // and only returnEmailId comes from the caller.
                return this.GetRuntimeMembersOfGroupInternal(groupResourceId, false, returnEmailId, false);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DL_DATABASE_ERROR, ex);
            }
        }
    }
}
