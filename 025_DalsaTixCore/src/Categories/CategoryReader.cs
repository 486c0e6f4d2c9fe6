namespace DalsaTix.Core.Categories
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Transactions;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    /// <summary>
    /// This class contains all the method used to retrieve all of the information about the category that exists in the BPM system.
    /// </summary>
    public class CategoryReader
    {
        /// <summary>
        /// Gets all the category ids that exists in the repository for the given categories list.
        /// </summary>
        /// <param name="categoryDetails">category details having category ids</param>
        /// <returns>dictionary otherwise null. key is any one of the category id in the list and value is respective category id that exist in the repository</returns>
        public Dictionary<string, string> GetExistingCategoryIds(CategorySummaryCollection categoryDetails)
        {
            ArgumentValidator.ValidateForNotNull("categoryDetails", categoryDetails);

            Dictionary<string, string> existingCategoryIds = new Dictionary<string, string>();

            // Suppress runs the repository call with no ambient transaction, so this read neither
            // enlists in nor waits on a caller's open transaction, and a rollback by the caller
            // does not touch it.
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                existingCategoryIds = RepositoryFactory.CreateCategoryRepository().GetExistingCategoryIds(categoryDetails);
                // Complete is called only when the repository call returns; if it throws, the
                // scope is disposed without it and the exception goes on to the caller.
                ts.Complete();
            }

            return existingCategoryIds;
        }

        /// <summary>
        /// This function is used to get Categories in a summarized format for the specified resource.
        /// </summary>
        /// <param name="resource">Resource Identity of the specified resource.</param>
        /// <param name="categoryFilter">Category Filter object.</param>
        /// <returns>Returns a CategorySummaryCollection for the specified resource.</returns>
        public CategorySummaryCollection GetCategories(ResourceIdentity resource, CategoryFilter categoryFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);

            CategorySummaryCollection result = new CategorySummaryCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                Model.Interfaces.Repository.ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();

                // CategoryLevel values other than the three handled here fall through the switch,
                // so the caller gets back the empty collection created above rather than an error.
                switch (categoryFilter.CategoryLevel)
                {
                    case CategoryLevel.Root:
                        // CheckAccess comes from the filter, so a caller can switch off the
                        // per-resource access check that the other listing methods in this class
                        // always pass as true.
                        result = categoryRepository.GetRootCategories(resource.Id, categoryFilter.CheckAccess, categoryFilter);
                        break;
                    // The parent is read from the filter, and only the filter itself is checked
                    // for null above, so a missing ParentCategory fails here when Id is read
                    // rather than in argument validation.
                    case CategoryLevel.Child:
                        result = categoryRepository.GetImmediateSubcategories(resource.Id, categoryFilter.ParentCategory.Id, categoryFilter.CheckAccess, categoryFilter);
                        break;
                    case CategoryLevel.All:
                        // This branch passes the whole ResourceIdentity, while the root and
                        // subcategory branches pass only resource.Id.
                        result = categoryRepository.RetrieveCategoriesForUser(resource, categoryFilter.CheckAccess, categoryFilter);
                        break;
                }

                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// This function is used to get details of a specified Category.
        /// </summary>
        /// <param name="categoryIdentity">Identity of the category.</param>
        /// <returns>Returns a Category object.</returns>
        public Category GetCategoryDetails(CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            // Stays null only if the scope body does not run to the assignment, which here happens
            // only by exception, so a null reaching the caller comes from the repository itself.
            Category result = null;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateCategoryRepository().GetCategoryDetails(categoryIdentity);
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// Retrieve category basic details based on category identity
        /// </summary>
        /// <param name="categoryIdentity">The identity of the category.</param>
        /// <returns>Returns Category object</returns>
        public Category GetCategory(CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            // This placeholder is always replaced by the repository's return value inside the
            // scope, so the caller gets whatever that call returns and never this empty instance.
            Category result = new Category();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateCategoryRepository().GetCategory(categoryIdentity);
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// This function is used to get a list of Categories for the specified resource.
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity of the specified resource.</param>
        /// <returns>Returns a CategorySummaryCollection for the specified resource.</returns>
        public CategorySummaryCollection RetrieveCategoriesForUser(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            CategorySummaryCollection result = new CategorySummaryCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                Model.Interfaces.Repository.ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();
                // A new filter with its default settings is used, so the result depends only on
                // the resource and on the access check forced on below.
                CategoryFilter categoryFilter = new CategoryFilter();
                // Access checking is always on here, so the list holds only categories this
                // resource is allowed to see.
                result = categoryRepository.RetrieveCategoriesForUser(resourceIdentity, true, categoryFilter);
                ts.Complete();

            }

            return result;
        }

        /// <summary>
        /// This function is used to get a list of Categories for the specified resource based on start and end date. 
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity of the specified resource.</param>
        /// <param name="startDate">
        /// Start date is the DateTime Object. It is less than or equal to the LastModifiedDate of the category
        /// </param>
        /// <param name="endDate">
        /// End date is the DateTime Object. It is greater than the LastModifiedDate of the category.
        /// </param>
        /// <returns>Returns a CategorySummaryCollection for the specified resource.</returns>
        public CategorySummaryCollection RetrieveCategoriesForUserWithLastModifiedDateFilter(ResourceIdentity resourceIdentity, DateTime? startDate, DateTime? endDate)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            CategorySummaryCollection result = new CategorySummaryCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both dates are nullable and are passed on unchanged; per the parameter docs the
                // range is start inclusive and end exclusive on LastModifiedDate, e.g. start 1 Jan
                // and end 2 Jan keeps a category changed at 1 Jan 00:00 but not one changed at 2
                // Jan 00:00.
                result = RepositoryFactory.CreateCategoryRepository().RetrieveCategoriesForUserWithLastModifiedDateFilter(resourceIdentity, true, startDate, endDate);
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// This function is used to check if category Identity exists in the BPM system.
        /// </summary>
        /// <param name="categoryIdentity">CategoryIdentity object.</param>
        /// <returns>Returns true if exists in the BPM system.</returns>
        public bool CheckCategoryIdExists(CategoryIdentity categoryIdentity)
        {
            //  Argument Validation
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            // An identity whose Id is null or empty is rejected before the lookup, even when it
            // carries a Name.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryIdentity.Id);

            bool exists = false;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                exists = RepositoryFactory.CreateCategoryRepository().CheckCategoryIdExists(categoryIdentity.Id);
                ts.Complete();
            }

            return exists;
        }

        /// <summary>
        /// check if given category name exists
        /// </summary>
        /// <param name="categoryIdentity">category identity</param>
        /// <param name="excludeCategory">boolean flag</param>
        /// <param name="excludedIdentity">category identity which has to be excluded</param>
        /// <param name="parentIdentity">parent identity</param>
        /// <returns>bool if exists then returns true else returns false</returns>
        public bool CheckCategoryNameExists(CategoryIdentity categoryIdentity, bool excludeCategory, CategoryIdentity excludedIdentity, CategoryIdentity parentIdentity)
        {
            //  Argument Validation
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            // Only the name is required; the exclusion flag, the excluded identity and the parent
            // are passed on unchecked, and their handling when null is left to the repository.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("category Name", categoryIdentity.Name);

            bool exists = false;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                exists = RepositoryFactory.CreateCategoryRepository().CheckCategoryNameExists(categoryIdentity, excludeCategory, excludedIdentity, parentIdentity);
                ts.Complete();
            }

            return exists;
        }

        /// <summary>
        /// This function is used to check if category Name exists in the BPM system.
        /// </summary>
        /// <param name="categoryName">Category Name.</param>
        /// <param name="excludeCategoryId">Category Id which should be excluded from checking.</param>
        /// <param name="excludeCategory">Flag to exclude category from checking.</param>
        /// <returns>Returns true if exists in the BPM system.</returns>
        public bool DoesCategoryNameExist(string categoryName, string excludeCategoryId, bool excludeCategory)
        {
            //  Argument Validation
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryName", categoryName);

            bool exists = false;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // excludeCategoryId is not validated, so a null or empty id reaches the repository
                // as it is.
                exists = RepositoryFactory.CreateCategoryRepository().DoesCategoryNameExist(categoryName, excludeCategoryId, excludeCategory);
                ts.Complete();
            }

            return exists;
        }

        /// <summary>
        /// This function is used to get a list of all Categories.
        /// </summary>
        /// <returns>Returns a CategorySummaryCollection of all categories.</returns>
        public CategorySummaryCollection RetrieveAllCategories()
        {
            // Takes no resource, so this list is not narrowed by any user's access, unlike
            // RetrieveCategoriesForUser.
            CategorySummaryCollection result = new CategorySummaryCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateCategoryRepository().RetrieveAllCategories();
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the category of the specified work queue definition.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">WorkQueueDefinitionIdentity</param>
        /// <returns>returns CategoryIdentity</returns>
        public CategoryIdentity GetCategoryIdForWQDefinitionId(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // The identity comes from the work queue definition repository rather than the
            // category repository, and the definition identity is passed on without a null check.
            CategoryIdentity resultCategoryIdentity = new CategoryIdentity();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resultCategoryIdentity = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetCategoryIdForWQDefinitionId(workQueueDefinitionIdentity);
                ts.Complete();
            }

            return resultCategoryIdentity;
        }

        /// <summary>
        /// Function to check if category is in use.
        /// </summary>
        /// <param name="categoryId">Category Identifier</param>
        /// <returns>Returns true is Category is in use otherwise returns false.</returns>
        public bool IsCategoryInUse(string categoryId)
        {
            bool categoryExists = false;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The id is not validated here; null or empty input reaches the repository as it
                // is.
                categoryExists = RepositoryFactory.CreateCategoryRepository().IsCategoryInUse(categoryId);
                ts.Complete();
            }

            return categoryExists;
        }

        /// <summary>
        /// This function is used to get a list of the Immediate Subcategories.
        /// </summary>
        /// <param name="resourceIdentity">The Identity of the resource.</param>
        /// <param name="parentCategoryIdentity">The Identity of the parent category.</param>
        /// <returns>Returns a CategorySummaryCollection for the specified resource.</returns>
        public CategorySummaryCollection GetImmediateSubcategories(ResourceIdentity resourceIdentity, CategoryIdentity parentCategoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("parentCategoryIdentity", parentCategoryIdentity);

            CategorySummaryCollection result = new CategorySummaryCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                Model.Interfaces.Repository.ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();
                // A default filter is used and access checking is forced on, so unlike
                // GetCategories this overload cannot skip the access check.
                CategoryFilter categoryFilter = new CategoryFilter();
                result = categoryRepository.GetImmediateSubcategories(resourceIdentity.Id, parentCategoryIdentity.Id, true, categoryFilter);
                ts.Complete();
            }

            return result;
        }


        /// <summary>
        /// This function accepts CategoryIdentity , having either id OR Name.
        /// if Id is empty, it will find id by name, otherwise it will return 
        /// Category Identity object which represent category details.
        /// </summary>
        /// <param name="categoryIdentity">category identity, name and id both can't be empty.</param>
        /// <returns>CategoryIdentity</returns>
        public CategoryIdentity GetCategoryIdentity(CategoryIdentity categoryIdentity)
        {
            // The argument is replaced by the repository result, so callers should use the
            // returned identity rather than the one they passed in.
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categoryIdentity = RepositoryFactory.CreateCategoryRepository().GetCategoryIdentity(categoryIdentity);
                ts.Complete();
            }

            return categoryIdentity;
        }

        /// <summary>
        /// Gets the id of the category s of specified name.
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        /// <returns>CategoryId if exists else empty string</returns>
        public string GetCategoryId(string categoryName)
        {
            // The empty string is the documented result when no category has this name; it is
            // always overwritten by the repository's return value.
            string enumResult = string.Empty;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                enumResult = RepositoryFactory.CreateCategoryRepository().GetCategoryId(categoryName);
                ts.Complete();
            }

            return enumResult;
        }

        /// <summary>
        /// Gets the id of the category s of specified name and immediate parent specified..
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="parentCategory">CategoryIdentity of the parent category.</param>
        /// <returns>CategoryId if exists else empty string</returns>
        public string GetCategoryId(string categoryName, CategoryIdentity parentCategory)
        {
            string enumResult = string.Empty;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Narrowing by parent lets categories with the same name under different parents
                // be told apart.
                enumResult = RepositoryFactory.CreateCategoryRepository().GetCategoryId(categoryName, parentCategory);
                ts.Complete();
            }

            return enumResult;
        }

        /// <summary>
        /// Determines if the user has access to the specified category.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="category">The Category Id.</param>
        /// <returns>
        /// True, if the user has access. False otherwise.
        /// </returns>
        public bool HasAccess(ResourceIdentity resource, CategoryIdentity category)
        {
            // No argument is checked here, so null resource or category handling is up to the
            // repository.
            bool enumResult = false;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                enumResult = RepositoryFactory.CreateCategoryRepository().HasAccess(resource, category);
                ts.Complete();
            }

            return enumResult;
        }

        /// <summary>
        /// function to get category name of given categoryId
        /// </summary>
        /// <param name="categoryId">category id</param>
        /// <returns>Category Name</returns>
        public string GetCategoryName(string categoryId)
        {
            // Overwritten by the repository result; no argument check is made on categoryId.
            string categoryName = string.Empty;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categoryName = RepositoryFactory.CreateCategoryRepository().GetCategoryName(categoryId);
                ts.Complete();
            }

            return categoryName;
        }

        /// <summary>
        /// A function to return a list of Categories that have invalid parent
        /// </summary>
        /// <returns>StringCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public StringCollection GetInvalidParentCategories()
        {
            // Unlike the other readers this starts as null, but it is always replaced by the
            // repository result.
            StringCollection result = null;
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateCategoryRepository().GetInvalidParentCategories();
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// This function returns CategoryCollection for a given CategoryIdentities
        /// </summary>
        /// <param name="identities">StringCollection of identities(either id or Name or any combination of two)</param>
        /// <returns>CategoryCollection</returns>
        public CategoryCollection GetCategoriesByIdentities(StringCollection identities)
        {
            // Each entry may be either an id or a name, and both kinds may be mixed in one
            // collection.
            ArgumentValidator.ValidateForNotNull("identities", identities);

            CategoryCollection categories = new CategoryCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categories = RepositoryFactory.CreateCategoryRepository().GetCategories(identities);
                ts.Complete();
            }

            return categories;
        }

        /// <summary>
        /// This function fetches Sub Category information for a given CategoryIdentity
        /// </summary>
        /// <param name="categoryIdentity">CategoryIdentity</param>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <returns>CategoryIdentitiesCollection</returns>
        public CategoryIdentityCollection GetSubcategoriesForCategory(CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity)
        {
            // The resource is checked before the category, so when both are null the error names
            // resourceIdentity.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            CategoryIdentityCollection categories = new CategoryIdentityCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categories = RepositoryFactory.CreateCategoryRepository().GetSubcategoriesForCategory(categoryIdentity, resourceIdentity);
                ts.Complete();
            }

            return categories;
        }

        /// <summary>
        /// This function fetches Sub Category information for a given CategoryIdentity with startdate and enddate filters
        /// </summary>
        /// <param name="categoryIdentity">CategoryIdentity</param>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <param name="startDate">Start date is the DateTime Object. It is less than or equal to the LastModifiedDate of the category</param>
        /// <param name="endDate">End date is the DateTime Object. It is greater than the LastModifiedDate of the category.</param>
        /// <returns>CategoryIdentitiesCollection</returns>
        public CategoryIdentityCollection GetSubcategoriesForCategoryWithLastModifiedDateFilter(CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity, DateTime? startDate, DateTime? endDate)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            CategoryIdentityCollection categories = new CategoryIdentityCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Same inclusive start and exclusive end rule on LastModifiedDate as
                // RetrieveCategoriesForUserWithLastModifiedDateFilter; null dates are passed
                // through.
                categories = RepositoryFactory.CreateCategoryRepository().GetSubcategoriesForCategoryWithLastModifiedDateFilter(categoryIdentity, resourceIdentity, startDate, endDate);
                ts.Complete();
            }

            return categories;
        }

        /// <summary>
        /// Retrieve all the parent categories based on categoryId
        /// </summary>
        /// <param name="categoryId">category Id</param>
        /// <returns> Category Collection</returns>
        public CategoryCollection GetAllParentCategoriesById(string categoryId)
        {
            // Only null is rejected; an empty id is passed on to the repository.
            ArgumentValidator.ValidateForNotNull("categoryId", categoryId);
            CategoryCollection categories = new CategoryCollection();

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Calls GetAllParentCategories, and the method name ById only describes the
                // argument.
                categories = RepositoryFactory.CreateCategoryRepository().GetAllParentCategories(categoryId);
                ts.Complete();
            }

            return categories;
        }
    }
}
