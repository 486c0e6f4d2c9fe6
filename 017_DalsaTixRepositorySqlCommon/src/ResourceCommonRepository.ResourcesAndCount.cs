/*
 * Builds and runs ad hoc SQL queries that list resources from AW_RESOURCE joined with
 * KNOWN_SERVERS and CATEGORY, returning full summaries, bare identities, or a count. GetResources
 * and GetResourcesCount share GetResourcesQuery, which assembles one statement from optional
 * fragments picked by the ResourceFilter and binds matching parameters. The count flag wraps that
 * same statement in a COUNT over a derived table, so both results apply the same filters.
 * GetResourceIdentities builds a slimmer variant inline, and GetWorkingCategory looks up a single
 * resource's working category. Database failures during execution are rethrown as system
 * exceptions with ErrorSQLStoredProcedureExecutionFailed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Class that handles the Resource Repository Functionality
	/// </summary>
	public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
	{
		#region IResourceRepository Implementation

		/// <summary>
		/// Method that retrieves the Resources
		/// </summary>
		/// <param name="resourceFilter">Resource Filter</param>
		/// <param name="resIconSettings">Resource Icon Settings</param>
		/// <param name="maxNumberToRetrieve">Max resources to get</param>
		/// <param name="pageIndex">Page Index</param>
		/// <returns>ResourceSummaryCollection</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Needed")]
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
		public ResourceSummaryCollection GetResources(
			ResourceFilter resourceFilter, 
			ResourceIconSettings resIconSettings, 
			int maxNumberToRetrieve = 0, 
			int pageIndex = 0)
		{
			// Stays null until the try block starts; on success the caller always gets a
			// collection, empty when no rows match.
			ResourceSummaryCollection sumCol = null;
			DatabaseAccessor dbAcs = new DatabaseAccessor(base.MainDBConnectionString);
			// The command is built before the try, so an error while assembling it is not wrapped
			// by the DbException handler below.
			DatabaseCommand dbCmd = GetResourcesQuery(dbAcs, resourceFilter, resIconSettings, maxNumberToRetrieve, pageIndex);

			try
			{
				sumCol = new ResourceSummaryCollection();
				// Reader ordinals 0 to 12 follow the SELECT list in GetResourcesQuery exactly;
				// reordering or inserting columns there shifts every index read here.
				using (DatabaseReader dbReader = dbAcs.ExecuteReader(dbCmd))
				{
					while (dbReader.Read())
					{
						ResourceSummary summary = new ResourceSummary();
						summary.Identity = new ResourceIdentity();
						summary.Category = new CategoryIdentity();

						// Binary ids are turned into strings with BinaryConverter, and a NULL
						// column becomes an empty string rather than null.
						summary.Identity.Id = 
							dbReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						summary.Identity.Name = 
							dbReader.IsDBNull(1) ? string.Empty : Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
						summary.Identity.ResourceType = (ResourceType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);

						// IsResourceGroup is set only for the ResourceGroup type and is left at
						// its default for every other type.
						if (summary.Identity.ResourceType == ResourceType.ResourceGroup)
						{
							summary.IsResourceGroup = true;
						}

						// Skill, security and managerial levels are read with no DBNull check,
						// unlike the text columns.
						summary.SkillLevelMax = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						summary.SkillLevelMin = Convert.ToInt16(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						summary.SecurityLevel = Convert.ToInt16(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);

						//Assign Image URL
						if (resourceFilter != null && resIconSettings != null)
						{
							// An image URL is assigned only when both the filter and the icon
							// settings are supplied; otherwise ResourceImageUrl is not set here.
							summary.ResourceImageUrl = GetResourceImageUrl(summary.Identity.ResourceType, resIconSettings);
						}

						// Fill the Server Identity Details
						summary.Server = new ServerIdentity();
						// Columns 6 and 7 come from the KNOWN_SERVERS row joined on SERVER_ID.
						summary.Server.Id = 
							dbReader.IsDBNull(6) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(6));
						summary.Server.Name = 
							dbReader.IsDBNull(7) ? string.Empty : Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture).TrimEnd();
						summary.EmailAddress = 
							dbReader.IsDBNull(8) ? string.Empty : Convert.ToString(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture).TrimEnd();
                        summary.ManagerialLevel = Convert.ToInt16(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture);
						// Set Category Id
						summary.Category = new CategoryIdentity();
						// Category columns 10 and 11 come from the CATEGORY row matched on
						// CATEGORY_ID, and they are read without a DBNull check.
						summary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(10));
						summary.Category.Name = Convert.ToString(dbReader.GetColumnValue(11));
						summary.UserId = 
							dbReader.IsDBNull(12) ? string.Empty : Convert.ToString(dbReader.GetColumnValue(12), CultureInfo.InvariantCulture).TrimEnd();

						// Add summary object
						sumCol.Add(summary);
					}
				}
			}
			catch (DbException ex)
			{	
				// throw exception
				throw ExceptionHandler.CreateSystemException(
					ErrorCode.ErrorSQLStoredProcedureExecutionFailed, 
					ex);
			}
			// Exceptions other than DbException pass through unchanged.
			return sumCol;
		}

		/// <summary>
		/// Method to Create the Database Command object For the GetResource() and GetResourceCount() procedures
		/// </summary>
		/// <param name="databaseAccessor">Database Accessor instance</param>
		/// <param name="resourceFilter">Resource Filter</param>
		/// <param name="resIconSettings">Resource Icon Settings</param>
		/// <param name="maxNumberToRetrieve">Max resources to get</param>
		/// <param name="pageIndex">Page Index</param>
		/// <param name="fetchOnlyCount">Bool for only counting resources</param>
		/// <returns>DatabaseCommand</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Needed")]
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
		private DatabaseCommand GetResourcesQuery(
			DatabaseAccessor databaseAccessor, 
			ResourceFilter resourceFilter, 
			ResourceIconSettings resIconSettings, 
			int maxNumberToRetrieve = 0, 
			int pageIndex = 0,
			bool fetchOnlyCount = false)
		{
			// Each string below fills one numbered slot of the SQL template; any slot left empty
			// simply drops that condition from the query.
			string catFilter = string.Empty;
			string resourceFilterString = string.Empty;
			string orderBy = string.Empty;
			string serverFilter = string.Empty;
			string supervisorFilter = string.Empty;
			string searchTextFilter = string.Empty;
			bool useServerFilter = false;

			bool useCategoryFilters = false;
			bool useSkillLevel = false;
			CategoryIdentityCollection catIds = null;
			bool useGroupResourceId = false;
			string groupMembersTableName = string.Empty;
			string groupMembersFilter = string.Empty;
			bool useSearchText = false;

			// orginal default for working category was the System category but for account was set to customer category.
			// please unify the default will use system category for all calls if not specified.
			if (resourceFilter != null)
			{
				// This writes the fixed default category id into the caller's filter object, so
				// the change is still visible after the call returns.
				if (resourceFilter.CategoryIdentity == null || string.IsNullOrWhiteSpace(resourceFilter.CategoryIdentity.Id))
				{
					resourceFilter.CategoryIdentity = new CategoryIdentity();
					resourceFilter.CategoryIdentity.Id = "DF6F07856D1D47BBB68F35901162EAD1";
				}
			}

			if (resourceFilter != null)
			{
				// Because a default id has just been set, this is always true whenever a filter is
				// given.
				useCategoryFilters = resourceFilter.CategoryIdentity != null && !string.IsNullOrWhiteSpace(resourceFilter.CategoryIdentity.Id);
				useGroupResourceId = resourceFilter.UseGroupResourceId;
			}

			string groupFilter = string.Empty;
			string whereCond = " WHERE ";

			// These defaults are used when no filter overrides them; UpdateSkillLevels may still
			// change them by reference later.
			short minSkillLevel = 1;
			short maxSkillLevel = (short)ResourceSkillLevel.Expert;
			short maxSecurityLevel = (short)ResourceSkillLevel.Expert;

			ResourceSqlGenerator resGenerator = new ResourceSqlGenerator();
			string resourceType;
			// The old-style path takes the type and the skill and security bounds straight from
			// the filter, and a specific type is used even when GroupsOnly is set.
			if (resourceFilter != null && resourceFilter.OldStyleResourceCall)
			{
				// obsolete this old style call as we want to designate the resource type even with resource group only is true
				// keeping it just in case some other client apps depend on it like EAI clients.
				if (resourceFilter != null && resourceFilter.ResourceType != (short)ResourceType.Any)
				{
					resourceType = resourceFilter.ResourceType.ToString();
				}
				else
				{
					resourceType = GetResourceValues(resourceFilter.GroupsOnly);
				}

				minSkillLevel = resourceFilter.SkillLevelMin;
				maxSkillLevel = resourceFilter.SkillLevelMax;
				maxSecurityLevel = resourceFilter.SecurityLevelMax;
			}
			else if (resourceFilter != null)
			{
				// A concrete type becomes its numeric string, for example a type value of 3 gives
				// "IN (3)" in the query.
				if (resourceFilter.ResourceType != (short)ResourceType.Any && resourceFilter.ResourceType != (short)ResourceType.AnyGroup)
				{
					resourceType = resourceFilter.ResourceType.ToString();
				}
				else
				{
					// For Any or AnyGroup the generator supplies the type list; "-1" marks that it
					// had none, and then GetResourceValues picks the list based on GroupsOnly.
					resourceType = resGenerator.GetResourcesTypeString((ResourceType)resourceFilter.ResourceType);
					if (resourceType.Equals("-1", StringComparison.OrdinalIgnoreCase))
					{
						resourceType = GetResourceValues(resourceFilter.GroupsOnly);
					}
				}
			}
			else
			{
				// With no filter at all, only resource groups are listed.
				resourceType = ((short)ResourceType.ResourceGroup).ToString();
			}

			string selectStatement = string.Empty;
			// For a count, the whole statement becomes a derived table, and its closing
			// parenthesis and alias are added after pagination.
			if (fetchOnlyCount)
			{
				selectStatement = "SELECT COUNT(RESOURCE_ID) FROM (";
			}

			selectStatement += " SELECT DISTINCT ";
			// A positive limit adds TOP, so 50 gives " TOP(50) "; zero or a negative value means
			// no row limit.
			selectStatement += maxNumberToRetrieve > 0 ? string.Format(" TOP({0}) ", maxNumberToRetrieve) : string.Empty;

			// Slots: {0} type list, {1} category filter, {2} order by, {3} server, {4} resource
			// filter string, {5} group members filter, {6} group members table, {7} skill filter,
			// {8} WHERE or AND, {9} search text, {10} supervisors.
			selectStatement += @" AW_RESOURCE.RESOURCE_ID,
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
                                CATEGORY.NAME,
                                NT_RESOURCE.NT_NAME 
						FROM	AW_RESOURCE WITH (NOLOCK) LEFT OUTER JOIN NT_RESOURCE ON AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID,
								KNOWN_SERVERS WITH (NOLOCK),
                                CATEGORY WITH (NOLOCK)
                           {4} {6}
						{8}	{7} AW_RESOURCE.RESOURCE_TYPE IN ({0})                                
						 {1}
                         {5}
					    AND		AW_RESOURCE.RESOURCE_ID  <> @SystemResourceId
                        AND AW_RESOURCE.RESOURCE_ID <> @CustomerResourceId
					    AND		KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
                       AND  AW_RESOURCE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                        {3}
                        {9}
                        {10}
						{2}";

			// where use category filter
			if (resourceFilter != null)
			{
				// Getting Category Ids for ORing The Category Filter
				catIds = GetCategoryJoinsFilters(resourceFilter, useCategoryFilters, out groupMembersFilter, out resourceFilterString, ref catFilter, ref useSearchText);
				// useSkillLevel here only gates the category parameter binding further down; the
				// skill parameters themselves depend on the filter's UseSkillLevel and
				// UseSecurityLevel.
				useSkillLevel = true;
				UpdateSkillLevels(resourceFilter, ref minSkillLevel, ref maxSkillLevel, ref maxSecurityLevel);
			}

			// The group-members fragment brings its own WHERE clause, so whereCond switches to AND
			// to avoid a second WHERE in the statement.
			if (useGroupResourceId)
			{
				// The {0} in this fragment is the table name, and it is substituted here before
				// the fragment goes into the main template.
				groupMembersTableName = ", {0} WITH (NOLOCK) WHERE MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID\r\n                            AND GROUP_RESOURCE_ID = @ResourceGroupId ";
				whereCond = " AND ";

				// Runtime lookups use GROUP_MEMBERS; design lookups use GROUP_MEMBERS_DESIGN and
				// also need SOURCE_RESOURCE_ID to equal GROUP_RESOURCE_ID.
				if (resourceFilter.GetRuntimeResources)
				{
					groupMembersTableName = string.Format(CultureInfo.InvariantCulture, groupMembersTableName, "GROUP_MEMBERS");
				}
				else
				{
					groupMembersTableName = string.Format(CultureInfo.InvariantCulture, groupMembersTableName, "GROUP_MEMBERS_DESIGN");
					groupMembersTableName += " AND SOURCE_RESOURCE_ID=GROUP_RESOURCE_ID";
				}
			}

			if (resourceFilter != null)
			{
				// Adding SkillLevel Filters In the Query
				groupFilter = GetSkillLevelsFilters(ref resourceFilter);
			}

			// Ordering lists groups by type (descending) and then by name; it is left out of the
			// count query, where it would not change the number.
			if (resourceFilter != null && resourceFilter.OrderByName && !fetchOnlyCount)
			{
				orderBy = @" ORDER BY AW_RESOURCE.RESOURCE_TYPE DESC, AW_RESOURCE.RESOURCE_NAME ";
			}
			else
			{
				orderBy = string.Empty;
			}

			// Applies only when the requested type is exactly ResourceGroup, and keeps resources
			// whose id appears as some row's SUPERVISOR_ID.
			if (resourceFilter != null && resourceFilter.GetGroupSupervisors && resourceFilter.ResourceType == (short)ResourceType.ResourceGroup)
			{
				supervisorFilter = @" AND AW_RESOURCE.RESOURCE_ID IN (SELECT DISTINCT SUPERVISOR.SUPERVISOR_ID FROM AW_RESOURCE SUPERVISOR
                                                      WHERE SUPERVISOR.SUPERVISOR_ID IS NOT NULL) ";
			}

			// Adding Server Filter
			if (resourceFilter != null && resourceFilter.ServerIdentity != null && resourceFilter.ServerIdentity.Id != null && resourceFilter.ServerIdentity.Id.Length > 0
				&& resourceFilter.ServerIdentity.Id != "C2C2FCD06C7311d3806A00104B71BD07")
			{
				// The server filter is skipped when the id is null, empty, or equal to the fixed
				// id tested above; in those cases no @ServerId is bound.
				serverFilter = " AND AW_RESOURCE.SERVER_ID = @ServerId ";
				useServerFilter = true;
			}

			// Search text based Search support is added to fetch records on the search term
			searchTextFilter = string.Empty;
			bool useSearchTextFilter = false;
			// Blank or whitespace-only search text adds no condition.
			if (resourceFilter != null && !string.IsNullOrWhiteSpace(resourceFilter.SearchText))
			{
				searchTextFilter = " AND AW_RESOURCE.RESOURCE_NAME LIKE @SearchText1";
				useSearchTextFilter = true;
			}

			// string.Format does not re-scan the text it inserts, so braces inside the fragments
			// are left as they are.
			selectStatement = string.Format(
				CultureInfo.InvariantCulture, 
				selectStatement, 
				resourceType, 
				catFilter, 
				orderBy, 
				serverFilter, 
				resourceFilterString, 
				groupMembersFilter, 
				groupMembersTableName, 
				groupFilter, 
				whereCond, 
				searchTextFilter,
				supervisorFilter);

			// Adding Pagination query
			selectStatement = CommonSqlGenerator.AddPaginationQuery(selectStatement, pageIndex);

			// Appended after pagination, so any paging text ends up inside the derived table that
			// is counted.
			if (fetchOnlyCount)
			{
				selectStatement += ") as Resources ";
			}

			// Get the Database Command
			DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(selectStatement);

			// Pagination parameters are bound for every command, matching the pagination text
			// added to every statement above.
			CommonSqlGenerator.BindPaginationParameters(dbCmd, databaseAccessor, pageIndex);

			// Skill and security parameters depend on separate filter flags, so either one can be
			// bound without the other.
			if (resourceFilter != null && resourceFilter.UseSkillLevel)
			{
				databaseAccessor.AddInParameter(dbCmd, "@MaxSkillLevel", DbType.Int16, maxSkillLevel);
				databaseAccessor.AddInParameter(dbCmd, "@MinSkillLevel", DbType.Int16, minSkillLevel);
			}

			if (resourceFilter != null && resourceFilter.UseSecurityLevel)
			{
				databaseAccessor.AddInParameter(dbCmd, "@MaxSecurityLevel", DbType.Int16, maxSecurityLevel);
			}

			// Adding Filter for resource category.
			if (useCategoryFilters && resourceFilter.CallingResourceId != null && !string.IsNullOrEmpty(resourceFilter.CallingResourceId))
			{
				databaseAccessor.AddInParameter(
					dbCmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceFilter.CallingResourceId));
			}

			// Both fixed ids are always bound because the template always excludes these two
			// resources.
			databaseAccessor.AddInParameter(
				dbCmd, "@SystemResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
			databaseAccessor.AddInParameter(
				dbCmd, "@CustomerResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte("BCE5F4910FB311D493A7005004AE9629"));

			// Adding Filter for Server ID
			if (useServerFilter)
			{
				// Bound only when the server fragment was added, so the parameter and the SQL text
				// stay in step.
				databaseAccessor.AddInParameter(
					dbCmd, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceFilter.ServerIdentity.Id));
			}

			// GroupResourceId is converted to binary the same way as the other ids.
			if (useGroupResourceId)
			{
				databaseAccessor.AddInParameter(
					dbCmd, "@ResourceGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceFilter.GroupResourceId));
			}

			// Add condition for search text
			if (useSearchTextFilter)
			{
				// Wraps the text in % for a contains match and turns "[" into "[[]" so a bracket
				// matches literally; "A[1" becomes "%A[[]1%".
				databaseAccessor.AddInParameter(
					dbCmd, "@SearchText1", DbType.String, "%" + resourceFilter.SearchText.Replace("[", "[[]") + "%");
			}

			// No category parameters are bound when the category is the fixed default id.
			if (useSkillLevel)
			{
				if (useCategoryFilters && resourceFilter.CategoryIdentity != null && resourceFilter.CategoryIdentity.Id != "DF6F07856D1D47BBB68F35901162EAD1")
				{
					// With subcategories, @CategoryValue1 holds the filter's category and each id
					// returned by GetCategoryJoinsFilters follows; two subcategories give
					// @CategoryValue1 to @CategoryValue3.
					if (resourceFilter.GetResourcesInSubcategories)
					{
						int count = 1;
						databaseAccessor.AddInParameter(
							dbCmd, 
							"@CategoryValue" + count.ToString(CultureInfo.InvariantCulture), 
							DbType.Binary, 
							BinaryConverter.ConvertStringToByte(resourceFilter.CategoryIdentity.Id));

						count++;
						foreach (CategoryIdentity xcatg in catIds)
						{
							databaseAccessor.AddInParameter(
								dbCmd, 
								"@CategoryValue" + count.ToString(CultureInfo.InvariantCulture), 
								DbType.Binary, 
								BinaryConverter.ConvertStringToByte(xcatg.Id));
							count++;
						}
					}
					else
					{
						// Without subcategories, only the single category is bound, as
						// @FilterCategoryId.
						databaseAccessor.AddInParameter(
							dbCmd, 
							"@FilterCategoryId", 
							DbType.Binary, 
							BinaryConverter.ConvertStringToByte(resourceFilter.CategoryIdentity.Id));
					}
				}
			}

			return dbCmd;
		}

		/// <summary>
		/// Method to Get Count From Database
		/// </summary>
		/// <param name="resourceFilter">Resource filter object</param>
		/// <param name="resIconSettings">Resource icon settings</param>
		/// <returns>Number of Resources</returns>
		public int GetResourcesCount(
			ResourceFilter resourceFilter, 
			ResourceIconSettings resIconSettings)
		{
			// Unlike GetResources, a null filter is rejected here before any query is built.
			ArgumentValidator.ValidateForNotNull("resourceFilter", resourceFilter);

			DatabaseAccessor dbAcs = new DatabaseAccessor(base.MainDBConnectionString);

			int resCount = 0;

			// Passes no row limit and page 0 with fetchOnlyCount set, so it counts the rows that
			// GetResources would return for its first page.
			DatabaseCommand dbCmd = GetResourcesQuery(dbAcs, resourceFilter, resIconSettings, 0, 0, true);

			try
			{
				using (DatabaseReader dbReader = dbAcs.ExecuteReader(dbCmd))
				{
					// COUNT over a derived table returns exactly one row, so a single Read moves
					// onto it.
					dbReader.Read();
					resCount = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
				}
			}
			catch (DbException ex)
			{
				// throw exception
				throw ExceptionHandler.CreateSystemException(
					ErrorCode.ErrorSQLStoredProcedureExecutionFailed, 
					ex);
			}

			return resCount;
		}

		/// <summary>
		/// Method that retrives Resource Identities
		/// </summary>
		/// <param name="resourceFilter">Resource Filter</param>
		/// <returns>ResourceIdentityCollection object </returns>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need method to allow build to succeed")]
		public ResourceIdentityCollection GetResourceIdentities(ResourceFilter resourceFilter)
		{
			string catFilter = string.Empty;
			string resourceFilterString = string.Empty;
			string orderBy = string.Empty;
			bool useCategoryFilters = false;
			bool useResourceCategoryFilter = false;
			CategoryIdentityCollection catIds = null;
			bool useSearchText = false;
			string groupMembersFilter = string.Empty;
			
			// orginal default for working category was the System category but for account was set to customer category.
			// please unify the default will use system category for all calls if not specified.
			if (resourceFilter != null)
			{
				// Same defaulting as in GetResourcesQuery: the caller's filter gets the fixed
				// default category when none is set, so useCategoryFilters is then true.
				if (resourceFilter.CategoryIdentity == null || string.IsNullOrWhiteSpace(resourceFilter.CategoryIdentity.Id))
				{
					resourceFilter.CategoryIdentity = new CategoryIdentity();
					resourceFilter.CategoryIdentity.Id = "DF6F07856D1D47BBB68F35901162EAD1";
				}
				useCategoryFilters = resourceFilter.CategoryIdentity != null && !string.IsNullOrWhiteSpace(resourceFilter.CategoryIdentity.Id);
			}

			string whereCond = " WHERE ";

			ResourceIdentityCollection identityCol = null;
			ResourceSqlGenerator resGenerator = new ResourceSqlGenerator();

			try
			{
				string resourceType;

				if (resourceFilter != null)
				{
					// The type list is chosen as in the newer path of GetResourcesQuery; there is
					// no old-style branch and no skill bounds in this method.
					if (resourceFilter.ResourceType != (short)ResourceType.Any && resourceFilter.ResourceType != (short)ResourceType.AnyGroup)
					{
						resourceType = resourceFilter.ResourceType.ToString();
					}
					else
					{
						resourceType = resGenerator.GetResourcesTypeString((ResourceType)resourceFilter.ResourceType);
						if (resourceType.Equals("-1", StringComparison.OrdinalIgnoreCase))
						{
							resourceType = GetResourceValues(resourceFilter.GroupsOnly);
						}
					}
				}
				else
				{
					// A null filter lists only resource groups and binds no category parameters.
					resourceType = ((short)ResourceType.ResourceGroup).ToString();
				}

				// No TOP, pagination, server, search or skill conditions are added here; whereCond
				// always stays " WHERE ".
				string selectStatement = "SELECT DISTINCT ";
				
				// Slots: {0} type list, {1} category filter, {2} order by, {3} group members
				// filter, {4} WHERE. CATEGORY_ACCESS CA is added to the FROM list, and any
				// condition on it must come from the filter fragments.
				selectStatement += @" AW_RESOURCE.RESOURCE_ID,
								AW_RESOURCE.RESOURCE_NAME,
								AW_RESOURCE.RESOURCE_TYPE,
                                AW_RESOURCE.MANAGERIAL_LEVEL
						FROM	AW_RESOURCE WITH (NOLOCK) LEFT OUTER JOIN NT_RESOURCE ON AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID,
								KNOWN_SERVERS WITH (NOLOCK),
                                CATEGORY WITH (NOLOCK)
                           , CATEGORY_ACCESS CA WITH (NOLOCK)  
						{4}	 AW_RESOURCE.RESOURCE_TYPE IN ({0})                                
						 {1}
                         {3}
					    AND		AW_RESOURCE.RESOURCE_ID  <> @SystemResourceId
                        AND AW_RESOURCE.RESOURCE_ID <> @CustomerResourceId
					    AND		KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
                       AND  AW_RESOURCE.CATEGORY_ID = CATEGORY.CATEGORY_ID                        
						{2}";

				if (resourceFilter != null)
				{
					// Getting Category Ids for ORing The Category Filter
					catIds = GetCategoryJoinsFilters(resourceFilter, useCategoryFilters, out groupMembersFilter, out resourceFilterString, ref catFilter, ref useSearchText);
					// Category parameters below are bound only when a filter was given and its
					// fragments were built.
					useResourceCategoryFilter = true;
					if (resourceFilter.OrderByName)
					{
						orderBy = @" ORDER BY AW_RESOURCE.RESOURCE_TYPE DESC, AW_RESOURCE.RESOURCE_NAME ";
					}
					else
					{
						orderBy = string.Empty;
					}
				}

				// Arguments follow slot order, with whereCond last to fill {4} at the start of the
				// condition list.
				selectStatement = string.Format(
					CultureInfo.InvariantCulture, 
					selectStatement, 
					resourceType, 
					catFilter, 
					orderBy, 
					groupMembersFilter, 
					whereCond);

				// Get the Database Command
				DatabaseAccessor dbAcs = new DatabaseAccessor(base.MainDBConnectionString);
				DatabaseCommand dbCmd = dbAcs.GetSqlStringCommand(selectStatement);

				// @ResourceId is bound only when the calling resource id is set.
				if (useCategoryFilters && resourceFilter != null && resourceFilter.CallingResourceId != null && !string.IsNullOrEmpty(resourceFilter.CallingResourceId))
				{
					dbAcs.AddInParameter(
						dbCmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceFilter.CallingResourceId));
				}

				dbAcs.AddInParameter(dbCmd, "@SystemResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
				dbAcs.AddInParameter(
					dbCmd, "@CustomerResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte("BCE5F4910FB311D493A7005004AE9629"));
				if (useResourceCategoryFilter)
				{
					// As in GetResourcesQuery, the fixed default category gets no category
					// parameters at all.
					if (useCategoryFilters && resourceFilter != null && resourceFilter.CategoryIdentity != null && resourceFilter.CategoryIdentity.Id != "DF6F07856D1D47BBB68F35901162EAD1")
					{
						if (resourceFilter.GetResourcesInSubcategories)
						{
							int count = 1;
							dbAcs.AddInParameter(
								dbCmd, 
								"@CategoryValue" + count.ToString(CultureInfo.InvariantCulture), 
								DbType.Binary, 
								BinaryConverter.ConvertStringToByte(resourceFilter.CategoryIdentity.Id));

							count++;
							// catIds comes from GetCategoryJoinsFilters, so the number of
							// @CategoryValue parameters matches what that call generated.
							foreach (CategoryIdentity xcatg in catIds)
							{
								dbAcs.AddInParameter(
									dbCmd, 
									"@CategoryValue" + count.ToString(CultureInfo.InvariantCulture), 
									DbType.Binary, 
									BinaryConverter.ConvertStringToByte(xcatg.Id));
								count++;
							}
						}
						else
						{
							dbAcs.AddInParameter(
								dbCmd, 
								"@FilterCategoryId", 
								DbType.Binary, 
								BinaryConverter.ConvertStringToByte(resourceFilter.CategoryIdentity.Id));
						}
					}
				}

				// Ordinals 0 to 3 follow the four-column SELECT list above.
				identityCol = new ResourceIdentityCollection();
				using (DatabaseReader dbReader = dbAcs.ExecuteReader(dbCmd))
				{
					while (dbReader.Read())
					{
						ResourceIdentity rIdentity = new ResourceIdentity();
						// NULL id or name becomes an empty string; type and managerial level are
						// read without a DBNull check.
						rIdentity.Id = dbReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						rIdentity.Name = 
							dbReader.IsDBNull(1) ? string.Empty : Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
						rIdentity.ResourceType = (ResourceType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        rIdentity.ManagerialLevel = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						identityCol.Add(rIdentity);
					}
				}
			}
			catch (DbException ex)
			{
				// throw exception
				throw ExceptionHandler.CreateSystemException(
					ErrorCode.ErrorSQLStoredProcedureExecutionFailed, 
					ex);
			}

			return identityCol;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Method that retrieves the Users/Groups Working Category ID
		/// </summary>
		/// <param name="resource">ResourceIdentity instance</param>
		/// <returns>The resource's Working Category ID</returns>
		public CategoryIdentity GetWorkingCategory(ResourceIdentity resource)
		{
			// A null identity or an empty Id is rejected before any database access.
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resource);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resource.Id);

			CategoryIdentity identity = new CategoryIdentity();
			// The LEFT JOIN keeps the resource row even when its working category has no CATEGORY
			// row; the name then comes back NULL and ends up empty.
			string selectStatement = @"SELECT WORKING_CATEGORY_ID,
                            CATEGORY.NAME FROM
                            AW_RESOURCE 
                            LEFT OUTER JOIN CATEGORY   
							ON CATEGORY.CATEGORY_ID = WORKING_CATEGORY_ID
                            WHERE RESOURCE_ID = @ResourceId";

			try
			{
				DatabaseAccessor dbAcs = new DatabaseAccessor(base.MainDBConnectionString);
				DatabaseCommand dbCmd = dbAcs.GetSqlStringCommand(selectStatement);
				dbAcs.AddInParameter(dbCmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

				using (DatabaseReader dbReader = dbAcs.ExecuteReader(dbCmd))
				{
					// Only the first row is read; a missing resource gives no row at all.
					if (dbReader.Read())
					{
						identity.Id = dbReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						identity.Name = 
							dbReader.IsDBNull(1) ? string.Empty : Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd(); 
					}
					else
					{
						// Thrown from inside the try, while the catch below handles only
						// DbException.
						throw ExceptionHandler.CreateUserException(ErrorCode.ErrorResourceNotFound, null);
					}
				}
			}
			catch (DbException ex)
			{
				// Database errors are wrapped with the same error code as the listing methods.
				throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorSQLStoredProcedureExecutionFailed, ex);
			}
			// The Id is empty when the resource exists but WORKING_CATEGORY_ID is NULL.
			return identity;
		}
		#endregion
	}
}
