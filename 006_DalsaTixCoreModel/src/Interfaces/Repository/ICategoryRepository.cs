/*
 * Declares the data-access contract for categories. It creates, reads, updates and deletes them,
 * and walks the hierarchy through root, parent, child and subcategory queries. It also checks ids
 * and names for existence and tests a resource's access. Many listing members take a resource id
 * or ResourceIdentity with a checkAccess flag and a CategoryFilter. Some take nullable start and
 * end dates for last-modified filtering, where a null date leaves that bound open.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	public interface ICategoryRepository
	{
		/// <summary>
		/// Returns a dictionary with string keys and values for the supplied category summaries,
		/// not a collection.
		/// </summary>
		Dictionary<string, string> GetExistingCategoryIds(CategorySummaryCollection categoryDetails);
		/// <summary>
		/// raisePrimaryKeyError lets the caller choose whether a primary key conflict is raised on
		/// insert.
		/// </summary>
		void AddCategory(Category category, bool raisePrimaryKeyError);
		bool CheckCategoryIdExists(string categoryId);
        /// <summary>
        /// excludeCategory and excludeCategoryId allow one category to be left out of the name
        /// check, such as the one being renamed.
        /// </summary>
        bool DoesCategoryNameExist(string categoryName, string excludeCategoryId, bool excludeCategory);
		Category GetCategoryDetails(CategoryIdentity categoryIdentity);
        Category GetCategory(CategoryIdentity categoryIdentity);
        CategorySummaryCollection RetrieveAllCategories();
		CategorySummaryCollection GetRootCategories(string resourceId, bool checkAccess, CategoryFilter categoryFilter);
		CategorySummaryCollection GetImmediateSubcategories(string resourceId, string parentCatId, bool checkAccess, CategoryFilter categoryFilter);
		/// <summary>
		/// Both flags default to false, so a plain UpdateCategory(category) call is a non-import
		/// update that does not skip the category-access update.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
		Justification = "ok")]
		Category UpdateCategory(Category category, bool isImport = false, bool ignoreCategoryAccessUpdate = false);
		CategorySummaryCollection RetrieveCategoriesForUser(ResourceIdentity resourceIdentity, bool checkAccess, CategoryFilter categoryFilter);
		CategorySummaryCollection RetrieveCategoriesForUserWithLastModifiedDateFilter(ResourceIdentity resourceIdentity, bool checkAccess, DateTime? startDate, DateTime? endDate);
		CategoryCollection GetAllParentCategories(string categoryId);
		CategoryCollection GetLevelsForCategory(CategoryCollection categoryCollection);
		CategoryCollection GetChildCategories(string categoryId, ResourceIdentity resourceIdentity, DateTime? startDate, DateTime? endDate);
		CategoryIdentityCollection GetSubcategoriesForCategory(CategoryIdentity category, ResourceIdentity resourceIdentity);
		CategoryIdentityCollection GetSubcategoriesForCategoryWithLastModifiedDateFilter(CategoryIdentity category, ResourceIdentity resourceIdentity, DateTime? startDate, DateTime? endDate);
		void DeleteCategory(CategoryIdentity category);
		/// <summary>
		/// Follows the same exclusion pattern as DoesCategoryNameExist, using an excludeCategory
		/// flag with an excludedIdentity, and takes a parentIdentity as well.
		/// </summary>
		bool CheckCategoryNameExists(CategoryIdentity categoryIdentity, bool excludeCategory, CategoryIdentity excludedIdentity, CategoryIdentity parentIdentity);
		bool IsCategoryInUse(string categoryId);
		CategoryIdentity GetCategoryIdentity(CategoryIdentity categoryIdentity);
		/// <summary>
		/// Overloaded; the second form also takes a parent CategoryIdentity for the name lookup.
		/// </summary>
		string GetCategoryId(string categoryName);
		string GetCategoryId(string categoryName, CategoryIdentity parentCategory);
		bool HasAccess(ResourceIdentity resource, CategoryIdentity category);
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
		StringCollection GetInvalidParentCategories();
		bool UpdateInvalidParentCategory(string categoryId, bool parentCategory);
		void UpdateInvalidParentCategoryForUsers();
		/// <summary>
		/// Takes a plain string id, whereas DeleteCategory takes a CategoryIdentity.
		/// </summary>
		void ForceDeleteCategory(string categoryId);
		CategoryCollection GetCategories(StringCollection categoryIds);
		string GetCategoryName(string categoryId);
	}
}
