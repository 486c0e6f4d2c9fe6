/*
 * Reads resource records from the main SQL Server database. It covers type and name lookups,
 * existence and duplicate-name checks, logon and manual-allocation exclusion checks, email and
 * security key lookups, and filtered resource lists. Each query method builds a fresh
 * DatabaseAccessor on MainDBConnectionString, converts string ids to bytes with BinaryConverter
 * before binding them, and turns binary columns back into strings the same way. Several public
 * methods only adjust a ResourceFilter or identity and then delegate to helpers in the partial
 * class, such as GetResources, GetWorkerResource or GetIdFromNtName. DbException failures are
 * rewrapped as system exceptions with a repository error code, while user exceptions raised for
 * bad filters or missing rows propagate unchanged.
 */
#pragma warning disable ASP0015, CODE_ANALYSIS, S107, S1135, S2583, S3776, S4487, S4581
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace DalsaTix.Repository.SqlCommon
{	
	public partial class ResourceCommonRepository : BaseRepository, IResourceRepository 
	{	
		#region Public Methods

		/// <summary>
		///  Get Resouce type name base on resource id
		/// </summary>
		/// <param name="resourceId"></param>
		/// <returns></returns>		
		public ResourceTypeSearch GetResourceType( string resourceId )
		{
			// Null or empty ids are rejected before BinaryConverter turns the id text into the
			// bytes bound to the binary RESOURCE_ID parameter.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);
			string sql = " SELECT RESOURCE_TYPE,RESOURCE_NAME FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
			DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			DatabaseCommand command = null;
			// Created before the query so that a missing row still yields an object; callers must
			// check Found rather than testing for null.
			ResourceTypeSearch resTypeSearch = new ResourceTypeSearch();
			try
			{
				command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						// RESOURCE_TYPE is read as a 16-bit integer and cast straight to the enum,
						// so a stored number with no matching member still becomes an enum value
						// without an error.
						resTypeSearch.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						resTypeSearch.ResourceName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						resTypeSearch.Found = true;
					}
					else
					{
						// When no row matches, ResourceType and ResourceName keep their default
						// values.
						resTypeSearch.Found = false;
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				// Only DbException is translated here; exceptions from converting the id or a
				// column value are not caught and reach the caller in their own type.
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceTypeError, dbex);
			}
			return resTypeSearch;
		}
		/// <summary>
		/// GetResourcesOfType
		/// if final parameter is false, then the email column is not included.
		/// required to not include email because certain clients raise invalid cast exceptions for nulls
		/// </summary>
		/// <param name="resourceType"></param>
		/// <param name="returnEmailId"></param>
		/// <returns></returns>
		public ResourceDetailsCollection GetResourcesOfType(ResourceType resourceType, bool returnEmailId)
		{
			try
			{
				// The fixed true is passed to the internal helper alongside returnEmailId, which
				// controls whether the email column is included.
				return this.GetResourcesOfTypeInternal(resourceType, true, returnEmailId);
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// Returns resources of the given type together with their server data by delegating to an
		/// internal helper with a fixed string argument, wrapping database failures the same way as
		/// the other public methods.
		/// </summary>
		public ResourceDetailsCollection GetResourcesAndServersOfType(ResourceType resourceType)
		{
			try
			{
				return this.GetResourcesAndServersOfTypeInternal(resourceType, "C2C2FCD06C7311d3806A00104B71BD07");
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}


		/// <summary>
		/// For a given resource id return the resource name
		/// </summary>
		/// <param name="resourceId"></param>
		/// <returns></returns>
		public string GetNTName(string resourceId)
		{
			// Only null is rejected here; an empty string still reaches BinaryConverter, and
			// whatever it produces is what gets bound.
			ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
			try
			{
				// Reads NT_RESOURCE rather than AW_RESOURCE, so a resource without a row in that
				// table makes the method fall through to return null.
				string sql = "SELECT NT_NAME FROM NT_RESOURCE WHERE RESOURCE_ID = @ResourceId";
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						// TrimEnd strips trailing padding, so a stored "abc   " comes back as
						// "abc"; a row whose NT_NAME is NULL gives an empty string, because
						// Convert.ToString turns DBNull into "".
						return Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd();
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
			// Null, not an empty string, signals that no NT_RESOURCE row matched.
			return null;
		}

		/// <summary>
		/// This procedure will return true if the execution group type is valid for the given activity.
		/// It should be called from server polling only in case of Dynamic Assignment.
		/// jira issue # AW-12744 -- The inner query conditions are being changed to include only possible values for worker resources. 
		/// </summary>
		/// <param name="resourceId"></param>
		/// <param name="serverId"></param>
		/// <returns></returns>
		public bool IsValidResourceForActivity(ResourceIdentity resourceId, ServerIdentity serverId)
		{
			// All three checks run before the query; serverId must be non-null because the method
			// writes the resource's server id into it.
			ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);
			ArgumentValidator.ValidateForNotNull("serverId", serverId);

			//AW-12743
			string sql = "SELECT SERVER_ID, RESOURCE_TYPE FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceID";

			// Stays false unless the row's type is one of the cases listed in the switch below.
			bool isValidResource = false;
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						//AW-12743
						switch ((ResourceType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture))
						{
							// These six types make the resource valid; every other ResourceType
							// value, EveryoneWorkgroup included, falls to the default branch.
							case ResourceType.UserWorkgroup:
							case ResourceType.LWSWorker:
							case ResourceType.ClientLWSWorker:
							case ResourceType.ClientWorker:
							case ResourceType.RobotWorker:
							case ResourceType.RobotLWSWorker:
								isValidResource = true;
								break;
							default:
								isValidResource = false;
								break;
						}

						// The server id is written into the caller's ServerIdentity whenever the
						// row exists, even when the type check fails, so callers receive it as a
						// side effect of either result.
						serverId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					}
					else
					{
						// A missing resource is an error here rather than a false result, and as a
						// user exception it is not caught by the DbException handler below.
						throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryWorkerResourceMissing, null);
					}
				}
				return isValidResource;
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// This procedure will return resources with skill and security. 
		/// </summary>
		/// <param name="resourceFilter"></param>
		/// <returns></returns>
		public ResourceSummaryCollection GetResourcesWithSkillAndSecurityUsingGroupName(ResourceFilter resourceFilter)
		{
			ArgumentValidator.ValidateForNotNull("resourceFilter", resourceFilter);
			try
			{
				// Resolves the group name to an identity first, then rewrites the caller's filter
				// in place so that the shared skill-and-security path queries by group id; the
				// caller sees these changes after the call returns.
				ResourceIdentity groupResourceIdentity = new ResourceIdentity();
				groupResourceIdentity.Name = resourceFilter.GroupResourceName;
				ResourceIdentity temp = this.GetIdFromResourceName(groupResourceIdentity);
				// The looked-up id goes into GroupResourceId and also into ResourceIdentity below,
				// replacing any resource id that was already on the filter.
				resourceFilter.UseGroupResourceId = true;
				resourceFilter.GroupResourceId = temp.Id;
				if (resourceFilter.ResourceIdentity == null)
				{
					resourceFilter.ResourceIdentity = new ResourceIdentity();
				}
				resourceFilter.ResourceIdentity.Id = temp.Id;
				resourceFilter.ResourceIdentity.Name = temp.Name;
				resourceFilter.ResourceIdentity.ResourceType = temp.ResourceType;
				// GetResourcesWithSkillAndSecurity then overwrites ResourceIdentity.ResourceType
				// with EveryoneWorkgroup, so the type copied just above does not reach the query.
				return this.GetResourcesWithSkillAndSecurity(resourceFilter);
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// Checks the skill and security bounds on the filter, forces its resource type to
		/// EveryoneWorkgroup and passes it to GetResources with null and two zeros as the remaining
		/// arguments.
		/// </summary>
		public ResourceSummaryCollection GetResourcesWithSkillAndSecurity(ResourceFilter resourceFilter)
		{
			ArgumentValidator.ValidateForNotNull("resourceFilter", resourceFilter);
			try
			{
				// At least one of the two flags must be on; with both off the call is rejected
				// before any bound is looked at.
				if (resourceFilter.UseSkillLevel == false && resourceFilter.UseSecurityLevel == false)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSkillSecurityFilter, null);
				}
				// The bounds are checked whatever the flags say, so SkillLevelMin 0 fails even
				// when only UseSecurityLevel is true; the range is inclusive, so 1 and 10 pass
				// while 11 fails.
				if (resourceFilter.SkillLevelMin < 1 || resourceFilter.SkillLevelMin > 10)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSkillFilter, null);
				}
				if (resourceFilter.SkillLevelMax < 1 || resourceFilter.SkillLevelMax > 10)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSkillFilter, null);
				}
				// Of the security bounds, only SecurityLevelMax is range-checked, against the same
				// inclusive 1 to 10 range.
				if (resourceFilter.SecurityLevelMax < 1 || resourceFilter.SecurityLevelMax > 10)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSecurityFilter, null);
				}
				if (resourceFilter.ResourceIdentity == null)
				{
					resourceFilter.ResourceIdentity = new ResourceIdentity();
				}
				// Any type already on the filter is overwritten, and because the filter object
				// itself is changed, the caller sees EveryoneWorkgroup afterwards.
				resourceFilter.ResourceIdentity.ResourceType = ResourceType.EveryoneWorkgroup;

				// The validation failures above are user exceptions, so they are not caught by the
				// DbException handler and reach the caller as raised.
				return this.GetResources(resourceFilter, null, 0, 0);
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// This procedure will validate whether the given resource id is valid or not. 
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns>False if the Id is invalid else returns true</returns>
		public bool ValidateResourceId(ResourceIdentity resourceIdentity)
		{
			// Only the identity object must be non-null; a null or empty Id yields false below
			// rather than an exception, unlike CheckIfResourceExists, which rejects such an id
			// first.
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			bool doesResourceExist = false;
			// WITH (NOLOCK) reads without shared locks, so the answer can reflect rows that are
			// not yet committed or are later rolled back.
			string sql = "SELECT RESOURCE_NAME from AW_RESOURCE WITH (NOLOCK) WHERE RESOURCE_ID = @ResourceId";

			try
			{
				if (resourceIdentity.Id == null || resourceIdentity.Id.Length == 0)
				{
					return false;
				}

				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				// A FormatException while converting the id means the text is not in the form
				// BinaryConverter accepts; no stored resource can match such an id, so false is
				// returned instead of throwing.
				try
				{
					accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
				}
				catch (FormatException)
				{
					return false;
				}

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					// Only the existence of a row matters; the selected RESOURCE_NAME is never
					// read.
					if (reader.Read())
					{
						doesResourceExist = true;
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}

			return doesResourceExist;
		}

		/// <summary>
		/// This procedure will check for resource with a given id and name
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <param name="categoryId"></param>
		/// <returns></returns>
		public bool DoesGroupResourceExist(ResourceIdentity resourceIdentity, string categoryId)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// Looks for a different user workgroup with the same name in the same category;
				// the RESOURCE_ID <> test leaves out the resource itself, so saving a group under
				// its own current name finds no clash.
				string sql = @" Select RESOURCE_ID, RESOURCE_NAME 
							    FROM AW_RESOURCE
							    WHERE RESOURCE_NAME = @ResourceName AND RESOURCE_ID <> @ResourceId 
                                AND RESOURCE_TYPE = @groupResourceType AND CATEGORY_ID = @CategoryId";

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceName", System.Data.DbType.String, resourceIdentity.Name);
				// Neither Id nor categoryId is validated before conversion, so how BinaryConverter
				// handles null or empty text decides what gets bound.
				accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
				// The group type is bound as Int16, the same width GetResourceType uses when it
				// reads RESOURCE_TYPE.
				accessor.AddInParameter(command, "@groupResourceType", System.Data.DbType.Int16, Convert.ToInt16(ResourceType.UserWorkgroup, CultureInfo.InvariantCulture));
				accessor.AddInParameter(command, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						// Returning from inside the using block still disposes the reader.
						return true;
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
			return false;
		}

		/// <summary>
		/// This procedure is exposed by the business logic tier to get the resource Id for a resource name
		/// This procedure will return the resource id based on resource name.  
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns></returns>
		public ResourceIdentity GetResourceId(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Name", resourceIdentity.Name);
			try
			{
				// The name must be non-empty, as checked above; turning it into an identity is
				// left to GetIdFromNtName, and only its DbException failures are rewrapped here.
				return this.GetIdFromNtName(resourceIdentity);
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// Returns the resource id for a resource name, type and category.
		/// </summary>
		/// <param name="resourceName"></param>
		/// <param name="resourceType"></param>
		/// <param name="categoryId"></param>
		/// <returns></returns>
		public string GetResourceId4(string resourceName, short resourceType, string categoryId)
		{
			// An empty string, not null, is the not-found result, so callers must test for
			// emptiness.
			string resourceId = string.Empty;
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceName", resourceName);
			ArgumentValidator.ValidateForNotNull("resourceType", resourceType);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);

			string sql = @"SELECT RESOURCE_ID FROM AW_RESOURCE WHERE RESOURCE_NAME = @ResourceName
						AND RESOURCE_TYPE = @ResourceType AND CATEGORY_ID = @categoryId";
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceName", System.Data.DbType.String, Convert.ToString(resourceName, CultureInfo.InvariantCulture));
				accessor.AddInParameter(command, "@ResourceType", System.Data.DbType.Int16, Convert.ToInt16(resourceType));
				accessor.AddInParameter(command, "@categoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					// Only the first row is read; if several resources share the name, type and
					// category, which one is returned depends on the order the database returns
					// them.
					if (reader.Read())
					{
						resourceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
			return resourceId;
		}

		/// <summary>
		/// This procedure will get the runtime resource's information
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns></returns>
		public Resource GetRuntimeResourceInfo(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

			try
			{
				// Starts false and is passed by reference; whatever the helper sets it to is
				// dropped, because this method returns only the Resource.
				bool fillGlobalUserBucket = false;
				return this.GetRuntimeResourceInfoInternal(resourceIdentity, ref fillGlobalUserBucket);
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// This procedure will get All resources for a given category 
		/// This procedure is exposed by the business logic tier to get the list of all worker resources for a given category based on the category
		/// </summary>
		/// <param name="resourceFilter"></param>
		/// <returns></returns>
		public ResourceSummaryCollection GetWorkerResourcesForCategory(ResourceFilter resourceFilter)
		{
			ArgumentValidator.ValidateForNotNull("resourceFilter", resourceFilter);
			// Both the resource and the category identity need non-empty ids before the filter
			// reaches GetResources.
			ArgumentValidator.ValidateForNotNull("Resource Identity", resourceFilter.ResourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceFilter.ResourceIdentity.Id);
			ArgumentValidator.ValidateForNotNull("Category Identity", resourceFilter.CategoryIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", resourceFilter.CategoryIdentity.Id);
			try
			{
				// GroupsOnly narrows the query to UserWorkgroup, otherwise EveryoneWorkgroup is
				// used; either way the caller's ResourceIdentity.ResourceType is overwritten in
				// place.
				if (resourceFilter.GroupsOnly)
				{
					resourceFilter.ResourceIdentity.ResourceType = ResourceType.UserWorkgroup;
				}
				else
				{
					resourceFilter.ResourceIdentity.ResourceType = ResourceType.EveryoneWorkgroup;
				}
				return GetResources(resourceFilter, null, 0, 0);
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// This procedure will check if a given resource exists
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns></returns>
		public bool CheckIfResourceExists(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
			try
			{
				// Runs ValidateResourceId after stricter validation, so a non-empty id in the
				// wrong format still returns false rather than throwing.
				return this.ValidateResourceId(resourceIdentity);
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// This procedure will check if a given resource Ids exists
		/// </summary>
		/// <param name="resources"></param>
		/// <returns></returns>
		public ResourceIdentityCollection CheckIfResourcesExist(ResourceIdentityCollection resources)
		{
			ArgumentValidator.ValidateForNotNull("resources", resources);
			ResourceIdentityCollection returnValue = new ResourceIdentityCollection();
			// An empty input returns an empty collection without touching the database, so the IN
			// clause below is only built from at least one id.
			if (resources.Count == 0)
			{
				return returnValue;
			}

			string sql = "SELECT RESOURCE_ID, RESOURCE_NAME from AW_RESOURCE WITH (NOLOCK) WHERE";
			DatabaseParameterCollection parameters = new DatabaseParameterCollection();
			// Appends the column name and the IN clause built by CommonSqlGenerator, which
			// receives the parameters collection bound to the command below; the ids are converted
			// lazily while the generator enumerates them, outside the try block, so a conversion
			// exception is not rewrapped.
			sql = sql
				+ " RESOURCE_ID "
				+ new SqlGenerators.CommonSqlGenerator().GenerateSqlForInOperator(resources.Select(resource => BinaryConverter.ConvertStringToByte(resource.Id)), System.Data.DbType.Binary, parameters, 0);
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameters(command, parameters);
				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					// One entry is added per returned row, carrying the stored name; ids that do
					// not exist are simply absent, so callers compare against their input to find
					// the missing ones.
					while (reader.Read())
					{
						ResourceIdentity resource = new ResourceIdentity();
						resource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						resource.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						returnValue.Add(resource);
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}

			return returnValue;
		}

		/// <summary>
		/// This procedure will determine if the given resource is logged on currently or not.
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns></returns>
		public bool IsLoggedOn(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

			bool isResourceLoggedOn = false;
			// Any row in AW_LOGGEDON_USER for the resource counts as logged on; the session id
			// itself is never read.
			string sql = "SELECT SESSION_ID FROM AW_LOGGEDON_USER WHERE RESOURCE_ID = @ResourceId";
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary,BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						isResourceLoggedOn = true;
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}

			return isResourceLoggedOn;
		}

		/// <summary>
		/// This procedure will determine if the given resource is excluded from manual work allocation or not.
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns></returns>
		public bool IsExcludedFromManualWorkAllocation(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

			bool isExcluded = false;
			// Presence of the resource's id in MANUAL_ALLOC_EXCL_RES is the whole test.
			string sql = "SELECT RESOURCE_ID FROM MANUAL_ALLOC_EXCL_RES WHERE RESOURCE_ID = @ResourceId";
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						isExcluded = true;
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}

			return isExcluded;
		}

		/// <summary>
		/// This procedure will get the type of resource and serverId of the specified resource.
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns></returns>
		public WorkerResource GetTypeAndServerId(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

			try
			{
				// The fixed false is passed through to GetWorkerResource, which builds the
				// returned WorkerResource.
				return GetWorkerResource(resourceIdentity, false);
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
		}

		/// <summary>
		/// This procedure will get the email address of the given resource
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns></returns>
		public string GetResourceEmailAddress(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
			string emailAddress = string.Empty;
			string sql = "SELECT email_address from AW_RESOURCE where resource_id = @ResourceId";
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						// A NULL email becomes an empty string, and a missing row also leaves the
						// result empty, so callers cannot tell the two apart; trailing spaces are
						// trimmed.
						emailAddress = reader.IsDBNull(0) ? string.Empty : Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd();
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
			return emailAddress;
		}

		/// <summary>
		/// This procedure will get the security token of the given resource
		/// </summary>
		/// <param name="resourceIdentity"></param>
		/// <returns></returns>
		public string GetResourceSecurityKey(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
			string securityKey = string.Empty;
			string sql = "SELECT SECURITY_KEY from AW_RESOURCE where resource_id = @ResourceId";
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						// The binary SECURITY_KEY comes back in BinaryConverter's string form, the
						// same form used for resource ids; a NULL key and a missing row both give
						// an empty string.
						securityKey = reader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					}
				}
			}
			catch (System.Data.Common.DbException dbex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryResourceError, dbex);
			}
			return securityKey;
		}
		#endregion
	}
}
