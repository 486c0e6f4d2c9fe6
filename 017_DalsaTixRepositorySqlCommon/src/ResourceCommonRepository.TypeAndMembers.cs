/*
 * Private helpers of the resource repository that read resources from AW_RESOURCE and related
 * tables, and build pieces of SQL for larger resource queries. The reading methods each open a
 * DatabaseAccessor on MainDBConnectionString, bind string ids as bytes through BinaryConverter,
 * map rows into model objects with trailing blanks trimmed from text, and rethrow any DbException
 * as a NetFailure system exception. The single-item lookups throw a user exception when no row
 * matches instead of returning null. The string builders return type-code lists, category and
 * access join fragments and skill-level predicates that a caller splices into its own SQL, so that
 * caller must also bind every named parameter the fragments mention.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
	{
		#region Private members

		/// <summary>
		/// Turns a resource type code into a comma-separated list of numeric type codes, written
		/// with the invariant culture and without spaces. Composite types expand to several codes:
		/// SimpleResource yields the codes of Resource and ServerGroup joined by a comma.
		/// </summary>
		private string GetResourcesTypeString(short type)
		{
			string value = Convert.ToString((Int16)ResourceType.ServerGroup, CultureInfo.InvariantCulture);

			switch ((ResourceType)type)
			{
				// The three composite cases list their member codes, and ReferrableAndSG is the
				// union of the SimpleResource and Referrable lists.
				case ResourceType.SimpleResource:
					value = Convert.ToString((Int16)ResourceType.Resource, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.ServerGroup, CultureInfo.InvariantCulture);
					break; 

				case ResourceType.Referrable:
					value = Convert.ToString((Int16)ResourceType.DataView, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.Report, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.Process, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.Project, CultureInfo.InvariantCulture);
					break;

				case ResourceType.ReferrableAndSG:
					value = Convert.ToString((Int16)ResourceType.Resource, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.ServerGroup, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.DataView, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.Report, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.Process, CultureInfo.InvariantCulture) + "," +
						Convert.ToString((Int16)ResourceType.Project, CultureInfo.InvariantCulture);
					break;

				case ResourceType.Resource:
					value = Convert.ToString((Int16)ResourceType.Resource, CultureInfo.InvariantCulture);
					break;

				case ResourceType.ServerGroup:
					value = Convert.ToString((Int16)ResourceType.ServerGroup, CultureInfo.InvariantCulture);
					break;

				// A code that matches no case, including one that is not a defined ResourceType,
				// is passed through unchanged as its own number.
				default:
					value = Convert.ToString(type, CultureInfo.InvariantCulture); 
					break;
			}
			return value;
		}

		/// <summary>
		/// Loads skill levels, security level, type and name for one resource id, keeping the
		/// caller's id string in the result. A missing row ends in a user exception, so a returned
		/// value is never null, and found is set to true on success and never reset to false here.
		/// </summary>
		private Resource GetRuntimeResourceInfoInternal(
			ResourceIdentity resourceIdentity, ref bool found)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

			Resource resource = null;
			string commandText = @"SELECT SKILL_LEVEL_MAX, SKILL_LEVEL_MIN, SECURITY_LEVEL, RESOURCE_TYPE, RESOURCE_NAME
                            FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";

			try
			{
				DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
				DatabaseCommand dataCommand = dataAccessor.GetSqlStringCommand(commandText);
				// The id string is converted to bytes because RESOURCE_ID is bound as a binary
				// parameter.
				dataAccessor.AddInParameter(dataCommand, "@ResourceId", System.Data.DbType.Binary,
					BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

				using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dataCommand))
				{
					// Only the first row is read; any further row with the same id is ignored.
					if (dataReader.Read())
					{
						resource = new Resource();
						resource.Identity = new ResourceIdentity();
						resource.Identity.Id = resourceIdentity.Id;
						resource.SkillLevelMax = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						resource.SkillLevelMin = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						resource.SecurityLevel = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// RESOURCE_TYPE is read as a 16-bit integer and cast to the enum without
						// checking that the value is defined.
						resource.Identity.ResourceType = (ResourceType)Convert.ToInt16(
							dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						resource.Identity.Name = Convert.ToString(
							dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
						
						found = true;
					}
					else
					{
						// No matching row is reported as a user error, not as a null result.
						throw ExceptionHandler.CreateUserException(ErrorCode.ResourceCategoryIdUnknown, null);
					}
				}
			}
			catch (System.Data.Common.DbException exception)
			{
				// Only database failures are wrapped here; the user exception above is rethrown as
				// it was created.
				throw ExceptionHandler.CreateSystemException(ErrorCode.NetFailure, exception);
			}

			return resource;
		}

		/// <summary>
		/// Looks up the resource id registered for a Windows account name in NT_RESOURCE. The
		/// result is a new identity holding only the id, and none of the caller's other identity
		/// fields are copied into it.
		/// </summary>
		private ResourceIdentity GetIdFromNtName(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Name", resourceIdentity.Name);

			ResourceIdentity resourceId = null;
			string commandText = @"SELECT RESOURCE_ID FROM NT_RESOURCE WHERE NT_NAME = @ResourceName";

			try
			{
				DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
				DatabaseCommand dataCommand = dataAccessor.GetSqlStringCommand(commandText);

				// to make it work with MSSQL also - MSSQL probable wont be used with NT mode, but atleast to make the product run in MSSQL
				string strName = resourceIdentity.Name.ToUpper(CultureInfo.InvariantCulture);

				// The name is matched in upper case, so the stored NT_NAME values must also be
				// upper case for a match.
				dataAccessor.AddInParameter(dataCommand, "@ResourceName", System.Data.DbType.String, strName);

				using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dataCommand))
				{
					if (dataReader.Read())
					{
						resourceId = new ResourceIdentity();
						// The binary RESOURCE_ID is cast to a byte array and converted back to the
						// string form used by the model.
						resourceId.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
					}
					else
					{
						// An unknown account name is a user error, so callers never receive a null
						// identity.
						throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNTNameUnknown, null);
					}
				}
			}
			catch (System.Data.Common.DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NetFailure, exception);
			}

			return resourceId;
		}

		/// <summary>
		/// Returns the ServerGroup code alone when only groups are wanted, otherwise the Resource
		/// and ServerGroup codes joined by a comma, the same list GetResourcesTypeString gives for
		/// SimpleResource.
		/// </summary>
		private string GetResourceValues(bool isGroupsOnly)
		{
			string resourceValues = String.Empty;

			if (isGroupsOnly)
			{
				resourceValues = Convert.ToString((Int16)ResourceType.ServerGroup, CultureInfo.InvariantCulture);
			}
			else
			{
				resourceValues = Convert.ToString((Int16)ResourceType.Resource, CultureInfo.InvariantCulture) +
					"," + Convert.ToString((Int16)ResourceType.ServerGroup, CultureInfo.InvariantCulture);
			}

			return resourceValues;
		}

		CategoryIdentityCollection GetCategoryJoinsFilters(ResourceFilter resourceFilter, bool useCategory,
			out string categoryAccessJoins, out string categoryAccessTable, ref string category, ref bool filterCategoryId)
		{
			CategoryIdentityCollection categorySubset = new CategoryIdentityCollection();
			ResourceFilter localResourceFilter = resourceFilter;
			// Both out parameters start empty so that every path assigns them, as C# requires.
			categoryAccessJoins = categoryAccessTable = string.Empty;

			if (useCategory)
			{
				#region MWA Filters

				// Access joins apply only when a calling resource is given and it differs from
				// this fixed id, the same id that other queries here exclude as @SystemResourceId.
				if (resourceFilter.CallingResourceId != null &&
					resourceFilter.CallingResourceId != "7DF43CCDF24611D2804B00104B71BD10")
				{
					// based on the permissions found in CA table, this query will return some results that
					// are not supposed to those users without ViewResource permission, will have to use
					// standard output to remove those from the list
					if (resourceFilter.CallingResourceId != null &&
						!String.IsNullOrEmpty(resourceFilter.CallingResourceId))
					{
						// Limits results to categories the calling resource can access directly or
						// through any group it belongs to; the existing comment explains why rows
						// still need filtering afterwards.
						categoryAccessJoins = " AND AW_RESOURCE.CATEGORY_ID = CA.CATEGORY_ID" +
							" AND (CA.RESOURCE_ID = @ResourceId ";
						categoryAccessJoins += " OR CA.RESOURCE_ID IN " +
							"(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK)" +
							" WHERE MEMBER_RESOURCE_ID = @ResourceId)) ";
					}
					// The CATEGORY_ACCESS table alias is added to the FROM list whenever this
					// branch runs, because the joins above refer to it as CA.
					categoryAccessTable = ", CATEGORY_ACCESS CA WITH (NOLOCK) ";
				}
				#endregion

				// When the filter category equals this fixed id, no category condition is added at
				// all.
				if (resourceFilter.CategoryIdentity.Id != "DF6F07856D1D47BBB68F35901162EAD1")
				{
					if (localResourceFilter.GetResourcesInSubcategories)
					{
						CategoryIdentityCollection subCategories =
							RepositoryFactory.CreateCategoryRepository().GetSubcategoriesForCategory(
							resourceFilter.CategoryIdentity, null);
						// The string from SubCategoriesString is placed directly inside the IN
						// list, so it has to be valid SQL literal text for binary category ids.
						string categoryString = SubCategoriesString(resourceFilter.CategoryIdentity, subCategories);
						category = " AND AW_RESOURCE.CATEGORY_ID IN (" + categoryString + ")";

						// Only the subcategories returned by the category repository are added to
						// the result; the equality branch below leaves it empty.
						categorySubset.AddRange(subCategories);
					}
					else
					{
						category = " AND AW_RESOURCE.CATEGORY_ID = @FilterCategoryId ";
						filterCategoryId = true;
					}
				}
			}
			return categorySubset;
		}

		/// <summary>
		/// Overwrites the caller's bounds with the filter's values only for the kinds of limit the
		/// filter enables, so any disabled limit keeps the default the caller passed in.
		/// </summary>
		private void UpdateSkillLevels(
			ResourceFilter resourceFilter, ref Int16 skillLevelMin, ref Int16 skillLevelMax, ref Int16 securityLevelMax)
		{
			if (resourceFilter.UseSkillLevel)
			{
				skillLevelMin = resourceFilter.SkillLevelMin;
				skillLevelMax = resourceFilter.SkillLevelMax;
			}

			if (resourceFilter.UseSecurityLevel)
			{
				securityLevelMax = resourceFilter.SecurityLevelMax;
			}
		}

		private string GetSkillLevelsFilters(ref ResourceFilter resourceFilter)
		{
			string skillFilter = String.Empty;
			if (resourceFilter.UseSkillLevel && resourceFilter.UseSecurityLevel)
			{
				skillFilter = @" AW_RESOURCE.SKILL_LEVEL_MAX <= @MaxSkillLevel
						AND		AW_RESOURCE.SKILL_LEVEL_MIN >= @MinSkillLevel
					    AND		AW_RESOURCE.SECURITY_LEVEL <= @MaxSecurityLevel
						AND	";
			}
			else if (resourceFilter.UseSkillLevel)
			{
				skillFilter = @" AW_RESOURCE.SKILL_LEVEL_MAX <= @MaxSkillLevel
						AND		AW_RESOURCE.SKILL_LEVEL_MIN >= @MinSkillLevel
					    AND ";
			}
			else if (resourceFilter.UseSecurityLevel)
			{
				skillFilter = @" AW_RESOURCE.SECURITY_LEVEL <= @MaxSecurityLevel
						AND ";
			}
			return skillFilter;
		}

		/// <summary>
		/// Lists resources of one type, excluding the fixed system resource, with the name of the
		/// server each one is assigned to, ordered by resource name. Passing the fixed id checked
		/// below lists resources on all servers; any other id limits the list to that server.
		/// </summary>
		private ResourceDetailsCollection GetResourcesAndServersOfTypeInternal(ResourceType resourceType,
			string serverId)
		{
			ResourceDetailsCollection resources = null;
			try
			{
				string commandText = null;
				// The comparison is ordinal and case-sensitive, so only this exact spelling
				// selects the query with no server condition.
				if (serverId == "C2C2FCD06C7311d3806A00104B71BD07")
				{
					// The {oj ...} ODBC escape wraps the left outer join, so resources with no
					// known server are still returned.
					commandText = @" SELECT RESOURCE_ID, RESOURCE_NAME , SERVER_NAME
                                FROM {oj AW_RESOURCE
                                    LEFT OUTER JOIN KNOWN_SERVERS ON AW_RESOURCE.SERVER_ID = KNOWN_SERVERS.SERVER_ID}
                                WHERE RESOURCE_TYPE = @ResourceType AND
                                RESOURCE_ID <> @SystemResourceId ORDER BY AW_RESOURCE.RESOURCE_NAME";
				}
				else
				{
					commandText = @" SELECT RESOURCE_ID , RESOURCE_NAME , SERVER_NAME
                                FROM {oj AW_RESOURCE
                                    LEFT OUTER JOIN KNOWN_SERVERS ON AW_RESOURCE.SERVER_ID = KNOWN_SERVERS.SERVER_ID}
                                    WHERE RESOURCE_TYPE = @ResourceType
                                    AND RESOURCE_ID <> @SystemResourceId AND
                                    AW_RESOURCE.SERVER_ID = @ServerId ORDER BY AW_RESOURCE.RESOURCE_NAME";
				}

				DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
				DatabaseCommand dataCommand = dataAccessor.GetSqlStringCommand(commandText);
				dataAccessor.AddInParameter(dataCommand, "@ResourceType", System.Data.DbType.Int16, (Int16)resourceType);
				dataAccessor.AddInParameter(dataCommand, "@SystemResourceId", System.Data.DbType.Binary,
					BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
				// This test has to match the one that chose the query text, because @ServerId is
				// bound only when the query refers to it.
				if (serverId != "C2C2FCD06C7311d3806A00104B71BD07")
				{
					dataAccessor.AddInParameter(dataCommand, "@ServerId", System.Data.DbType.Binary,
						BinaryConverter.ConvertStringToByte(serverId));
				}

				// The collection is created before reading, so no matching rows gives an empty
				// collection rather than null.
				resources = new ResourceDetailsCollection();

				using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dataCommand))
				{
					while (dataReader.Read())
					{
						ResourceDetails resourceDetails = new ResourceDetails();
						resourceDetails.Identity = new ResourceIdentity();
						resourceDetails.Identity.Id = dataReader.IsDBNull(0) ? String.Empty :
							BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
						resourceDetails.Identity.Name = dataReader.IsDBNull(1) ? String.Empty :
							Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
						resourceDetails.Server = new Core.Model.Server.ServerIdentity();
						// A null server name, such as a resource with no matching KNOWN_SERVERS
						// row, is shown as "Unknown".
						resourceDetails.Server.Name = dataReader.IsDBNull(2) ? "Unknown" :
							Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();

						resources.Add(resourceDetails);
					}
				}
			}
			catch (System.Data.Common.DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NetFailure, exception);
			}
			return resources;
		}

		/// <summary>
		/// Lists resources of one type except the fixed system resource, with the query text built
		/// from the flags. The email address is selected and read only when returnEmailId is true,
		/// and the ORDER BY is added only when orderByName is true.
		/// </summary>
		private ResourceDetailsCollection GetResourcesOfTypeInternal(ResourceType resourceType,
			bool orderByName, bool returnEmailId)
		{
			ResourceDetailsCollection resources = null;
			try
			{
				string commandText = "SELECT RESOURCE_ID , RESOURCE_NAME ";

				if (returnEmailId)
				{
					// EMAIL_ADDRESS becomes column 2, which is the ordinal read further down when
					// the same flag is set.
					commandText += ",EMAIL_ADDRESS ";
				}

				commandText += " FROM AW_RESOURCE WHERE RESOURCE_TYPE = @ResourceType AND RESOURCE_ID <> @SystemResourceId";

				if (orderByName)
				{
					commandText += " ORDER BY RESOURCE_NAME ";
				}

				DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
				DatabaseCommand dataCommand = dataAccessor.GetSqlStringCommand(commandText);
				dataAccessor.AddInParameter(dataCommand, "@ResourceType", System.Data.DbType.Int16, (Int16)resourceType);
				dataAccessor.AddInParameter(dataCommand, "@SystemResourceId", System.Data.DbType.Binary,
					BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));

				resources = new ResourceDetailsCollection();

				using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dataCommand))
				{
					while (dataReader.Read())
					{
						ResourceDetails details = new ResourceDetails();
						details.Identity = new ResourceIdentity();
						details.Identity.Id = dataReader.IsDBNull(0) ? String.Empty :
							BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
						details.Identity.Name = dataReader.IsDBNull(1) ? String.Empty :
							Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
						if (returnEmailId)
						{
							// Null email addresses become empty strings, as do null ids and names
							// above.
							details.EmailAddress = dataReader.IsDBNull(2) ? String.Empty :
								Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
						}
						resources.Add(details);
					}
				}
			}
			catch (System.Data.Common.DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NetFailure, exception);
			}
			return resources;
		}

		/// <summary>
		/// Reads the members of a group and always asks for their email addresses.
		/// </summary>
		private ResourceCollection GetMembersOfGroupInternal(ResourceIdentity groupResourceId,
			bool useManualWorkAllocationExclusion, bool returnCategoryName)
		{
			ArgumentValidator.ValidateForNotNull("Resource Identity", groupResourceId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", groupResourceId.Id);

			return GetRuntimeMembersOfGroupInternal(groupResourceId,
				useManualWorkAllocationExclusion, true, returnCategoryName);
		}

		/// <summary>
		/// Reads every direct member of a group, with type, server, Windows name, category, skill
		/// and security levels, ordered by resource name. Optional email and category-name columns
		/// are appended to the select list, and their read positions depend on which flags are set.
		/// </summary>
		private ResourceCollection GetRuntimeMembersOfGroupInternal(ResourceIdentity groupResourceId,
			bool useManualWorkAllocationExclusion, bool returnEmailId, bool returnCategoryName)
		{
			ArgumentValidator.ValidateForNotNull("Resource Identity", groupResourceId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", groupResourceId.Id);

			// Columns 0 to 8 are always present in this order, and the optional columns that
			// follow start at ordinal 9.
			string commandText = "SELECT AW_RESOURCE.RESOURCE_ID, RESOURCE_NAME, RESOURCE_TYPE, AW_RESOURCE.SERVER_ID , NT_NAME, AW_RESOURCE.CATEGORY_ID, AW_RESOURCE.SKILL_LEVEL_MAX, AW_RESOURCE.SKILL_LEVEL_MIN, AW_RESOURCE.SECURITY_LEVEL";

			if (returnEmailId)
			{
				commandText += ",AW_RESOURCE.EMAIL_ADDRESS ";
			}

			if (returnCategoryName)
			{
				commandText += ", CT.NAME ";
			}

			// NT_RESOURCE is outer joined so members without a Windows account are kept with an
			// empty NTName.
			commandText += " FROM {oj AW_RESOURCE\r\n                        LEFT OUTER JOIN NT_RESOURCE ON AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID";

			// The category join is added only together with the CT.NAME column, because that
			// column refers to the CT alias.
			if (returnCategoryName)
			{
				commandText += " LEFT OUTER JOIN CATEGORY CT ON CT.CATEGORY_ID = AW_RESOURCE.CATEGORY_ID";
			}

			// Members are found through GROUP_MEMBERS using the group's id bound as @ResourceId;
			// only direct members are listed, not members of nested groups.
			commandText += "} WHERE AW_RESOURCE.RESOURCE_ID IN\r\n                        (SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE\r\n                        GROUP_RESOURCE_ID = @ResourceId) ORDER BY AW_RESOURCE.RESOURCE_NAME";

			try
			{
				DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
				DatabaseCommand dataCommand = dataAccessor.GetSqlStringCommand(commandText);
				dataAccessor.AddInParameter(dataCommand, "@ResourceId", System.Data.DbType.Binary,
					BinaryConverter.ConvertStringToByte(groupResourceId.Id));

				ResourceCollection resources = new ResourceCollection();

				using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dataCommand))
				{
					while (dataReader.Read())
					{
						Resource resource = new Resource();
						// The id column is converted without a null check.
						resource.Identity.Id = BinaryConverter.ConvertByteToString(
							(Byte[])dataReader.GetColumnValue(0));
						resource.Identity.Name = dataReader.IsDBNull(1) ? String.Empty :
							Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
						resource.Identity.ResourceType = (ResourceType)Convert.ToInt16(
							dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						resource.Server = new Core.Model.Server.ServerIdentity();
						resource.Server.Id = dataReader.IsDBNull(3) ? String.Empty :
							BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(3));
						resource.NTName = dataReader.IsDBNull(4) ? String.Empty :
							Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
						resource.Category.Id = dataReader.IsDBNull(5) ? String.Empty :
							BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(5));
						resource.SkillLevelMax = Convert.ToInt32(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						resource.SkillLevelMin = Convert.ToInt32(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
						resource.SecurityLevel = Convert.ToInt32(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);

						if (returnEmailId)
						{
							resource.EmailAddress = dataReader.IsDBNull(9) ? String.Empty :
								Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture).TrimEnd();
						}

						if (returnCategoryName)
						{
							// The category name follows the email column when both are requested:
							// with email it is ordinal 10, without email it moves up to 9.
							int categoryNameIndex = returnEmailId ? 10 : 9;
							resource.Category.Name = dataReader.IsDBNull(categoryNameIndex) ? String.Empty :
								Convert.ToString(dataReader.GetColumnValue(categoryNameIndex), CultureInfo.InvariantCulture).TrimEnd();
						}
						resources.Add(resource);
					}
				}

				// Members excluded from manual work allocation are removed only when rows were
				// found and the caller asked for it; the collection is passed by ref, so the
				// filtered result is the one returned.
				if (resources.Count > 0)
				{
					if (useManualWorkAllocationExclusion)
					{
						FilterResourcesExcludedForMWA(ref resources);
					}
				}
				return resources;
			}
			catch (System.Data.Common.DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NetFailure, exception);
			}
		}

		#endregion
	}
}
