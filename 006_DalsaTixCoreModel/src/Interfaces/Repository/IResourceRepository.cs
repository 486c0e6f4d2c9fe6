namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Productivity;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Model.SpaPackages;

    /// <summary>
    /// Resource Repository Interface
    /// </summary>
    public interface IResourceRepository
    {
        /// <summary>
        /// Method to get members of the Role
        /// </summary>
        /// <param name="roleIdentity">Role</param>
        /// <returns>List of Resources</returns>
        ResourceIdentityCollection GetRoleMembers(RoleIdentity roleIdentity);

        /// <summary>
        /// Method to get role info
        /// </summary>
        /// <param name="processIdentity">Map Id</param>
        /// <param name="roleType">Type of role</param>
        /// <param name="roleIdentity">Role Info</param>
        /// <returns>Collection of Roles</returns>
        RoleCollection GetProcessRoles(ProcessIdentity processIdentity, RoleType roleType, RoleIdentity roleIdentity);

        /// <summary>
        /// Method to Get Resource Identity
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <param name="useResourceType">Use Resource Type</param>
        /// <param name="fetchExtraSettings">Returns extra settings</param>
        /// <returns>ResourceIdentity</returns>
        [SuppressMessage("Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "OK")]
        ResourceExtraSettings GetResourceIdentity(ResourceIdentity resourceIdentity, bool useResourceType = false, bool fetchExtraSettings = false);

        /// <summary>
        /// Updates the current time to Resource last active time
        /// </summary>
        /// <param name="lastModifiedDate">Current Time</param>
        /// <param name="resourceId">resource id</param>
        /// <returns>success or failure of the resource update</returns>
        bool UpdateResourceLastActiveTime(DateTime lastModifiedDate, string resourceId);

        /// <summary>
        /// Method to Get Resources For Groups
        /// </summary>
        /// <param name="groupId">GroupId</param>
        /// <returns>List of Resources</returns>
        ResourceCollection GetResourcesForGroup(string groupId);

        /// <summary>
        /// Method to Get Resource for a specified resource
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <returns>boolean whether the resource is active or not</returns>
        bool IsResourceActive(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get the User Details for Resource specified
        /// </summary>
        /// <param name="userIdentity">User Id</param>
        /// <returns>UserId</returns>
        UserSummary GetUserSummary(UserIdentity userIdentity);

        /// <summary>
        /// Method to Get the User Details for Resource
        /// </summary>
        /// <param name="resourceIdentity">Resource identity</param>
        /// <returns>UserId</returns>
        UserSummary GetUserSummaryForResource(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Members of Role for Resource Specified
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <returns>List of Resources</returns>
        ResourceSummaryCollection GetResourceMembersOfRole(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Resources For Related Entities
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <returns>List of Resources</returns>
        ResourceSummary GetResourceSummary(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the resource name from resource id
        /// </summary>
        /// <param name="resourceIdentity">resourceIdentity</param>
        /// <returns>Resource Name</returns>
        string GetResourceName(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Category for Resource
        /// </summary>
        /// <param name="resource">ResourceId</param>
        /// <returns>Category Id</returns>
        CategoryIdentity GetWorkingCategory(ResourceIdentity resource);
        
        /// <summary>
        /// Method to Get Resources
        /// </summary>
        /// <param name="resourceFilter">Resource Filter</param>
        /// <param name="resIconSettings">Icon settings</param>
        /// <param name="maxNumberToRetrieve">Number of resources to retrieve</param>
        /// <param name="pageIndex">What page of the cursor to fetch</param>
        /// <returns>list of resourceSummary</returns>
        [SuppressMessage("Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification="Needed")]
        ResourceSummaryCollection GetResources(ResourceFilter resourceFilter, ResourceIconSettings resIconSettings, int maxNumberToRetrieve = 0, int pageIndex = 0);

        /// <summary>
        /// Method to Get Count of Resources 
        /// </summary>
        /// <param name="resourceFilter">ResourceFilter</param>
        /// <param name="resIconSettings">Icon settings</param>
        /// <returns>countOfRecords</returns>
        int GetResourcesCount(ResourceFilter resourceFilter, ResourceIconSettings resIconSettings);

        /// <summary>
        /// Method to Get Resource Identities filtered by resource identity
        /// </summary>
        /// <param name="resourceFilter">Resource Identity based filters</param>
        /// <returns>List of Resource identities</returns>
        ResourceIdentityCollection GetResourceIdentities(ResourceFilter resourceFilter);

        /// <summary>
        /// Method to Get the working group for a Resource
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <returns>WorkingGroup</returns>
        ResourceIdentity GetWorkingGroupForResource(string resourceId);

        /// <summary>
        /// Method to Get Supervisor Id For Resource
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="getName">Set true to set the name as well else it is not set</param>
        /// <returns>Resource Id</returns>
        ResourceIdentity GetResourceIdOfSupervisor(
            string resourceId, 
            bool getName);

        /// <summary>
        /// Method to Get Supervisor Id For Resource
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <returns>Resource Id</returns>
        ResourceIdentity GetSupervisor(string resourceId);
        
        /// <summary>
        /// Method to Get Supervisors of the IWS Resources
        /// </summary>
        /// <param name="managerialLevel">Managerial Level</param>
        /// <returns>List of Supervisors</returns>
        SubordinateCollection GetSupervisors(short managerialLevel);

        /// <summary>
        /// Method to Get Supervisors of the IWS Resources for a Category
        /// </summary>
        /// <param name="managerialLevel">Managerial Level</param>
        /// <param name="categoryId">Category Id</param>
        /// <param name="resourceId">Resource id</param>
        /// <returns>List of Supervisors</returns>
        SubordinateCollection GetSupervisorsInCategory(
            short managerialLevel,
            CategoryIdentity categoryId,
            ResourceIdentity resourceId);

         /// <summary>
        /// Method to validate the existing user session
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <returns>Returns UserIdentity</returns>
        UserIdentity ValidateUserSession(string sessionId);

        /// <summary>
        /// Returns all resource identities matching the emailid
        /// </summary>
        /// <param name="emailId">emailId</param>
        /// <returns>ResourceIdentityCollection</returns>
        ResourceIdentityCollection GetResourceIdentityUsingEmailId(string emailId);

        /// <summary>
        /// Method to Add Resource
        /// </summary>
        /// <param name="resource">Resource</param>
        /// <param name="password">Password</param>
        /// <param name="managerialLevel">Managerial Level</param>
        /// <param name="fixedCostRate">Fixed Cost Rate</param>
        /// <param name="variableCostRate">Variable Cost Rate</param>
        /// <param name="variableCostPeriod">Variable Cost Period</param>
        /// <param name="workingCategory">Working Category</param>
        /// <param name="workingGroup">Working Group</param>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        /// <param name="securityKey">Security Key</param>
        /// <param name="lastModifiedResource">Resource</param>
        /// <param name="workAllocationIdentity">Work allocation identity</param>
        /// <param name="isImport">import flag</param>
        /// <param name="resourceExtraSettings">federated security related fields</param>
        void AddResourceDetails(
            Resource resource,
            string password,
            short managerialLevel,
            double fixedCostRate,
            double variableCostRate,
            short variableCostPeriod,
            CategoryIdentity workingCategory,
            ResourceIdentity workingGroup,
            DateTime? startDate, 
            DateTime? endDate,
            string securityKey,
            ResourceIdentity lastModifiedResource,
            WorkAllocationRuleIdentity workAllocationIdentity,
            bool isImport,
            ResourceExtraSettings resourceExtraSettings = null);

        /// <summary>
        /// Method to Get Worker Resource
        /// </summary>
        /// <param name="resourceIdentity">Resource Id</param>
        /// <param name="getPassword">Set to True if user password is required</param>
        /// <returns>worker resource info</returns>
        [SuppressMessage("Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "Required")]
        WorkerResource GetWorkerResource(ResourceIdentity resourceIdentity, bool getPassword = false);

        /// <summary>
        /// Method to Get Worker Resource when group outside capture is specified
        /// </summary>
        /// <param name="resourceIdentity">Resource Id</param>
        /// <returns>Returns worker resource</returns>
        WorkerGroupResource GetWorkerGroupResource(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Resources For Group From Repository Info identified by the parameter Primary Key
        /// </summary>
        /// <param name="resourceIdentity">Group Resource Id</param>
        /// <param name="maxNumberToRetrieve">Max number to retrieve</param>
        /// <returns>List of Worker Resources</returns>
        [SuppressMessage("Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification="Needed")]
        ResourceSummaryCollection GetGroupResourceMembers(ResourceIdentity resourceIdentity, int maxNumberToRetrieve = 0);

        /// <summary>
        /// Update resource info
        /// </summary>
        /// <param name="resource">Resource Info</param>
        /// <param name="passwordChanged">if true, update the password</param>
        /// <param name="password">password</param>
        /// <param name="managerialLevel">managerialLevel</param>
        /// <param name="fixedCostRate">fixedCostRate</param>
        /// <param name="variableCostRate">variableCostRate</param>
        /// <param name="variableCostPeriod">variableCostPeriod</param>
        /// <param name="workingCategory">workingCategory</param>
        /// <param name="workingGroup">workingGroup</param>
        /// <param name="startDate">startDate</param>
        /// <param name="endDate">endDate</param>
        /// <param name="workAllocationIdentity">update work allocation identity</param>
        /// <param name="lastModifiedResource">Resource performing the activity.</param>
        void UpdateResourceDetails(
            Resource resource,
            bool passwordChanged,
            string password,
            short managerialLevel,
            double fixedCostRate,
            double variableCostRate,
            short variableCostPeriod,
            CategoryIdentity workingCategory,
            ResourceIdentity workingGroup,
            DateTime? startDate,
            DateTime? endDate,
            WorkAllocationRuleIdentity workAllocationIdentity,
            ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Method to Delete Resource
        /// </summary>
        /// <param name="resourceIdentity">Resource Id</param>
        /// <param name="checkMaps">Checks if the map is associated
        /// with resource or not (true to delete if not)</param>
        /// <param name="overrideSupervisorCheck">used to override the IsSupervisor check</param>
        void DeleteResource(ResourceIdentity resourceIdentity, bool checkMaps, bool overrideSupervisorCheck);
        
        /// <summary>
        /// Method to Check if Resource has a Delegate
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <returns>True - if Delegate Exists</returns>
        bool DoesResourceHaveADelegate(ResourceIdentity resourceId);

        /// <summary>
        /// Method to Check if Resource has Delegators
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <returns>True - if Delegator Exists</returns>
        bool DoesResourceHaveDelegators(ResourceIdentity resourceId);

        /// <summary>
        /// Method to Get Direct Subordinates of Resource for a Category
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="categoryId">Category Id</param>
        /// <param name="useCategory">boolean to indicate that category should be checked</param>
        /// <param name="useResourceType">When true, filters out only Worker and WorkerGroup types</param>
        /// <returns>SubordinateCollection</returns>
        SubordinateCollection GetDirectSubordinates(ResourceIdentity resourceId, CategoryIdentity categoryId, bool useCategory, bool useResourceType);

        /// <summary>
        /// Gets direct subordinates with the specified resource type
        /// </summary>
        /// <param name="resourceId">resource id</param>
        /// <param name="resourceType">resource type to look for</param>
        /// <returns>SubordinateCollection</returns>
        SubordinateCollection GetDirectSubordinatesOfType(ResourceIdentity resourceId, short resourceType);

        /// <summary>
        /// Method to Get Associated Maps
        /// </summary>
        /// <param name="resourceId">Resource ID</param>
        /// <returns>ProcessIdentityCollection</returns>
        ProcessIdentityCollection GetAssociatedMaps(ResourceIdentity resourceId);

        /// <summary>
        /// Method to Get Group Resource Members
        /// </summary>
        /// <param name="groupResourceId">Groups Resource Id</param>
        /// <param name="useManualWorkAllocationExclusion">Exclude the resources which are excluded from manual workallocation</param>
        /// <param name="returnCategoryName">Whether localized category name is needed or not</param>
        /// <returns>ResourceCollection</returns>
        ResourceCollection GetMembersOfGroup(ResourceIdentity groupResourceId, bool useManualWorkAllocationExclusion, bool returnCategoryName);

        /// <summary>
        /// Gets Resource Identity and Name for Resource Identity (resource name or resource Id)
        /// </summary>
        /// <param name="resourceIdentity">Search for resource</param>
        /// <returns>Resource Identity</returns>
        ResourceIdentity GetResourceIdAndName(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the resource id from resource name
        /// </summary>
        /// <param name="resourceIdentity">resource identity with resource name</param>
        /// <returns>resource id</returns>
        ResourceIdentity GetIdFromResourceName(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Runtime Group Resource Members
        /// </summary>
        /// <param name="groupResourceId">Groups Resource Id</param>
        /// <param name="returnEmailId">Also includes email address for an LDAP Group</param>
        /// <returns>ResourceCollection</returns>
        ResourceCollection GetRuntimeMembersOfGroup(ResourceIdentity groupResourceId, bool returnEmailId);

        /// <summary>
        /// Determines the Resource Repository ResourceType for the specified resource using the resource id
        /// </summary>
        /// <param name="resourceId">Resource Repository Resource Identitiy</param>
        /// <returns>ResourceType</returns>
        ResourceTypeSearch GetResourceType(string resourceId);

        /// <summary>
        /// Method to Get Resources Of TYpe
        /// </summary>
        /// <param name="resourceType">Specify the type</param>
        /// <param name="returnEmailId">Whether email id should be returned or not</param>
        /// <returns>ResourceIdentity Collection</returns>
        ResourceDetailsCollection GetResourcesOfType(ResourceType resourceType, bool returnEmailId);

        /// <summary>
        /// Method to Get Resources and Servers of Type
        /// </summary>
        /// <param name="resourceType">Specify the type</param>
        /// <returns>ResourceIdentity Collection</returns>
        ResourceDetailsCollection GetResourcesAndServersOfType(ResourceType resourceType);

        /// <summary>
        /// Method to Get Resource Identities
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <returns>NT Name</returns>
        string GetNTName(string resourceId);

        /// <summary>
        /// Method to Get Resources With Skill And Security
        /// </summary>
        /// <param name="resourceFilter">Resource Filter</param>
        /// <returns>Resource Summary Collection</returns>
        ResourceSummaryCollection GetResourcesWithSkillAndSecurity(ResourceFilter resourceFilter);

        /// <summary>
        /// Method to Get Resources With Skill And Security using the group name
        /// </summary>
        /// <param name="resourceFilter">Resource Filter</param>
        /// <returns>Resource Summary Collection</returns>
        ResourceSummaryCollection GetResourcesWithSkillAndSecurityUsingGroupName(ResourceFilter resourceFilter);

        /// <summary>
        /// Method to Determine valid resource for a server
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="serverId">Server Id</param>
        /// <returns>True - if valid</returns>
        bool IsValidResourceForActivity(ResourceIdentity resourceId, ServerIdentity serverId);

        /// <summary>
        /// Method to Validate resource
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <returns>True if the resource id is valid</returns>
        bool ValidateResourceId(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Resource Id
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <returns>Resource Id</returns>
        ResourceIdentity GetResourceId(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Runtime Resource Id
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <returns>Resource Id based on Validation</returns>
        Resource GetRuntimeResourceInfo(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Worker Resource for Category
        /// </summary>
        /// <param name="resourceFilter">Resource Filter</param>
        /// <returns>Resource Summary Collection</returns>
        ResourceSummaryCollection GetWorkerResourcesForCategory(ResourceFilter resourceFilter);

        /// <summary>
        /// Method to Check whether resource exists for the specified resource identity
        /// </summary>
        /// <param name="resourceIdentity">resource</param>
        /// <returns>true if the resource exists</returns>
        bool CheckIfResourceExists(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Check whether the given resources exist or not
        /// </summary>
        /// <param name="resources">resources</param>
        /// <returns>list of non-existing resources</returns>
        ResourceIdentityCollection CheckIfResourcesExist(ResourceIdentityCollection resources);

        /// <summary>
        /// Is the resource currently logged on
        /// </summary>
        /// <param name="resourceIdentity">resource</param>
        /// <returns>true if logged on</returns>
        /// <exception cref="RepositoryException">Repository exception</exception>
        bool IsLoggedOn(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Is the resource excluded from manual work allocation
        /// </summary>
        /// <param name="resourceIdentity">resource id</param>
        /// <returns>returns true if excluded</returns>
        /// <exception cref="RepositoryException">Repository errors</exception>
        bool IsExcludedFromManualWorkAllocation(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Reset logon status
        /// </summary>
        void ResetLogOnStatus();

        /// <summary>
        /// Gets resource details specified by server id and resource type
        /// </summary>
        /// <param name="resourceIdentity">Resource identity</param>
        /// <returns>Worker resource</returns>
        WorkerResource GetTypeAndServerId(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Resource Email Address
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>EmailAddress</returns>
        string GetResourceEmailAddress(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Resource Pass Code
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Security Key</returns>
        string GetResourceSecurityKey(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Member Association Count
        /// </summary>
        /// <param name="memberResourceId">Member Resource Identifier</param>
        /// <param name="groupId">Group Identifier</param>
        /// <returns>Association Count</returns>
        int GetMemberAssociationCount(string memberResourceId, string groupId);
        
        /// <summary>
        /// Method to Get list of Resource acls with specified asset type
        /// </summary>
        /// <param name="aclInfo">Application Info and Type of Permission</param>
        /// <returns>Resource Access Control list</returns>            
        ResourceAclCollection GetAclInfo(AclInfo aclInfo);

        /// <summary>
        /// Provision to update one or more Resource Acl Collection
        /// </summary>
        /// <param name="resourceAclCollection">Resource Acl Collection</param>
        /// <returns>Resource Acl Collection</returns>        
        ResourceAclCollection SaveAclInfo(ResourceAclCollection resourceAclCollection);

        /// <summary>
        /// Method to Get Resource Id
        /// </summary>
        /// <param name="resourceName">Resource Id</param>
        /// <param name="resourceType"> resource Type</param>
        /// <param name="categoryId">Category ID</param>
        /// <returns>Resource Id</returns>
        string GetResourceId4(string resourceName,
            short resourceType, string categoryId);

        /// <summary>
        /// Method to retrieve Resource Acl
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="aclType">Type of assets</param>
        /// <returns>ResourceAcl</returns>
        ResourceAcl GetResourceAclForType(ResourceIdentity resourceId, AclType aclType);
        
        /// <summary>
        /// Gets the working groups for a resource
        /// </summary>
        /// <param name="resourcesIdentity">Resource Identity object for the resoruce whose working groups are needed</param>
        /// <param name="resourceId">Resource ID for which working groups needed</param>
        /// <returns>ResourceSummaryCollection</returns>
        ResourceSummaryCollection GetAllWorkingGroups(ResourcesIdentity resourcesIdentity, string resourceId);

        /// <summary>
        /// Gets the groups associated to resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>ResourceIdentityCollection</returns>
        ResourceIdentityCollection GetGroupsForResource(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get Resource Outside Capture is specified
        /// </summary>
        /// <param name="resourceIdentity">Resource Id</param>
        /// <returns>Returns worker resource</returns>
        WorkerGroupResource GetGroupResource(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the skill level of resource for process.
        /// </summary>
        /// <param name="resourceIdentity">Skill to check for existence</param>
        /// <param name="processIdentity">Process Identity whose skill levels are required</param>
        /// <returns>The SkillLevel of the resource for the specified process.</returns>
        /// <exception cref="RepositoryException">Repository error</exception>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", 
            "SA1650:ElementDocumentationMustBeSpelledCorrectly", 
            Justification="Reviewed.")]
        SkillLevel GetSkillLevelOfResourceForProcess(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the process skill level ratio.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="ratioType">Workload performance type</param>
        /// <returns>SkillLevelProcessRatio</returns>
        SkillLevelProcessRatio GetSkillLevelProcessRatioForLevelAndType(ProcessIdentity processIdentity, short skillLevel, short ratioType);

        /// <summary>
        /// Gets the worker groups.
        /// </summary>
        /// <param name="resourceType">Resource Type</param>
        /// <returns>ResourceDetailsCollection</returns>
        ResourceDetailsCollection GetWorkerGroups(ResourceType resourceType);

        /// <summary>
        /// Gets the worker groups for server.
        /// </summary>
        /// <param name="serverIdentity">The server identity.</param>
        /// <returns>ResourceDetailsCollection</returns>
        ResourceDetailsCollection GetWorkerGroupsForServer(ServerIdentity serverIdentity);

        /// <summary>
        /// Undelegates the tasks to the resource specifed in the delegation details.
        /// </summary>
        /// <param name="delegator">The resource assigning delegation.</param>
        /// <exception cref="RepositoryException">Repository Exception</exception>
        [SuppressMessage("Microsoft.Design", 
            "CA1024:UsePropertiesWhereAppropriate", 
            Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", 
            "CA1709:Correct spelling in method name", 
            Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", 
            "CA1704:Correct spelling in method name", 
            Justification = "For Now no change in method name")]
        void UnDelegate(ResourceIdentity delegator);

        /// <summary>
        /// Undelegates the tasks to the resource specifed in the delegation details.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity</param>
        void UNDelegateUsingNTName(ResourceIdentity resourceIdentity);        
        
        /// <summary>
        /// Excludes the specified resource from manual work allocation.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="RepositoryException">Repository exception</exception>
        void ExcludeFromManualWorkAllocation(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Removes the exclusion from manual work allocation.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="RepositoryException">Repository exception</exception>
        void RemoveExclusionFromManualWorkAllocation(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get the resource id of for dynamic resource using the login handler or SPRCallBack
        /// </summary>
        /// <param name="dynResourceVar">Dynamic resource variable</param>
        /// <returns>resource id</returns>
        string GetResourceIdForDynamicResource(string dynResourceVar);

        /// <summary>
        /// Get the skill level update info for resource and process
        /// </summary>
        /// <param name="resourceIdentity">Resource identity</param>
        /// <param name="processIdentity">Process identity</param>
        /// <returns>SkillLevelInfoForResourceAndProcess</returns>
        SkillLevelInfoForResourceAndProcess GetSkillLevelUpdateInfoForResourceAndProcess(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Removes skill level for resource and process.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>True/False</returns>
        bool RemoveSkillLevelForResourceAndProcess(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Remove a specific skill level process ratio.
        /// </summary>
        /// <param name="processIdentity">The process Id.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="ratioType">The ratio type.</param>
        void RemoveProcessSkillLevelRatio(ProcessIdentity processIdentity, short skillLevel, short ratioType);

        /// <summary>
        /// Retrieve delegation form for the resource
        /// </summary>
        /// <param name="delegatorResource">Resource for which delegation information needs to be retrieved</param>
        /// <returns>Information about the delegation for the resource</returns>
        DelegateInfo RetrieveDelegationInfo(ResourceIdentity delegatorResource);

        /// <summary>
        /// Get all delegations
        /// </summary>
        /// <returns>All delegations</returns>
        DelegateInfoCollection RetrieveAllDelegations();

        /// <summary>
        /// Modify the delegation information for the resource
        /// </summary>
        /// <param name="delegateInfo">Information about the delegation</param>
        /// <param name="lastModifiedBy">Last modified By</param>
        /// <param name="overwrite">Overwrite delegation if it alrady exists</param>
        void ModifyDelegation(DelegateInfo delegateInfo, ResourceIdentity lastModifiedBy, bool overwrite);

        /// <summary>
        /// Modify the delegation information for the resource
        /// </summary>
        /// <param name="delegateInfo">Information about the delegation</param>
        /// <param name="lastModifiedBy">Last modified By</param>
        /// <param name="ignoreLocking">Ignore locking</param>
        void ModifyDelegationUsingNTName(DelegateInfo delegateInfo, ResourceIdentity lastModifiedBy, bool ignoreLocking);

        /// <summary>
        /// Updates the performance.
        /// </summary>
        /// <param name="resourceId">The resource Id.</param>
        /// <param name="targetDuration">Duration of the target.</param>
        /// <param name="actualDuration">Duration of the actual.</param>
        void UpdatePerformanceValues(ResourceIdentity resourceId, long targetDuration, long actualDuration);

        /// <summary>
        /// Updates the passcode.
        /// </summary>
        /// <param name="resourceId">ResourceIdentity</param>
        /// <param name="encryptedPasscode">Encrypted passcode</param>
        void UpdatePasscode(ResourceIdentity resourceId, string encryptedPasscode);

        /// <summary>
        /// Updates the last active time.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="lastActiveTime">The last active time.</param>
        void UpdateLastActiveTime(ResourceIdentity resourceId, DateTime lastActiveTime);

        /// <summary>
        /// Gets the number of activities assigned to resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="useActivityName">if set to <c>true</c>, use activity name.
        /// if set to <c>false</c>, use both process identity as well as activity name.</param>
        /// <param name="activityName">Name of the activity.</param>
        /// <param name="useProcessId">if set to <c>true</c>, use process identity.
        /// if set to <c>false</c>, use both process identity as well as activity name.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="resourcesIncluded">ResourceTypesIncluded </param>
        /// <returns>Count of number of activities assigned to resource.</returns>
        long GetNumberOfActivitiesAssignedToResource(ResourceIdentity resourceIdentity, bool useActivityName, string activityName, bool useProcessId, ProcessIdentity processIdentity, short resourcesIncluded);

        /// <summary>
        /// Gets the number of activities assigned to resource(resource name is used
        /// instead of resource id).
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="useActivityName">if set to <c>true</c>, use activity name.
        /// if set to <c>false</c>, use both process identity as well as activity name.</param>
        /// <param name="activityName">Name of the activity.</param>
        /// <param name="useProcessId">if set to <c>true</c>, use process identity.
        /// if set to <c>false</c>, use both process identity as well as activity name.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="resourcesIncluded">includes the resources to be seached</param>
        /// <returns>Count of number of activities assigned to resource.</returns>
        long GetNumberOfActivitiesAssignedToResourceUsingResName(ResourceIdentity resourceIdentity, bool useActivityName, string activityName, bool useProcessId, ProcessIdentity processIdentity, short resourcesIncluded);

        /// <summary>
        /// Delegates the tasks from one Resoruce to another Resource;
        /// </summary>
        /// <param name="delegateInfo">The delegate info.</param>
        void DelegateFromTo(DelegateInfo delegateInfo);

        /// <summary>
        /// Delegates the tasks from one NT Resource to another NT Resource;
        /// </summary>
        /// <param name="delegateInfo">The delegate info.</param>
        void DelegateFromToUsingNTName(DelegateInfo delegateInfo);

        /// <summary>
        /// Updates the skill level on process.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skillLevelProcessRatio">The skill level process ratio.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>LastModified Date</returns>
        DateTime UpdateProcessSkillLevelRatio(ProcessIdentity processIdentity, SkillLevelProcessRatio skillLevelProcessRatio, bool overwrite);

        /// <summary>
        /// Updates the skill level on process.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skillLevelProcessRatioCollection">The skill level process ratio Collection.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>LastModified Date</returns>
        DateTime UpdateProcessSkillLevelRatios(ProcessIdentity processIdentity, SkillLevelProcessRatioCollection skillLevelProcessRatioCollection, bool overwrite);

        /// <summary>
        /// Gets the resources exceeded timeout.
        /// </summary>
        /// <param name="sessionTimeoutIntervalInMinutes">The session timeout interval in minutes.</param>
        /// <returns>Logged on user collection</returns>
        LoggedOnUserCollection GetResourcesExceededTimeout(int sessionTimeoutIntervalInMinutes);

        /// <summary>
        /// Gets the logged on user collection.
        /// </summary>
        /// <returns>logged on user collection</returns>
        [SuppressMessage("Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        LoggedOnUserCollection GetLoggedOnUsers();

        /// <summary>
        /// Retrieves the list of resources that are having specific skill level
        /// for a particular process map.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="skillExact">if set to <c>true</c> then skill needs to be exactly same, otherwise greater or equal.</param>
        /// <returns>list of resource process details with skill levels</returns>
        ResourceProcessSkillLevelCollection GetResourcesWithSkillLevelForProcess(ProcessIdentity processIdentity, short skillLevel, bool skillExact);

        /// <summary>
        /// Determines whether the specified resource is administrator of the server by using the session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>true if the resource is in the administrator group</returns>
        bool IsResourceInAdministratorGroup(string sessionId);

        /// <summary>
        /// Gets the resources assigned to category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryId">The category id.</param>
        /// <param name="groupId">The group id.</param>
        /// <returns>Resource Collection</returns>
        ResourceCollection GetResourcesForCategory(string sessionId, string categoryId, string groupId);

        /// <summary>
        /// Gets the usable resources assigned to activity.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="version">The version.</param>
        /// <param name="nodeId">The node id.</param>
        /// <returns>list of resources</returns>
        ResourceCollection GetUsableResourcesAssignedToActivity(string processId, double version, short nodeId);

        /// <summary>
        /// Gets the skill level process ratios.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="ratioType">Performance type</param>
        /// <returns>Returns the Process Skill level collection</returns>
        SkillLevelProcessRatioCollection GetSkillLevelProcessRatios(ProcessIdentity processIdentity, short ratioType);

        
        /// <summary>
        /// Applies the skill level to resource and process. If the skill already exists, skill is modified if the overwrite
        /// is true. Else skill is modified only if new skill is better than the existing skill.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processId">The process Id.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>LastModified Date</returns>
        DateTime ApplySkillLevelToResourceAndProcess(ResourceIdentity resourceIdentity, ProcessIdentity processId, SkillLevel skillLevel, bool overwrite);

        /// <summary>
        /// Gets the resources email address.
        /// </summary>
        /// <param name="resources">The resources.</param>
        /// <returns>List of resoruce email ids</returns>
        ResourceIdentityCollection GetResourcesEmailAddresses(ResourceIdentityCollection resources);

        /// <summary>
        /// Gets the resources on auto allocation between the passed start and end date.
        /// </summary>
        /// <param name="fromDate">The start date.</param>
        /// <param name="toDate">The end date.</param>
        /// <returns>AutoAllocationDetailsCollection</returns>
        AutoAllocationDetailsCollection GetAutoAllocationResourcesBetweenDates(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the resources on loan between the passed start and end date.
        /// </summary>
        /// <param name="fromDate">The start date.</param>
        /// <param name="toDate">The end date.</param>
        /// <param name="onLoanGroupID">The onLoanGroupID</param>
        /// <returns>ResourceOnLoanCollection</returns>
        ResourceOnLoanCollection GetResourcesOnLoanBetweenDates(DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupID);

        /// <summary>
        /// Gets the cost based on the time when the resource works on the activity
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="timeSpentInSeconds">The time spent in seconds.</param>
        /// <param name="activityCompleted">if set to <c>true</c> [activity completed].</param>
        /// <returns>Resource costs</returns>
        double GetCost(ResourceIdentity resourceIdentity, long timeSpentInSeconds, bool activityCompleted);

        /// <summary>
        /// Gets the variable cost
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="timeSpentInSeconds">The time spent in seconds.</param>
        /// <returns>Variable cost</returns>
        double GetVariableCost(ResourceIdentity resourceIdentity, long timeSpentInSeconds);

        /// <summary>
        /// Gets the resource details.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>ResourceDetails</returns>
        ResourceDetails GetResourceDetails(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the resource details for specifie name and password.
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        /// <param name="password">The password.</param>
        /// <returns>Resource identity</returns>
        ResourceIdentity GetResourceInfoAndValidatePassword(string resourceName, string password);

        /// <summary>
        /// Gets the resource info from identifier.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="identifierType">Type of the identifier.</param>
        /// <returns>WorkerResource</returns>
        WorkerResource GetResourceInfoFromIdentifier(string resourceId, short identifierType);

        /// <summary>
        /// Gets the resources using filter.
        /// </summary>
        /// <param name="resourceFilterType">Type of the resource filter.</param>
        /// <returns>ResourceSummaryCollection</returns>
        ResourceSummaryCollection GetResourcesUsingFilter(short resourceFilterType);

        /// <summary>
        /// Gets the resources using search criteria.
        /// </summary>
        /// <param name="resourceSearchFilter">The resource search filter.</param>
        /// <returns>GetResourcesUsingSearchCriteria</returns>
        ResourceSummaryCollection GetResourcesUsingSearchCriteria(ResourceSearchFilter resourceSearchFilter);

        /// <summary>
        /// Gets the worker resource info.
        /// </summary>
        /// <param name="resourceIdentity">The resource.</param>
        /// <param name="onlyGetExternal">Gets the group only if the group is external to server</param>
        /// <returns>WorkerGroupResource</returns>
        [SuppressMessage("Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "This is Ok")]
        WorkerGroupResource GetWorkerGroupResourceInfo(ResourceIdentity resourceIdentity, bool onlyGetExternal = false);

        /// <summary>
        /// Gets the working group members for supervisor.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="includeUser">if set to <c>true</c> [includeuser].</param>
        /// <param name="returnEmailId">Whether email id should be returned or not</param>
        /// <returns>ResourceSummaryCollection</returns>
        ResourceSummaryCollection GetWorkingGroupMembersForSupervisor(ResourceIdentity resourceIdentity, bool includeUser, bool returnEmailId);

        /// <summary>
        /// Gets the resources using category and type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryId">Id of the category.</param>
        /// <param name="resourceType">Type of the resource.</param>
        /// <param name="resourceIconSetting">The resource icon setting.</param>
        /// <returns>Resource Summary Collection</returns>
        ResourceSummaryCollection GetResourcesUsingCategoryAndType(string sessionId, string categoryId, short resourceType, ResourceIconSettings resourceIconSetting);

        /// <summary>
        /// Gets the work patterns for resource.
        /// </summary>
        /// <param name="resourceId">The Resource Id.</param>
        /// <returns>List of work patterns</returns>
        WorkPatternCollection GetWorkPatternsForResource(string resourceId);

        /// <summary>
        /// Gets the subordinate groups.
        /// </summary>
        /// <param name="groupResource">The group resource.</param>
        /// <param name="recursiveGroups">if set to <c>true</c> [recursive groups].</param>
        /// <returns>SubordinateCollection</returns>
        SubordinateCollection GetSubordinateGroups(ResourceIdentity groupResource, bool recursiveGroups);

        /// <summary>
        /// Gets the direct subordinates.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="subordinateFilter">The subordinate filter.</param>
        /// <returns>SubordinateCollection</returns>
        SubordinateCollection GetSubordinates(ResourceIdentity resource, SubordinateFilter subordinateFilter);

        /// <summary>
        /// Gets the work pattern audit log.
        /// </summary>
        /// <param name="workPatternId">The work pattern id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns>WorkPatternAuditLogEntryCollection</returns>
        WorkPatternAuditLogEntryCollection GetWorkPatternAuditLog(string workPatternId, string resourceId, DateTime? fromDate, DateTime? toDate);

        /// <summary>
        /// Gets the calendar audit log.
        /// </summary>
        /// <param name="calendarResourceId">The calendar resource id.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns>CalendarAuditLogEntryCollection</returns>
        CalendarAuditLogEntryCollection GetCalendarAuditLog(string calendarResourceId, DateTime? fromDate, DateTime? toDate);

        /// <summary>
        /// Get the resources associated with a map
        /// </summary>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="getCategories">Returns resource categories</param>
        /// <param name="getGroupResourceMembers">Resource runtime members</param>
        /// <param name="getRoleMembers">Role members</param>
        /// <returns>Collection of Resources</returns>
        [SuppressMessage("Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "This is Required")]
        MapResources GetResourcesAssociatedWithMap(ProcessIdentity processIdentity, bool getCategories, bool getGroupResourceMembers, bool getRoleMembers = true);

        /// <summary>
        /// Gets the resource category.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity</param>
        /// <returns>Cateogory Id</returns>
        CategoryIdentity GetCategoryForResource(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the type of the logon.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>logon info</returns>
        [SuppressMessage("Microsoft.Naming",
            "CA1702:Compound words should be cased correctly",
            Justification = "need method name as is")]
        short GetLogonProtocol(string sessionId);

        /// <summary>
        /// Determines whether the specified resource is in the specified group.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="groupIdentity">The group identity.</param>
        /// <returns>true if the resource is in the specififed group</returns>
        bool IsResourceInGroup(ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity);

        /// <summary>
        /// Gets the members in group for capture.
        /// </summary>
        /// <param name="groupResourceId">The group resource id.</param>
        /// <param name="serverId">The server id.</param>
        /// <returns>ResourceCollection</returns>
        ServerResourceCollection GetMembersInGroupForServer(ResourceIdentity groupResourceId, ServerIdentity serverId);

        /// <summary>
        /// Gets the resource skill levels for process.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>ResourceProcessSkillLevelCollection</returns>
        ResourceProcessSkillLevelCollection GetResourceSkillLevelsForProcess(ProcessIdentity processIdentity);

        /// <summary>
        /// Validates the resources.
        /// </summary>
        /// <param name="resources">The resource identities.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="securityLevel">The security level.</param>
        /// <returns>ValidateResourcesCheck</returns>
        ValidateResourcesCheck ValidateResources(ResourceIdentityCollection resources, short skillLevel, short securityLevel);

        /// <summary>
        /// Gets the users count for Working Category.
        /// </summary>
        /// <param name="workingCategoryId">Working category Id.</param>
        /// <returns>returns count</returns>
        int GetUsersCountForWorkingCategory(string workingCategoryId);

        /// <summary>
        /// Gets the resource name using id.
        /// </summary>
        /// <param name="resourceId">The resource identity.</param>
        /// <returns>resource name</returns>
        string GetResourceNameUsingId(string resourceId);

        /// <summary>
        /// Gets the resource names using ids.
        /// </summary>
        /// <param name="resourceIdentities">The resource identities.</param>
        /// <returns>Resource identity collection with name</returns>
        ResourceIdentityCollection GetResourceNamesUsingIds(ResourceIdentityCollection resourceIdentities);

        /// <summary>
        /// Modifies the working group for resource.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="workingGroupId">The working group id.</param>
        void ModifyResourceWorkingGroup(string resourceId, string workingGroupId);

        /// <summary>
        /// Assigns the work allocation rule to group.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="ruleId">The rule id.</param>
        void AssignWorkAllocationRuleToGroup(string groupId, string ruleId);

        /// <summary>
        /// Removes the work allocation rule from group.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="ruleId">The rule id.</param>
        void RemoveWorkAllocationRuleFromGroup(string groupId, string ruleId);

        /// <summary>
        /// Gets the work allocation rule for group.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <returns>WorkAllocationRuleEntity</returns>
        WorkAllocationRuleEntity GetWorkAllocationRuleForGroup(string groupId);

        /// <summary>
        /// Modifies the supervisor.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="supervisorId">The supervisor id.</param>
        void ModifySupervisor(string resourceId, string supervisorId);

        /// <summary>
        /// Does Resource have access to specified category
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        /// <param name="resourceId">Resource Id</param>
        /// <returns>True if the dependencies are there for the Category</returns>
        bool DoesResourceHasAccessToCategory(string categoryId, string resourceId);

        /// <summary>
        /// Deletes resources in category
        /// </summary>
        /// <param name="categoryId">CategoryId</param>
        void DeleteResourcesInCategory(string categoryId);
        
        /// <summary>
        /// Gets the direct subordinates using managerial level.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="managerialLevel">The managerial level.</param>
        /// <param name="useWorkerResourceType">The use worker resource type.</param>
        /// <returns>SubordinateCollection</returns>
        SubordinateCollection GetDirectSubordinatesUsingManagerialLevel(ResourceIdentity resourceId, short managerialLevel, bool useWorkerResourceType);

        /// <summary>
        /// Retrieves delegation information for the resources.
        /// </summary>
        /// <param name="resources">Resources to search.</param>
        /// <returns>Collection of resources.</returns>
        DelegateInfoCollection RetrieveDelegationForResources(ResourceIdentityCollection resources);

        /// <summary>
        /// Gets the process skill levels for resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The skill levels of the specified resource</returns>
        ResourceProcessSkillLevelCollection GetProcessSkillLevelsForResource(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the role data for map.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The roles of the specified process</returns>
        RoleCollection GetRoleData(ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the Productivity (OpeningDayRate) of a given resource.
        /// </summary>
        /// <param name="resourceIdentity">Identifies the Resource whose Productivity we need.</param>
        /// <returns>Returns the Productivity value of a given resource.</returns>
        double GetResourceProductivity(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the generic resource details from ResourceUsage table for Loan Details report without mapping to any resources
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity.</param>
        /// <returns>Resource Details.</returns>
        Resource GetGenericResourceDetails(ResourceIdentity resourceIdentity);
        
        /// <summary>
        /// Method to Add Roles
        /// </summary>
        /// <param name="roles">roles</param>
        /// <param name="roleType">role type</param>
        /// <param name="ignoreDuplicates">ignore duplicate resources</param>
        /// <param name="lastModifiedResource">Resource performing the activity.</param>
        void AddRoles(RoleCollection roles, RoleType roleType, bool ignoreDuplicates, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Populates the loaned resource history info
        /// </summary>
        /// <param name="team">team.</param>
        /// <param name="dateNow">dateNow.</param>
        /// <param name="loanedResourceCollection">loanedResourceCollection.</param>
        /// <returns>ResourceProductivityInfoCollection</returns>
        ResourceProductivityInfoCollection PopulateLoanedHistoryInfo(ResourceIdentity team, DateTime dateNow, ResourceProductivityInfoCollection loanedResourceCollection);

        /// <summary>
        /// Populates the loaned resource live info
        /// </summary>
        /// <param name="team">team.</param>
        /// <param name="dateNow">dateNow.</param>
        /// <returns>ResourceProductivityInfoCollection</returns>
        ResourceProductivityInfoCollection PopulateLoanedLiveInfo(ResourceIdentity team, DateTime dateNow);

        /// <summary>
        /// Populates the resource live info
        /// </summary>
        /// <param name="team">team.</param>
        /// <param name="dateNow">dateNow.</param>
        /// <returns>ResourceProductivityInfoCollection</returns>
        ResourceProductivityInfoCollection PopulateResourceLiveInfo(ResourceIdentity team, DateTime dateNow);

        /// <summary>
        /// Populates the resource history info
        /// </summary>
        /// <param name="team">team.</param>
        /// <param name="dateNow">dateNow.</param>
        /// <param name="teamResourceCollection">teamResourceCollection.</param>
        /// <returns>ResourceProductivityInfoCollection</returns>
        ResourceProductivityInfoCollection PopulateResourceHistoryInfo(ResourceIdentity team, DateTime dateNow, ResourceProductivityInfoCollection teamResourceCollection);

        /// <summary>
        /// Returns the teams category id
        /// </summary>
        /// <param name="team">team.</param>
        /// <returns>CategoryIdentity</returns>
        CategoryIdentity GetTeamCategoryId(ResourceIdentity team);

        /// <summary>
        /// Determines whether the specified session id is valid.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>User identity of the session</returns>
        /// <exception cref="RepositoryException">RepositoryException</exception>
        UserIdentity ValidateSessionPI(string sessionId);

        /// <summary>
        /// Gets the count of resource type.
        /// </summary>
        /// <param name="resourceType">Type of the resource.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>resource count</returns>
        [SuppressMessage("Microsoft.Design", 
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        int GetResourceCount(ResourceType resourceType, string connectionString);

        /// <summary>
        /// Get the process identity for the specificed role
        /// </summary>
        /// <param name="roleId">Role id</param>
        /// <returns>Process identity</returns>
        RoleSummary GetProcessAndRoleType(string roleId);

        /// <summary>
        /// Gets the resources associated with group.
        /// </summary>
        /// <param name="parentGroupResourceId">The parent group resource id.</param>
        /// <returns>WorkerGroupResourceMemberCollection</returns>
        /// <exception cref="RepositoryException">Repository Exception</exception>
        WorkerGroupResourceMemberCollection GetResourcesAssociatedWithGroup(string parentGroupResourceId);

        /// <summary>
        /// Gets the resource acl info.
        /// </summary>
        /// <returns>ResourceAclCollection</returns>
        /// <exception cref="RepositoryException">Repository Exception</exception>
        [SuppressMessage("Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        ResourceAclCollection GetCaptureACLInfo();
        
        /// <summary>
        /// Gets the direct group members.
        /// </summary>
        /// <param name="groupResourceId">The group resource id.</param>
        /// <returns>WorkerGroupResourceMemberCollection</returns>
        WorkerGroupResourceMemberCollection GetDirectGroupMembers(string groupResourceId);

        /// <summary>
        /// Deletes the group member.
        /// </summary>
        /// <param name="parentGroupId">The parent group id.</param>
        /// <param name="internalResource">if set to <c>true</c> [internal resource].</param>
        /// <param name="allMembers">if set to <c>true</c> [all members].</param>
        /// <param name="deleteAllReferences">When true, delete members from all assocation 
        /// lists (BOTLINKLOG and GROUPDEFINITIONOVERRIDE).</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1045:DoNotPassTypesByReference",
            MessageId = "0#",
            Justification = "ok")]
        void DeleteGroupMembers(
            ref string parentGroupId, 
            bool internalResource, 
            bool allMembers, 
            bool deleteAllReferences);

        /// <summary>
        /// Adds the design time group members.
        /// </summary>
        /// <param name="parentGroupId">The parent group id.</param>
        /// <param name="groupMembers">The group members.</param>
        /// <param name="isImport">if set to <c>true</c> is import.</param>
        void AddDesignTimeGroupMembers(string parentGroupId, WorkerGroupResourceMemberCollection groupMembers, bool isImport);

        /// <summary>
        /// Adds the run time group members.
        /// </summary>
        /// <param name="parentGroupId">The parent group id.</param>
        /// <param name="members">The group members.</param>
        /// <param name="isImport">if set to <c>true</c> is import.</param>
        /// <param name="validateMembers">if set to <c>true</c> then validate members.</param>
        void AddRuntimeGroupMembers(string parentGroupId, WorkerGroupResourceMemberCollection members, bool isImport, bool validateMembers);

        /// <summary>
        /// Gets the associated groups.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <returns>StringCollection</returns>
        StringCollection GetAssociatedGroups(string groupId);

        /// <summary>
        /// Return the associated directly groups.
        /// </summary>
        /// <param name="sessionId">the session id.</param>
        /// <param name="resourceId">the group resource id.</param>
        /// <returns>ResourceIdentityCollection.</returns>
        ResourceIdentityCollection GetDirectAssociatedGroups(string sessionId, string resourceId);

        /// <summary>
        /// Gets the run time associated groups.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>ResourceSummaryCollection</returns>
        ResourceSummaryCollection GetRuntimeAssociatedGroups(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Deletes the group member.
        /// </summary>
        /// <param name="memberResourceId">The member resource id.</param>
        void DeleteGroupMembers(string memberResourceId);

        /// <summary>
        /// Gets the associated groups details.
        /// </summary>
        /// <param name="memberResourceId">The member resource id.</param>
        /// <returns>WorkerGroupResourceMemberCollection</returns>
        WorkerGroupResourceMemberCollection GetAssociatedGroupsDetails(string memberResourceId);

        /// <summary>
        /// Gets the existing resource ids.
        /// </summary>
        /// <param name="resources">The resources.</param>
        /// <returns>ResourceIdentityCollection</returns>
        ResourceIdentityCollection GetExistingResourceIds(ResourceIdentityCollection resources);

        /// <summary>
        /// Gets the active user session count.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="logOnProtocolCollection">Protocols for which to filter sessions</param>
        /// <returns>total number of active user sessions for the specified resource</returns>
        int GetActiveUserSessionCount(string resourceId, LogOnProtocolCollection logOnProtocolCollection);

        /// <summary>
        /// Gets all resources that have passwords.
        /// </summary>
        /// <returns>GetAllResourcesHavingPasswords</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "Not required")]
        UserSummaryCollection GetAllResourcesHavingPasswords();

        /// <summary>
        /// Gets the resources with change password on next log on.
        /// </summary>
        /// <returns>GetResourcesWithChangePasswordOnNextLogOn</returns>
        ResourceIdentityCollection GetResourcesWithChangePasswordOnNextLogOn();

        /// <summary>
        /// Updates the resources with new password.
        /// </summary>
        /// <param name="userSummaries">The resources.</param>
        /// <param name="changePasswordOnNextLogOn">if set to <c>true</c> [change password on next log on].</param>
        void UpdateResourcesWithNewPassword(UserSummaryCollection userSummaries, bool changePasswordOnNextLogOn);

        /// <summary>
        /// Determines whether this instance [can resource be added or updated with same email] the specified email.
        /// </summary>
        /// <param name="email">The email id.</param>
        /// <param name="resourceId">The resource id used to exclude from lookup as same resource will pass the below check since resource being updated.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can resource be added or updated with same email] the specified email; otherwise, <c>false</c>.
        /// </returns>
        bool CanResourceBeAddedOrUpdatedWithSameEmail(string email, string resourceId);

        /// <summary>
        /// Checks if the resource with same email address exists or not/Whether the email is unique. 
        /// </summary>
        /// <param name="emailId">The email address.</param>
        /// <param name="excludeGroupResources">Exclude group resources</param>
        /// <returns>True/False</returns>
        bool CheckIfMultipleResourcesExistWithSameEmail(string emailId, bool excludeGroupResources);

        /// <summary>
        /// Gets the NT name based on the email address.
        /// </summary>
        /// <param name="emailId">The email address.</param>
        /// <returns>NTName</returns>
            string GetNTNameByEmailAddress(string emailId);

        /// <summary>
        /// Gets the resources to delete.
        /// </summary>
        /// <param name="resourceType">Type of the resource.</param>
        /// <param name="currentDateTime">The current date time.</param>
        /// <returns>ResourceIdentityCollection</returns>
        ResourceIdentityCollection GetResourcesToDelete(ResourceType resourceType, DateTime currentDateTime);

        /// <summary>
        /// Gets the passcode details.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <returns>PasscodeSummary</returns>
        PasscodeSummary GetPasscodeDetails(ResourceIdentity resource);

        /// <summary>
        /// Gets the resources.
        /// </summary>
        /// <param name="resourceIds">The resource ids.</param>
        /// <returns>ResourceCollection</returns>
        ResourceCollection GetResources(StringCollection resourceIds);

        /// <summary>
        /// Deletes the specificed member from the list of given parent group.
        /// </summary>
        /// <param name="parentGroupId">The parent group id.</param>
        /// <param name="memberResourceId">The member resource id.</param>
        /// <param name="runtime">if set to <c>true</c> [runtime].</param>
        void DeleteMemberAssociations(string parentGroupId, string memberResourceId, bool runtime);

        /// <summary>
        /// Gets the resource identities which are within the passed categories.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>ResourceIdentityCollection</returns>
        ResourceIdentityCollection GetResourceIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// Deactivates the resource.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        void DeactivateResource(string resourceId, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Gets the role members.
        /// </summary>
        /// <param name="processIds">The process ids.</param>
        /// <returns>ResourceIdentityCollection</returns>
        ResourceIdentityCollection GetRoleMembers(StringCollection processIds);

        /// <summary>
        /// Updates the resource profile.
        /// </summary>
        /// <param name="resourceProfile">The resource profile.</param>
        void UpdateResourceProfile(ResourceProfile resourceProfile, ResourceExtraSettings resourceExtraSettings);

        /// <summary>
        /// Gets the resource profile picture.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>Stream</returns>
        Stream GetResourceProfilePicture(string resourceId);

        /// <summary>
        /// Gets the resource profile.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>ResourceProfile2</returns>
        ResourceProfile2 GetResourceProfile(string resourceId);

        /// <summary>
        /// Gets the resources associated categories.
        /// </summary>
        /// <param name="resourceIds">The resource ids.</param>
        /// <returns>ResourceSummaryCollection</returns>
        ResourceSummaryCollection GetResourcesAssociatedCategories(StringCollection resourceIds);

        /// <summary>
        /// Updates the resource extra settings. 
        /// </summary>
        /// <param name="federatedSecuritySettingsSummary">federatedSecuritySettingsSummary</param>
        void UpdateResourceExtraSettings(ResourceExtraSettingsSummary federatedSecuritySettingsSummary);

        /// <summary>
        /// Deletes the worker resource from all associated groups.
        /// </summary>
        /// <param name="resourceIdentity">The resource id.</param>
        void DeleteWorkerResourceFromAllAssociatedGroups(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets git app identity and security key
        /// </summary>
        /// <param name="gitSettings">The git settings to return</param>
        void GetGitSettings(GITSettings gitSettings);

        /// <summary>
        /// Clear access tokens for all resources when CredentialsResetTime is set
        /// </summary>
        void ClearAccessTokensForResources();

        /// <summary>
        /// Gets resource extra settings.
        /// </summary>
        /// <param name="resourceIdentity">resourceIdentity</param>
        /// <returns>Resource extra settings</returns>
        ResourceExtraSettings GetResourceExtraSettings(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets resource full git settings.
        /// </summary>
        /// <returns>Resource git settings</returns>
        /// <param name="resourceIdentity">resourceIdentity</param>
        ResourceExtraSettings GetGitExtraSettings(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets all runtime users for the group resource.
        /// </summary>
        /// <param name="resourceIdentity">group resourceIdentity</param>
        /// <returns>runtime users of group resource</returns>
        ResourceIdentityCollection GetRuntimeMembers(ResourceIdentity resourceIdentity);
        
        /// <summary>
        /// Does the group resource exist.
        /// </summary>
        /// <param name="resourceIdentity">group resourceIdentity</param>
        /// <param name="categoryId">The category Id.</param>
        /// <returns>True or False</returns>
        bool DoesGroupResourceExist(ResourceIdentity resourceIdentity, string categoryId);

        /// <summary>
        /// Encrypts the resources git details.
        /// </summary>
        /// <param name="oldSecurityKey">The old security key.</param>
        /// <param name="newSecurityKey">The new security key.</param>
        void EncryptResourcesGITDetails(string oldSecurityKey, string newSecurityKey);

        /// <summary>
        /// Updates the change password on next log on.
        /// </summary>
        void UpdateChangePasswordOnNextLogOn();

        /// <summary>
        /// Saves the resource default designer.
        /// </summary>
        /// <param name="resource">The resource identity.</param>
        /// <param name="defaultDesigner">The default designer.</param>
        void SaveDefaultDesigner(ResourceIdentity resource, short defaultDesigner);
    }
}
