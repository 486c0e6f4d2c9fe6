namespace DalsaTix.Core.Model.Interfaces.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.ActiveDirectory;
    using DalsaTix.Core.Model.Audit;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Productivity;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Integration.Common;

    /// <summary>
    /// The IResourceService contract.
    /// </summary>  
    [ServiceContract]
    public interface IResourceService
    {
        /// <summary>
        /// Get the resource name given its identity.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string GetResourceName(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the Worker Group associated with the resource.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentityCollection GetGroupsForResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get all resource identities from the emailId.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentityCollection GetResourceIdentitiesUsingEmailId(string sessionId, string emailId);

        /// <summary>
        /// Get the Working Category given a resource identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CategoryIdentity GetWorkingCategory(string session, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the resource summaries.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        ResourceSummaryCollection GetResources(
                string sessionId,
                ResourceFilter resourceFilter,
                ResourceIconSettings resourceIconSettings,
               int maxNumberToRetrieve = 0);

        /// <summary>
        /// Get the resources
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        ResourcesResult GetResources2(
                string sessionId,
                ResourceFilter resourceFilter,
                ResourceIconSettings resourceIconSettings,
                int pageIndex,
                bool initialFetch);

        /// <summary>
        /// Get the resource Identities.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentityCollection GetResourceIdentities(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// Get the worker resource info given resource identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        WorkerResource GetWorkerResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the worker Group resource info given resource identity.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        WorkerGroupResource GetWorkerGroupResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the resource summaries given the group resource identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        ResourceSummaryCollection GetGroupResourceMembers(
            string sessionId,
            ResourceIdentity resourceIdentity,
            int maxNumberToRetrieve = 0);

        /// <summary>
        /// Add resource info of type worker.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity AddWorkerResource(
            string sessionId,
            WorkerResource resource,
            ResourceIdentityCollection addToGroups,
            bool internalResource = true);

        /// <summary>
        /// Add resource info of type Worker Group.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity AddWorkerGroupResource(string sessionId, WorkerGroupResource resource);

        /// <summary>
        /// Update the resource info for a worker.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateWorkerResource(string sessionId, WorkerResource resource, ResourceIdentityCollection addToGroups, ResourceIdentityCollection removeFromGroups, bool internalRes);

        /// <summary>
        /// Update the resource info for group.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="addMembers">Members to be added to group</param>
        /// <param name="removeMembers">Members to be removed from group</param>
        /// <param name="useSuppliedGroupMembers">To remove any member that was not specified in addMembers</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateGroupResource(
            string sessionId,
            WorkerGroupResource resource,
            ResourceIdentityCollection addMembers,
            ResourceIdentityCollection removeMembers,
            bool internalRes,
            bool useSuppliedGroupMembers);

        /// <summary>
        /// Add resource info of type group.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddGroupResource(string sessionId, WorkerGroupResource resource, bool isImport, bool internalResource = true);

        /// <summary>
        /// Delete the resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteResource(string sessionId, ResourceIdentity resourceIdentity, bool checkMaps, bool overrideSupervisorCheck);

        /// <summary>
        /// Get all the associated groups given a resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetAssociatedGroups(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the directly associated groups given a resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentityCollection GetDirectAssociatedGroups(string sessionId, string resourceId);

        /// <summary>
        /// Get all resource supervisors.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SubordinateCollection GetSupervisors(string sessionId, SupervisorFilter supervisorFilter);

        /// <summary>
        /// Get all resource supervisors.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SupervisorCollection GetSupervisors2(string sessionId, SupervisorFilter supervisorFilter);

        /// <summary>
        /// Get the working category of a resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CategoryIdentity GetCategoryForResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the number of users for a working category.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        int GetUsersCountForWorkingCategory(string sessionId, string workingCategoryId);

        /// <summary>
        /// Get the resources in a category.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceCollection GetResourcesForCategory(string sessionId, string categoryId, string groupId);

        /// <summary>
        /// Get the resources which belongs to the group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceCollection GetResourcesForGroup(string sessionId, string groupId);

        /// <summary>
        /// Get the resources having access to the category and specific resource type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetResourcesUsingCategoryAndType(string sessionId, string categoryId, short resourceType, ResourceIconSettings resourceIconSetting);

        /// <summary>
        /// Get a resource name using its resource id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string GetResourceNameUsingId(string sessionId, string resourceId);

        /// <summary>
        /// Get a list of resource names using its resource id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentityCollection GetResourceNamesUsingIds(string sessionId, ResourceIdentityCollection resourceIdentities);

        /// <summary>
        /// Modify a resource using its resource id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ModifyResourceWorkingGroup(string sessionId, string resourceId, string workingGroupId);

        /// <summary>
        /// Removes the work allocation rule from group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void RemoveWorkAllocationRuleFromGroup(string sessionId, string groupId, string ruleId);

        /// <summary>
        /// Assign the work allocation rule to group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AssignWorkAllocationRuleToGroup(string sessionId, ResourceIdentity groupIdentity, WorkAllocationRuleIdentity ruleIdentity);

        /// <summary>
        /// Get the resource summary.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummary GetResourceSummary(string sessionId, ResourceIdentity resourceIdentity, bool getNoteCount = false);

        /// <summary>
        /// Get the work allocation rule for a group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        WorkAllocationRuleEntity GetWorkAllocationRuleForGroup(string sessionId, ResourceIdentity groupIdentity);

        /// <summary>
        /// Modify the resource supervisor.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ModifySupervisor(string sessionId, string resourceId, string supervisorId);

        /// <summary>
        /// Does the resource have access to a category.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool DoesResourceHasAccessToCategory(string sessionId, string categoryId, string resourceId);

        /// <summary>
        /// Get the Email address of a resource given the resource Identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentityCollection GetResourcesEmailAddresses(string sessionId, ResourceIdentityCollection resources);

        /// <summary>
        /// Delete resources in a category.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteResourcesInCategory(string sessionId, string categoryId);

        /// <summary>
        /// Add case participant.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity AddCaseParticipant(string sessionId, WorkerResource resource);

        /// <summary>
        /// Update case participant.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateCaseParticipant(string sessionId, WorkerResource resource);

        /// <summary>
        /// Get resource summaries using search criteria.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetResourcesUsingSearchCriteria(string sessionId, ResourceSearchFilter resourceSearchFilter);

        /// <summary>
        /// Add a resource member to a group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddGroupResourceMember(string sessionId, ResourceIdentity groupResourceId, ResourceIdentity memberResourceId, bool validateMembers);

        /// <summary>
        /// Add a resource to the group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddResourceToGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity);

        /// <summary>
        /// Apply skill level to resource for the passed in process.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime ApplySkillLevelToResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processId, SkillLevel skillLevel, string comments, bool overwrite);

        /// <summary>
        /// Check the resource exists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool CheckIfResourceExists(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Deactivate the resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeactivateResource(string sessionId, string resourceId, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Exclude resource from manual work allocation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ExcludeFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get associated maps.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ProcessIdentityCollection GetAssociatedMaps(string sessionId, ResourceIdentity resourceId);

        /// <summary>
        /// Get the direct subordinates of a resource given category and resource identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SubordinateCollection GetDirectSubordinates(string sessionId, ResourceIdentity resourceId, CategoryIdentity categoryId);

        /// <summary>
        /// Get the direct subordinates using resource type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SubordinateCollection GetDirectSubordinatesOfType(string sessionId, ResourceIdentity resourceId, short resourceType);

        /// <summary>
        /// Get the direct subordinates using the managerial level.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SubordinateCollection GetDirectSubordinatesUsingManagerialLevel(string sessionId, ResourceIdentity resourceId, short managerialLevel);

        /// <summary>
        /// Get the Id from resource name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity GetIdFromResourceName(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the resources which has exceeded the timeout of resources.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        LoggedOnUserCollection GetResourcesExceededTimeout(string sessionId, int sessionTimeoutIntervalInMinutes);

        /// <summary>
        /// Get resources which are logged on.
        /// </summary>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        LoggedOnUserCollection GetLoggedOnUsers(string sessionId);

        /// <summary>
        /// This method gets a server-specific resource list.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ServerResourceCollection GetMembersInGroupForServer(string sessionId, ResourceIdentity groupResourceId, ServerIdentity serverId);

        /// <summary>
        /// Get the members of group ordered by name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetMembersOfGroup(
            string sessionId,
            ResourceIdentity groupResourceId,
            bool useManualWorkAllocationExclusion,
            bool returnCategoryName);

        /// <summary>
        /// Get the number of activities assigned to a resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        long GetNumberOfActivitiesAssignedToResource(string sessionId, ResourceIdentity resourceIdentity, bool useActivityName, string activityName, bool useProcessId, ProcessIdentity processIdentity, short resourcesIncluded);

        /// <summary>
        /// Get the number of activities assigned to resource using resource name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        long GetNumberOfActivitiesAssignedToResourceUsingResName(string sessionId, ResourceIdentity resourceIdentity, bool useActivityName, string activityName, bool useProcessId, ProcessIdentity processIdentity, short resourcesIncluded);

        /// <summary>
        /// Get resource details.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceDetails GetResourceDetails(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the email address of a resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string GetResourceEmailAddress(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the security key of a resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string GetResourceSecurityKey(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the resource info.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity GetResourceId(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the resource Id of a supervisor.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity GetResourceIdOfSupervisor(string sessionId, string resourceId);

        /// <summary>
        /// Get the supervisor's details.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity GetSupervisorDetails(string sessionId, string resourceId);

        /// <summary>
        /// Get the resoure info.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        WorkerResource GetResourceInfoFromIdentifier(string sessionId, string resourceId, short identifierType);

        /// <summary>
        /// Get resource and server by type.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceDetailsCollection GetResourcesAndServersOfType(string sessionId, ResourceType resourceType);

        /// <summary>
        /// Get the resource skill level for a process.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceProcessSkillLevelCollection GetResourceSkillLevelsForProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Get resources of a certain type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceDetailsCollection GetResourcesOfType(string sessionId, ResourceType resourceType);

        /// <summary>
        /// Get resources that are on loan between two specific dates.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceOnLoanCollection GetResourcesOnLoanBetweenDates(string sessionId, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupID);

        /// <summary>
        /// Get resource summaries using the resource filter type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetResourcesUsingFilter(string sessionId, short resourceFilterType);

        /// <summary>
        /// Get resource summaries with the skill and security level.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetResourcesWithSkillAndSecurity(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// Get resource summaries whith the skill and security level using group name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetResourcesWithSkillAndSecurityUsingGroupName(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// Get the resource type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceTypeSearch GetResourceType(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get run time level members of a group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceCollection GetRuntimeMembersOfGroup(string sessionId, ResourceIdentity groupResourceId);

        /// <summary>
        /// Get the resource info of a resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        Resource GetRuntimeResourceInfo(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the skill level of a resource for a process.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SkillLevel GetSkillLevelOfResourceForProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Get the process skill level ratio for the specified levels and type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SkillLevelProcessRatio GetSkillLevelProcessRatioForLevelAndType(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType);

        /// <summary>
        /// Get skill level update info for resource and process.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SkillLevelInfoForResourceAndProcess GetSkillLevelUpdateInfoForResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Get Subordinate Groups.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SubordinateCollection GetSubordinateGroups(String sessionId, ResourceIdentity groupResource, bool recursiveGroups);

        /// <summary>
        /// Get subordinates of Resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SubordinateCollection GetSubordinates(string sessionId, ResourceIdentity resource, SubordinateFilter subordinateFilter);

        /// <summary>
        /// Get supervisors of a resource in a category.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SubordinateCollection GetSupervisorsInCategory(string sessionId, short managerialLevel, CategoryIdentity categoryId, ResourceIdentity resourceId);

        /// <summary>
        /// Get type and server id for a resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        WorkerResource GetTypeAndServerId(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get worker groups.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceDetailsCollection GetWorkerGroups(string sessionId, ResourceType resourceType);

        /// <summary>
        /// Get worker group for a server.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceDetailsCollection GetWorkerGroupsForServer(string sessionId, ServerIdentity serverIdentity);

        /// <summary>
        /// Get the working group for a resource id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity GetWorkingGroupForResource(string sessionId, string resourceId);

        /// <summary>
        /// Get working group memebers for supervisor.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetWorkingGroupMembersForSupervisor(string sessionId, ResourceIdentity resourceIdentity, bool includeUser);

        /// <summary>
        /// Is the resource excluded from manual work allocation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool IsExcludedFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Is the resource logged on.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool IsLoggedOn(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Is the resource member of a group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool IsResourceInGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity);

        /// <summary>
        /// Sychronize with the directory service.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ActiveDirectorySynchronizationResult SynchronizeWithLdap(string sessionId, ActiveDirectorySynchronizationInput settings);

        /// <summary>
        /// Process the sychronizatin errors return from the directory.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        LdapErrorProcessingResult ProcessLdapSynchronizationErrors(string sessionId, LdapErrorData synchronizationData);

        /// <summary>
        /// Checks that the resource with the id passed matches the resource to use on the server with 
        /// the id passed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool IsValidResourceForActivity(string sessionId, ResourceIdentity resourceId, ServerIdentity serverId);

        /// <summary>
        /// Modify a resource in a group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ModifyGroupResourceExternal(string sessionId, WorkerGroupResource resource);

        /// <summary>
        /// Remove exclusion from manual work allocation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void RemoveExclusionFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Remove the resource from group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool RemoveGroupResourceMember(string sessionId, ResourceIdentity groupIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Remove process skill level ratio.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void RemoveProcessSkillLevelRatio(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType);

        /// <summary>
        /// Remove the resource from the group.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void RemoveResourceFromGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity);

        /// <summary>
        /// Remove skill level of resource for process.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool RemoveSkillLevelForResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity, string comments);

        /// <summary>
        /// Reset resource log on status.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ResetLogOnStatus(string sessionId);

        /// <summary>
        /// Update time that the resource was last active.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateLastActiveTime(string sessionId, ResourceIdentity resourceId, DateTime lastActiveTime);

        /// <summary>
        /// Update performance values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdatePerformanceValues(string sessionId, ResourceIdentity resourceId, long targetDuration, long actualDuration);

        /// <summary>
        /// Update resource passcode.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdatePasscode(string sessionId, ResourceIdentity resourceId, string encryptedPasscode);

        /// <summary>
        /// Validate a resource id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool ValidateResourceId(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Validate the resources.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ValidateResourcesCheck ValidateResources(string sessionId, ResourceIdentityCollection resources, short skillLevel, short securityLevel);

        /// <summary>
        /// Remove resource from group using the user id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void RemoveResourceFromGroupUsingUserId(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity);

        /// <summary>
        /// Remove resources from group using the user id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void RemoveResourcesFromGroupUsingUserId(string sessionId, ResourceIdentityCollection resourceIdentityCollection, ResourceIdentity groupIdentity);

        /// <summary>
        /// Get worker group resource info.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        WorkerGroupResource GetWorkerGroupResourceInfo(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get worker group resource info using server names.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        WorkerGroupResource GetWorkerGroupResourceInfoWithServerNames(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get worker group info with server names and category identity.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        WorkerGroupResource GetGroupResInfoWithServerNamesAndCategory(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Validate the user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        UserIdentity ValidateUserSession(string sessionId);

        /// <summary>
        /// Remove subordinates exclusion from manual work allocation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void RemoveSubordinatesExclusionFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the members of a role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentityCollection GetMembersOfRole(string sessionId, RoleIdentity roleIdentity);

        /// <summary>
        /// Get the work resources.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetWorkerResources(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// Get the worker resources in a category.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetWorkerResourcesInCategory(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// Get the resource in system of a certain type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetResourcesInSystemOfType(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// Get the resource info.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetResourceInfo(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// Gets the delegation information.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DelegateInfo RetrieveDelegationInfo(string sessionId, ResourceIdentity delegatorResource);

        /// <summary>
        /// Does the resource have a delegatee?
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool DoesResourceHaveADelegatee(string sessionId, ResourceIdentity delegator);

        /// <summary>
        /// Determines if the specified resource has delegators.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool DoesResourceHaveDelegators(string sessionId, ResourceIdentity delegateeResourceId);

        /// <summary>
        /// Delegates from.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DelegateFromTo(string sessionId, ResourceIdentity delegator, ResourceIdentity delegatee, DelegationOptions options);

        /// <summary>
        /// Gets the delegations.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DelegateInfoCollection GetDelegations(string sessionId);

        /// <summary>
        /// Undelegates from using NT name.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UNDelegateUsingNTName(string sessionId, ResourceIdentity delegatorNTName);

        /// <summary>
        /// UNs the delegate.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        void UnDelegate(string sessionId, ResourceIdentity delegator);

        /// <summary>
        /// Delegates from to using NT name.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DelegateFromToUsingNTName(string sessionId, DelegateInfo delegateInfo);

        /// <summary>
        /// Modify an existing delegation.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ModifyDelegation(string sessionId, DelegateInfo delegateInfo, bool overwrite);

        /// <summary>
        /// Create or Modify an existing delegation
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ModifyDelegationUsingNTName(string sessionId, DelegateInfo delegateInfo, bool ignoreLocking);

        /// <summary>
        /// Gets the future date using working time for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days, int hours, int minutes, int seconds);

        /// <summary>
        /// Gets the future date using working days for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingDaysForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days);

        /// <summary>
        /// Gets the future date using working hours for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingHoursForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int hours);

        /// <summary>
        /// Gets the future date using working minutes for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingMinutesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int minutes);

        /// <summary>
        /// Gets the future date using working seconds for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingSecondsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int seconds);

        /// <summary>
        /// Gets the past date using working time for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days, int hours, int minutes, int seconds);

        /// <summary>
        /// Gets the past date using working days for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingDaysForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days);

        /// <summary>
        /// Gets the past date using working hours for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingHoursForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int hours);

        /// <summary>
        /// Gets the past date using working minutes for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingMinutesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int minutes);

        /// <summary>
        /// Gets the past date using working seconds for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingSecondsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int seconds);

        /// <summary>
        /// Gets the working days between dates for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        int GetWorkingDaysBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        /// <summary>
        /// Gets the working hours between dates for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        int GetWorkingHoursBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        /// <summary>
        /// Gets the debits credits for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        void GetDebitsCreditsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ref TimeSpan debits, ref TimeSpan credits, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        /// <summary>
        /// Gets the working minutes between dates for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        int GetWorkingMinutesBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        /// <summary>
        /// Gets the working seconds between dates for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        int GetWorkingSecondsBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        /// <summary>
        /// Gets the loaned time for resource between dates.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        int GetLoanedSecondsForResourceBetweenDates(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity);

        /// <summary>
        /// Gets the loaned time for resource between dates.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        TimePeriod GetLoanedTimeForResourceBetweenDates(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity);

        /// <summary>
        /// Gets the working hours breakdown for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        TimePeriod GetWorkingHoursBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int hours);

        /// <summary>
        /// Gets the working minutes breakdown for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        TimePeriod GetWorkingMinutesBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int minutes);

        /// <summary>
        /// Gets the working seconds breakdown for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        TimePeriod GetWorkingSecondsBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int seconds);

        /// <summary>
        /// Is working date time for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool IsWorkingDateTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime dateToCheck);

        /// <summary>
        /// Is working day for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool IsWorkingDayForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime dateToCheck);

        /// <summary>
        /// Gets the process skill levels for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceProcessSkillLevelCollection GetProcessSkillLevelsForResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the available resources with skill level for activities.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        AvailableResources GetAvailableResourcesWithSkillLevelForActivities(string sessionId, ActivityDataCollection activities, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Gets the available resources with skill level for processes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceAvailabilityCollection GetAvailableResourcesWithSkillLevelForProcess(string sessionId, ResourceIdentity onLoanGroupResourceIdentity, ProcessIdentity processIdentity, short skillLevel, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Reassigns the live activities for resource to resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ReassignLiveActivitiesForResourceToResource(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource);

        /// <summary>
        /// Returns the net time for resource between dates.
        /// </summary>        
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        NetTimeForResource GetNetTimeBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, int workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity);

        /// <summary>
        /// Gets the resource members of role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetResourceMembersOfRole(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the working groups for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceSummaryCollection GetAllWorkingGroups(string sessionId, ResourcesIdentity resourcesIdentity);

        /// <summary>
        /// Gets the members of role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentityCollection GetRoleMembers(string sessionId, ResourceIdentity roleIdentity);

        /// <summary>
        /// Gets the productivity for team resources.
        /// </summary> 
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        TeamProductivityInfo GetProductivityForTeamResources(string sessionId, ResourceIdentity team);

        /// <summary>
        /// Gets the resource note count.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        int GetResourceNoteCount(string sessionId, ResourceIdentity ownerId, short status);

        /// <summary>
        /// Gets the notes.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        NoteCollection GetNotes(string sessionId, ResourceIdentity ownerId, NoteFilter noteFilter);

        /// <summary>
        /// Adds the note.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string AddNote(string sessionId, ResourceIdentity ownerId, string subject, string noteText);

        /// <summary>
        /// Updates the note status.
        /// </summary>  
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateNotesStatus(string sessionId, NoteIdentityCollection noteIds, short status);

        /// <summary>
        /// Gets the skill level history.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        SkillLevelHistoryCollection GetSkillLevelHistory(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the loaned time for resources between dates.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        NetTimeForResource GetLoanedTimeForResourcesBetweenDates(string sessionId, ResourceIdentity resourceIdentity, int workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroup);

        /// <summary>
        /// Add external worker group resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddExternalWorkerGroupResource(String sessionId, WorkerGroupResource resource);

        /// <summary>
        /// Gets the resource identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity GetResourceIdentity(String sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the working time between dates for resource.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        TimePeriod GetWorkingTimeBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        /// <summary>
        /// Gets the resource federated settings.
        /// </summary>        
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceExtraSettingsSummary GetResourceFederatedSettings(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Update the resource info for the user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateWorkerResourceGroupsAndSettings(
            string sessionId,
            ResourceIdentityCollection addToGroups,
            ResourceExtraSettingsSummary resourceSettingsSummary,
            ResourceIdentity workingGroup);
    }
}
