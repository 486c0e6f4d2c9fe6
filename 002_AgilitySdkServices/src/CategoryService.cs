namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Authentication;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.Services;

    /// <summary>
    /// Provides methods that are used for managing the categories.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CategoryService : DefaultSdkServiceBehavior, ICategoryService
    {
        /// <summary>
        /// Gets the category list that matches with the specified filter.
        /// </summary>
        /// <param name="sessionId">The session identifier for which category details has to be retrieved.</param>
        /// <param name="categoryFilter">The category filter based on which categories are retrieved.</param>
        /// <returns>Returns the list of category.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public CategorySummaryCollection GetCategories(string sessionId, CategoryFilter categoryFilter)
        {
            // Unlike the checklist filters, a null category filter is rejected here instead of
            // being passed to the core.
            CategorySummaryCollection categorySummaries = new CategorySummaryCollection();
            var categoryFilterCore = default(DalsaTix.Core.Model.Categories.CategoryFilter);
            try
            {
                // Inside the try, so a null filter is returned as a fault.
                ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();
                    categoryFilterCore = categoryFilter.ConvertToCoreModel();
                    DalsaTix.Core.Model.Categories.CategorySummaryCollection categorySummariesCore = channel.GetCategories(sessionId, categoryFilterCore);

                    categorySummaries.ConvertFromCoreModel(categorySummariesCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return categorySummaries;
        }

        /// <summary>
        /// Deletes the category based on the category identity given.
        /// </summary>
        /// <param name="sessionId">The session identifier for which category details has to be deleted.</param>
        /// <param name="category">The category identity based on which a category has to be deleted.</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void DeleteCategory(string sessionId, CategoryIdentity category)
        {
            DalsaTix.Core.Model.Categories.CategoryIdentity identityCore = null;
            try
            {
                // The identity is required and validated inside the try, so a null category
                // becomes a fault.
                ArgumentValidator.ValidateForNotNull("category", category);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();
                    identityCore = category.ConvertToCoreModel();
                    channel.DeleteCategory(sessionId, identityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets category based on  the category identity.
        /// </summary>
        /// <param name="sessionId">The session identifier for which category has to be retrieved.</param>
        /// <param name="categoryIdentity">The category for which identity needs to be retrieved.</param>
        /// <returns>Returns the category for the given identity.</returns>
        public Category GetCategory(string sessionId, CategoryIdentity categoryIdentity)
        {
            Category category = new Category();

            // This check is outside the try, so a null identity throws the validator's exception
            // directly instead of a processed fault.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();
                    var identityCore = categoryIdentity.ConvertToCoreModel();
                    var categoryCore = channel.GetCategory(sessionId, identityCore);
                    category.ConvertFromCoreModel(categoryCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return category;
        }

        /// <summary>
        /// Adds the new category.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to add category.</param>
        /// <param name="category">Category that has to be added</param>
        /// <returns>Returns the new identity of the added category.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public CategoryIdentity AddCategory(string sessionId, Category category)
        {
            CategoryIdentity categoryIdentity = new CategoryIdentity();
            // These checks run before the try, so their failures bypass the fault handler; the
            // category must carry a non-null resource access list with at least one entry.
            ArgumentValidator.ValidateForNotNull("category", category);
            // Checked for null first so the count check below cannot dereference a null list.
            ArgumentValidator.ValidateForNotNull("Resource Access list", category.ResourceAccessList);
            ArgumentValidator.ValidateCountGreaterThanZero("Resource Access list", category.ResourceAccessList.Count);
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();
                    var categoryCore = category.ConvertToCoreModel();
                    // The returned identity is the one assigned by the core for the new category.
                    var indentityCore = channel.AddCategory(sessionId, categoryCore);
                    categoryIdentity.ConvertFromCoreModel(indentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return categoryIdentity;
        }

        /// <summary>
            /// Updates the category based on the core model.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to update a category.</param>
        /// <param name="category">The category that needs to be updated.</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void UpdateCategory(string sessionId, Category category)
        {
            // Validated outside the try, so a null category is not converted into a fault.
            ArgumentValidator.ValidateForNotNull("category", category);
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();
                    var categoryCore = category.ConvertToCoreModel();
                    channel.UpdateCategory(sessionId, categoryCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets immediate child categories based on  the parent category identity.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to get immediate subcategories.</param>
        /// <param name="parentCategoryIdentity">The category identity of the immediate parent for which subcategory list has to be retrieved.</param>
        /// <returns>Returns the list of subcategories.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public CategorySummaryCollection GetImmediateSubcategories(string sessionId, CategoryIdentity parentCategoryIdentity)
        {
            // Validation runs before the try; a null parent identity is thrown without fault
            // processing.
            ArgumentValidator.ValidateForNotNull("parentCategoryIdentity", parentCategoryIdentity);
            CategorySummaryCollection categorySummaries = new CategorySummaryCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();

                    var categoryIdentityCore = parentCategoryIdentity.ConvertToCoreModel();
                    var categorySummariesCore = channel.GetImmediateSubcategories(sessionId, categoryIdentityCore);
                    categorySummaries.ConvertFromCoreModel(categorySummariesCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return categorySummaries;
        }

        /// <summary>
        /// Gets for the user has access to this category.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to check their access over category.</param>
        /// <param name="category">The category.</param>
        /// <returns>Returns if user has access.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public bool HasAccess(string sessionId, CategoryIdentity category)
        {
            // Outside the try, so a null identity is not processed into a fault.
            ArgumentValidator.ValidateForNotNull("category", category);
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();
                    var identityCore = category.ConvertToCoreModel();
                    // Returning from inside the using still disposes the factory before the value
                    // reaches the caller.
                    return channel.HasAccess(sessionId, identityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
            /// Gets the Category name for the given Id.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to get the category name.</param>
        /// <param name="categoryId">The category identifier for which name needs to be retrieved.</param>
        /// <returns>Returns the category name for the given identifier.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public string GetCategoryName(string sessionId, string categoryId)
        {
            // Rejects both null and empty identifiers before the try, so neither is turned into a
            // fault.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();
                    return channel.GetCategoryName(sessionId, categoryId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the category associations.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to get the category associations.</param>
        /// <param name="categoryIdentity">The identity of the category for which associations has to be retrieved.</param>
        /// <returns>Returns the category associations.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public CategoryAssociations GetCategoryAssociations(string sessionId, CategoryIdentity categoryIdentity)
        {
            // Validated before the try, so a null identity is thrown without fault processing.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            CategoryAssociations categoryAssociations = new CategoryAssociations();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICategoryService> channelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICategoryService channel = channelFactory.CreateChannel();
                    var categoryIdentityCore = categoryIdentity.ConvertToCoreModel();
                    var categoryAssociationsCore = channel.GetCategoryAssociations(sessionId, categoryIdentityCore);
                    categoryAssociations.ConvertFromCoreModel(categoryAssociationsCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return categoryAssociations;
        }
    }
}
