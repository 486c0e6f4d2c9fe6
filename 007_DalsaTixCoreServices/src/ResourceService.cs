using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class ResourceService : DefaultServiceBehavior, IResourceService
    {
        #region Public Methods

        /// <summary>
        /// Gets a resource name
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <returns>Resource summary list.</returns>
        public string GetResourceName(string sessionId, ResourceIdentity resourceIdentity)
        {
            string name = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();
                name = reader.GetResourceName(resourceIdentity);

                if (string.IsNullOrEmpty(name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceIdNotFound, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return name;
        }

        /// <summary>
        /// Gets the working category for the specified user.
        /// </summary>
        /// <param name="session">A unique session identifier.</param>
        /// <param name="resourceIdentity">The unique user identifier.</param>
        /// <returns>the working category, null if not found, if there is an error an exception is raised</returns>
        /// <exception cref="System.ServiceModel.FaultException">if there is a error, e.g. DB error</exception>
        public CategoryIdentity GetWorkingCategory(string session, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            CategoryIdentity ci = null;
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref session);
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                ResourceReader reader = new ResourceReader();
                ci = reader.GetWorkingCategory(resourceIdentity);

                if (sessionData != null && sessionData.LogOnProtocol != Model.Enumerations.LogOnProtocol.Forms && sessionData.LogOnProtocol != Model.Enumerations.LogOnProtocol.CEBPMOnly)
                {
                    DalsaTix.Core.Localization.LocalizationHelper.LocalizeCategoryIdentity(ci);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return ci;
        }

        /// <summary>
        /// Gets the resources.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resourceFilter">The resource filter.</param>
        /// <param name="resourceIconSettings">The resource icon settings.</param>
        /// <param name="maxNumberToRetrieve">Max number of resources to retrieve, dose not stop other filters from working like number per page,
        /// if 0 or less retrieve all resources</param>
        /// <returns>Resource summary list.</returns>
        /// <exception cref="System.ServiceModel.FaultException">If there is an error, e.g. db error</exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public ResourceSummaryCollection GetResources(string sessionId, ResourceFilter resourceFilter, ResourceIconSettings resourceIconSettings, int maxNumberToRetrieve = 0)
        {
            ResourceSummaryCollection results = null;

            try
            {
                ResourceIdentity callingResource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.LogOn);

                if (resourceFilter?.CategoryIdentity != null && !string.IsNullOrEmpty(resourceFilter.CategoryIdentity.Id))
                {
                    CategoryAccessor accessor = new CategoryAccessor();
                    accessor.CheckCategoryAccess(resourceFilter.CategoryIdentity, callingResource);
                }
                
                UpdateResourcesFilter(callingResource, resourceFilter);

                ResourceReader reader = new ResourceReader();
                results = reader.GetResources(resourceFilter, resourceIconSettings, maxNumberToRetrieve);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return results;
        }

        /// <summary>
        /// Gets the resources. Differs from GetResources in having drastically reduced params for resource icon, and removal of PerPage from filter.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resourceFilter">The resource filter.</param>
        /// <param name="resourceIconSettings">The resource icon settings.</param>
        /// <param name="pageIndex">Index of page in paging</param>
        /// <param name="initialFetch">Indicates if the call is being made the first time when the data is fetched</param>
        /// <returns>Resource summary list.</returns>
        /// <exception cref="System.ServiceModel.FaultException">If there is an error, e.g. db error</exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public ResourcesResult GetResources2(string sessionId, ResourceFilter resourceFilter, ResourceIconSettings resourceIconSettings, int pageIndex, bool initialFetch )
        {
            ResourcesResult results = null;

            try
            {
                ResourceIdentity callingResource = ValidateUserAccess( sessionId, resourceFilter );

                UpdateResourcesFilter(callingResource, resourceFilter);

                ResourceReader reader = new ResourceReader();
                results = reader.GetResources(resourceFilter, resourceIconSettings, pageIndex, initialFetch);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return results;
        }

        /// <summary>
        /// Gets the resource identities based on the supplied resource filter.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resourceFilter">The resource filter.</param>
        /// <returns></returns>        
        public ResourceIdentityCollection GetResourceIdentities(string sessionId, ResourceFilter resourceFilter)
        {
            ResourceIdentityCollection results = null;

            try
            {
                ResourceIdentity callingResource = ValidateUserAccess( sessionId, resourceFilter );

                UpdateResourcesFilter(callingResource, resourceFilter);

                ResourceReader reader = new ResourceReader();
                results = reader.GetResourceIdentities(resourceFilter);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return results;
        }

        /// <summary>
        /// Adds the group resource.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resource">The group resource.</param>
        /// <param name="isImport">Indicates if Group is being imported</param>
        /// <param name="internalResource">if set to <c>true</c> [internal resource].</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")] //Needed
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        public void AddGroupResource(string sessionId, WorkerGroupResource resource, bool isImport, bool internalResource = true)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            try
            {
                ResourceIdentity lastModifiedResource = SessionValidator.Validate(ref sessionId);

                if (resource.ExtensionFields == null || resource.ExtensionFields.Count == 0)
                {
                    resource.ExtensionFields = AddResourceExtensions();
                }

                RetryHandler.ExecuteAction(
                    () => new ResourceWriter().AddGroupResource(resource, lastModifiedResource, internalResource, isImport, false),
                    RetryType.ReadCommitted,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the worker resource.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        public WorkerResource GetWorkerResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            WorkerResource worker = null;
            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();
                worker = reader.GetWorkerResource(resourceIdentity, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return worker;
        }

        /// <summary>
        /// Gets the worker group resource.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        public WorkerGroupResource GetWorkerGroupResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            WorkerGroupResource worker = null;
            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();
                worker = reader.GetWorkerGroupResource(resourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return worker;
        }

        /// <summary>
        /// Gets the worker group resource members.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="maxNumberToRetrieve">Max number of resources to retrieve, dose not stop other filters from working like number per page,
        /// if 0 or less retrieve all resources</param>
        /// <returns>Resource list</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public ResourceSummaryCollection GetGroupResourceMembers(string sessionId, ResourceIdentity resourceIdentity, int maxNumberToRetrieve = 0)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ResourceSummaryCollection workers = null;

            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();
                workers = reader.GetGroupResourceMembers(resourceIdentity, maxNumberToRetrieve);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return workers;
        }

        /// <summary>
        /// Adds the worker resource.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resource">The worker resource.</param>
        /// <param name="addToGroups">identities of groups that we are adding worker to</param>
        /// <param name="internalResource">if set to <c>true</c> [internal resource].</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")] //Needed
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        public ResourceIdentity AddWorkerResource(string sessionId, WorkerResource resource, ResourceIdentityCollection addToGroups, bool internalResource = true)
        {
            //validate password policy
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateEmail("Email", resource.EmailAddress);

            ResourceIdentity resourceIdentity = null;
            try
            {
                ResourceIdentity lastModifiedResource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Update);
                if (!string.IsNullOrEmpty(resource.Password))
                {
                    ValidatePassword(resource.Password);
                }

                //check group categories and if logged on user has access to that category
                CategoryReader reader = new CategoryReader();

                if (resource.Category != null && string.IsNullOrEmpty(resource.Category.Id) && !string.IsNullOrEmpty(resource.Category.Name))
                {
                    CategoryIdentity tempCategory = reader.GetCategoryIdentity(resource.Category);
                    resource.Category.Id = tempCategory.Id;
                }

                bool callingResourceHasAccess = false;
                if (resource.Category != null && !string.IsNullOrEmpty(resource.Category.Id))
                {
                    callingResourceHasAccess = reader.HasAccess(lastModifiedResource, resource.Category);
                }

                if (!callingResourceHasAccess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotSetResourceCategory, null);
                }

                //app will terminate with exception if there is an error
                if (addToGroups != null && addToGroups.Count > 0)
                {
                    ValidateGroups(addToGroups, null);
                }

                if (resource.ExtensionFields == null || resource.ExtensionFields.Count == 0)
                {
                    resource.ExtensionFields = AddResourceExtensions();
                }

                if (!string.IsNullOrEmpty(resource.GitUserSettings.GitWorkingFolder))
                {
                    if (resource.ExtraSettings == null)
                    {
                        resource.ExtraSettings = new ResourceExtraSettings();
                    }
                    if (resource.ExtraSettings.SourceControlSettings == null)
                    {
                        resource.ExtraSettings.SourceControlSettings = new SourceControlSettings();
                    }

                    if (resource.ExtraSettings.SourceControlSettings.GITSettings == null)
                    {
                        resource.ExtraSettings.SourceControlSettings.GITSettings = new GITSettings();
                    }
                    resource.ExtraSettings.SourceControlSettings.GITSettings.UserSettings = new GITUserSettings();

                    resource.ExtraSettings.SourceControlSettings.GITSettings.UserSettings.GitWorkingFolder = resource.GitUserSettings.GitWorkingFolder;
                }

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ResourceWriter writer = new ResourceWriter();
                        resourceIdentity = writer.AddWorkerResource(resource, lastModifiedResource, internalResource, false, addToGroups);
                    },
                    RetryType.ReadCommitted,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            
            return resourceIdentity;
        }

        /// <summary>
        /// Adds a worker group resource.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resource">The worker resource to add.</param>
        /// <returns>Resource Identity</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")] //Needed        
        public ResourceIdentity AddWorkerGroupResource(string sessionId, WorkerGroupResource resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("group resource name", resource.Identity.Name);
            ArgumentValidator.ValidateEmail("Email", resource.EmailAddress);

            ResourceIdentity resourceIdentity = null;
            try
            {
                //no categories on groups
                Session session = SessionValidator.ValidateSession(ref sessionId, false, AclType.None, PermissionType.Update);
                ResourceIdentity lastModifiedResource = new ResourceIdentity();
                lastModifiedResource.Id = session.ResourceId;
                ResourceWriter writer = new ResourceWriter();

                if (resource.ExtensionFields == null || resource.ExtensionFields.Count == 0)
                {
                    resource.ExtensionFields = AddResourceExtensions();
                }

                bool validateAssociatedMembers = session.LogOnProtocol != LogOnProtocol.Forms;
                resourceIdentity = writer.AddGroupResource(resource, lastModifiedResource, true, false, validateAssociatedMembers);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Updates the worker resource.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resource">The worker resource.</param>
        /// <param name="addToGroups">identities of groups that we are adding worker to</param>
        /// <param name="removeFromGroups">identities of groups that we are removing worker from</param>
        /// <param name="internalRes">is the resource that is calling this sent to the internal endpoint</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")] //Needed
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        public void UpdateWorkerResource(string sessionId, WorkerResource resource, ResourceIdentityCollection addToGroups, ResourceIdentityCollection removeFromGroups, bool internalRes)
        {
            //validate password policy
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateEmail("Email", resource.EmailAddress);

            try
            {
                ResourceIdentity lastModifiedResource = new ResourceIdentity() { Id = SessionValidator.ValidateSession(ref sessionId, false, AclType.None, PermissionType.Update).ResourceId };

                if (!string.IsNullOrEmpty(resource.Password) && resource.PasswordChanged)
                {
                    ValidatePassword(resource.Password);
                }

                //Note that resource.Rights is not checked

                //check group categories and if logged on user has access to that category
                CategoryIdentity resourceCategory = new ResourceReader().GetCategoryForResource(resource.Identity);
                CategoryReader reader = new CategoryReader();
                bool callingResourceHasAccess = false;
                if (resourceCategory != null && !string.IsNullOrEmpty(resourceCategory.Id))
                {
                    callingResourceHasAccess = reader.HasAccess(lastModifiedResource, resourceCategory);
                }

                if (!callingResourceHasAccess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotUpdateResource, null);
                }

                //app will terminate with exception if there is an error
                if ((addToGroups != null && addToGroups.Count > 0) || (removeFromGroups != null && removeFromGroups.Count > 0))
                {
                    ValidateGroups(addToGroups, removeFromGroups);
                }

                if (resource.ExtensionFields == null || resource.ExtensionFields.Count == 0)
                {
                    resource.ExtensionFields = AddResourceExtensions();
                }

                RetryHandler.ExecuteAction(
                    () => new ResourceWriter().UpdateWorkerResource(resource, lastModifiedResource, addToGroups, removeFromGroups, internalRes, sessionId),
                    RetryType.ReadCommitted,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Update WorkerResource Group Memberships and Settings. Current resource data will not be updated, including ResourceRights.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="addToGroups">identities of groups that we are adding worker to</param>
        /// <param name="resourceSettingsSummary">updated object that has settings</param>
        /// <param name="workingGroup">OPTIONAL working group</param>
        public void UpdateWorkerResourceGroupsAndSettings(string sessionId, ResourceIdentityCollection addToGroups, ResourceExtraSettingsSummary resourceSettingsSummary, ResourceIdentity workingGroup)
        {
            ArgumentValidator.ValidateForNotNull("resourceSettingsSummary", resourceSettingsSummary);

            //no validation of resource type or decryption of passord done

            try
            {
                ResourceIdentity lastModifiedResource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Update);

                RetryHandler.ExecuteAction(
                    () => new ResourceWriter().UpdateWorkerResourceGroupsAndSettings(addToGroups, resourceSettingsSummary, workingGroup, lastModifiedResource),
                    RetryType.ReadCommitted,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Updates the group resource.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resource">The group resource.</param>
        /// <param name="addMembers">Identities of group members to add</param>
        /// <param name="removeMembers">Identities of group members to remove</param>
        /// <param name="internalRes">if set to <c>true</c> [internal res].</param>
        /// <param name="useSuppliedGroupMembers">optionally remove all members not in addMembers, will only remove assigned members (exclude members that belong due to org roles, pos, position units)</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")] //Needed
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        public void UpdateGroupResource(string sessionId, WorkerGroupResource resource, ResourceIdentityCollection addMembers, ResourceIdentityCollection removeMembers, bool internalRes, bool useSuppliedGroupMembers)
        {
            ArgumentValidator.ValidateForNotNull("group resource", resource);
            ArgumentValidator.ValidateForNotNull("group resource id", resource.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("group id", resource.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("group resource name", resource.Identity.Name);
            ArgumentValidator.ValidateEmail("Email", resource.EmailAddress);

            try
            {
                Session session = SessionValidator.ValidateSession(ref sessionId, false, AclType.None, PermissionType.Update);
                ResourceIdentity lastModifiedResource = new ResourceIdentity();
                lastModifiedResource.Id = session.ResourceId;

                resource.Identity.ResourceType = ResourceType.WorkerGroup;
                if (resource.ExtensionFields == null || resource.ExtensionFields.Count == 0)
                {
                    resource.ExtensionFields = AddResourceExtensions();
                }

                //check group categories and if logged on user has access to that category

                CategoryReader reader = new CategoryReader();

                if (resource.Category != null && string.IsNullOrEmpty(resource.Category.Id) && !string.IsNullOrEmpty(resource.Category.Name))
                {
                    CategoryIdentity tempCategory = reader.GetCategoryIdentity(resource.Category);
                    resource.Category.Id = tempCategory.Id;
                }

                bool callingResourceHasAccess = false;
                if (resource.Category != null && !string.IsNullOrEmpty(resource.Category.Id))
                {
                    callingResourceHasAccess = reader.HasAccess(lastModifiedResource, resource.Category);
                }

                if (!callingResourceHasAccess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotSetResourceCategory, null);
                }

                bool validateAssociatedMembers = session.LogOnProtocol != LogOnProtocol.Forms;
                RetryHandler.ExecuteAction(
                    () => new ResourceProcessor().UpdateGroupResource(resource, lastModifiedResource, addMembers, removeMembers, internalRes, useSuppliedGroupMembers, validateAssociatedMembers),
                    RetryType.ReadCommitted,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Deletes the resource.
        /// </summary>
        /// <param name="sessionId">A unique session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void DeleteResource(string sessionId, ResourceIdentity resourceIdentity, bool checkMaps, bool overrideSupervisorCheck)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            try
            {
                ResourceIdentity callingResource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Update);

                ResourceReader reader = new ResourceReader();
                ResourceTypeSearch resourceSearch = reader.GetResourceType(resourceIdentity);
                if (resourceSearch != null && resourceSearch.Found)
                {
                    resourceIdentity.Name = resourceSearch.ResourceName;
                    resourceIdentity.ResourceType = resourceSearch.ResourceType;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoResourceIdFound, null);
                }

                //check group category and if logged on user has access to that category
                CategoryIdentity resourceCategory = reader.GetCategoryForResource(resourceIdentity);
                CategoryReader categoryReader = new CategoryReader();
                bool callingResourceHasAccess = false;
                if (resourceCategory != null && !string.IsNullOrEmpty(resourceCategory.Id))
                {
                    callingResourceHasAccess = categoryReader.HasAccess(callingResource, resourceCategory);
                }

                if (!callingResourceHasAccess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteResource, null);
                }

                RetryHandler.ExecuteAction(
                    () => new ResourceProcessor().DeleteResource(resourceIdentity, checkMaps, overrideSupervisorCheck),
                    RetryType.ReadCommitted,
                    ApplicationSettings.DatabaseRetryCount);

                AuditExecutor.AddResourceAuditLog(AuditEntryType.DeleteResource, resourceIdentity, callingResource);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion Public Methods
    }
}
