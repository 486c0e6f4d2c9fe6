/*
 * Serves resource queries by handing each one to the resource repository inside a scope that
 * suppresses any ambient transaction, so the reads run outside whatever transaction the caller has
 * open. Almost every method has the same shape: open the suppressed scope, ask RepositoryFactory
 * for a resource repository, pass the arguments through unchanged, mark the scope complete and
 * return the repository's result. Nothing is cached or kept between calls, and each call asks the
 * factory again. GetCaptureAclInfo builds on GetAclInfo by gathering several ACL queries into one
 * collection. Two overloads copy the model's string collection into the specialized one before
 * delegating.
 */
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Productivity;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkAllocation;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Transactions;
using System;

namespace DalsaTix.Core.Resource
{
    /// <summary>
    /// The resource reads the services make that hand straight on to the resource repository.
    /// </summary>
    public partial class ResourceReader
    {
        /// <summary>
        /// Get associated maps, read through the repository.
        /// </summary>
        public ProcessIdentityCollection GetAssociatedMaps(ResourceIdentity resourceId)
        {
            // Declared outside the using block so the value can be returned after the scope is
            // disposed, and only once Complete has run.
            ProcessIdentityCollection result;
            // TransactionScopeOption.Suppress runs the block with no ambient transaction, so this
            // read neither enlists in nor rolls back with a transaction the caller may hold. Every
            // pass-through below repeats this scope shape.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The repository is requested from the factory on each call rather than kept in a
                // field, so the reader holds no state between calls. The arguments are forwarded
                // exactly as given.
                result = RepositoryFactory.CreateResourceRepository().GetAssociatedMaps(resourceId);
                // Reached only if the repository call returned. When that call throws, Complete is
                // skipped, the using block still disposes the scope, and the exception passes to
                // the caller unchanged.
                transaction.Complete();
            }

            // Whatever the repository returned is handed back as is, because no check or
            // conversion happens at this layer.
            return result;
        }

