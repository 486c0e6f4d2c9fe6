using DalsaTix.Core.Model.ActiveDirectory;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Interface defining operations for Categories
    /// </summary>
    [ServiceContract]
    public interface ICategoryService
    {
        /// <summary>
        /// Retrieve a list of categories based on the criteria specified in the filter 
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryFilter">The filter to apply </param>
        /// <returns>The categories matching the criteria specified by the filter</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategorySummaryCollection GetCategories(string sessionId, CategoryFilter categoryFilter);

        /// <summary>
        /// Delete an existing category
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="category">Category identity of the category to delete</param>
        /// <exception cref="ResourceNotFoundException">No category with that name exists</exception>
        /// <exception cref="CategoryAccessDeniedException">User does not have delete permissions on the category</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCategory(string sessionId, CategoryIdentity category);

        /// <summary>
        /// Adds a new category
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="category">Category for the new category</param>
        /// <returns>The Category identity of the new category</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategoryIdentity AddCategory(string sessionId, Category category);

        /// <summary>
        /// Retrieves categories based on the resource access
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="resourceIdentity">Resource Identity of the resource whose categories will be retrieved.</param>
        /// <returns>
        /// The CategorySummaryCollection containing the categories within the specified resource 
        /// The returned categories will represent access as follows
        /// If the user is assigned the administrator role then all categories are returned.
        /// If the user is not assigned the administrator role then the categories whose View 
        /// permission is assigned to the resource or assigned to the roles which the resource 
        /// possesses will be returned.
        /// </returns>
        /// <exception cref="ResourceNotFoundException">No resource with that ID exists</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategorySummaryCollection RetrieveCategoriesForUser(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Check for the category existance
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryIdentity">CategoryIdentity of the category to check for</param>
        /// <returns>True if the category exists, false otherwise</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool CheckCategoryIdExists(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Updates the category reference of all categories with invalid parent category to null
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <returns>UpdateInvalidParentCategoryResult containing list of identified categories, how many were updated</returns>
        /// <exception cref="unauthorized_admin_role_exception">User doesn't have administrators role</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        UpdateInvalidParentCategoryResult UpdateInvalidParentCategories(string sessionId);

        /// <summary>
        /// Check for the existance of a category with a given name
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryIdentity">CategoryIdentity of the category to check for - only name and parent identity considered</param>
        /// <param name="excludeCategory">boolean: true if the search result must exclude a certain category</param>
        /// <param name="excludedIdentity">CategoryIdentity of the category to exclude from the search</param>
        /// <param name="parentIdentity">parent identity of the category</param>
        /// <returns>True if the category with the given name exists, false otherwise</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool CheckCategoryNameExists(string sessionId, CategoryIdentity categoryIdentity, bool excludeCategory, CategoryIdentity excludedIdentity, CategoryIdentity parentIdentity);

        /// <summary>
        /// Gets the details of a category
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryIdentity">Name of the category and version</param>
        /// <returns>
        /// Category details, if the version is null, details of the highest user authorized version
        /// are returned in the category details.
        /// </returns>
        /// <exception cref="CategoryAccessDeniedException">User does not have view permissions on the category</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        Category GetCategoryDetails(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Retrieves all the categories in the system.
        /// Used by Administrators to get all the categories that are available.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <returns>CategorySummaryCollection containing all the categories in the system.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategorySummaryCollection RetrieveAllCategories(string sessionId);

        /// <summary>
        /// Updates the properties of a category
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="category">Category containing the updated category information</param>
        /// <exception cref="CategoryAccessDeniedException">User does not have update permissions on the category</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCategory(string sessionId, Category category);

        /// <summary>
        /// Gets the CategoryId for a work queue definition
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="workQueueDefinitionIdentity">Id of the work queue definition</param>
        /// <returns> CategoryIdentity of the category which contains the work queue definition</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategoryIdentity GetCategoryIdForWQDefinitionId(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Check whether a category is in use
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryIdentity">Category name and version</param>
        /// <returns>True if the category is being used, false otherwise</returns>
        /// <exception cref="CategoryAccessDeniedException">User doesn't have update role</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool IsCategoryInUse(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Gets the details of the category identified by a CategoryIdentity that is passed
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryIdentity">Name of the category and whether the category details are required for a specific version or not</param>
        /// <returns>
        /// Category details, if the version is null, details of the highest user authorized version
        /// are returned in the category details.
        /// </returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        Category GetCategory(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Gets all the immediate subcategories of the given category.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="parentCategoryIdentity">Identity of the category whose immediate subcategories are required</param>
        /// <returns>List of subcategories</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategorySummaryCollection GetImmediateSubcategories(string sessionId, CategoryIdentity parentCategoryIdentity);

        /// <summary>
        /// Returns the category identity corresponding to the given identity.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryIdentity">Category for which we need the identity</param>
        /// <returns>Category identity of the category</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategoryIdentity GetCategoryIdentity(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Check whether a user has view permission on a category
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="category">category</param>
        /// <returns>True if the user has view permission on the category, false otherwise</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool HasAccess(string sessionId, CategoryIdentity category);

        /// <summary>
        /// Returns the category name corresponding to the give name
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryId">ID of the input category</param>
        /// <returns>Category name of the matching category ID</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        String GetCategoryName(string sessionId, String categoryId);

        /// <summary>
        /// Returns a collection of associations for a category including WQ definitions, Resources, etc.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="categoryIdentity">The category. Latest version is used.</param>
        /// <returns>CategoryAssociations containing assets, roles, variables, work queue definition assets, work queue definitions, resources,</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		CategoryAssociations GetCategoryAssociations(string sessionId, CategoryIdentity categoryIdentity);

	}
}
