using System;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;

using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Categories;

using DalsaTix.Core.Audit;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Resource service.
    /// </summary>
    public partial class ResourceService : DefaultServiceBehavior, IResourceService
    {
        #region Implementation of IResourceService

        /// <summary>
        ///  Gets the SkillLevelProcessRatio for a skill level and a ratio type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skillLevel">The skill level identifier.</param>
        /// <param name="ratioType">The process ratio type identifier.</param>
        /// <returns>The Skill Level Process Ratio for the specified skill level and ratio type or null if such an entry does not exist.</returns>
        public SkillLevelProcessRatio GetSkillLevelProcessRatioForLevelAndType(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Read);

                if (skillLevel < 1 || skillLevel > 10)
                {
                    if (skillLevel != -1) // If external, they may sent in -1 on behalf of not having an assigned level
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceSkillLevelMask, null);
                    }
                }

                return new ResourceReader().GetSkillLevelProcessRatioForLevelAndType(processIdentity, skillLevel, ratioType);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the skill level update info given a resource and process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The skill level update info for the given resource and process.</returns>
        public SkillLevelInfoForResourceAndProcess GetSkillLevelUpdateInfoForResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity Id", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.SkillLevel, PermissionType.Read);
                return new ResourceReader().GetSkillLevelUpdateInfoForResourceAndProcess(resourceIdentity, processIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the Subordinate objects for all subordinate groups to a specified resource. It indicates 
        /// if it should be evaluated recursively for all sub groups and subordinates as well.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="groupResource">the resource Identity</param>
        /// <param name="recursiveGroups">Indicates if group should be evaluated recursively for all sub groups and subordinates as well.<br></br>
        /// The recursive query will only return group resources along the recursive path, regardless of the migration behavior setting.</param>
        /// <returns>A SubordinateCollection containing all resources in the group.</returns>
        public SubordinateCollection GetSubordinateGroups(string sessionId, ResourceIdentity groupResource, bool recursiveGroups)
        {
            ArgumentValidator.ValidateForNotNull("groupResourceId", groupResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupResourceId Id", groupResource.Id);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().GetSubordinateGroups(groupResource, recursiveGroups);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the list of subordinates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resource">The parent resource.</param>
        /// <param name="subordinateFilter">Enum to indicate whether caller wants users and/or groups. Enum
        /// also indicates whether Users and Groups should be returned recursively.</param>
        /// <returns>The list of resources. 
        /// WARNING: if group is empty this call will return an empty Resource Identity Collection</returns>
        public SubordinateCollection GetSubordinates(string sessionId, ResourceIdentity resource, SubordinateFilter subordinateFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId Id", resource.Id);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().GetSubordinates(resource, subordinateFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Get a collection of supervisors that can assume supervisory role for the given category for the resource.
        /// </summary>
        /// <param name="sessionId">The Session id.</param>
        /// <param name="managerialLevel">The managerial level id.</param>
        /// <param name="categoryId">The category identity.</param>
        /// <param name="resourceId">The resource identity.</param>
        /// <returns>A collection of supervisors that can assume supervisory role for the given category for the resource.</returns>
        public SubordinateCollection GetSupervisorsInCategory(string sessionId, short managerialLevel, CategoryIdentity categoryId, ResourceIdentity resourceId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().GetSupervisorsInCategory(managerialLevel, categoryId, resourceId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the TypeAndServerId of a resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The TypeAndServerId object for the resource.</returns>
        public WorkerResource GetTypeAndServerId(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().GetTypeAndServerId(resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets all resources of type "Worker Group"
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <returns>A collection of resources.</returns>
        public ResourceDetailsCollection GetWorkerGroups(string sessionId, ResourceType resourceType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().GetWorkerGroups(resourceType);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets all resources for a server of type "Worker Group"
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="serverIdentity">The server identity.</param>
        /// <returns>A collection of resources.</returns>
        public ResourceDetailsCollection GetWorkerGroupsForServer(string sessionId, ServerIdentity serverIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().GetWorkerGroupsForServer(serverIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the working group for the resource id specified.  Crawls up the subordinate chain
        /// looking for a worker group.  The group must be in a subordinate chain to count.
        /// </summary>
        /// <param name="sessionId">The session handle.</param>
        /// <param name="resourceId">The starting resource.</param>
        /// <returns>The working group if found, otherwise null.</returns>
        public ResourceIdentity GetWorkingGroupForResource(string sessionId, string resourceId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().GetWorkingGroupForResource(resourceId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Returns resource users in all the working groups that the resource is a sup for
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resourceIdentity">The supervisors identity.</param>
        /// <param name="includeUser">Include the user in the list.</param>
        /// <returns>A collection of resources.</returns>
        public ResourceSummaryCollection GetWorkingGroupMembersForSupervisor(string sessionId, ResourceIdentity resourceIdentity, bool includeUser)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().GetWorkingGroupMembersForSupervisor(resourceIdentity, includeUser, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Returns whether or not the resource is excluded from manual allocation
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns><c>true</c> if the resource is excluded from manual allocation.</returns>
        public bool IsExcludedFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().IsExcludedFromManualWorkAllocation(resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Determines whether the specified description resource is logged on.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns><c>true</c> if the specified task info resource is logged on; otherwise, <c>false</c>.</returns>
        public bool IsLoggedOn(string sessionId, ResourceIdentity resourceIdentity)            
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().IsLoggedOn(resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Returns true if the specificed resource is a member of the group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="groupIdentity">The group resource identity.</param>
        /// <returns><c>true</c> if the specified resource is a member of the group; otherwise, <c>false</c>.</returns>
        public bool IsResourceInGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().IsResourceInGroup(resourceIdentity, groupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Determines whether [is valid resource for activity] [the specified resource id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="serverId">The server id.</param>
        /// <returns> <c>true</c> if [is valid resource for activity] [the specified resource id]; otherwise,
        /// <c>false</c>.</returns>
        public bool IsValidResourceForActivity(string sessionId, ResourceIdentity resourceId, ServerIdentity serverId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().IsValidResourceForActivity(resourceId, serverId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Modifies the group resource externally.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resource">The group resource.</param>
        public void ModifyGroupResourceExternal(string sessionId, WorkerGroupResource resource)
        {
            try
            {
                ResourceIdentity performer = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Write);

                new ResourceProcessor().UpdateGroupResource(resource, performer, null, null, false, false, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Adds the external worker group resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resource">The worker group resource.</param>
        public void AddExternalWorkerGroupResource(string sessionId, WorkerGroupResource resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            
            try
            {
                ResourceIdentity performer = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Write);
                ResourceWriter writer = new ResourceWriter();
                resource.Internal = false;
                writer.AddGroupResource(resource, performer, false, false, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Removes the exclusion from manual work allocation.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void RemoveExclusionFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                new ResourceWriter().RemoveExclusionFromManualWorkAllocation(resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Removes the group resource member.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="groupIdentity">The group resource identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns><c>true</c> if the group resource member is removed; otherwise, <c>false</c>.</returns>
        public bool RemoveGroupResourceMember(string sessionId, ResourceIdentity groupIdentity, ResourceIdentity resourceIdentity)
        {
            bool memberRemoved = false;
            ResourceIdentity performer = null;

            try
            {
                performer = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Write);

                ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("groupIdentity", groupIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity", resourceIdentity.Id);

                // This is the members ID
                memberRemoved = new ResourceProcessor().RemoveResourceFromGroup(resourceIdentity.Id, groupIdentity.Id, true);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            if (memberRemoved)
            {
                new AuditWriter().AddResourceAuditLogIncludingSystemResource(AuditEntryType.RemoveGroupMember, groupIdentity, performer);
            }
            return memberRemoved;
        }

        /// <summary>
        /// Removes a SkillLevelProcessRatio for a skill level and a ratio type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skillLevel">The skill level identifier.</param>
        /// <param name="ratioType">The process ratio type identifier.</param>
        public void RemoveProcessSkillLevelRatio(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Write);

                new ResourceWriter().RemoveProcessSkillLevelRatio(processIdentity, skillLevel, ratioType);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Remove Subordinate Relationship.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The subordinate resource identity.</param>
        /// <param name="groupIdentity">The resource identity.</param>
        public void RemoveResourceFromGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity)
        {
            try
            {
                // Validate Input Parameters
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", groupIdentity.Id);

                // Validate User
                ResourceIdentity performer = SessionValidator.Validate(ref sessionId, false, AclType.Admin, PermissionType.Write);

                ResourceReader resourceReader = new ResourceReader();

                // Check Resource and Subordinate existence with Name
                ResourceDetails existingResource = resourceReader.GetResourceDetails(resourceIdentity);

                if (existingResource.Found)
                {
                    ResourceDetails existingGroup = resourceReader.GetResourceDetails(groupIdentity);
                    if (existingGroup.Found)
                    {
                        ResourceProcessor resourceProcessor = new ResourceProcessor();

                        // This is the members ID
                        if (resourceProcessor.RemoveResourceFromGroup(resourceIdentity.Id, groupIdentity.Id, true))
                        {
                            new AuditWriter().AddResourceAuditLogIncludingSystemResource(AuditEntryType.RemoveGroupMember, groupIdentity, performer);

                            ResourceIdentityCollection removedResourceIdentityCollection = new ResourceIdentityCollection();
                            removedResourceIdentityCollection.Add(groupIdentity);
                            resourceProcessor.AddAuditEntryForUpdateResInGrp(existingResource.Identity, performer, null, removedResourceIdentityCollection);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceGroup, null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResource, null);                    
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Removes a unassigned skill level data for a resource and process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="comments">The comments.</param>
        /// <returns><code>true</code> if the removed was removed; otherwise <code>false</code>.</returns>
        public bool RemoveSkillLevelForResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity, string comments)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);
            
            try
            {
                ResourceIdentity performer = SessionValidator.Validate(ref sessionId, false, AclType.SkillLevel, PermissionType.Write);
                return new ResourceWriter().RemoveSkillLevelForResourceAndProcess(performer, resourceIdentity, processIdentity, comments);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Resets the logged on status off all resources
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        public void ResetLogOnStatus(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                new ResourceWriter().ResetLogOnStatus();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }
        
        /// <summary>
        /// Updates the last active time.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resourceId">The resource identity.</param>
        /// <param name="lastActiveTime">The last active time.</param>
        public void UpdateLastActiveTime(string sessionId, ResourceIdentity resourceId, DateTime lastActiveTime)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                new ResourceWriter().UpdateLastActiveTime(resourceId, lastActiveTime);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Updates the performance values.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resourceId">The resource Identity.</param>
        /// <param name="targetDuration">Duration of target for process docs that the resource collaborated in.</param>
        /// <param name="actualDuration">Duration of actual for process docs that the resource collaborated in.</param>
        public void UpdatePerformanceValues(string sessionId, ResourceIdentity resourceId, long targetDuration, long actualDuration)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                new ResourceWriter().UpdatePerformanceValues(resourceId, targetDuration, actualDuration);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Updates the passcode for the resource.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resourceId">The resource identity.</param>
        /// <param name="encryptedPasscode">The encrypted passcode.</param>
        public void UpdatePasscode(string sessionId, ResourceIdentity resourceId, string encryptedPasscode)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                new ResourceWriter().UpdatePasscode(resourceId, encryptedPasscode);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Validates the resource id.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resourceIdentity">The resource identity that needs to be validated.</param>
        /// <returns><c>true</c> if the resource is valid else <c>false</c>.</returns>
        public bool ValidateResourceId(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().ValidateResourceId(resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Validates the each of the resourceIds and returns if any list of resourceIds are good - if they have the Skill Level, Security Level,
        /// and if at least one is valid.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resources">The collection of resources to check.</param>
        /// <param name="skillLevel">The value should be -1 if no minimum requirement.</param>
        /// <param name="securityLevel">The value should be -1 if no minimum requirement.</param>
        /// <returns>Which validation checks passed.</returns>
        public ValidateResourcesCheck ValidateResources(string sessionId, ResourceIdentityCollection resources, short skillLevel, short securityLevel)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                return new ResourceReader().ValidateResources(resources, skillLevel, securityLevel);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Remove Subordinate Relationship.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The subordinate resource identity containing UserId.</param>
        /// <param name="groupIdentity">The resource identity containing UserId.</param>
        public void RemoveResourceFromGroupUsingUserId(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity)
        {
            try
            {
                // Validate User
                ResourceIdentity performer = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                ResourceReader resourceReader = new ResourceReader();

                // Retrieve ID from USERID
                ResourceIdentity existingResource = resourceReader.GetResourceId(resourceIdentity);

                ResourceIdentity existingGroup = resourceReader.GetIdFromResourceName(groupIdentity);


                ResourceProcessor resourceProcessor = new ResourceProcessor();
                //This Id is Member Id(ResGrpId)
                if (resourceProcessor.RemoveResourceFromGroup(existingResource.Id, existingGroup.Id, true))
                {
                    new AuditWriter().AddResourceAuditLogIncludingSystemResource(AuditEntryType.RemoveGroupMember, groupIdentity, performer);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Remove Subordinate's Relationship to groups.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentityCollection">The subordinate resource identity which contains UserIds.</param>
        /// <param name="groupIdentity">The resource identity.</param>
        public void RemoveResourcesFromGroupUsingUserId(string sessionId, ResourceIdentityCollection resourceIdentityCollection, ResourceIdentity groupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);
            ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupIdentity Name", groupIdentity.Name);

            try
            {
                if (resourceIdentityCollection.Count == 0)
                    throw ExceptionHandler.CreateUserException(ErrorCode.DBNullData, null);

                // Validate User
                ResourceIdentity performer = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                ResourceReader resourceReader = new ResourceReader();

                //Retrieve the group ID from name
                ResourceIdentity existingGroup = resourceReader.GetIdFromResourceName(groupIdentity);

                ResourceProcessor resourceProcessor = new ResourceProcessor();

                foreach (ResourceIdentity resourceIdentity in resourceIdentityCollection)
                {
                    //Retrieve the resource ID from user id
                    ResourceIdentity existingResource = resourceReader.GetResourceId(resourceIdentity);

                    if (resourceProcessor.RemoveResourceFromGroup(existingResource.Id, existingGroup.Id, true))
                    {
                        new AuditWriter().AddResourceAuditLogIncludingSystemResource(AuditEntryType.RemoveGroupMember, groupIdentity, performer);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// This API is used to return all the worker group resource info based on resourceIdentity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The identity of the resource</param>
        /// <returns>Returns worker group reosurce with additional information.</returns>
        public WorkerGroupResource GetWorkerGroupResourceInfo(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            WorkerGroupResource workerGroupResource = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                workerGroupResource = new ResourceReader().GetWorkerGroupResourceInfo(resourceIdentity, false);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return workerGroupResource;
        }

        /// <summary>
        /// This API is used to return all the worker group resource info with server names, based on resourceIdentity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The identity of the resource</param>
        /// <returns>Returns worker group reosurce with additional information.</returns>
        public WorkerGroupResource GetWorkerGroupResourceInfoWithServerNames(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            WorkerGroupResource workerGroupResource = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                workerGroupResource = new ResourceReader().GetWorkerGroupResourceInfoWithServerNames(resourceIdentity);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return workerGroupResource;
        }

        /// <summary>
        /// Get the Group Resource information to populate Basic information of the Group
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The identity of the resource</param>
        /// <returns>Returns worker group reosurce with additional information.</returns>
        public WorkerGroupResource GetGroupResInfoWithServerNamesAndCategory(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            WorkerGroupResource workerGroupResource = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Undefined);

                workerGroupResource = new ResourceReader().GetGroupResInfoWithServerNamesAndCategory(resourceIdentity);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return workerGroupResource;
        }
        #endregion
    }
}
