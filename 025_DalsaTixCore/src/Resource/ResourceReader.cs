/*
 * Exposes read-only lookups of resources, groups, roles, subordinates, costs, password settings
 * and delegation as thin wrappers over the resource repository. All public methods but two follow
 * one shape: open a scope with TransactionScopeOption.Suppress from TransactionFactory, get a
 * repository from RepositoryFactory, forward the arguments unchanged, complete the scope and
 * return the repository's value. This part of the partial class declares no fields, so the calls
 * share no state here and need no particular order. The ResourceIdentity overload of
 * GetResourceType delegates to the string overload, and SetupLiveActivityResources builds its
 * result in memory without any repository call.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Transactions;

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

namespace DalsaTix.Core.Resource
{
    /// <summary>
    /// Reads resource data through the repository, each read outside any ambient transaction.
    /// </summary>
    public partial class ResourceReader
    {
        /// <summary>
        /// Get resource name, read through the repository.
        /// </summary>
        public string GetResourceName(ResourceIdentity resourceIdentity)
        {
            // The result is declared outside the using block so it can still be returned after the
            // scope has been disposed.
            string result;
            // The Suppress option asks for a scope in which System.Transactions sees no ambient
            // transaction, so this read does not enlist in a transaction the caller may have open;
            // the second argument is passed as null and is interpreted by the factory.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The repository is requested from the factory on every call rather than kept on
                // the reader, so this class holds no repository between calls.
                result = RepositoryFactory.CreateResourceRepository().GetResourceName(resourceIdentity);
                // Complete is reached only if the repository call returns; if it throws, the using
                // block still disposes the scope and the exception reaches the caller with no
                // result.
                transaction.Complete();
            }

            // The repository's value is returned as is, with no null check, wrapping or
            // conversion, so a missing resource reaches the caller in whatever form the repository
            // reports it.
            return result;
        }

        /// <summary>
        /// Get working category, read through the repository.
        /// </summary>
        public CategoryIdentity GetWorkingCategory(ResourceIdentity resource)
        {
            CategoryIdentity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The identity is forwarded unchanged, and the category identity the repository
                // returns becomes the result.
                result = RepositoryFactory.CreateResourceRepository().GetWorkingCategory(resource);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get working group for resource, read through the repository.
        /// </summary>
        public ResourceIdentity GetWorkingGroupForResource(string resourceId)
        {
            ResourceIdentity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Takes a plain string id rather than a ResourceIdentity, so a caller holding an
                // identity has to pass its Id.
                result = RepositoryFactory.CreateResourceRepository().GetWorkingGroupForResource(resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource id of supervisor, read through the repository.
        /// </summary>
        public ResourceIdentity GetResourceIdOfSupervisor(string resourceId, bool getName = false)
        {
            ResourceIdentity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // getName defaults to false and is forwarded unchanged; this method neither fills
                // in nor clears any part of the returned identity.
                result = RepositoryFactory.CreateResourceRepository().GetResourceIdOfSupervisor(resourceId, getName);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get worker resource, read through the repository.
        /// </summary>
        public WorkerResource GetWorkerResource(ResourceIdentity resourceIdentity, bool getPassword = false)
        {
            WorkerResource result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // getPassword defaults to false, so the repository is called with true only when a
                // caller passes it explicitly; this method does not remove or alter any field of
                // the returned WorkerResource.
                result = RepositoryFactory.CreateResourceRepository().GetWorkerResource(resourceIdentity, getPassword);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get worker group resource, read through the repository.
        /// </summary>
        public WorkerGroupResource GetWorkerGroupResource(ResourceIdentity resourceIdentity)
        {
            WorkerGroupResource result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Only the identity is forwarded here; GetWorkerGroupResourceInfo further down
                // also passes an onlyGetExternal flag, and it calls a different repository method.
                result = RepositoryFactory.CreateResourceRepository().GetWorkerGroupResource(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get members of group, read through the repository.
        /// </summary>
        public ResourceCollection GetMembersOfGroup(ResourceIdentity groupResourceId, bool useManualWorkAllocationExclusion, bool returnCategoryName)
        {
            ResourceCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Both flags are required and are passed in their declared order; because both are
                // bool, swapped arguments at a call site would still compile.
                result = RepositoryFactory.CreateResourceRepository().GetMembersOfGroup(groupResourceId, useManualWorkAllocationExclusion, returnCategoryName);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get id from resource name, read through the repository.
        /// </summary>
        public ResourceIdentity GetIdFromResourceName(ResourceIdentity resourceIdentity)
        {
            ResourceIdentity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // This method does not touch the argument; whatever the repository works out
                // arrives only in the returned identity.
                result = RepositoryFactory.CreateResourceRepository().GetIdFromResourceName(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource type, read through the repository.
        /// </summary>
        public ResourceTypeSearch GetResourceType(string resourceId)
        {
            ResourceTypeSearch result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The string overload does the repository work, and the ResourceIdentity overload
                // below routes through it, so both overloads use the same scope handling.
                result = RepositoryFactory.CreateResourceRepository().GetResourceType(resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource type of the resource with the identity's id.
        /// </summary>
        public ResourceTypeSearch GetResourceType(ResourceIdentity resourceIdentity)
        {
            // resourceIdentity.Id is read before any scope is opened, so a null identity throws
            // NullReferenceException here and never reaches the repository.
            return this.GetResourceType(resourceIdentity.Id);
        }

        /// <summary>
        /// Get n t name, read through the repository.
        /// </summary>
        public string GetNTName(string resourceId)
        {
            string result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The raw id string is forwarded with no trimming or case change before the
                // lookup.
                result = RepositoryFactory.CreateResourceRepository().GetNTName(resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Validate resource id, read through the repository.
        /// </summary>
        public bool ValidateResourceId(ResourceIdentity resourceIdentity)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The bool comes straight from the repository; CheckIfResourceExists takes the
                // same argument type but calls a different repository method.
                result = RepositoryFactory.CreateResourceRepository().ValidateResourceId(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource id, read through the repository.
        /// </summary>
        public ResourceIdentity GetResourceId(ResourceIdentity resourceIdentity)
        {
            ResourceIdentity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // GetIdFromResourceName also takes and returns a ResourceIdentity, but it calls a
                // different repository method, so choosing one over the other changes which lookup
                // runs.
                result = RepositoryFactory.CreateResourceRepository().GetResourceId(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Check if resource exists, read through the repository.
        /// </summary>
        public bool CheckIfResourceExists(ResourceIdentity resourceIdentity)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // For a batch of identities, CheckIfResourcesExists returns the existing subset in
                // one call instead of a single bool.
                result = RepositoryFactory.CreateResourceRepository().CheckIfResourceExists(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get type and server id, read through the repository.
        /// </summary>
        public WorkerResource GetTypeAndServerId(ResourceIdentity resourceIdentity)
        {
            WorkerResource result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns the same WorkerResource type as GetWorkerResource but gets it from a
                // separate repository method, which decides which fields are filled.
                result = RepositoryFactory.CreateResourceRepository().GetTypeAndServerId(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource email address, read through the repository.
        /// </summary>
        public string GetResourceEmailAddress(ResourceIdentity resourceIdentity)
        {
            string result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // No formatting or validation of the address is done here; the repository's string
                // is passed back untouched.
                result = RepositoryFactory.CreateResourceRepository().GetResourceEmailAddress(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource id4, read through the repository.
        /// </summary>
        public string GetResourceId4(string resourceName, short resourceType, string categoryId)
        {
            string result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The three arguments are forwarded in order; resourceType is a short passed
                // unchanged, so a type code of 2 reaches the repository as 2, and the result is a
                // string rather than a ResourceIdentity.
                result = RepositoryFactory.CreateResourceRepository().GetResourceId4(resourceName, resourceType, categoryId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources on loan between dates, read through the repository.
        /// </summary>
        public ResourceOnLoanCollection GetResourcesOnLoanBetweenDates(DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupID)
        {
            ResourceOnLoanCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The dates are forwarded with no check that fromDate precedes toDate and with no
                // time-zone conversion, so a reversed range reaches the repository exactly as
                // given.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesOnLoanBetweenDates(fromDate, toDate, onLoanGroupID);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get cost, read through the repository.
        /// </summary>
        public double GetCost(ResourceIdentity resourceIdentity, long timeSpentInSeconds, bool activityCompleted)
        {
            double result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // timeSpentInSeconds stays in seconds, so 1 hour 30 minutes is passed as 5400; the
                // repository computes the cost, including whatever effect activityCompleted has.
                result = RepositoryFactory.CreateResourceRepository().GetCost(resourceIdentity, timeSpentInSeconds, activityCompleted);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get variable cost, read through the repository.
        /// </summary>
        public double GetVariableCost(ResourceIdentity resourceIdentity, long timeSpentInSeconds)
        {
            double result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Unlike GetCost there is no activityCompleted flag; the same seconds value, for
                // example 5400 for 90 minutes, is forwarded unchanged.
                result = RepositoryFactory.CreateResourceRepository().GetVariableCost(resourceIdentity, timeSpentInSeconds);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource details, read through the repository.
        /// </summary>
        public ResourceDetails GetResourceDetails(ResourceIdentity resourceIdentity)
        {
            ResourceDetails result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns ResourceDetails. GetGenericResourceDetails further down returns the base
                // Model.Resources.Resource through a different repository method.
                result = RepositoryFactory.CreateResourceRepository().GetResourceDetails(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource info from identifier, read through the repository.
        /// </summary>
        public WorkerResource GetResourceInfoFromIdentifier(string resourceId, short identifierType)
        {
            WorkerResource result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // identifierType is a short chosen by the caller and forwarded unchanged; this
                // method does not interpret resourceId according to it.
                result = RepositoryFactory.CreateResourceRepository().GetResourceInfoFromIdentifier(resourceId, identifierType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get worker group resource info, read through the repository.
        /// </summary>
        public WorkerGroupResource GetWorkerGroupResourceInfo(ResourceIdentity resourceIdentity, bool onlyGetExternal = false)
        {
            WorkerGroupResource result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // onlyGetExternal defaults to false, so a caller that omits it gets the repository
                // call with false.
                result = RepositoryFactory.CreateResourceRepository().GetWorkerGroupResourceInfo(resourceIdentity, onlyGetExternal);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get subordinates, read through the repository.
        /// </summary>
        public SubordinateCollection GetSubordinates(ResourceIdentity resource, SubordinateFilter subordinateFilter)
        {
            SubordinateCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The filter is passed to the repository as given; nothing here replaces a null
                // filter with a default.
                result = RepositoryFactory.CreateResourceRepository().GetSubordinates(resource, subordinateFilter);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources associated with map, read through the repository.
        /// </summary>
        public MapResources GetResourcesAssociatedWithMap(ProcessIdentity processIdentity, bool getCategories, bool getGroupResourceMembers, bool getRoleMembers = true)
        {
            MapResources result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // getRoleMembers is the only optional flag in this class that defaults to true,
                // while getName, getPassword and onlyGetExternal default to false; getCategories
                // and getGroupResourceMembers must always be supplied.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesAssociatedWithMap(processIdentity, getCategories, getGroupResourceMembers, getRoleMembers);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Is resource in group, read through the repository.
        /// </summary>
        public bool IsResourceInGroup(ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The member identity comes first and the group identity second; both have the
                // same type, so swapped arguments compile without complaint.
                result = RepositoryFactory.CreateResourceRepository().IsResourceInGroup(resourceIdentity, groupIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get members in group for server, read through the repository.
        /// </summary>
        public ServerResourceCollection GetMembersInGroupForServer(ResourceIdentity groupResourceId, ServerIdentity serverId)
        {
            ServerResourceCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Both the group identity and the server identity are forwarded; this method does
                // no server filtering of its own.
                result = RepositoryFactory.CreateResourceRepository().GetMembersInGroupForServer(groupResourceId, serverId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource name using id, read through the repository.
        /// </summary>
        public string GetResourceNameUsingId(string resourceId)
        {
            string result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Takes a bare id string, unlike GetResourceName, which takes a ResourceIdentity;
                // the two call different repository methods.
                result = RepositoryFactory.CreateResourceRepository().GetResourceNameUsingId(resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource names using ids, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetResourceNamesUsingIds(ResourceIdentityCollection resourceIdentities)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The whole collection goes to the repository in one call, so a batch of ids is
                // resolved with one repository invocation inside one scope rather than one call
                // per id.
                result = RepositoryFactory.CreateResourceRepository().GetResourceNamesUsingIds(resourceIdentities);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Does resource has access to category, read through the repository.
        /// </summary>
        public bool DoesResourceHasAccessToCategory(string categoryId, string resourceId)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // categoryId comes first and resourceId second, and both are strings, so swapped
                // arguments compile but ask about a different pair.
                result = RepositoryFactory.CreateResourceRepository().DoesResourceHasAccessToCategory(categoryId, resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get direct subordinates using managerial level, read through the repository.
        /// </summary>
        public SubordinateCollection GetDirectSubordinatesUsingManagerialLevel(ResourceIdentity resourceId, short managerialLevel, bool useWorkerResourceType)
        {
            SubordinateCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // managerialLevel is a short forwarded unchanged, so a level of 1 reaches the
                // repository as 1; useWorkerResourceType is passed exactly as given.
                result = RepositoryFactory.CreateResourceRepository().GetDirectSubordinatesUsingManagerialLevel(resourceId, managerialLevel, useWorkerResourceType);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Retrieve delegation for resources, read through the repository.
        /// </summary>
        public DelegateInfoCollection RetrieveDelegationForResources(ResourceIdentityCollection resources)
        {
            DelegateInfoCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Delegation for all the given resources is requested in a single repository call
                // inside one scope.
                result = RepositoryFactory.CreateResourceRepository().RetrieveDelegationForResources(resources);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get role data, read through the repository.
        /// </summary>
        public RoleCollection GetRoleData(ProcessIdentity processIdentity)
        {
            RoleCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Although the result is a role collection, it is read through the resource
                // repository, keyed by the process identity.
                result = RepositoryFactory.CreateResourceRepository().GetRoleData(processIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource productivity, read through the repository.
        /// </summary>
        public double GetResourceProductivity(ResourceIdentity resourceIdentity)
        {
            double result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The double from the repository is returned without rounding or scaling.
                result = RepositoryFactory.CreateResourceRepository().GetResourceProductivity(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get generic resource details, read through the repository.
        /// </summary>
        public Model.Resources.Resource GetGenericResourceDetails(ResourceIdentity resourceIdentity)
        {
            Model.Resources.Resource result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The type is written as Model.Resources.Resource because, inside the
                // DalsaTix.Core.Resource namespace, the bare name Resource binds to that namespace
                // and not to the type.
                result = RepositoryFactory.CreateResourceRepository().GetGenericResourceDetails(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get process and role type, read through the repository.
        /// </summary>
        public RoleSummary GetProcessAndRoleType(string roleId)
        {
            RoleSummary result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Takes a role id string; the RoleSummary returned is whatever the repository
                // builds for it.
                result = RepositoryFactory.CreateResourceRepository().GetProcessAndRoleType(roleId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources associated with group, read through the repository.
        /// </summary>
        public WorkerGroupResourceMemberCollection GetResourcesAssociatedWithGroup(string parentGroupResourceId)
        {
            WorkerGroupResourceMemberCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The result has the same member collection type as GetDirectGroupMembers and
                // GetAssociatedGroupsDetails, but each of the three calls its own repository
                // method.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesAssociatedWithGroup(parentGroupResourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get direct group members, read through the repository.
        /// </summary>
        public WorkerGroupResourceMemberCollection GetDirectGroupMembers(string groupResourceId)
        {
            WorkerGroupResourceMemberCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Only the group id string is forwarded; the member collection comes back from the
                // repository unchanged.
                result = RepositoryFactory.CreateResourceRepository().GetDirectGroupMembers(groupResourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get runtime associated groups, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetRuntimeAssociatedGroups(ResourceIdentity resourceIdentity)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The identity is forwarded unchanged, and the repository's summary collection is
                // returned as is.
                result = RepositoryFactory.CreateResourceRepository().GetRuntimeAssociatedGroups(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get associated groups details, read through the repository.
        /// </summary>
        public WorkerGroupResourceMemberCollection GetAssociatedGroupsDetails(string memberResourceId)
        {
            WorkerGroupResourceMemberCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The lookup starts from the member's side: the id passed is the member resource's
                // id, not a group's.
                result = RepositoryFactory.CreateResourceRepository().GetAssociatedGroupsDetails(memberResourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get existing resource ids, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetExistingResourceIds(ResourceIdentityCollection resources)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Takes the same collection type as CheckIfResourcesExists but calls a different
                // repository method, GetExistingResourceIds.
                result = RepositoryFactory.CreateResourceRepository().GetExistingResourceIds(resources);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get all resources having passwords, read through the repository.
        /// </summary>
        public UserSummaryCollection GetAllResourcesHavingPasswords()
        {
            UserSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // There are no arguments, so the whole set comes back from one repository call; no
                // paging or filtering is applied here.
                result = RepositoryFactory.CreateResourceRepository().GetAllResourcesHavingPasswords();
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resources with change password on next log on, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetResourcesWithChangePasswordOnNextLogOn()
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // There are no arguments; the identity collection comes from one repository call
                // and is returned unfiltered.
                result = RepositoryFactory.CreateResourceRepository().GetResourcesWithChangePasswordOnNextLogOn();
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Can resource be added or updated with same email, read through the repository.
        /// </summary>
        public bool CanResourceBeAddedOrUpdatedWithSameEmail(string email, string resourceId)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // email and resourceId are forwarded in that order, and the yes or no answer comes
                // entirely from the repository.
                result = RepositoryFactory.CreateResourceRepository().CanResourceBeAddedOrUpdatedWithSameEmail(email, resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get passcode details, read through the repository.
        /// </summary>
        public PasscodeSummary GetPasscodeDetails(ResourceIdentity resource)
        {
            PasscodeSummary result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The resource identity is forwarded unchanged, and the repository's
                // PasscodeSummary is returned without any change.
                result = RepositoryFactory.CreateResourceRepository().GetPasscodeDetails(resource);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource identities for categories, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetResourceIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The package artifact filter is passed through unchanged, and the repository
                // returns the matching resource identities.
                result = RepositoryFactory.CreateResourceRepository().GetResourceIdentitiesForCategories(packageArtifactFilter);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get resource extra settings, read through the repository.
        /// </summary>
        public ResourceExtraSettings GetResourceExtraSettings(ResourceIdentity resourceIdentity)
        {
            ResourceExtraSettings result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The identity is forwarded unchanged, and the extra settings object is returned
                // as the repository built it.
                result = RepositoryFactory.CreateResourceRepository().GetResourceExtraSettings(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Get runtime members, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetRuntimeMembers(ResourceIdentity resourceIdentity)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The identity is forwarded unchanged, and the repository's runtime member
                // identities are returned as is.
                result = RepositoryFactory.CreateResourceRepository().GetRuntimeMembers(resourceIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Does group resource exist, read through the repository.
        /// </summary>
        public bool DoesGroupResourceExist(ResourceIdentity resourceIdentity, string categoryId)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Both the identity and the category id go to the repository, and this method adds
                // no existence check of its own.
                result = RepositoryFactory.CreateResourceRepository().DoesGroupResourceExist(resourceIdentity, categoryId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets those of the given resources that exist, read through the repository.
        /// </summary>
        public ResourceIdentityCollection CheckIfResourcesExists(ResourceIdentityCollection resources)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The reader's name ends in Exists, while the repository method it calls is
                // CheckIfResourcesExist.
                result = RepositoryFactory.CreateResourceRepository().CheckIfResourcesExist(resources);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the members (identity only) of a role, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetMembersOfRole(RoleIdentity roleIdentity)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The reader method is named GetMembersOfRole, but the repository method it calls
                // is GetRoleMembers.
                result = RepositoryFactory.CreateResourceRepository().GetRoleMembers(roleIdentity);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the ids of the groups associated with a group, read through the repository.
        /// </summary>
        public DalsaTix.Core.Model.StringCollection GetAssociatedGroupsResourceIds(string groupId)
        {
            // The unqualified StringCollection here binds through the using directive to
            // System.Collections.Specialized.StringCollection, the type assigned from the
            // repository; the public return type is the model's own StringCollection.
            StringCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetAssociatedGroups(groupId);
                transaction.Complete();
            }

            // A null from the repository stays null. Otherwise Enumerable.Cast views the
            // non-generic collection as strings and hands it to a new
            // DalsaTix.Core.Model.StringCollection, so two ids from the repository are given to
            // the constructor in the same order.
            return result == null ? null : new DalsaTix.Core.Model.StringCollection(System.Linq.Enumerable.Cast<string>(result));
        }

        /// <summary>
        /// Returns the usable resources of an activity as the resources of its live activity.
        /// </summary>
        public ActivityResourceCollection SetupLiveActivityResources(ResourceIdentityCollection usableResources)
        {
            // No transaction scope or repository is involved here; the collection is built
            // entirely in memory.
            ActivityResourceCollection activityResources = new ActivityResourceCollection();
            // A null usableResources makes the foreach throw NullReferenceException, and an empty
            // one yields an empty collection.
            foreach (ResourceIdentity resourceIdentity in usableResources)
            {
                // Each identity gets its own ActivityResource with only StaticResource set, so
                // duplicates in the input stay duplicated: three identities with one repeated give
                // three entries.
                activityResources.Add(new ActivityResource { StaticResource = resourceIdentity });
            }

            // A new collection is returned on every call, and the input collection is only
            // enumerated, never changed.
            return activityResources;
        }
    }
}
