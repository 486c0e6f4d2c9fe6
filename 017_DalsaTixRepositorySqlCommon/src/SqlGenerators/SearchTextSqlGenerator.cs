/*
 * Builds SQL WHERE clauses that limit rows by category and by a LIKE match on search text, with
 * every value sent as a parameter. GetCategoryWhereClauseForSearchText first decides whether to
 * constrain by category at all. It then uses either the access subquery from GetCategoriesSql or
 * an IN list of numbered placeholders from GetCommaSeparatedCategoryIds. All parameters go into
 * one DatabaseParameterCollection that the caller receives and must bind together with the
 * returned text.
 */
#define CODE_ANALYSIS

using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    public class SearchTextSqlGenerator
    {

        #region public methods

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "CategoryIdentity Can be Null")]
        public string GetCategoryWhereClauseForSearchText(SearchTextFilter searchFilter, out DatabaseParameterCollection databaseParameterCollection)
        {
            // Runs before the out parameter is assigned, so a failure here leaves the caller
            // without a collection.
            ArgumentValidator.ValidateForNotNull("SearchTextFilter object", searchFilter);

            //---prepare response variable ---
            databaseParameterCollection = new DatabaseParameterCollection();


            // Stays empty when no category constraint applies, so the search-only branch supplies
            // the WHERE keyword itself.
            string whereClause = String.Empty;

            ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();

            //---get list of categories assigned---
            CategoryFilter categoryFilter = new CategoryFilter();
            // Only the parent category is set on this filter before it is passed to
            // GetCategoriesSql.
            categoryFilter.ParentCategory = searchFilter.Category;
            bool checkResourceAccess = true;
            // A resource whose id equals this fixed value skips the access check.
            if (searchFilter.Resource.Id == "7DF43CCDF24611D2804B00104B71BD10")
            {
                checkResourceAccess = false;
            }

            bool searchSelectedCategoryOnly = true;

            // The category constraint is dropped only when both hold: no specific category (null,
            // empty id or this fixed id) and the access check is off. A null category with an
            // ordinary resource still gets the access subquery.
            if ((searchFilter.Category == null || string.IsNullOrEmpty(searchFilter.Category.Id)
                || StringHelper.CompareStrings(searchFilter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1")) && checkResourceAccess == false)
            {

                searchSelectedCategoryOnly = false;
            }


            if (searchSelectedCategoryOnly)
            {
                // The column name is concatenated into the SQL text, not parameterised, so it must
                // come from code and not from user input.
                whereClause = " WHERE " + searchFilter.CategoryColumn;
            }


            //---if there is no search text, but there is a category filter, then just return the category criteria
            if ((string.IsNullOrEmpty(searchFilter.SearchText) && searchSelectedCategoryOnly))
            {

                // Without a specific category, the accessible-categories subquery limits the rows.
                if (searchFilter.Category == null || string.IsNullOrEmpty(searchFilter.Category.Id)
                    || StringHelper.CompareStrings(searchFilter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1"))
                {
                    //---construct filter comparison (IN subquery) to only return items with access---
                    string allCategoriesSql = GetCategoriesSql(searchFilter.Resource, checkResourceAccess, categoryFilter);

                    // GetCategoriesSql references @CategoryResourceId only when access is checked,
                    // so the parameter is added under the same condition.
                    if (checkResourceAccess)
                    {
                        //---get only the subcategory ids---
                        databaseParameterCollection.Add(new DatabaseParameter()
                        {
                            Name = "@CategoryResourceId",
                            DbType = DbType.Binary,
                            Value = BinaryConverter.ConvertStringToByte(searchFilter.Resource.Id)
                        });
                    }

                    whereClause = whereClause + " IN(" + allCategoriesSql + ")";
                }
                else
                {
                    //---just match athe category ---
                    whereClause = whereClause + " = @CategoryId";
                    // The hex id string is converted to bytes because category ids are compared as
                    // binary values.
                    databaseParameterCollection.Add(new DatabaseParameter()
                    {
                        Name = "@CategoryId",
                        DbType = DbType.Binary,
                        Value = BinaryConverter.ConvertStringToByte(searchFilter.Category.Id)
                    });
                }
            }
            else //---we are doing both search and checking the category access---
            {
                if (searchSelectedCategoryOnly)
                {

                    // This applies the same category selection as the branch above, but is reached
                    // when search text is present.
                    if (searchFilter.Category == null || string.IsNullOrEmpty(searchFilter.Category.Id) || StringHelper.CompareStrings(searchFilter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1"))
                    {
                        //---construct filter comparison (IN subquery) to only return items with access---
                        string allCategoriesSql = GetCategoriesSql(searchFilter.Resource, checkResourceAccess, categoryFilter);

                        if (checkResourceAccess)
                        {
                            //---get only the subcategory ids---
                            databaseParameterCollection.Add(new DatabaseParameter()
                            {
                                Name = "@CategoryResourceId",
                                DbType = DbType.Binary,
                                Value = BinaryConverter.ConvertStringToByte(searchFilter.Resource.Id)
                            });
                        }

                        whereClause = whereClause + " IN(" + allCategoriesSql + ")";
                    }
                    else
                    {
                        //---get list of categories assigned---
                        CategoryIdentityCollection authorizedCategories = categoryRepository.GetSubcategoriesForCategory(searchFilter.Category, searchFilter.Resource);

                        // Passing the shared collection by ref lets the helper append its
                        // @SearchCategoryN parameters after any added here.
                        string commaSeperatedCategoryIds = GetCommaSeparatedCategoryIds(searchFilter.Category, authorizedCategories, ref databaseParameterCollection);

                        whereClause = whereClause + " IN(" + commaSeperatedCategoryIds + ")";
                    }



                    // The LIKE test is joined with AND so that both the category and the text
                    // conditions must hold.
                    whereClause = whereClause + " AND " + searchFilter.SearchColumn + " LIKE @SearchText ";
                }
                else
                {
                    // whereClause is still empty here, so this line starts the clause.
                    whereClause = whereClause + " WHERE " + searchFilter.SearchColumn + " LIKE @SearchText ";
                }

                //---include search criteria---
                databaseParameterCollection.Add(new DatabaseParameter()
                {
                    Name = "@SearchText",
                    DbType = DbType.String,
                    Value = "%" + searchFilter.SearchText + "%"
                });

            }
            // When search text was null or empty and no category constraint applied, the pattern
            // is "%%".
            return whereClause;
        }

        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "ok")]
		public string GetCommaSeparatedCategoryIds(CategoryIdentity category, CategoryIdentityCollection subcategories, ref DatabaseParameterCollection databaseParameterCollection)
        {
            // Only subcategories is validated, because a null category is a valid input.
            ArgumentValidator.ValidateForNotNull("subcategories", subcategories);

			// Tracks whether a placeholder has already been written, so a separator goes before
			// every item except the first.
			var preceedingItem = false;
			// Numbering starts at 1 and rises only when a placeholder is written, so skipped ids
			// leave no gaps.
			int searchCategoryCount = 1;
			StringBuilder commaSeperatedCategoryList = new StringBuilder();

            // The parent category, when present, is always first in the list.
            if( category != null && !String.IsNullOrEmpty(category.Id))
            {
                var parameter = new DatabaseParameter();
                parameter.Name = "@SearchCategory" + searchCategoryCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                parameter.DbType = System.Data.DbType.Binary;
                parameter.Value = BinaryConverter.ConvertStringToByte(category.Id);
				databaseParameterCollection.Add(parameter);
                commaSeperatedCategoryList.Append(parameter.Name);
                searchCategoryCount++;
				preceedingItem = true;
            }

            if (subcategories != null && subcategories.Count > 0)
            {
                foreach (var searchCategory in subcategories)
                {
                    // Subcategories with an empty id are skipped without using up a number.
                    if (!String.IsNullOrEmpty(searchCategory.Id))
                    {
                        var parameter = new DatabaseParameter();
                        parameter.Name = "@SearchCategory" + searchCategoryCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        parameter.DbType = System.Data.DbType.Binary;
                        parameter.Value = BinaryConverter.ConvertStringToByte(searchCategory.Id);
                        databaseParameterCollection.Add(parameter);
						if (preceedingItem)
						{
							commaSeperatedCategoryList.Append(" , ");
						}
						else
						{
							preceedingItem = true;
						}
                        commaSeperatedCategoryList.Append(parameter.Name);
                        searchCategoryCount++;
                    }
                }
            }
            
			// if no category ids found then signal a bad replacement id
			if (commaSeperatedCategoryList.Length == 0)
			{
				var parameter = new DatabaseParameter();
				parameter.Name = "@SearchCategory" + searchCategoryCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
				parameter.DbType = System.Data.DbType.Binary;
				parameter.Value = BinaryConverter.ConvertStringToByte("00000000000000000000000000000000");
				databaseParameterCollection.Add(parameter);
				commaSeperatedCategoryList.Append(parameter.Name);
			}


			return commaSeperatedCategoryList.ToString();
        }

        public string GetCategoriesSql(ResourceIdentity resourceIdentity, bool checkAccess, CategoryFilter categoryFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);

			//---Performs a distinct - will return with access from root down to children in case you want to search recursively---
			string sqlQuery = "SELECT DISTINCT CATEGORY.CATEGORY_ID ";
            // This joins categories to their access rows. DISTINCT removes duplicates when a
            // category is reachable through several access rows.
            sqlQuery += "FROM CATEGORY_ACCESS CA, CATEGORY WHERE CATEGORY.CATEGORY_ID = CA.CATEGORY_ID";

			//---Search Filter--
			if (!string.IsNullOrEmpty(categoryFilter.SearchText)){sqlQuery += " AND CATEGORY.NAME LIKE @SearchText ";}

			//---Check from access ---
			if (checkAccess)
			{
				// This grants access if the row belongs to the resource itself or to any group
				// that lists it as a member. Both places use the same parameter, so one binding
				// covers them.
				sqlQuery += " AND (RESOURCE_ID = @CategoryResourceId OR RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @CategoryResourceId))";
            }
            
			return sqlQuery;
        }
        #endregion
    }
}
