/*
 * Persists and reads resource data against SQL Server: group membership rows for design-time and
 * runtime groups, network-login and performance rows, resource extension fields through the server
 * repository, and lookups for process roles, role members, resource activity and Git token
 * settings. Each method builds its own DatabaseAccessor from MainDBConnectionString and sends
 * parameterised commands. SqlException or DbException is mapped to user or system exceptions from
 * ExceptionHandler. The two group-member methods skip a row whose insert hits a primary key
 * violation and go on, and the isImport flag in several insert methods makes the remaining
 * database errors silent instead of raising. GetProcessRoles calls GetRoleMembers for every role
 * it reads.
 */
namespace DalsaTix.Repository.SqlCommon
{
	#region Using
	using System;
	using System.Data;
	using System.Data.Common;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Agility.Common;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Security;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Entities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Server;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Roles;
	using Microsoft.Data.SqlClient;
	#endregion
	
	/// <summary>
	/// Represents the methods to retrieve / modify resources in the Auto Managed Resource store.
	/// </summary>
	public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
	{
		#region Methods Public
		
		/// <summary>
		/// Adds the design time group members.
		/// </summary>
        public void AddDesignTimeGroupMembers(string parentGroupId, WorkerGroupResourceMemberCollection groupMembers, bool isImport)
        {
            // Any SqlException that escapes the per-row handling below lands in the outer catch,
            // including non-key errors rethrown from the inner catch. That ends the loop, so
            // members after the failing one are not inserted.
            try
            {
                // A null collection is a no-op; an empty one runs the loop zero times.
                if (groupMembers != null)
                {
                    string query;
                    // One accessor serves every insert in the loop, and each member row is
                    // executed as its own command.
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                    foreach (WorkerGroupResourceMember member in groupMembers)
                    {
                        // Raises CircularGroupMembersInGroup only when both the member id and the
                        // source id equal the parent group id, compared ordinally without regard
                        // to case. A member equal to the parent but with a different source passes
                        // this check.
                        if (string.Compare(parentGroupId, member.MemberResourceId, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(parentGroupId, member.SourceResourceId, StringComparison.OrdinalIgnoreCase) == 0)
                            throw ExceptionHandler.CreateUserException(ErrorCode.CircularGroupMembersInGroup, null);

                        // A member id equal to this fixed resource id, in any letter case, is
                        // refused with CircularDependentMembersInGroup before that member is
                        // written.
                        if (string.Compare(member.MemberResourceId, "7DF43CCDF24611D2804B00104B71BD15", StringComparison.OrdinalIgnoreCase) == 0)
                            throw ExceptionHandler.CreateUserException(ErrorCode.CircularDependentMembersInGroup, null);

                        // The value for SOURCE_RESOURCE_ID is bound through the placeholder
                        // @SourceGroupId; the placeholder names in VALUES must match the
                        // parameters added below.
                        query = @"INSERT INTO GROUP_MEMBERS_DESIGN (GROUP_RESOURCE_ID, MEMBER_RESOURCE_ID, SOURCE_RESOURCE_ID, INTERNAL, RESOURCE_TYPE)
						        VALUES(@GroupResourceId, @MemberResourceId, @SourceGroupId, @Internal, @ResourceType)";

                        DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                        // Ids arrive as strings and are turned into bytes by BinaryConverter for
                        // the binary id columns.
                        databaseAccessor.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupId));
                        databaseAccessor.AddInParameter(dbCommand, "@MemberResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(member.MemberResourceId));
                        databaseAccessor.AddInParameter(dbCommand, "@SourceGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(member.SourceResourceId));
                        databaseAccessor.AddInParameter(dbCommand, "@ResourceType", DbType.Int16, member.ResourceType);
                        databaseAccessor.AddInParameter(dbCommand, "@Internal", DbType.Int16, member.Internal);

                        // A primary key violation means this group/member/source row already
                        // exists, so it is skipped and the loop moves on. Any other SqlException
                        // is rethrown to the outer catch.
                        try
                        {
                            databaseAccessor.ExecuteNonQuery(dbCommand);
                        }
                        catch (SqlException ex)
                        {
                            if (!DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                                throw;
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // On import every SqlException reaching here is swallowed and the method returns
                // normally. Otherwise a key violation becomes ResourceExists and anything else
                // becomes DatabaseOperationFailed.
                if (!isImport)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                        throw ExceptionHandler.CreateUserException(ErrorCode.ResourceExists, ex);
                    else
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
                }
            }
        }

        /// <summary>
		/// Adds the runtime group members (overload method)
		/// </summary>
		/// <param name="parentGroupId">Group Resource Id</param>
		/// <param name="members">Collection of Group Resource Member</param>
		/// <param name="isImport">It specifies whether the AddGroup method execution coming from Import or not</param>
        public void AddRuntimeGroupMembers(string parentGroupId, WorkerGroupResourceMemberCollection members, bool isImport, bool validateMembers)
        {
            // parentGroupId must be non-empty; this check runs before the try, so its failure does
            // not depend on isImport.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("parentGroupId", parentGroupId);
            try
            {
                WorkerGroupResourceMemberCollection resourceMembers = null;

                // This is an exact, case-sensitive comparison against the fixed resource id. For
                // any other group with validateMembers set, the passed members are ignored and the
                // list is reloaded by GetWorkerResourcesAssociatedWithGroup. For the fixed id, or
                // when validateMembers is false, the caller's members are used as given.
                if (parentGroupId != "7DF43CCDF24611D2804B00104B71BD15" && validateMembers)
                {
                    //Get the resources (Worker resource, Service resource, Mobile Worker Resources and system resources) 
                    //belongs to the given Worker Group resource id from GROUP_MEMBERS table.
                    resourceMembers = GetWorkerResourcesAssociatedWithGroup(parentGroupId);
                }
                else
                {
                    resourceMembers = members;
                }

                // A null list from either source means nothing is inserted.
                if (resourceMembers != null)
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                    foreach (WorkerGroupResourceMember resourceMember in resourceMembers)
                    {
                        // Only members whose ResourceType is GenericResource are written to
                        // GROUP_MEMBERS; every other type is passed over without error.
                        if (resourceMember.ResourceType == AMSResourceType.GenericResource)
                        {
                            // Unlike the design table, the runtime row holds no source id or
                            // resource type.
                            string query = @"INSERT INTO GROUP_MEMBERS (GROUP_RESOURCE_ID, MEMBER_RESOURCE_ID,INTERNAL) 
							 VALUES(@ParentGroupId, @MemberResourceId, @Internal)";

                            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                            databaseAccessor.AddInParameter(dbCommand, "@ParentGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupId));
                            databaseAccessor.AddInParameter(dbCommand, "@MemberResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceMember.MemberResourceId));
                            databaseAccessor.AddInParameter(dbCommand, "@Internal", DbType.Int16, resourceMember.Internal);

                            // A duplicate group/member pair hits the primary key and is skipped.
                            // Other SqlExceptions go to the outer catch, which stops the loop.
                            try
                            {
                                databaseAccessor.ExecuteNonQuery(dbCommand);
                            }
                            catch (SqlException ex)
                            {
                                if (!DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                                    throw;
                            }
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // Same mapping as for design members: silent on import, otherwise ResourceExists
                // for a key violation and DatabaseOperationFailed for the rest.
                if (!isImport)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                        throw ExceptionHandler.CreateUserException(ErrorCode.ResourceExists, ex);
                    else
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
                }
            }
        }

        #endregion

        #region Methods Private

        /// <summary>
        /// Validates a proposed direct supervisor against the managerial level of the resource
        /// being saved. Nothing is checked when the supervisor is null, has an empty id, or has no
        /// summary. It throws InvalidDirectSupervisor when the supervisor's level is at or above
        /// the given level, unless the supervisor is a MobileWorkerResource. For example,
        /// supervisor level 3 with managerialLevel 2 throws, while level 1 with managerialLevel 2
        /// passes.
        /// </summary>
        private void CheckSupervisor(ResourceIdentity supervisor, short managerialLevel)
		{
			if (supervisor != null && supervisor.Id != null && supervisor.Id.Length > 0)
			{
				ResourceSummary supervisorResourceSummary = this.GetResourceSummary(supervisor);
				
				if (supervisorResourceSummary != null)
				{
					if (supervisorResourceSummary.ManagerialLevel >= managerialLevel && (supervisorResourceSummary.ResourceType != AMSResourceType.MobileWorkerResource))
						throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDirectSupervisor, null);
				}
			}
		}

        /// <summary>
        /// Writes the resource's login name to NT_RESOURCE, keyed by its id. The resource, its
        /// identity, the identity id and NTName must all be set, or ArgumentValidator rejects the
        /// call before any database work. A primary key or unique constraint violation becomes
        /// ResourceExists and every other SqlException becomes DatabaseOperationFailed, so a
        /// failure here always raises.
        /// </summary>
        private void AddToNetworkResource(Resource resource)
        {
            ArgumentValidator.ValidateForNotNull("NetworkResource", resource);
            ArgumentValidator.ValidateForNotNull("NetworkResource IDENTITY", resource.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NetworkResourceId", resource.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NetworkResourceName", resource.NTName);

            try
            {
                string query = "INSERT INTO NT_RESOURCE (RESOURCE_ID,NT_NAME) VALUES(@ResourceId, @NTName)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@NTName", DbType.String, resource.NTName);
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch(SqlException ex)
            {
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ResourceExists, ex);
				}

				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);			
            }
        }

        /// <summary>
        /// Creates the performance row for a resource with the given target and actual activity
        /// durations and last active time, which may be null. The idle-exception flag, total
        /// logged-in time and logon count start at zero through literals in the SQL. Durations are
        /// passed as double with DbType.Decimal. As with the group inserts, isImport makes any
        /// SqlException silent; otherwise a key violation becomes ResourceExists and the rest
        /// become DatabaseOperationFailed.
        /// </summary>
        private void AddResourcePerformanceDetails(ResourceIdentity resourceIdentity, double targetDurationOfActivitiesInSec, double actualDurationOfActivitiesInSec, DateTime? lastActiveTime, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);
            try
            {
                string query = @"INSERT INTO RESOURCE_PERFORMANCE_DETAILS (RESOURCE_ID, LAST_ACTIVE_TIME, TRGET_DUR_OF_ACTVTIES_IN_SECS,
		                       ACTUAL_DUR_OF_ACTVTIES_IN_SECS, IDLE_EXCEPTION_RAISED, TOTAL_LOGGED_IN_TIME_IN_SECS, NO_OF_LOGONS)
		                       VALUES(@ResourceId, @LastActiveTime, @TargetDurationInSecs, @ActualDurationInSecs, 0, 0, 0)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@LastActiveTime", DbType.DateTime, lastActiveTime);
                databaseAccessor.AddInParameter(dbCommand, "@TargetDurationInSecs", DbType.Decimal, targetDurationOfActivitiesInSec);
                databaseAccessor.AddInParameter(dbCommand, "@ActualDurationInSecs", DbType.Decimal, actualDurationOfActivitiesInSec);
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (SqlException ex)
            {
                if (!isImport)
				{
					if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
						throw ExceptionHandler.CreateUserException(ErrorCode.ResourceExists, ex);
					
					throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
				}
			}
		}		
		
		/// <summary>
		///  Add resource extension fields for a particular resource.
		/// </summary>
		/// <param name="resourceExtension">Resource Extension field collection object</param>
		/// <param name="resourceIdentity">Current resource for which resource extension needs to be added</param>
		/// <param name="lastModifiedResource">last modified resource identity(Resource will update or Resource added)</param>
		private void AddResourceExtension(ResourceExtensionFieldCollection resourceExtension, ResourceIdentity resourceIdentity, ResourceIdentity lastModifiedResource)
		{
			// A null or empty extension collection leaves the stored extension data untouched, and
			// so does a missing resource entity definition.
			if (resourceExtension != null && resourceExtension.Count > 0)
			{
				//get ResourceEntity Definition
				IServerRepository repServer = RepositoryFactory.CreateServerRepository();
				SPPEntityDefinition entityDef = repServer.GetResourceEntityDef();

				if (entityDef != null)
				{
                    // The extension instance is keyed by the resource's own id under the resource
                    // entity definition.
                    SPPEntityInstance resourceExtEntityInstance = new SPPEntityInstance();
					resourceExtEntityInstance.EntityDefinitionIdentity = entityDef.Identity;
					resourceExtEntityInstance.Identity = new SPPEntityInstanceIdentity();

					resourceExtEntityInstance.Identity.Id = resourceIdentity.Id;

					// The existing instance is looked up before the fields are filled; it is used
					// only to choose between add and update at the end.
					SPPEntityInstance retrievedResourceExtEntityInstance = repServer.GetEntityInstance(resourceExtEntityInstance.Identity, DataFormat.Full, null);

                    resourceExtEntityInstance.DefinitionEntity = entityDef.Entity;
					resourceExtEntityInstance.Entity = entityDef.Entity;
					resourceExtEntityInstance.Entity.DataFieldsEntity = entityDef.Entity.DataFieldsEntity;

					if (resourceExtension.Count > 0)
					{
						// Each definition field takes its value from the first extension field
						// that matches it, either by field id or, when the extension field has no
						// id, by name. A field with no match keeps the value it already holds.
						// Values are converted with the invariant culture, so a double 1.5 becomes
						// "1.5" under any culture.
						foreach (ProcessDataFieldEntity dataField in resourceExtEntityInstance.Entity.DataFieldsEntity.Fields)
						{
							// The RESOURCE_ID field is never taken from the extension collection;
							// it is always set to the resource's id.
							if (!StringHelper.CompareStrings(dataField.Field.Name, "RESOURCE_ID"))
							{								
								foreach (ResourceExtensionField selResourceExtensionField in resourceExtension)
								{
									if (StringHelper.CompareStrings(dataField.Field.ID, selResourceExtensionField.Id) ||
									    (string.IsNullOrEmpty(selResourceExtensionField.Id) && StringHelper.CompareStrings(dataField.Field.Name, selResourceExtensionField.Name)))
									{
										dataField.Field.Value = Convert.ToString(selResourceExtensionField.Value, CultureInfo.InvariantCulture);
										break;
									}
								}
							}
							else
							{
								dataField.Field.Value = resourceIdentity.Id;
							}
						}
					}

					// The change is recorded against lastModifiedResource, the resource that added
					// or updated this one.
					resourceExtEntityInstance.LastModifiedUser = lastModifiedResource;

					// Insert when no instance was found or the found one has no entity data;
					// otherwise update the existing instance.
					if (retrievedResourceExtEntityInstance != null)
					{
						if (retrievedResourceExtEntityInstance.Entity == null)
							repServer.AddEntityInstance(resourceExtEntityInstance, DataFormat.Full);
						else
							repServer.UpdateEntityInstance(resourceExtEntityInstance, true, DataFormat.Full);
					}
					else
						repServer.AddEntityInstance(resourceExtEntityInstance, DataFormat.Full);
				}
			}
		}
		
		/// <summary>
		/// Truncates the resource name in place to its first 256 characters, so a 300-character
		/// name keeps characters 0 to 255. Identity and Name must be non-null, since Length is read
		/// directly.
		/// </summary>
		private void CheckResourceNameLength(Resource resource)
		{
			if (resource.Identity.Name.Length > 256)
			{
				resource.Identity.Name = resource.Identity.Name.Substring(0, 256);
			}
		}
		
		/// <summary>
		/// Applies the same 256-character truncation to the login name; NTName must not be null.
		/// </summary>
		private void CheckUserNameLength(Resource resource)
		{
			if (resource.NTName.Length > 256)
			{
				resource.NTName = resource.NTName.Substring(0, 256);
			}
		}
		#endregion Methods
		
		#region Get Methods
		
		/// <summary>
		/// Gets the process roles.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="roleType">Type of the role.</param>
        /// <param name="roleIdentity">The role to filter by; may be null.</param>
        /// <returns>Collection of Process roles</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:validate staticRoleIdentity before using it, change it to plural form", Justification = "staticRoleIdentity can be null")]
		public RoleCollection GetProcessRoles(ProcessIdentity processIdentity, RoleType roleType,RoleIdentity roleIdentity)
		{
			// Only processIdentity is required. A null roleIdentity returns every role of the
			// given type for the process.
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			
			RoleCollection roles = new RoleCollection();
			
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				
				// The base filter is process and role type. A role id, when present, is preferred
				// over a role name; if both are empty, no extra filter is added.
				string query = @"SELECT ROLE_NAME,ROLE_ID FROM BUSINESS_PROCESS_ROLES " + @" WHERE PROCESS_ID = @ProcessId " +" AND TYPE = @RoleType ";
				if (roleIdentity != null)
				{
					if (!string.IsNullOrEmpty(roleIdentity.Id))
					{
                       query = query +" AND ROLE_ID = @RoleId ";
					}
					else if (!string.IsNullOrEmpty(roleIdentity.Name))
					{
						query = query +" AND ROLE_NAME = @RoleName ";
					}
				}

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				// Parameters are added under the same conditions as the filter text above, so each
				// placeholder in the query gets exactly one matching parameter.
				if (roleIdentity != null)
				{
					if (!string.IsNullOrEmpty(roleIdentity.Id))
					{
                       databaseAccessor.AddInParameter(dbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleIdentity.Id));
					}
					else if (!string.IsNullOrEmpty(roleIdentity.Name))
					{
						databaseAccessor.AddInParameter(dbCommand, "@RoleName", DbType.String, roleIdentity.Name);
					}
				}
				// The enum value is sent as a 16-bit integer for comparison with TYPE.
				databaseAccessor.AddInParameter(dbCommand, "@RoleType", DbType.Int16, Convert.ToInt16(roleType, CultureInfo.InvariantCulture));
				
				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (databaseReader.Read())
					{
						// Each role's members are loaded by a separate GetRoleMembers query while
						// this reader is still open, so a process with n matching roles costs n +
						// 1 queries.
						Role r = new Role();
                        r.RoleType = roleType;
						// Names are trimmed on both ends, and ids are converted from the binary
						// column back to strings.
						r.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						r.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
						r.AssociatedResources = GetRoleMembers(r.Identity);
						roles.Add(r);
					}
				}
			}
			catch (DbException ex)
			{
				// A DbException from this query becomes DatabaseOperationFailed; DbExceptions
				// inside GetRoleMembers arrive already wrapped by that method.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
			}
			
			return roles;
		}
		
		/// <summary>
		/// Gets the role members.
		/// </summary>
		/// <param name="roleIdentity">The role identity.</param>
		public ResourceIdentityCollection GetRoleMembers(RoleIdentity roleIdentity)
		{
			ArgumentValidator.ValidateForNotNull("role", roleIdentity);
			
			ResourceIdentityCollection members = new ResourceIdentityCollection();
			
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				
				// The role id is looked up as GROUP_RESOURCE_ID in GROUP_MEMBERS. The left outer
				// join keeps members that have no AW_RESOURCE row, and their name comes back null.
				string query = @" SELECT	GROUP_MEMBERS.MEMBER_RESOURCE_ID,
										RESOURCE_NAME
						        FROM GROUP_MEMBERS  LEFT OUTER JOIN  AW_RESOURCE ON 
                                GROUP_MEMBERS.MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                                WHERE GROUP_RESOURCE_ID  = @GroupResourceId
						        ORDER BY RESOURCE_NAME";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleIdentity.Id));				
				
				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (databaseReader.Read())
					{
						ResourceIdentity r = new ResourceIdentity();
						r.Id = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(0));
						// Trailing spaces are removed, and a missing or blank name is replaced
						// with the LiteralNew string.
						r.Name = Convert.ToString(databaseReader.GetColumnValue(1),CultureInfo.InvariantCulture).TrimEnd();
						if (string.IsNullOrEmpty(r.Name))
						{
							r.Name = Strings.GetString(StringName.LiteralNew);
						}
						members.Add(r);
					}
				}
			}
			catch (DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbex);
			}
			
			return members;
		}

		/// <summary>
		/// Gets the group hierarchy for the specified resource id.
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns>Group hierarchy</returns>
		public ResourceSummaryCollection GetRuntimeAssociatedGroups(ResourceIdentity resourceIdentity)
		{
			// Delegates to GetRuntimeAssociatedGroupsForResource with its flag set to false.
			return this.GetRuntimeAssociatedGroupsForResource(resourceIdentity, false);
		}
		
		/// <summary>
		/// Check the resource Id is active 
		/// </summary>
		/// <param name="resourceIdentity">resourceIdentity</param>
		/// <returns>If resource active return true otherwise return false </returns>
		public bool IsResourceActive(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);	
			bool resourceActive = false;
			
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// A resource counts as active when the check time lies inside its START_DATE to
				// END_DATE range, with both ends inclusive and a null bound treated as open.
				// NOLOCK reads the row without taking shared locks.
				string query = @"SELECT 1 FROM AW_RESOURCE WITH (NOLOCK) WHERE RESOURCE_ID=@ResourceId AND
                                (START_DATE IS NULL OR @CurrentDate >=START_DATE) AND (END_DATE IS NULL OR @CurrentDate<= END_DATE)";
				
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id.ToString()));
				// The check time comes from the application's local clock, not from the database
				// server.
				databaseAccessor.AddInParameter(dbCommand, "@CurrentDate", DbType.DateTime, DateTime.Now);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// The method either returns true or throws. No matching row, including a
					// missing resource, raises RoundRobinResourceInValid, so callers never receive
					// false.
					if (databaseReader.Read())
					{
						resourceActive = true;
                    }
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.RoundRobinResourceInValid, null);
					}
				}

				return resourceActive;
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
			}
		}

		/// <summary>
		/// Get the GitSettings from AW_Resource where RESOURCE_TYPE = Worker
		/// SettingsXML from AW_Resource query to get the required fields so that more DB calls
		/// are made less.
		/// </summary>
		public void GetGitSettings(GITSettings gitSettings)
		{
			ResourceIdentity resourceIdentity = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				
				// Scans every AW_RESOURCE row, extracting the Git token, its expiry, the working
				// folder and the email from SETTINGS_XML. Of the rows whose token expires after
				// the database server's current time, it keeps only the one that expires latest.
				// Columns by position: 0 token, 1 id, 2 name, 3 expiry, 4 working folder, 5 email.
				string query = @"WITH DerivedTable AS (
                SELECT SETTINGS_XML.query('(/ResourceExtraSettings/SourceControlSettings/GITSettings/TokenSettings/AccessToken/text())') as
                AccessToken, 
                RESOURCE_ID,
                RESOURCE_NAME,
                SETTINGS_XML.value('(/ResourceExtraSettings/SourceControlSettings/GITSettings/TokenSettings/AccessTokenExpiryDate)[1]', 'datetime') as AccessTokenExpiryDate,
                SETTINGS_XML.query('(/ResourceExtraSettings/SourceControlSettings/GITSettings/GitUserSettings/GitWorkingFolder/text())') as GitWorkingFolder, EMAIL_ADDRESS FROM AW_RESOURCE) select TOP 1 * FROM DerivedTable where AccessTokenExpiryDate > GETDATE() ORDER BY AccessTokenExpiryDate DESC";

					DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// With no unexpired token anywhere, gitSettings is left as passed in.
					// gitSettings and its TokenSettings and UserSettings must be non-null for a
					// row to be copied.
					if (databaseReader.Read())
					{
						resourceIdentity = new ResourceIdentity();
						// The id is read first because it is an input to decrypting the token on
						// the next line; a null id becomes an empty string.
						resourceIdentity.Id = databaseReader.IsDBNull(1) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
						// The stored token text is trimmed and then decrypted with the resource id
						// and GlobalSettings.SecurityKey.
						gitSettings.TokenSettings.AccessToken = CryptoHelper.Decrypt(Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim(), resourceIdentity.Id, GlobalSettings.SecurityKey);
						gitSettings.ResourceName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						gitSettings.TokenSettings.AccessTokenExpiryDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						gitSettings.UserSettings.GitWorkingFolder = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
						gitSettings.EmailAddress = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
					}
				}
			}
			catch (DbException dbex)
			{
				// Only DbException is mapped to DatabaseOperationFailed; a failure inside
				// decryption or conversion propagates as thrown.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbex);
			}
		}		
		#endregion
	}
}
