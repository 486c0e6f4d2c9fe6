/*
 * Reads group membership, access-control entries, skill levels and worker-group data for resources
 * from the main SQL Server database. Most methods first validate their arguments. Each one then
 * builds a new DatabaseAccessor on MainDBConnectionString, turns string IDs into binary parameters
 * with BinaryConverter, and maps the rows it reads into model objects. A DbException raised during
 * the work is rethrown as a system exception carrying ErrorCode.RepositoryDBError. Apart from the
 * connection string, no state is shared between calls. The worker-group and un-delegation methods
 * hand their work to internal helpers of the class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        #region IResourceRepository Members

        /// <summary>
        /// Get the member association count.
        /// </summary>
        /// <returns>Member association count.</returns>
        /// <param name="memberResourceId">Member resourceId</param>
        /// <param name="groupId">Group resourceId</param>
        public int GetMemberAssociationCount(string memberResourceId, string groupId)
        {
            // Both IDs must be non-empty because each is converted to bytes for a binary
            // parameter. This validation runs before the try block, so its exceptions are never
            // rewrapped.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("memberResourceId", memberResourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupId", groupId);

            // Stays 0 when no GROUP_MEMBERS_DESIGN row links the member to the group, because the
            // grouped query then returns no row at all.
            int count = 0;
            try
            {
                // The query filters on one GROUP_RESOURCE_ID and groups by it, so it yields at
                // most one row. Column 0 counts the design links and column 1 repeats the group
                // ID. For example, a member linked twice to the group gives a single row with
                // count 2.
                string commandText = @"SELECT COUNT(Member_Resource_ID), GROUP_RESOURCE_ID FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK)
                                WHERE MEMBER_RESOURCE_ID = @paramResourceId AND GROUP_RESOURCE_ID = @groupResourceId GROUP BY GROUP_RESOURCE_ID";
                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = database.GetSqlStringCommand(commandText);

                database.AddInParameter(dbCommand, "@paramResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(memberResourceId));
                database.AddInParameter(dbCommand, "@groupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(groupId));
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    // Only the first row is read, and the group filter means no second row can
                    // exist.
                    if (reader.Read())
                    {
                        // The count is used only when the repeated group ID converts to a
                        // non-empty string. A NULL group column leaves the count at 0.
                        string checkGroupResouceId = reader.IsDBNull(1) ? string.Empty : BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(1));
                        if (!string.IsNullOrEmpty(checkGroupResouceId))
                        {
                            count = reader.IsDBNull(0) ? 0 : Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated here. Other exceptions, such as a failed cast of
                // a column value, propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }

            return count;
        }

        /// <summary>
        /// Get the access entry control for the required access control type.
        /// </summary>
        /// <param name="aclInfo">Values to populate the acl</param>
        /// <returns>Resource Acl </returns>
        public ResourceAclCollection GetAclInfo(AclInfo aclInfo)
        {
            // Collects every entry of the requested ACL type, each joined with its resource's name
            // and type. An empty collection means no entry of that type was found.
            var resourceAcls = new ResourceAclCollection();
            ArgumentValidator.ValidateForNotNull("aclInfo", aclInfo);
            // The implicit join drops any ACL entry whose RESOURCE_ID has no AW_RESOURCE row, so
            // every returned entry carries a resolved resource name and type.
            string commandText = @"SELECT ACCESS_CONTROL_ENTRY.RESOURCE_ID,
                        ACCESS_CONTROL_ENTRY.ACCESS_PERMISSION,
						AW_RESOURCE.RESOURCE_NAME,
                        AW_RESOURCE.RESOURCE_TYPE
						FROM ACCESS_CONTROL_ENTRY , AW_RESOURCE
                        WHERE ACL_TYPE = @ACLType AND
						AW_RESOURCE.RESOURCE_ID = ACCESS_CONTROL_ENTRY.RESOURCE_ID";
            try
            {
                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = database.GetSqlStringCommand(commandText);
                // The AclType enum is sent as Int16 to match ACL_TYPE. The same Int16 cast is
                // reversed when PermissionType and ResourceType are read back from the row.
                database.AddInParameter(dbCommand, "@ACLType", DbType.Int16, (Int16)aclInfo.AclType);
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var resourceAcl = new ResourceAcl();
                        var resourceIdentity = new ResourceIdentity();
                        // Only the name column is checked for NULL. It falls back to empty and is
                        // trimmed of trailing padding, while the other three columns are converted
                        // directly.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        resourceAcl.PermissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resourceIdentity.Name = reader.IsDBNull(2) ? string.Empty : Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The ACL type comes from the request rather than the row. The two are the
                        // same, because the query filtered on it.
                        resourceAcl.AclType = aclInfo.AclType;
                        resourceAcl.ResourceIdentity = resourceIdentity;
                        resourceAcls.Add(resourceAcl);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }

            return resourceAcls;
        }

        /// <summary>
        /// Get the access control entry for the given resource ID and
        /// access control type.
        /// </summary>
        /// <param name="resourceId">Resource Identity</param>
        /// <param name="aclType">Type of the access control</param>
        /// <returns>Resource access control entry</returns>
        public ResourceAcl GetResourceAclForType(ResourceIdentity resourceId, AclType aclType)
        {
            // Defaults to Owner permission. Owner is what comes back when there is neither a
            // direct entry nor any group entry for this resource and type.
            var returnAcl = new ResourceAcl();
            returnAcl.AclType = aclType;
            returnAcl.PermissionType = PermissionType.Owner;
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateForNotNull("aclType", aclType);
            string commandText = @"SELECT ACCESS_PERMISSION FROM ACCESS_CONTROL_ENTRY WHERE
							ACL_TYPE = @AclType AND
							RESOURCE_ID = @ResourceID";
            try
            {
                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = database.GetSqlStringCommand(commandText);
                database.AddInParameter(dbCommand, "@ACLType", DbType.Int16, (Int16)aclType);
                database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));

                using (var reader = database.ExecuteReader(dbCommand))
                {
                    // A direct entry for the resource takes precedence. Group entries are queried
                    // only when the resource has no direct entry of this type.
                    if (reader.Read())
                    {
                        returnAcl.PermissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Check if this is a member of a group and get its ACL
                        commandText = @"SELECT MIN(ACCESS_PERMISSION)
								FROM ACCESS_CONTROL_ENTRY WHERE
								ACL_TYPE = @AclType AND
								RESOURCE_ID in(
									SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK)
									WHERE MEMBER_RESOURCE_ID = @ResourceID)
								GROUP BY ACL_TYPE";
                        // Across all groups the resource is a member of, the lowest
                        // ACCESS_PERMISSION value is chosen, and grouping by ACL_TYPE collapses
                        // the result to one row. For example, if two groups hold values 2 and 4,
                        // the resource gets 2.
                        dbCommand = database.GetSqlStringCommand(commandText);
                        // The parameters are added again because this is a new command object
                        // built from the second query text.
                        database.AddInParameter(dbCommand, "@ACLType", DbType.Int16, (Int16)aclType);
                        database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));
                        using (var reader1 = database.ExecuteReader(dbCommand))
                        {
                            // If no row comes back (no group of the resource has an entry of this
                            // type), or the minimum is NULL, the Owner default stays in place.
                            if (reader1.Read() && !reader1.IsDBNull(0))
                            {
                                returnAcl.PermissionType = (PermissionType)Convert.ToInt16(reader1.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }

            return returnAcl;
        }

        /// <summary>
        /// Gets all th resource summaries for the worker group based on user id.
        /// </summary>
        /// <param name="resourcesIdentity">The Resource Identity</param>
        /// <param name="resourceId">The ResourceId</param>
        /// <returns>List of WorkerGroup SummaryCollection </returns>
        public ResourceSummaryCollection GetAllWorkingGroups(ResourcesIdentity resourcesIdentity, string resourceId)
        {
            var aWResources = new ResourceSummaryCollection();
            ArgumentValidator.ValidateForNotNull("resourcesIdentity", resourcesIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            // Builds the IN list for RESOURCE_TYPE from the requested resources type. It is
            // spliced into placeholder {0} of the SQL text below.
            string resourcesTypeStr = GetResourcesTypeString(resourcesIdentity.ResourcesType);

            // Left empty, so placeholder {1} adds no extra condition to the WHERE clause.
            string exceptTypeStr = string.Empty;
            // A resource qualifies when its category is accessible to the given resource, either
            // directly or through any group that resource belongs to. DISTINCT removes the
            // duplicates that arise when several CATEGORY_ACCESS rows grant the same category.
            // Results are ordered by resource type descending, then by name.
            string commandText = @"	SELECT	DISTINCT AW_RESOURCE.RESOURCE_ID,
								AW_RESOURCE.RESOURCE_NAME,
								AW_RESOURCE.RESOURCE_TYPE,
								AW_RESOURCE.SKILL_LEVEL_MAX,
								AW_RESOURCE.SKILL_LEVEL_MIN,
								AW_RESOURCE.SECURITY_LEVEL,
								AW_RESOURCE.SERVER_ID,
								KNOWN_SERVERS.SERVER_NAME
						FROM	AW_RESOURCE,
								KNOWN_SERVERS,
								CATEGORY_ACCESS CA
						WHERE	AW_RESOURCE.SKILL_LEVEL_MAX <= @MaxSkillLevel
						AND		AW_RESOURCE.SKILL_LEVEL_MIN >= @MinSkillLevel
					    AND		AW_RESOURCE.SECURITY_LEVEL <= @MaxSecurityLevel
						AND		AW_RESOURCE.RESOURCE_TYPE IN ({0})
						 {1}
						AND		AW_RESOURCE.CATEGORY_ID = CA.CATEGORY_ID
						AND		(CA.RESOURCE_ID = @ResourceId
						OR		CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE MEMBER_RESOURCE_ID = @ResourceId))
					    AND		AW_RESOURCE.RESOURCE_ID  <> @SystemResourceId
					    AND		KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
						ORDER BY AW_RESOURCE.RESOURCE_TYPE DESC, AW_RESOURCE.RESOURCE_NAME";
            try
            {
                // Only the type list and the empty clause are spliced into the text. Every other
                // value is passed through command parameters.
                commandText = string.Format(CultureInfo.InvariantCulture, commandText, resourcesTypeStr, exceptTypeStr);
                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = database.GetSqlStringCommand(commandText);

                // These fixed bounds keep only resources whose skill range lies within 1 to 10 and
                // whose security level is at most 10. For example, a resource with a minimum skill
                // level of 0 is excluded.
                database.AddInParameter(dbCommand, "@MaxSkillLevel", DbType.Int16, (Int16)10);
                database.AddInParameter(dbCommand, "@MinSkillLevel", DbType.Int16, (Int16)1);
                database.AddInParameter(dbCommand, "@MaxSecurityLevel", DbType.Int16, (Int16)10);
                database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                // System Resource Id need to be skipped.
                database.AddInParameter(dbCommand, "@SystemResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));

                using (var reader = database.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var summary = new ResourceSummary();

                        // Identity and Server are filled in place on the new summary rather than
                        // created here. The binary IDs are turned back into strings.
                        summary.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        summary.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        summary.ResourceType = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Column 3 is SKILL_LEVEL_MAX and column 4 is SKILL_LEVEL_MIN. The minimum
                        // therefore reads index 4 and the maximum reads index 3, to match the
                        // SELECT order.
                        summary.SkillLevelMin = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        summary.SkillLevelMax = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        summary.SecurityLevel = Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        summary.Server.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(6));
                        summary.Server.Name = reader.IsDBNull(7) ? string.Empty : Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).TrimEnd();

                        aWResources.Add(summary);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }

            return aWResources;
        }

        /// <summary>
        /// Gets the skill level of a resource for all procesess where process id is mentioned.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity object</param>
        /// <param name="processIdentity">ProcessIdentity object</param>
        /// <returns>Skill Level object</returns>
        public SkillLevel GetSkillLevelOfResourceForProcess(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

            // If no RES_PROCESS_SKILL_LEVEL row exists for this resource and process pair, this
            // object is returned exactly as constructed.
            var skillLevel = new SkillLevel();
            string commandText = @"SELECT RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID FROM RES_PROCESS_SKILL_LEVEL
                                WHERE RESOURCE_ID = @ResourceId AND PROCESS_ID = @ProcessId";
            try
            {
                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = database.GetSqlStringCommand(commandText);

                database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (var reader = database.ExecuteReader(dbCommand))
                {
                    // Only the first row is used. The last-modified date and resource ID are
                    // converted without a NULL check.
                    if (reader.Read())
                    {
                        skillLevel.Level = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        skillLevel.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        skillLevel.LastModifiedResource = new ResourceIdentity();
                        skillLevel.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }

            return skillLevel;
        }

        /// <summary>
        /// This methos gets the process ratio for a given process, skill level and
        /// ratio type.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity object</param>
        /// <param name="skillLevel">Skill Level</param>
        /// <param name="ratioType">Ratio Type</param>
        /// <returns>Process ratio object</returns>
        public SkillLevelProcessRatio GetSkillLevelProcessRatioForLevelAndType(ProcessIdentity processIdentity, Int16 skillLevel, Int16 ratioType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

            string commandText = @"SELECT SKILL_LEVEL_PROCESS_RATIO.VALUE, SKILL_LEVEL_PROCESS_RATIO.LAST_MODIFIED_DATE
                            FROM SKILL_LEVEL_PROCESS_RATIO WHERE SKILL_LEVEL_PROCESS_RATIO.PROCESS_ID = @ProcessId AND
                            SKILL_LEVEL_PROCESS_RATIO.TYPE = @RatioType AND
                            SKILL_LEVEL_PROCESS_RATIO.SKILL_LEVEL = @SkillLevel";
            // Stays null when no ratio row matches, so callers must handle a null result.
            SkillLevelProcessRatio skillProcessRatio = null;
            try
            {
                // Skill levels 1 to 10 are accepted, plus -1. For example, 0 or 11 is rejected and
                // -1 passes. These checks sit inside the try block, but the catch handles only
                // DbException.
                if ((skillLevel < 1 || skillLevel > 10) && skillLevel != -1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SkillLevelProcessSkillLevelInvalid, null);
                }

                // Ratio types 0, 1 and 2 are the only values accepted; any other value throws
                // before the database is queried.
                if (ratioType < 0 || ratioType > 2)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SkillLevelProcessRatioTypeInvalid, null);
                }

                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = database.GetSqlStringCommand(commandText);

                // Pass the process Id
                database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(dbCommand, "@RatioType", DbType.Int16, ratioType);
                database.AddInParameter(dbCommand, "@SkillLevel", DbType.Int16, skillLevel);
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        skillProcessRatio = new SkillLevelProcessRatio();
                        skillProcessRatio.Value = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        skillProcessRatio.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Level and type are copied from the arguments. They match the row's
                        // values, because the query filtered on both.
                        skillProcessRatio.SkillLevel = skillLevel;
                        skillProcessRatio.RatioType = ratioType;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }

            return skillProcessRatio;
        }

        /// <summary>
        /// Gets all the resource details that have Resource type as Worker Groups
        /// </summary>
        /// <param name="resourceType">Resource Type</param>
        /// <returns>Resource collection List</returns>
        public ResourceDetailsCollection GetWorkerGroups(ResourceType resourceType)
        {
            try
            {
                // Performs no argument validation. The resource type and the two flags are passed
                // to the shared lookup as given, and any DbException it raises is translated like
                // the direct queries here.
                return this.GetResourcesOfTypeInternal(resourceType, true, false);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }
        }

        /// <summary>
        /// Returns the worker-group resources of one server. It passes the fixed WorkerGroup type
        /// and the server ID to the shared resource-and-server lookup, and rewraps database errors
        /// as RepositoryDBError.
        /// </summary>
        public ResourceDetailsCollection GetWorkerGroupsForServer(ServerIdentity serverIdentity)
        {
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ServerIdentity Id", serverIdentity.Id);

            try
            {
                return GetResourcesAndServersOfTypeInternal(ResourceType.WorkerGroup, serverIdentity.Id);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }
        }

        /// <summary>
        /// UnDelegates the role from the current resource, so that the reverse delegator can log in.
        /// </summary>
        /// <param name="delegator">The Identity of the resource that does the UNdelegation</param>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void UnDelegate(ResourceIdentity delegator)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", delegator);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", delegator.Id);
            try
            {
                // Un-delegation works from the resource ID. UNDelegateUsingNTName reaches this
                // same helper after resolving an ID from a name.
                InternalUNDelegate(delegator);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }
        }

        /// <summary>
        /// UnDelegates the role from the current resource, so that the reverse delegator can log in.
        /// </summary>
        /// <param name="resourceIdentity">The Identity of the resource that does the UNdelegation</param>
        public void UNDelegateUsingNTName(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // Only the name is required here, because the ID is looked up from it before
            // un-delegating.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Name", resourceIdentity.Name);
            try
            {
                // GetID from the Name.
                ResourceIdentity resIdAndName = GetIdFromNtName(resourceIdentity);
                // The resolved identity is passed on, not the caller's, so the helper receives the
                // ID found for the name.
                InternalUNDelegate(resIdAndName);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }
        }

        /// <summary>
        /// Lists the groups a resource is a member of, limited to the resource types that
        /// ResourceSqlGenerator returns for groups of workers and roles. An empty collection means
        /// no such membership was found.
        /// </summary>
        public ResourceIdentityCollection GetGroupsForResource(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            var resourceIdentityCollection = new ResourceIdentityCollection();
            string commandText = @"SELECT RESOURCE_ID,
								RESOURCE_NAME FROM AW_RESOURCE WHERE
								RESOURCE_ID IN
								(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE
								MEMBER_RESOURCE_ID  = @ResourceID ) AND RESOURCE_TYPE IN ({0})";
            try
            {
                var resourceGenerator = new ResourceSqlGenerator();
                // The generator supplies the text of the IN list, which is spliced into
                // placeholder {0}. The resource ID itself stays a bound parameter.
                string resourcesTypeStr = resourceGenerator.GetStringForGroupOfWorkersAndRoleTypes();

                commandText = string.Format(CultureInfo.InvariantCulture, commandText, resourcesTypeStr);
                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = database.GetSqlStringCommand(commandText);
                database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var resourceId = new ResourceIdentity();
                        resourceId.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        // A NULL name becomes empty, and other names are trimmed of trailing
                        // spaces so that padded column values compare cleanly.
                        resourceId.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        resourceIdentityCollection.Add(resourceId);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryDBError, ex);
            }

            return resourceIdentityCollection;
        }
        #endregion
    }
}
