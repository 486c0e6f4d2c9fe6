namespace DalsaTix.Core.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ServiceModel.Activation;

    using Agility.Common.Validation;
    using DalsaTix.Common.Audit;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Audit;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Audit;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Users;
    using DalsaTix.Integration.Common;

    /// <summary>
    /// The Resource Service is used to interact with the Server Resources (Workers / Servers / Groups)
    /// </summary>
    public partial class ResourceService : DefaultServiceBehavior, IResourceService
    {
        /// <param name="sessionId">The token which identifies the session where this method is invoked from.</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Returns if Resource exist</returns>
        public bool CheckIfResourceExists(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceIdentity);

            bool resourceFound = false;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                resourceFound = new ResourceReader().CheckIfResourceExists(resourceIdentity);
            }
            catch (Exception ex)
            {
                if (ex.Message != ErrorStrings.GetErrorString(ErrorCode.Unknown_Component))
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex);
                }
            }

            return resourceFound;
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        public void ExcludeFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                new ResourceWriter().ExcludeFromManualWorkAllocation(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceId">Resource ID</param>
        /// <returns>Returns an Process ID collection</returns>
        public ProcessIdentityCollection GetAssociatedMaps(string sessionId, ResourceIdentity resourceId)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetAssociatedMaps(resourceId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceId">Resource ID</param>
        /// <param name="categoryId">Filter to specify the Category ID</param>
        /// <returns>Collection of subordinates</returns>
        public SubordinateCollection GetDirectSubordinates(string sessionId, ResourceIdentity resourceId, CategoryIdentity categoryId)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateForNotNull("categoryId", categoryId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetDirectSubordinates(resourceId, categoryId, true, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from.</param>
        /// <param name="resourceId">Resource ID</param>
        /// <param name="resourceType">Filter to specify the type of subordinates to be queried</param>
        /// <returns>Collection of subordinates</returns>
        public SubordinateCollection GetDirectSubordinatesOfType(
            string sessionId,
            ResourceIdentity resourceId,
            short resourceType)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetDirectSubordinatesOfType(resourceId, resourceType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceId">Resource ID</param>
        /// <param name="managerialLevel">The Manager Level</param>
        /// <returns>Collection of subordinates</returns>
        public SubordinateCollection GetDirectSubordinatesUsingManagerialLevel(
            string sessionId,
            ResourceIdentity resourceId,
            short managerialLevel)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetDirectSubordinatesUsingManagerialLevel(resourceId, managerialLevel, true);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceIdentity">The Resource Identity</param>
        /// <returns>A Resource Identity</returns>
        public ResourceIdentity GetIdFromResourceName(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetIdFromResourceName(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="sessionTimeoutIntervalInMinutes">Session Timeout interval in Minutes</param>
        /// <returns>Collection of LoggedOnUser resources</returns>
        public LoggedOnUserCollection GetResourcesExceededTimeout(string sessionId, int sessionTimeoutIntervalInMinutes)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourcesExceededTimeout(sessionTimeoutIntervalInMinutes);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the logged on users.
        /// </summary>
        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <returns>Collection of LoggedOnUser resources</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public LoggedOnUserCollection GetLoggedOnUsers(string sessionId)
        {
            try
            {
                SessionValidator.Validate(
                    ref sessionId,
                    false,
                    AclType.Resource,
                    PermissionType.LoggedOnResources);
                return new ResourceReader().GetLoggedOnUsers();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="groupResourceId">Group Resource ID</param>
        /// <param name="serverId">Server ID</param>
        /// <returns>List of members</returns>
        public ServerResourceCollection GetMembersInGroupForServer(string sessionId, ResourceIdentity groupResourceId, ServerIdentity serverId)
        {
            ArgumentValidator.ValidateForNotNull("groupResourceId", groupResourceId);
            ArgumentValidator.ValidateForNotNull("serverId", serverId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetMembersInGroupForServer(groupResourceId, serverId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="delegateInfo">Delegate Info</param>
        /// <param name="overwrite">Force overwirite</param>
        public void ModifyDelegation(string sessionId, DelegateInfo delegateInfo, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);

            try
            {
                var executingUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                if (string.IsNullOrEmpty(delegateInfo.LastModifiedBy.Id))
                {
                    delegateInfo.LastModifiedBy.Id = executingUser.Id;
                }

                new UserWriter().ModifyDelegation(delegateInfo, overwrite);

                var reader = new ResourceReader();

                delegateInfo.Delegator.Name = reader.GetResourceName(delegateInfo.Delegator);
                delegateInfo.Delegatee.Name = reader.GetResourceName(delegateInfo.Delegatee);
                executingUser.Name = reader.GetResourceName(executingUser);
                AuditExecutor.AddDelegationAuditLog(AuditEntryType.DelegationModified, delegateInfo.Delegator.Name, delegateInfo.Delegatee.Name, executingUser);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="delegateInfo">Delegate Info</param>
        /// <param name="ignoreLocking">Ignore Locking</param>
        public void ModifyDelegationUsingNTName(string sessionId, DelegateInfo delegateInfo, bool ignoreLocking)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);

            try
            {
                ResourceIdentity executingUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                new UserWriter().ModifyDelegationUsingNTName(delegateInfo, ignoreLocking);
                var reader = new ResourceReader();

                delegateInfo.Delegator.Name = reader.GetResourceName(delegateInfo.Delegator);
                delegateInfo.Delegatee.Name = reader.GetResourceName(delegateInfo.Delegatee);
                executingUser.Name = reader.GetResourceName(executingUser);
                AuditExecutor.AddDelegationAuditLog(AuditEntryType.DelegationModified, delegateInfo.Delegator.Name, delegateInfo.Delegatee.Name, executingUser);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="originalResource">Existing resource</param>
        /// <param name="newResource">New resource</param>
        public void ReassignLiveActivitiesForResourceToResource(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource)
        {
            ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
            ArgumentValidator.ValidateForNotNull("newResource", newResource);

            try
            {
                ResourceIdentity executingUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                new UserWriter().ReAssignLiveActivitiesForResourceToResource(
                        originalResource,
                        newResource);

                string serverId = GlobalSettings.ServerId;
                var reader = new ResourceReader();

                originalResource.Name = reader.GetResourceName(originalResource);
                newResource.Name = reader.GetResourceName(newResource);
                executingUser.Name = reader.GetResourceName(executingUser);

                var auditWriter = new AuditWriter();
                var auditEntry = new AuditEntry(AuditEntryType.DelegationModified, executingUser);
                auditWriter.AddAuditEntry(auditEntry, originalResource.Name, newResource.Name, serverId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the members of group.
        /// </summary>
        /// <param name="sessionId">The token which identifies the session where this method is invoked from.</param>
        /// <param name="groupResourceId">The group resource id.</param>
        /// <param name="useManualWorkAllocationExclusion">if set to <c>true</c> [use manual work allocation exclusion].</param>
        /// <param name="returnCategoryName">if set to <c>true</c> [return category name].</param>
        /// <returns>
        /// Member of the input Resource Group
        /// </returns>
        public ResourceSummaryCollection GetMembersOfGroup(
            string sessionId,
            ResourceIdentity groupResourceId,
            bool useManualWorkAllocationExclusion,
            bool returnCategoryName)
        {
            ArgumentValidator.ValidateForNotNull("groupResourceId", groupResourceId);

            var resourceSummaryCollection = new ResourceSummaryCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                var resourceCollection = new ResourceReader().GetMembersOfGroup(groupResourceId, useManualWorkAllocationExclusion, returnCategoryName);

                if (resourceCollection.Count > 0)
                {
                    foreach (var resource in resourceCollection)
                    {
                        var resourceSummary = new ResourceSummary();
                        resourceSummary.Category.Id = resource.Category.Id;
                        resourceSummary.Category.Name = resource.Category.Name;
                        resourceSummary.EmailAddress = resource.EmailAddress;
                        resourceSummary.Identity.Id = resource.Identity.Id;
                        resourceSummary.Identity.Name = resource.Identity.Name;
                        resourceSummary.Identity.ResourceType = resource.Identity.ResourceType;
                        resourceSummary.Server.Id = resource.Server.Id;
                        resourceSummary.UserId = resource.NTName;
                        resourceSummary.SecurityLevel = resource.SecurityLevel;
                        resourceSummary.SkillLevelMax = resource.SkillLevelMax;
                        resourceSummary.SkillLevelMin = resource.SkillLevelMin;

                        resourceSummaryCollection.Add(resourceSummary);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return resourceSummaryCollection;
        }

        /// <summary>
        /// Gets the number of activities assigned to a worker.
        /// </summary>
        /// <param name="sessionId">The token which identifies the session where this method is invoked from.</param>
        /// <param name="resourceIdentity">The worker's resource identity.</param>
        /// <param name="useActivityName">if set to <c>true</c> [use activity name].</param>
        /// <param name="activityName">Name of the activity.</param>
        /// <param name="useProcessId">if set to <c>true</c> [use process id].</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="resourcesIncluded">The resources included.</param>
        /// <returns>
        /// long - number of activities assigned to the resource id or resource name
        /// </returns>
        public long GetNumberOfActivitiesAssignedToResource(
            string sessionId,
            ResourceIdentity resourceIdentity,
            bool useActivityName,
            string activityName,
            bool useProcessId,
            ProcessIdentity processIdentity,
            short resourcesIncluded)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetNumberOfActivitiesAssignedToResource(resourceIdentity, useActivityName, activityName, useProcessId, processIdentity, resourcesIncluded);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the number of activities assigned to a worker.
        /// </summary>
        /// <param name="sessionId">The token which identifies the session where this method is invoked from.</param>
        /// <param name="resourceIdentity">The worker's resource identity.</param>
        /// <param name="useActivityName">if set to <c>true</c> [use activity name].</param>
        /// <param name="activityName">Name of the activity.</param>
        /// <param name="useProcessId">if set to <c>true</c> [use process id].</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="resourcesIncluded">The resources included.</param>
        /// <returns>
        /// long - number of activities assigned to the resource id or resource name.
        /// </returns>
        public long GetNumberOfActivitiesAssignedToResourceUsingResName(
            string sessionId,
            ResourceIdentity resourceIdentity,
            bool useActivityName,
            string activityName,
            bool useProcessId,
            ProcessIdentity processIdentity,
            short resourcesIncluded)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetNumberOfActivitiesAssignedToResourceUsingResName(resourceIdentity, useActivityName, activityName, useProcessId, processIdentity, resourcesIncluded);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from.</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Resource details</returns>
        public ResourceDetails GetResourceDetails(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourceDetails(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from.</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Resource email address</returns>
        public string GetResourceEmailAddress(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourceEmailAddress(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Get the Resource Security Key</returns>
        public string GetResourceSecurityKey(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourceSecurityKey(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceIdentity">The Resource Identity</param>
        /// <returns>Get the Resource ID</returns>
        public ResourceIdentity GetResourceId(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourceId(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceId">Get the Resource Identity of the Supervisor</param>
        /// <returns>Supervisor Identity</returns>
        public ResourceIdentity GetResourceIdOfSupervisor(string sessionId, string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourceIdOfSupervisor(resourceId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceId">The Resource Identity of the Supervisor</param>
        /// <returns>Supervisor Identity</returns>
        public ResourceIdentity GetSupervisorDetails(string sessionId, string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetSupervisorDetails(resourceId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceId">Resource Identity of Worker Resource</param>
        /// <param name="identifierType">The Worker Identifier Type</param>
        /// <returns>Worker resource</returns>
        public WorkerResource GetResourceInfoFromIdentifier(string sessionId, string resourceId, short identifierType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourceInfoFromIdentifier(resourceId, identifierType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceType">Type of Resource</param>
        /// <returns>Collection of Resource Details</returns>
        public ResourceDetailsCollection GetResourcesAndServersOfType(string sessionId, ResourceType resourceType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourcesAndServersOfType(resourceType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="processIdentity">The process identity</param>
        /// <returns>Returns the resource identity and the skill level for the specified process</returns>
        public ResourceProcessSkillLevelCollection GetResourceSkillLevelsForProcess(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.ProcessOverride, PermissionType.Read);
                return new ResourceReader().GetResourceSkillLevelsForProcess(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceType">Type of Resource</param>
        /// <returns>Collection of Resource Details</returns>
        public ResourceDetailsCollection GetResourcesOfType(string sessionId, ResourceType resourceType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourcesOfType(resourceType, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="fromDate">From Date</param>
        /// <param name="toDate">To Date</param>
        /// <param name="onLoanGroupID">On-Loan Group ID</param>
        /// <returns>Collection of resources which are on loan</returns>
        public ResourceOnLoanCollection GetResourcesOnLoanBetweenDates(string sessionId, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupID)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourcesOnLoanBetweenDates(fromDate, toDate, onLoanGroupID);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceFilterType">Resource filter type to get the set of resources</param>
        /// <returns>Resources Summary Collection</returns>
        public ResourceSummaryCollection GetResourcesUsingFilter(string sessionId, short resourceFilterType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourcesUsingFilter(resourceFilterType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceFilter">The resource filter object</param>
        /// <returns>Resources Summary Collection</returns>
        public ResourceSummaryCollection GetResourcesWithSkillAndSecurity(string sessionId, ResourceFilter resourceFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourcesWithSkillAndSecurity(resourceFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceFilter">The resource filter object</param>
        /// <returns>Resources Summary Collection</returns>
        public ResourceSummaryCollection GetResourcesWithSkillAndSecurityUsingGroupName(string sessionId, ResourceFilter resourceFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourcesWithSkillAndSecurityUsingGroupName(resourceFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceIdentity">The Resource Identity</param>
        /// <returns>Resource Type</returns>
        public ResourceTypeSearch GetResourceType(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ResourceReader().GetResourceType(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the runtime members of group.
        /// </summary>
        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="groupResourceId">The group resource id.</param>
        /// <returns>Member of the input Resource Group</returns>
        public ResourceCollection GetRuntimeMembersOfGroup(
            string sessionId,
            ResourceIdentity groupResourceId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                ResourceCollection resourceCollection = new ResourceReader().GetRuntimeMembersOfGroup(groupResourceId, false);
                return resourceCollection;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the info of run-time resource.
        /// </summary>
        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>Info of run-time resource</returns>
        public Model.Resources.Resource GetRuntimeResourceInfo(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                Model.Resources.Resource resource = new ResourceReader().GetRuntimeResourceInfo(resourceIdentity);
                return resource;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the skill level of the resource for the specified Process.
        /// </summary>
        /// <param name="sessionId">The token which identifies the session where this method is invoked from
        /// Correspondingly, all returned data is filtered for the scope assigned to the user associated with the session</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>
        /// The skill level for the specified process
        /// </returns>
        public SkillLevel GetSkillLevelOfResourceForProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.ProcessOverride, PermissionType.Read);
                return new ResourceReader().GetSkillLevelOfResourceForProcess(resourceIdentity, processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
    }
}