        /// <summary>
        /// Get category for resource, read through the repository.
        /// </summary>
        public CategoryIdentity GetCategoryForResource(ResourceIdentity resourceIdentity)
        {
            CategoryIdentity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Only the single identity is sent, and a single CategoryIdentity comes back
                // rather than a collection.
                result = RepositoryFactory.CreateResourceRepository().GetCategoryForResource(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get direct subordinates, read through the repository.
        /// </summary>
        public SubordinateCollection GetDirectSubordinates(ResourceIdentity resourceId, CategoryIdentity categoryId, bool useCategory, bool useResourceType)
        {
            SubordinateCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Both flags are forwarded unchanged along with categoryId. This layer does not
                // check whether categoryId is set when useCategory is false, so that pairing is
                // left to the repository.
                result = RepositoryFactory.CreateResourceRepository().GetDirectSubordinates(resourceId, categoryId, useCategory, useResourceType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get direct subordinates of type, read through the repository.
        /// </summary>
        public SubordinateCollection GetDirectSubordinatesOfType(ResourceIdentity resourceId, short resourceType)
        {
            SubordinateCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // resourceType is passed as a raw short, while GetWorkerGroups and
                // GetResourcesOfType take the ResourceType enum. No conversion between the two
                // forms happens here.
                result = RepositoryFactory.CreateResourceRepository().GetDirectSubordinatesOfType(resourceId, resourceType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get logged on users, read through the repository.
        /// </summary>
        public LoggedOnUserCollection GetLoggedOnUsers()
        {
            LoggedOnUserCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Takes no arguments, so the query is decided entirely by the repository. The
                // result has the same LoggedOnUserCollection type that GetResourcesExceededTimeout
                // returns, so callers can treat both lists alike.
                result = RepositoryFactory.CreateResourceRepository().GetLoggedOnUsers();
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get number of activities assigned to resource, read through the repository.
        /// </summary>
        public long GetNumberOfActivitiesAssignedToResource(ResourceIdentity resourceIdentity, bool useActivityName, string activityName, bool useProcessId, ProcessIdentity processIdentity, short resourcesIncluded)
        {
            // The count is a long rather than an int, so values above int.MaxValue pass through
            // this layer without narrowing.
            long result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // All six arguments go through in the same order. activityName and processIdentity
                // are sent even when their use flags are false, so only the repository decides
                // whether to ignore them.
                result = RepositoryFactory.CreateResourceRepository().GetNumberOfActivitiesAssignedToResource(resourceIdentity, useActivityName, activityName, useProcessId, processIdentity, resourcesIncluded);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get number of activities assigned to resource using res name, read through the repository.
        /// </summary>
        public long GetNumberOfActivitiesAssignedToResourceUsingResName(ResourceIdentity resourceIdentity, bool useActivityName, string activityName, bool useProcessId, ProcessIdentity processIdentity, short resourcesIncluded)
        {
            long result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Has the same parameter list and result type as
                // GetNumberOfActivitiesAssignedToResource but calls a different repository method.
                // Switching between the two changes only the repository query.
                result = RepositoryFactory.CreateResourceRepository().GetNumberOfActivitiesAssignedToResourceUsingResName(resourceIdentity, useActivityName, activityName, useProcessId, processIdentity, resourcesIncluded);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource identity, read through the repository.
        /// </summary>
        public ResourceExtraSettings GetResourceIdentity(ResourceIdentity resourceIdentity, bool useResourceType = false, bool fetchExtraSettings = false)
        {
            ResourceExtraSettings result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Both optional flags default to false, so a call with only the identity forwards
                // (resourceIdentity, false, false) to the repository.
                result = RepositoryFactory.CreateResourceRepository().GetResourceIdentity(resourceIdentity, useResourceType, fetchExtraSettings);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource members of role, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetResourceMembersOfRole(ResourceIdentity resourceIdentity)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The identity is forwarded as given, and whether it names a role is not checked
                // here.
                result = RepositoryFactory.CreateResourceRepository().GetResourceMembersOfRole(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource security key, read through the repository.
        /// </summary>
        public string GetResourceSecurityKey(ResourceIdentity resourceIdentity)
        {
            string result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The security key comes back as a plain string and is returned untouched. It is
                // never logged or inspected in this class.
                result = RepositoryFactory.CreateResourceRepository().GetResourceSecurityKey(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource skill levels for process, read through the repository.
        /// </summary>
        public ResourceProcessSkillLevelCollection GetResourceSkillLevelsForProcess(ProcessIdentity processIdentity)
        {
            ResourceProcessSkillLevelCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Keyed by process rather than by resource. GetProcessSkillLevelsForResource
                // further down asks the reverse question and returns the same collection type.
                result = RepositoryFactory.CreateResourceRepository().GetResourceSkillLevelsForProcess(processIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource summary, read through the repository.
        /// </summary>
        public ResourceSummary GetResourceSummary(ResourceIdentity resourceIdentity)
        {
            ResourceSummary result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetResourceSummary(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources and servers of type, read through the repository.
        /// </summary>
        public ResourceDetailsCollection GetResourcesAndServersOfType(ResourceType resourceType)
        {
            ResourceDetailsCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Takes the ResourceType enum alone. GetResourcesOfType calls a different
                // repository method and also takes a flag for email ids.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesAndServersOfType(resourceType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources associated categories, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetResourcesAssociatedCategories(StringCollection resourceIds)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The overload that takes the model's string collection ends here, after
                // ToStringCollection has copied its items.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesAssociatedCategories(resourceIds);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources exceeded timeout, read through the repository.
        /// </summary>
        public LoggedOnUserCollection GetResourcesExceededTimeout(int sessionTimeoutIntervalInMinutes)
        {
            LoggedOnUserCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The timeout is forwarded in minutes as given, and a zero or negative value is
                // not rejected here.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesExceededTimeout(sessionTimeoutIntervalInMinutes);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources for category, read through the repository.
        /// </summary>
        public ResourceCollection GetResourcesForCategory(string sessionId, string categoryId, string groupId)
        {
            ResourceCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // All three identifiers are plain strings forwarded as they are, including the
                // session id. This reader checks no session before the query.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesForCategory(sessionId, categoryId, groupId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources for group, read through the repository.
        /// </summary>
        public ResourceCollection GetResourcesForGroup(string groupId)
        {
            ResourceCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Only the group id is given. GetResourcesForCategory adds session and category
                // ids and returns the same ResourceCollection type.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesForGroup(groupId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources of type, read through the repository.
        /// </summary>
        public ResourceDetailsCollection GetResourcesOfType(ResourceType resourceType, bool returnEmailId)
        {
            ResourceDetailsCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // returnEmailId is passed straight through. GetRuntimeMembersOfGroup and
                // GetWorkingGroupMembersForSupervisor carry the same flag.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesOfType(resourceType, returnEmailId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources using category and type, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetResourcesUsingCategoryAndType(string sessionId, string categoryId, short resourceType, ResourceIconSettings resourceIconSetting)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The icon setting goes to the repository together with the string ids and the
                // short type code, in the order the caller gave them.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesUsingCategoryAndType(sessionId, categoryId, resourceType, resourceIconSetting);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources using filter, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetResourcesUsingFilter(short resourceFilterType)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The filter type is a raw short code handed to the repository without any range
                // check.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesUsingFilter(resourceFilterType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources with skill and security, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetResourcesWithSkillAndSecurity(ResourceFilter resourceFilter)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The ResourceFilter object is passed on without being altered.
                // GetResourcesWithSkillAndSecurityUsingGroupName takes the same filter type but
                // calls a different repository method.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesWithSkillAndSecurity(resourceFilter);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources with skill and security using group name, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetResourcesWithSkillAndSecurityUsingGroupName(ResourceFilter resourceFilter)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Uses the group-name variant of the repository query, and the filter is forwarded
                // exactly as for the method above.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesWithSkillAndSecurityUsingGroupName(resourceFilter);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get runtime members of group, read through the repository.
        /// </summary>
        public ResourceCollection GetRuntimeMembersOfGroup(ResourceIdentity groupResourceId, bool returnEmailId)
        {
            ResourceCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // groupResourceId and the email flag are both forwarded, and the group is not
                // checked here.
                result = RepositoryFactory.CreateResourceRepository().GetRuntimeMembersOfGroup(groupResourceId, returnEmailId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get runtime resource info, read through the repository.
        /// </summary>
        public DalsaTix.Core.Model.Resources.Resource GetRuntimeResourceInfo(ResourceIdentity resourceIdentity)
        {
            // Written with the full namespace because, inside DalsaTix.Core.Resource, the simple
            // name Resource would resolve to this namespace rather than to the model type.
            DalsaTix.Core.Model.Resources.Resource result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetRuntimeResourceInfo(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get skill level of resource for process, read through the repository.
        /// </summary>
        public SkillLevel GetSkillLevelOfResourceForProcess(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            SkillLevel result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Needs both the resource and the process identity. They go to the repository in
                // that order and a single SkillLevel comes back.
                result = RepositoryFactory.CreateResourceRepository().GetSkillLevelOfResourceForProcess(resourceIdentity, processIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get skill level process ratio for level and type, read through the repository.
        /// </summary>
        public SkillLevelProcessRatio GetSkillLevelProcessRatioForLevelAndType(ProcessIdentity processIdentity, short skillLevel, short ratioType)
        {
            SkillLevelProcessRatio result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // skillLevel and ratioType are short codes sent as given.
                // GetSkillLevelProcessRatios below takes the same ratioType without a level and
                // returns a collection instead of one ratio.
                result = RepositoryFactory.CreateResourceRepository().GetSkillLevelProcessRatioForLevelAndType(processIdentity, skillLevel, ratioType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get skill level update info for resource and process, read through the repository.
        /// </summary>
        public SkillLevelInfoForResourceAndProcess GetSkillLevelUpdateInfoForResourceAndProcess(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            SkillLevelInfoForResourceAndProcess result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Shares its two arguments with GetSkillLevelOfResourceForProcess but calls a
                // different repository method and returns a separate info type.
                result = RepositoryFactory.CreateResourceRepository().GetSkillLevelUpdateInfoForResourceAndProcess(resourceIdentity, processIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get subordinate groups, read through the repository.
        /// </summary>
        public SubordinateCollection GetSubordinateGroups(ResourceIdentity groupResource, bool recursiveGroups)
        {
            SubordinateCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // recursiveGroups is forwarded, so the repository decides how far to follow nested
                // groups. This layer does no walking of its own.
                result = RepositoryFactory.CreateResourceRepository().GetSubordinateGroups(groupResource, recursiveGroups);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get supervisors in category, read through the repository.
        /// </summary>
        public SubordinateCollection GetSupervisorsInCategory(short managerialLevel, CategoryIdentity categoryId, ResourceIdentity resourceId)
        {
            SubordinateCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The parameter order differs from the repository-facing names callers may expect:
                // the managerial level comes first, then category, then resource. GetSupervisors
                // below takes only the level.
                result = RepositoryFactory.CreateResourceRepository().GetSupervisorsInCategory(managerialLevel, categoryId, resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get worker groups, read through the repository.
        /// </summary>
        public ResourceDetailsCollection GetWorkerGroups(ResourceType resourceType)
        {
            ResourceDetailsCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The enum is forwarded as is. GetWorkerGroupsForServer below narrows by server
                // identity instead of by type.
                result = RepositoryFactory.CreateResourceRepository().GetWorkerGroups(resourceType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get worker groups for server, read through the repository.
        /// </summary>
        public ResourceDetailsCollection GetWorkerGroupsForServer(ServerIdentity serverIdentity)
        {
            ResourceDetailsCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Only the server identity is sent, and the result has the same
                // ResourceDetailsCollection type as GetWorkerGroups.
                result = RepositoryFactory.CreateResourceRepository().GetWorkerGroupsForServer(serverIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get working group members for supervisor, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetWorkingGroupMembersForSupervisor(ResourceIdentity resourceIdentity, bool includeUser, bool returnEmailId)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // includeUser and returnEmailId are separate bool flags passed in that order, so
                // swapping them at a call site would not be caught by the compiler.
                result = RepositoryFactory.CreateResourceRepository().GetWorkingGroupMembersForSupervisor(resourceIdentity, includeUser, returnEmailId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Is excluded from manual work allocation, read through the repository.
        /// </summary>
        public bool IsExcludedFromManualWorkAllocation(ResourceIdentity resourceIdentity)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The answer comes only from the repository, and no cached value is consulted.
                result = RepositoryFactory.CreateResourceRepository().IsExcludedFromManualWorkAllocation(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Is logged on, read through the repository.
        /// </summary>
        public bool IsLoggedOn(ResourceIdentity resourceIdentity)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Each call asks the repository again, so two calls a moment apart can give
                // different answers if logons change in between.
                result = RepositoryFactory.CreateResourceRepository().IsLoggedOn(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Is valid resource for activity, read through the repository.
        /// </summary>
        public bool IsValidResourceForActivity(ResourceIdentity resourceId, ServerIdentity serverId)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // A resource identity and a server identity are both forwarded untouched, and only
                // a bool comes back.
                result = RepositoryFactory.CreateResourceRepository().IsValidResourceForActivity(resourceId, serverId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Validate resources, read through the repository.
        /// </summary>
        public ValidateResourcesCheck ValidateResources(ResourceIdentityCollection resources, short skillLevel, short securityLevel)
        {
            ValidateResourcesCheck result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // skillLevel and securityLevel are short codes. The outcome comes back as a
                // ValidateResourcesCheck object rather than a bool.
                result = RepositoryFactory.CreateResourceRepository().ValidateResources(resources, skillLevel, securityLevel);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Validate user session, read through the repository.
        /// </summary>
        public UserIdentity ValidateUserSession(string sessionId)
        {
            UserIdentity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The session id goes straight to the repository without parsing, and whatever
                // user identity the repository resolves is returned.
                result = RepositoryFactory.CreateResourceRepository().ValidateUserSession(sessionId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get acl info, read through the repository.
        /// </summary>
        public ResourceAclCollection GetAclInfo(AclInfo aclInfo)
        {
            ResourceAclCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // GetCaptureAclInfo calls this method once per ACL type, so each of those calls
                // gets its own suppressed scope.
                result = RepositoryFactory.CreateResourceRepository().GetAclInfo(aclInfo);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// The ACLs of the capture operations (documents, pages, folders, annotations, redaction
        /// and capture design), read through the repository one ACL type at a time.
        /// </summary>
        public ResourceAclCollection GetCaptureAclInfo()
        {
            // 21 capture ACL types are queried, and their order here sets the order of entries in
            // the result.
            AclType[] captureAclTypes =
            {
                AclType.DeleteDocuments, AclType.MaintainDocumentAnnotation, AclType.RejectDocumentsPages, AclType.OverrideProblems,
                AclType.OnlineLearning, AclType.ChangeDocumentClass, AclType.OtherBatchEditingOperations, AclType.AllowAddFolderCmd,
                AclType.DeletePages, AclType.DeleteFolders, AclType.AllowSplitOnBackPage, AclType.SplitDocument, AclType.RejectPages,
                AclType.CaptureDesign, AclType.RotatePages, AclType.CreateDocumentsAndPages, AclType.ModifyReadDocuments,
                AclType.ConfirmFields, AclType.MergeDocuments, AclType.MaskAndRedactImages, AclType.WebCaptureMaskAndRedact,
            };

            // Starts empty, so if every query yields no entries the caller gets an empty
            // collection.
            ResourceAclCollection result = new ResourceAclCollection();
            // Each type is a separate call to GetAclInfo, so 21 scopes and 21 repository requests
            // run one after another rather than as one combined query.
            foreach (AclType aclType in captureAclTypes)
            {
                // Only AclType is set on each AclInfo and every other member keeps its default, so
                // each query is narrowed by type alone.
                foreach (ResourceAcl resourceAcl in this.GetAclInfo(new AclInfo { AclType = aclType }))
                {
                    // Entries are appended without removing duplicates. For example, 3 entries for
                    // DeleteDocuments and 2 for DeletePages give 5 entries, with the
                    // DeleteDocuments ones first.
                    result.Add(resourceAcl);
                }
            }

            return result;
        }

        /// <summary>
        /// Get all working groups, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetAllWorkingGroups(ResourcesIdentity resourcesIdentity, string resourceId)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The identity object and the string resourceId are both forwarded. This layer
                // does not compare them.
                result = RepositoryFactory.CreateResourceRepository().GetAllWorkingGroups(resourcesIdentity, resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get calendar audit log, read through the repository.
        /// </summary>
        public CalendarAuditLogEntryCollection GetCalendarAuditLog(string calendarResourceId, DateTime? fromDate, DateTime? toDate)
        {
            CalendarAuditLogEntryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Either date may be null and is forwarded as null, and no default range is filled
                // in here.
                result = RepositoryFactory.CreateResourceRepository().GetCalendarAuditLog(calendarResourceId, fromDate, toDate);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get direct associated groups, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetDirectAssociatedGroups(string sessionId, string resourceId)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Takes string ids and a session id, unlike GetGroupsForResource, which takes a
                // ResourceIdentity.
                result = RepositoryFactory.CreateResourceRepository().GetDirectAssociatedGroups(sessionId, resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get git extra settings, read through the repository.
        /// </summary>
        public ResourceExtraSettings GetGitExtraSettings(ResourceIdentity resourceIdentity)
        {
            ResourceExtraSettings result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // GetResourceIdentity can also return ResourceExtraSettings when
                // fetchExtraSettings is set. This method calls a separate repository method and
                // takes only the identity.
                result = RepositoryFactory.CreateResourceRepository().GetGitExtraSettings(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get groups for resource, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetGroupsForResource(ResourceIdentity resourceIdentity)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns identities only, with no summary details attached.
                result = RepositoryFactory.CreateResourceRepository().GetGroupsForResource(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get process skill levels for resource, read through the repository.
        /// </summary>
        public ResourceProcessSkillLevelCollection GetProcessSkillLevelsForResource(ResourceIdentity resourceIdentity)
        {
            ResourceProcessSkillLevelCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The reverse of GetResourceSkillLevelsForProcess: keyed by resource, with the
                // same result type.
                result = RepositoryFactory.CreateResourceRepository().GetProcessSkillLevelsForResource(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource profile, read through the repository.
        /// </summary>
        public ResourceProfile2 GetResourceProfile(string resourceId)
        {
            ResourceProfile2 result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Takes a plain string id and returns the repository's ResourceProfile2 as is.
                result = RepositoryFactory.CreateResourceRepository().GetResourceProfile(resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources to delete, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetResourcesToDelete(ResourceType resourceType, DateTime currentDateTime)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The current time is supplied by the caller rather than read from the clock here,
                // so passing the same moment gives the same cut-off each time.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesToDelete(resourceType, currentDateTime);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get role members, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetRoleMembers(RoleIdentity roleIdentity)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // GetRoleMembers is overloaded by parameter type. This RoleIdentity form, the
                // model-collection form and the specialized StringCollection form below all return
                // ResourceIdentityCollection.
                result = RepositoryFactory.CreateResourceRepository().GetRoleMembers(roleIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get the role members of the given processes, from the model's string collection.
        /// </summary>
        public ResourceIdentityCollection GetRoleMembers(DalsaTix.Core.Model.StringCollection processIds)
        {
            // ToStringCollection is typed as System.Collections.Specialized.StringCollection, so
            // overload resolution picks the process-id version below. A null model collection
            // becomes a null specialized collection and still reaches that version.
            return this.GetRoleMembers(ToStringCollection(processIds));
        }

        /// <summary>
        /// Get the categories associated with the given resources, from the model's string collection.
        /// </summary>
        public ResourceSummaryCollection GetResourcesAssociatedCategories(DalsaTix.Core.Model.StringCollection resourceIds)
        {
            // Resolves to the specialized-collection overload above for the same reason. The model
            // collection is copied, not passed through.
            return this.GetResourcesAssociatedCategories(ToStringCollection(resourceIds));
        }

        /// <summary>
        /// Copies the items of the model's string collection into a new
        /// System.Collections.Specialized.StringCollection in enumeration order. For example, a
        /// model collection holding "x" and "y" becomes a specialized collection with "x" at index
        /// 0 and "y" at index 1.
        /// </summary>
        private static StringCollection ToStringCollection(DalsaTix.Core.Model.StringCollection values)
        {
            // Null stays null rather than becoming an empty collection, so the two cases stay
            // distinct when they reach the repository.
            if (values == null)
            {
                return null;
            }

            // An empty input gives an empty, non-null collection here.
            StringCollection result = new StringCollection();
            foreach (string value in values)
            {
                // Items are added one by one with no filtering, so null entries and duplicates are
                // copied as they are.
                result.Add(value);
            }

            return result;
        }

        /// <summary>
        /// Get role members, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetRoleMembers(StringCollection processIds)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The collection is named processIds here and goes to the repository's own
                // process-id overload of GetRoleMembers.
                result = RepositoryFactory.CreateResourceRepository().GetRoleMembers(processIds);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get skill level process ratios, read through the repository.
        /// </summary>
        public SkillLevelProcessRatioCollection GetSkillLevelProcessRatios(ProcessIdentity processIdentity, short ratioType)
        {
            SkillLevelProcessRatioCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns a collection for the process and ratio type.
                // GetSkillLevelProcessRatioForLevelAndType above also takes a level and returns a
                // single ratio.
                result = RepositoryFactory.CreateResourceRepository().GetSkillLevelProcessRatios(processIdentity, ratioType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get supervisors, read through the repository.
        /// </summary>
        public SubordinateCollection GetSupervisors(short managerialLevel)
        {
            SubordinateCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Only the managerial level is given. GetSupervisorsInCategory above adds a
                // category and a resource.
                result = RepositoryFactory.CreateResourceRepository().GetSupervisors(managerialLevel);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get users count for working category, read through the repository.
        /// </summary>
        public int GetUsersCountForWorkingCategory(string workingCategoryId)
        {
            int result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The count is an int, while the activity counts above are long.
                result = RepositoryFactory.CreateResourceRepository().GetUsersCountForWorkingCategory(workingCategoryId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get work allocation rule for group, read through the repository.
        /// </summary>
        public WorkAllocationRuleEntity GetWorkAllocationRuleForGroup(string groupId)
        {
            WorkAllocationRuleEntity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns one rule entity for the group id rather than a collection.
                result = RepositoryFactory.CreateResourceRepository().GetWorkAllocationRuleForGroup(groupId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get work pattern audit log, read through the repository.
        /// </summary>
        public WorkPatternAuditLogEntryCollection GetWorkPatternAuditLog(string workPatternId, string resourceId, DateTime? fromDate, DateTime? toDate)
        {
            WorkPatternAuditLogEntryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // All four arguments are forwarded as given, and the nullable dates follow the
                // same rule as in GetCalendarAuditLog.
                result = RepositoryFactory.CreateResourceRepository().GetWorkPatternAuditLog(workPatternId, resourceId, fromDate, toDate);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get work patterns for resource, read through the repository.
        /// </summary>
        public WorkPatternCollection GetWorkPatternsForResource(string resourceId)
        {
            WorkPatternCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // resourceId is a plain string here, unlike most reads in this class, which take a
                // ResourceIdentity.
                result = RepositoryFactory.CreateResourceRepository().GetWorkPatternsForResource(resourceId);
                transaction.Complete();
            }

            return result;
        }
    }
}
