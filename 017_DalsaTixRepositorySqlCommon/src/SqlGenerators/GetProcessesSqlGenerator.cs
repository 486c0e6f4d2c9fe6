/*
 * Builds the text of one SQL Server query that lists business processes matching a ProcessFilter,
 * ordered by process name. GenerateGetProcessesSql calls the SELECT, FROM and WHERE builders in
 * that order, wraps their output in a common table expression, then groups it so each process row
 * appears once. The fields returnResourceNames and isFirstWhereCondition carry state between these
 * calls, so the builders depend on being run in this order. Only the search-text parameter is
 * added to the collection here; the other @-placeholders must be supplied by the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
	public class GetProcessesSqlGenerator
	{
		#region member data
		/// <summary>
		/// Copied from the filter at the start of each GenerateGetProcessesSql call and read by the
		/// SELECT and FROM builders, which add the creator and modifier name columns and joins only
		/// when it is true.
		/// </summary>
		private bool returnResourceNames;
		/// <summary>
		/// True while no condition has been written after WHERE; AddAndStatement reads it to decide
		/// whether the next condition needs a leading AND.
		/// </summary>
		private bool isFirstWhereCondition;
		#endregion

		/// <summary>
		/// Returns SQL with format items already filled; the caller's parameter collection may gain
		/// the search-text parameter, so it is passed by ref.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
		public string GenerateGetProcessesSql(ResourceIdentity lastModifiedResource, ProcessFilter processFilter,
			ref DatabaseParameterCollection databaseParameterCollection)
		{
			ArgumentValidator.ValidateForNotNull("processFilter", processFilter);

			// Must be set before the SELECT and FROM builders run, because both read it.
			returnResourceNames = processFilter.ReturnResourceNames;
			var sb = new StringBuilder();
			sb.Append(" WITH DT AS (");
			sb.Append(GenerateGetProcessesSelectSql());
			sb.Append(GenerateGetProcessesFromSql(processFilter));
			if (processFilter != null)
				sb.Append(GenerateGetProcessWhereSql(lastModifiedResource, processFilter, ref databaseParameterCollection));

			// The SELECT DISTINCT inside DT can still yield several rows per process when
			// SOURCE_CONTROL_ITEM has several matches; grouping on every other column with
			// MAX(ITEM_STATUS) collapses them to one. {0} and {1} are format items, so no fragment
			// in this builder may contain a literal brace.
			sb.Append(@")(SELECT PROCESS_ID, PROCESS_NAME, DESCRIPTION, VERSION, CATEGORY_ID, STATUS, PROCESS_TYPE, ASSOCIATED_CASE_PROCESS_ID, LOCKED_BY, RESOURCE_NAME, SUPPORTS_SKINNING, CAT_NAME, CAPTURE_ENABLED, CREATION_DATE, CREATOR, LAST_MODIFY_RESOURCE, TARGET_DURATION_IN_SECONDS, CHANGE_DATE, SERVER_ID, EXPECTED_COST, STRAIGHT_THROUGH, DEFINITION_ID, CNJ_FORM_NAME, CNJ_FORM_ID, HAS_DOCUMENT_CONTAINER, ASSOCIATED_CASE_PROCESS_NAME, DESIGN_TIME_SETTINGS, MAX(ITEM_STATUS) AS ITEM_STATUS{0} FROM dt GROUP BY PROCESS_ID, PROCESS_NAME, DESCRIPTION, VERSION, CATEGORY_ID, STATUS, PROCESS_TYPE, ASSOCIATED_CASE_PROCESS_ID, LOCKED_BY, RESOURCE_NAME, SUPPORTS_SKINNING, CAT_NAME, CAPTURE_ENABLED, CREATION_DATE, CREATOR, LAST_MODIFY_RESOURCE, TARGET_DURATION_IN_SECONDS, CHANGE_DATE, SERVER_ID, EXPECTED_COST, STRAIGHT_THROUGH, DEFINITION_ID, CNJ_FORM_NAME, CNJ_FORM_ID, HAS_DOCUMENT_CONTAINER, ASSOCIATED_CASE_PROCESS_NAME, DESIGN_TIME_SETTINGS {1}) ORDER BY PROCESS_NAME");

			var sbComplete = sb.ToString();

			if (returnResourceNames)
			{
				// With resource names, both the outer column list and the GROUP BY gain the two
				// name columns produced by the extra joins.
				sbComplete = string.Format(CultureInfo.InvariantCulture, sbComplete, ", CREATOR_NAME, LAST_MODIFY_RESOURCE_NAME",
					", CREATOR_NAME, LAST_MODIFY_RESOURCE_NAME");
			}
			else
			{
				// Without resource names, both format items become empty, leaving the column list
				// and GROUP BY unchanged.
				sbComplete = string.Format(CultureInfo.InvariantCulture, sbComplete, string.Empty, string.Empty);
			}

			return sbComplete;
		}

		private string GenerateGetProcessesSelectSql()
		{
			// CNJ_FORM_NAME takes the name from the highest-version FORM row with the process's
			// form id, falling back to the stored name when none exists; DESIGN_TIME_SETTINGS
			// reads the first hasdocumentset node of the XML column as up to five characters.
			var sqlSelect = @"SELECT DISTINCT 
                                BP1.PROCESS_ID AS PROCESS_ID,
                                BP1.PROCESS_NAME AS PROCESS_NAME,
                                BP1.DESCRIPTION AS DESCRIPTION,
                                BP1.VERSION AS VERSION,
                                BP1.CATEGORY_ID AS CATEGORY_ID,
                                BP1.STATUS AS STATUS, 
                                BP1.PROCESS_TYPE AS PROCESS_TYPE, 
                                BP1.ASSOCIATED_CASE_PROCESS_ID AS ASSOCIATED_CASE_PROCESS_ID,
                                BP1.LOCKED_BY AS LOCKED_BY,
                                LOCKEDRESOURCE.RESOURCE_NAME AS RESOURCE_NAME, 
                                BP1.SUPPORTS_SKINNING AS SUPPORTS_SKINNING,
                                CATEGORY.NAME AS CAT_NAME,
                                BP1.CAPTURE_ENABLED AS CAPTURE_ENABLED,
                                BP1.CREATION_DATE AS CREATION_DATE,
                                BP1.CREATOR AS CREATOR,
                                BP1.LAST_MODIFY_RESOURCE AS LAST_MODIFY_RESOURCE,
                                BP1.TARGET_DURATION_IN_SECONDS AS TARGET_DURATION_IN_SECONDS,
                              
                                BP1.CHANGE_DATE AS CHANGE_DATE,
                                BP1.SERVER_ID AS SERVER_ID,
                                BP1.EXPECTED_COST AS EXPECTED_COST,
                                BP1.STRAIGHT_THROUGH AS STRAIGHT_THROUGH, 
                                BP1.DEFINITION_ID AS DEFINITION_ID, 
                              ISNULL((SELECT TOP 1 Name FROM FORM WHERE ID = BP1.CNJ_FORM_ID ORDER BY VERSION DESC), BP1.CNJ_FORM_NAME) AS CNJ_FORM_NAME, 
                                BP1.CNJ_FORM_ID AS CNJ_FORM_ID,
                                BP1.HAS_DOCUMENT_CONTAINER AS HAS_DOCUMENT_CONTAINER,
                                BP2.PROCESS_NAME AS ASSOCIATED_CASE_PROCESS_NAME, 
                                BP1.DESIGN_TIME_SETTINGS.value('(/designtimesettings/hasdocumentset)[1]', 'nvarchar(5)') AS DESIGN_TIME_SETTINGS,
                                SC_ITEM.STATUS AS ITEM_STATUS";
			
			if (returnResourceNames)
			{
				// These columns refer to the CREATOR and MODIFYRESOURCE aliases, which
				// GenerateGetProcessesFromSql joins under the same flag.
				sqlSelect = sqlSelect + @",CREATOR.RESOURCE_NAME AS CREATOR_NAME,
                                                                   MODIFYRESOURCE.RESOURCE_NAME AS LAST_MODIFY_RESOURCE_NAME ";
			}
			
			return sqlSelect;
		}

		private string GenerateGetProcessesFromSql(ProcessFilter processFilter)
		{
			var sbFrom = new StringBuilder();
			// BP2 is matched only at its highest version, so the associated case process name
			// comes from its latest version; the SOURCE_CONTROL_ITEM join can return more than one
			// row per process, which the outer GROUP BY collapses.
			sbFrom.Append(@" FROM BUSINESS_PROCESS AS BP1 
                                          LEFT OUTER JOIN BUSINESS_PROCESS BP2 ON BP1.ASSOCIATED_CASE_PROCESS_ID = BP2.PROCESS_ID AND
                                          BP2.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP2.PROCESS_ID)
                                          LEFT OUTER JOIN AW_RESOURCE AS LOCKEDRESOURCE ON BP1.LOCKED_BY = LOCKEDRESOURCE.RESOURCE_ID 
                                          LEFT OUTER JOIN SOURCE_CONTROL_ITEM SC_ITEM ON SC_ITEM.ITEM_ID = BP1.PROCESS_ID");
	
	   
			if (returnResourceNames)
			{
				sbFrom.Append(@" LEFT OUTER JOIN AW_RESOURCE AS CREATOR ON BP1.CREATOR = CREATOR.RESOURCE_ID
                                             LEFT OUTER JOIN AW_RESOURCE AS MODIFYRESOURCE ON BP1.LAST_MODIFY_RESOURCE = MODIFYRESOURCE.RESOURCE_ID");
			}

			sbFrom.Append(@" LEFT OUTER JOIN CATEGORY ON CATEGORY.CATEGORY_ID = BP1.CATEGORY_ID");

			// ACCESS_TOKEN is added with a comma, so it is unrestricted here; the join conditions
			// come from GenerateAccessTokenSqlFilter under the same flag.
			if (processFilter.UseAccessToken)
			{
				sbFrom.Append(", ACCESS_TOKEN");
			}

			if (processFilter != null && processFilter.Category != null && !string.IsNullOrEmpty(processFilter.Category.Id))
			{
				// CATEGORY_ACCESS is likewise comma-joined; its link to BP1 is written in
				// GenerateCategorySqlFilter.
				sbFrom.Append(", CATEGORY_ACCESS CA ");
			}

			return sbFrom.ToString();
		}

		private string GenerateGetProcessWhereSql(ResourceIdentity lastModifiedResource, ProcessFilter processFilter,
			ref DatabaseParameterCollection databaseParameterCollection)
		{
			var sbWhere = new StringBuilder();
			var processOwner = (processFilter.ProcessOwner != null && !string.IsNullOrEmpty(processFilter.ProcessOwner.Id));
			var category = (processFilter.Category != null && !string.IsNullOrEmpty(processFilter.Category.Id));
			var searchText = (!string.IsNullOrEmpty(processFilter.SearchText));
			sbWhere.Append(" WHERE ");

			sbWhere.Append(GenerateStatusAndVersionSqlFilter(processFilter.UseStatus, processFilter.AllVersions));
			// Stays true only when the status/version filter wrote nothing, which happens just for
			// UseStatus false with AllVersions true; for example UseStatus true with AllVersions
			// true writes " BP1.STATUS = @Status " and sets it false.
			isFirstWhereCondition = (!processFilter.UseStatus && processFilter.AllVersions);

			if (!processFilter.UseProcessType)
			{
				// The open-process filter always ends with a NOT IN condition, so every later
				// condition needs an AND.
				sbWhere.Append(GenerateOpenProcessFilterSqlFilter(processFilter.OpenProcessFilter, processFilter.IncludeCustomServices));
				isFirstWhereCondition = false;
			}
			else
			{
				sbWhere.Append(GenerateProcessTypeSqlFilter(processFilter.ProcessType));
				// An Object process type writes no condition, so the flag stays true only if it
				// already was.
				isFirstWhereCondition = isFirstWhereCondition && processFilter.ProcessType == ProcessType.Object;
			}

			if (processFilter.UseAccessToken)
			{
				sbWhere.Append(GenerateAccessTokenSqlFilter());
				isFirstWhereCondition = false;
			}

			if (processOwner)
			{
				sbWhere.Append(GenerateProcessOwnerSqlFilter());
				isFirstWhereCondition = false;
			}

			if (processFilter.UseSkinning)
			{
				sbWhere.Append(GenerateSupportSkinningSqlFilter());
				isFirstWhereCondition = false;
			}

			if (processFilter.UseCaptureEnabled)
			{
				sbWhere.Append(GenerateCaptureEnabledSqlFilter());
				isFirstWhereCondition = false;
			}

			if (searchText)
			{
				sbWhere.Append(GenerateSearchTextSqlFilter(processFilter.SearchText, ref databaseParameterCollection));
				isFirstWhereCondition = false;
			}

			if (category)
			{
				sbWhere.Append(GenerateCategorySqlFilter(processFilter, lastModifiedResource));
				isFirstWhereCondition = false;
			}

			return sbWhere.ToString();
		}

		private string GenerateStatusAndVersionSqlFilter(bool useStatus, bool allVersions)
		{
			var sbSql = new StringBuilder();

			if (useStatus)
			{
				// With AllVersions the status test is the whole fragment; otherwise it is joined
				// by AND to the latest-version test that follows.
				sbSql.Append(allVersions ? " BP1.STATUS = @Status " : " BP1.STATUS = @Status AND ");
			}

			if (!allVersions)
			{
				// Keeps only the highest version of each process; with UseStatus, the highest
				// version having that status.
				sbSql.Append(@"BP1.VERSION = 
								(SELECT MAX(VERSION) from BUSINESS_PROCESS 
								WHERE PROCESS_ID = BP1.PROCESS_ID");
				if (useStatus)
				{
					sbSql.Append(" AND STATUS = @Status ");
				}
				sbSql.Append(") ");
			}

			return sbSql.ToString();
		}

		private string GenerateOpenProcessFilterSqlFilter(OpenProcessFilter openProcessFilter, bool includeCustomServices)
		{
			var sbSql = new StringBuilder();
			// Each branch below that writes a condition ends with AND, because the NOT IN
			// condition at the end is always appended.
			sbSql.Append(AddAndStatement());

			switch (openProcessFilter)
			{
				case OpenProcessFilter.All:
				case OpenProcessFilter.WithUnitTestsOnly:
					//no where needed for all
					break;

				default:
					// AllExceptROI and DialogsOnly share the same inequality test; the caller's
					// @ProcessType value decides which type is excluded.
					if (openProcessFilter == OpenProcessFilter.AllExceptROI || openProcessFilter == OpenProcessFilter.DialogsOnly)
					{
						sbSql.Append("  BP1.PROCESS_TYPE != @ProcessType  AND ");
					}
					else if(openProcessFilter == OpenProcessFilter.LinkedCases)
					{
						sbSql.Append("  BP1.ASSOCIATED_CASE_PROCESS_ID = @AssocCaseID  AND ");
					}
					else if (openProcessFilter == OpenProcessFilter.CasesOnly)
					{
						sbSql.Append(" Bp1.PROCESS_TYPE in ( @CaseProcessType, @CaseDefinitionType)  AND ");
					}
					else
					{
						sbSql.Append("   BP1.PROCESS_TYPE = @ProcessType  AND ");
					}
					break;
			}

			// Custom services are excluded along with these types unless the filter asks to
			// include them.
			var sNotInTypes = "@BusinessRuleType, @DecisionTreeType, @DecisionTableType, @DigitalAssistantType";
			if (includeCustomServices == false)
			{
				sNotInTypes = sNotInTypes + ", @CustomServiceType";
			}

			sbSql.Append("  BP1.PROCESS_TYPE NOT IN (" + sNotInTypes + ") ");
			return sbSql.ToString();
		}

		private string GenerateProcessTypeSqlFilter(ProcessType processType)
		{
			var sbSql = new StringBuilder();

			// Object writes nothing at all, so it neither needs nor adds an AND.
			if (!isFirstWhereCondition && processType != ProcessType.Object)
			{
				sbSql.Append("  AND ");
			}

			if (processType != ProcessType.Object)
			{
				sbSql.Append("  BP1.PROCESS_TYPE = @ProcessType ");
			}
			return sbSql.ToString();
		}

		private string AddAndStatement()
		{
			// Returns a single space for the first condition, so "WHERE" is not followed directly
			// by AND.
			if (isFirstWhereCondition == false)
				return "  AND ";
			return " ";
		}

		private string GenerateAccessTokenSqlFilter()
		{
			// Matches tokens granted to @ResourceID directly or to any group it is a member of,
			// restricted to the token version equal to the process's highest version.
			return AddAndStatement() + @" ACCESS_TOKEN.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP2.PROCESS_ID=BP1.PROCESS_ID) AND 
								BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND 
								ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND 
								(ACCESS_TOKEN.RESOURCE_ID = @ResourceID 
								OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM 
								GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) ";
		}

		private string GenerateProcessOwnerSqlFilter()
		{
			return AddAndStatement() + @"  (PROCESS_OWNER_ID = @ProcessOwnerId
                                        OR PROCESS_OWNER_ID IN (SELECT GROUP_RESOURCE_ID FROM 
								        GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ProcessOwnerId)) ";
		}

		private string GenerateSupportSkinningSqlFilter()
		{
			return AddAndStatement() + @"  BP1.SUPPORTS_SKINNING = @SupportsSkinning ";
		}

		private string GenerateCaptureEnabledSqlFilter()
		{
			return AddAndStatement() + @"  CAPTURE_ENABLED = @CaptureEnabled ";
		}

		private string GenerateSearchTextSqlFilter(string searchText,
			ref DatabaseParameterCollection databaseParameterCollection)
		{
			// The text is wrapped in wildcards, so "inv" becomes "%inv%" and matches names
			// containing it anywhere; it travels as a parameter rather than inside the SQL text.
			var dbParam = new DatabaseParameter
			{
				Name = "@ProcessSearchText",
				DbType = System.Data.DbType.String,
				Value = "%" + searchText + "%"
			};
			databaseParameterCollection.Add(dbParam);

			return AddAndStatement() + @"  BP1.PROCESS_NAME LIKE @ProcessSearchText ";
		}

		private string GenerateCategorySqlFilter(ProcessFilter processFilter, ResourceIdentity lastModifiedResource)
		{
			var sbSql = new StringBuilder();

			// The IN list is closed in both branches below.
			sbSql.Append(AddAndStatement() + "  BP1.CATEGORY_ID IN(");

			sbSql.Append(GenerateSubCategorySqlFilter(processFilter, lastModifiedResource));

			// No constraint for System Category (for now).
			if (lastModifiedResource.Id == "7DF43CCDF24611D2804B00104B71BD10")
			{
				sbSql.Append(")");
			}
			else
			{
				sbSql.Append(@") AND BP1.CATEGORY_ID = CA.CATEGORY_ID AND (CA.RESOURCE_ID = @ResourceID OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) ");
			}

			return sbSql.ToString();
		}

		private string GenerateSubCategorySqlFilter(ProcessFilter processFilter, ResourceIdentity lastModifiedResource)
		{
			var sbSql = new StringBuilder();

			if (processFilter.IncludeSubcategories)
			{
				// Get all the subcategories for a category.
				var categoryRepository = RepositoryFactory.CreateCategoryRepository();

				// For this one category id, the list is every category the repository returns
				// instead of the category and its subcategories.
				if (processFilter.Category.Id == "DF6F07856D1D47BBB68F35901162EAD1")
				{
					sbSql.Append(GetAllCategoriesString());
				}
				else
				{
					// The repository call receives the resource identity along with the category.
					CategoryIdentityCollection subCategoryCollection = categoryRepository.GetSubcategoriesForCategory(processFilter.Category, lastModifiedResource);
					sbSql.Append(SubCategoriesString(processFilter.Category, subCategoryCollection));
				}
			}
			else
			{
				if (processFilter.Category.Id == "DF6F07856D1D47BBB68F35901162EAD1")
				{
					sbSql.Append(GetAllCategoriesString());
				}
				else
				{
					// Without subcategories, the list holds only the chosen category as a hex
					// literal, e.g. id "0A1B" becomes 0x0A1B.
					sbSql.Append(("0x" + EnsureHexId(processFilter.Category.Id)));
				}
			}

			return sbSql.ToString();
		}

		private string GetAllCategoriesString()
		{
			var sbCategoryIds = new StringBuilder();

			// Retrieve all the categories and build the where category clause
			var categoryRepository = RepositoryFactory.CreateCategoryRepository();

			var categoryCollection = categoryRepository.RetrieveAllCategories();

			// A null or empty result leaves the string empty.
			if (categoryCollection != null && categoryCollection.Count > 0)
			{
				var count = 0;

				foreach (var category in categoryCollection)
				{
					sbCategoryIds.Append("0x" + category.Identity.Id);
					count++;

					// Writes a separator after every id except the last, so three ids give "0xA ,
					// 0xB , 0xC".
					if (count < categoryCollection.Count)
					{
						sbCategoryIds.Append(" , ");
					}
				}
			}

			return sbCategoryIds.ToString();
		}

		private string SubCategoriesString(CategoryIdentity category, CategoryIdentityCollection subCategories)
		{
			var sbCategoryIds = new StringBuilder();

			// The parent category always comes first, followed by each subcategory.
			sbCategoryIds.Append("0x");
			sbCategoryIds.Append(EnsureHexId(category.Id));

			if (subCategories != null && subCategories.Count > 0)
			{
				foreach (var subCategory in subCategories)
				{
					sbCategoryIds.Append(" , ");
					sbCategoryIds.Append("0x");
					sbCategoryIds.Append(EnsureHexId(subCategory.Id));
				}
			}

			return sbCategoryIds.ToString();
		}

		private static string EnsureHexId(string id)
		{
			// A null id is returned unchanged, an empty one passes because there are no characters
			// to check, and any character outside 0-9, a-f, A-F throws ArgumentException before
			// the id reaches the SQL text.
			if (id != null)
			{
				foreach (var ch in id)
				{
					if (!Uri.IsHexDigit(ch))
					{
						throw new ArgumentException("Invalid category id.", "id");
					}
				}
			}

			return id;
		}
	}
}
