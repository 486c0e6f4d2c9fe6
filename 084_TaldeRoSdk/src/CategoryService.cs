namespace TaldeRo.Sdk
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Categories;
    using DalsaTix.Common.Utilities;
    using System.Security;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Provides access to methods to manage <see cref="Category"/>.
    /// </summary>
    public class CategoryService
    {
        /// <summary>
        /// Stores WCF binding
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryService"/> class.
        /// </summary>
        public CategoryService()
        {
            // Every instance runs the security-protocol setup before any call, so a service built
            // with either constructor reaches the server under the same settings. Neither
            // constructor takes a binding here, so the field stays null and each call passes null
            // to the channel factory helper.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryService"/> class.
        /// </summary>
        /// <param name="binding">Binding interface the system is using</param>
        public CategoryService(Binding binding)
        {
            // The protocol setup is repeated rather than chained from the parameterless
            // constructor, so a change to one constructor has to be copied into the other.
            WcfUtilities.SetSecurityProtocol();
            // The binding is kept as given and used by every method on this instance; no null
            // check is made here, so a null binding gives the same behaviour as the parameterless
            // constructor.
            this.binding = binding;
        }

        /// <summary>
        /// Gets Summary Info about all Categories whose Name match the filter specified.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryFilter">Filter that specifies which categories you want to return.</param>
        /// <returns>The <see cref="CategorySummaryCollection"/>.</returns>
        [SecuritySafeCritical]
        public CategorySummaryCollection GetCategories(string sessionId, CategoryFilter categoryFilter)
        {
            // Every public method follows the same shape: assert, open a factory, make one call,
            // dispose, revert. The revert sits in finally so the asserted permissions never
            // outlive the call, even when the remote call throws.
            try
            {
                // The assert lets code further up the stack with fewer permissions still open a
                // WCF channel through this class. It is only valid inside a SecuritySafeCritical
                // method, and a second Assert in the same frame without a revert in between
                // throws, so the revert in finally must stay.
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // A new channel factory is created and disposed for each call, so no connection
                // state is shared between calls and the binding can be null or different for each
                // instance.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCategoryServiceChannelFactory(this.binding))
                {
                    var categoryService = channelFactory.CreateChannel();

                    // The return happens inside the using block, so the factory is disposed after
                    // the result comes back and before the assert is reverted in finally.
                    return categoryService.GetCategories(sessionId, categoryFilter);
                }
            }
            finally
            {
                // This undoes the assert for the current stack frame on every exit path, including
                // a thrown communication or fault exception.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the Category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <returns>
        /// The <see cref="Category"/>.
        /// </returns>
        [SecuritySafeCritical]
        public Category GetCategory(string sessionId, CategoryIdentity categoryIdentity)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkCategoryServiceChannelFactory(this.binding))
                {
                    var categoryService = channelFactory.CreateChannel();

                    return categoryService.GetCategory(sessionId, categoryIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="category">The category.</param>
        /// <returns>
        /// The <see cref="CategoryIdentity"/>.
        /// </returns>
        [SecuritySafeCritical]
        public CategoryIdentity AddCategory(string sessionId, Category category)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // Add returns the identity assigned by the server; any values already set on the
                // category's identity are sent as they are and not checked here.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCategoryServiceChannelFactory(this.binding))
                {
                    var categoryService = channelFactory.CreateChannel();

                    return categoryService.AddCategory(sessionId, category);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="category">The category.</param>
        [SecuritySafeCritical]
        public void UpdateCategory(string sessionId, Category category)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkCategoryServiceChannelFactory(this.binding))
                {
                    var categoryService = channelFactory.CreateChannel();

                    categoryService.UpdateCategory(sessionId, category);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="category">The <see cref="CategoryIdentity"/> of the category.</param>
        [SecuritySafeCritical]
        public void DeleteCategory(string sessionId, CategoryIdentity category)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // Delete returns nothing, so any failure on the server reaches the caller only as
                // an exception from the channel call.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCategoryServiceChannelFactory(this.binding))
                {
                    var categoryService = channelFactory.CreateChannel();

                    categoryService.DeleteCategory(sessionId, category);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets child categories.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="parentCategoryIdentity">The category identity.</param>
        /// <returns>
        /// The <see cref="CategorySummaryCollection"/>.
        /// </returns>
        [SecuritySafeCritical]
        public CategorySummaryCollection GetImmediateSubcategories(string sessionId, CategoryIdentity parentCategoryIdentity)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkCategoryServiceChannelFactory(this.binding))
                {
                    var categoryService = channelFactory.CreateChannel();

                    return categoryService.GetImmediateSubcategories(sessionId, parentCategoryIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines whether the currently logged in user has access to this category
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="category">The <see cref="CategoryIdentity"/> of the category to Check.</param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        [SecuritySafeCritical]
        public bool HasAccess(string sessionId, CategoryIdentity category)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // The access check is made on the server for the user tied to the session id; this
                // class keeps no cache, so each call is a fresh round trip.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCategoryServiceChannelFactory(this.binding))
                {
                    var categoryService = channelFactory.CreateChannel();

                    return categoryService.HasAccess(sessionId, category);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the associations of the category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryIdentity">The category.</param>
        /// <returns>A Collection of Category Associations</returns>
        [SecuritySafeCritical]
        public CategoryAssociations GetCategoryAssociations(string sessionId, CategoryIdentity categoryIdentity)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkCategoryServiceChannelFactory(this.binding))
                {
                    var categoryService = channelFactory.CreateChannel();

                    return categoryService.GetCategoryAssociations(sessionId, categoryIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
