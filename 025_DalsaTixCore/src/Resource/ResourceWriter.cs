namespace DalsaTix.Core.Resource
{
    using System;
    using Agility.Common.Validation;
    using DalsaTix.Common.Audit;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Audit;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Audit;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.OAuthServer;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Integration.Common.Utilities;

    using System.Transactions;
    using System.Linq;
    using System.Collections.Generic;
    using DalsaTix.Core.Security;

    /// <summary>
    /// Writer to add/update resources
    /// </summary>
    public class ResourceWriter
    {
        #region Public
        /// <summary>
        /// Call To Save the ResourceLogon Time for Resource.
        /// </summary>
        /// <param name="resourceId">Resource Id for which LogOn occurs.</param>
        /// <param name="lastModifiedDate">the Time to be updated with Resource.</param>
        /// <returns>Boolean whether updated or not</returns>
        public bool UpdateResourceLastActiveTime(DateTime lastModifiedDate, string resourceId)
        {
            bool isUpdated = false;

            // The repository result is returned as reported. Nothing here checks whether any row
            // matched the resource id.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                isUpdated = RepositoryFactory.CreateResourceRepository().UpdateResourceLastActiveTime(lastModifiedDate, resourceId);
                scope.Complete();
            }

            return isUpdated;
        }

        /// <summary>
        /// Adds a new group resource.  The resource information, alerts and group message watches are added.
        /// The group members are then added for this group.  The resource must not already exist and the
        /// resource id must be set.  If a new id is needed, use RepositoryReader.GenerateGuid.
        /// </summary>
        /// <param name="resource">Resource information which is to be added.</param>
        /// <param name="lastModifiedResource">Resource identity of last modified resource</param>
        /// <param name="resourceInternal">Indicates whether resource is internal or not</param>
        /// <param name="isImport">Indicates an import will be imported with matching name and type.</param>
        /// <param name="validateAssociatedMembers">Set to true if you want to check whether any group is being added to the
        /// environment which is under resource pool control. This applies only to all Esb solutions</param>
        /// <returns>Resource identity of the resource being added</returns>
        public ResourceIdentity AddGroupResource(WorkerGroupResource resource, ResourceIdentity lastModifiedResource, bool resourceInternal, bool isImport, bool validateAssociatedMembers = false)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            // set the resource id and reset some values
            // This is set before the identity snapshot is taken, so the type is carried by both
            // the resource and the returned identity object.
            resource.Identity.ResourceType = ResourceType.Group;
            ResourceIdentity resourceIdentity = this.SetNewResourceInfo(resource);

            var auditHelper = new AuditWriter();
            try
            {
                // check for duplicates by email address
                if (!string.IsNullOrEmpty(resource.EmailAddress) && !new ResourceReader().CanResourceBeAddedOrUpdatedWithSameEmail(resource.EmailAddress, resource.Identity.Id))
                {
                    // A duplicate email is raised as a user error, so the catch below audits it
                    // and rethrows it unless the licence case applies.
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.DuplicateExistingResourceEmail, null);
                }

                CategoryReader categoryReader = new CategoryReader();
                CategoryIdentity categoryIdentity;

                // The category is resolved by name only when no id is given but a name is. An
                // empty name, or an existing id, leaves the category unchanged.
                if (resource.Category != null && string.IsNullOrEmpty(resource.Category.Id) && !string.IsNullOrEmpty(resource.Category.Name))
                {
                    categoryIdentity = categoryReader.GetCategoryIdentity(resource.Category);
                    resource.Category.Id = categoryIdentity.Id;
                }

                using (TransactionScope scope = TransactionFactory.CreateTransaction())
                {
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();

                    // The group details are inserted with an empty string in place of
                    // password-style data, a fixed level of 99, zero rates and full read, update
                    // and delete ACL permission.
                    resourceRepository.AddResourceDetails(
                        resource, string.Empty, 99, 0f, 0f, (short)AclPermissionType.ReadUpdateDelete,
                        null, null, null, null, string.Empty, lastModifiedResource, resource.WorkAllocationRule, isImport, null);

                    // With no associated resources, only the group details row is written and no
                    // members are added.
                    if (resource.AssociatedResources.Count > 0)
                    {
                        ResourceProcessor resourceProcessor = new ResourceProcessor();
                        // The member collection is built from the group itself, together with
                        // whether it is internal.
                        WorkerGroupResourceMemberCollection allmembers = new WorkerGroupResourceMemberCollection(resource, resourceInternal);
                        string parentId = resource.Identity.Id;
                        // The membership check is skipped on import. It applies only to internal
                        // worker members, and a failed id validation aborts the whole transaction
                        // before any member is written.
                        if (validateAssociatedMembers)
                        {
                            foreach (var member in allmembers)
                            {
                                if (!isImport)
                                {
                                    if (member.Internal)
                                    {
                                        if (member.ResourceType == (short)ResourceType.Worker)
                                        {
                                            if (!resourceRepository.ValidateResourceId(new ResourceIdentity { Id = member.MemberResourceId }))
                                            {
                                                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.AssocResourceErrorGroupMembers, null); // resource which is being added to group is already present under resource pool 
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // parentId is passed by reference, so AddGroupMembers may replace it.
                        // resource.Identity is not updated from it afterwards.
                        resourceProcessor.AddGroupMembers(ref parentId, allmembers, isImport, true);
                    }

                    scope.Complete();
                }
            }
            catch (UserException fe)
            {
                auditHelper.AddResourceAuditLog(AuditEntryType.AdvancedResourceOperationFailure, resource.Identity, lastModifiedResource);
                // Only a licence or user-limit failure during an import is swallowed. Every other
                // user error, and every licence error outside an import, is rethrown after the
                // failure audit entry.
                if((fe.ErrorCode == ErrorCode.InvalidLicenseForAdditionOfNonLoginUser || fe.ErrorCode == ErrorCode.UsersLimitExceeded) && isImport)
                {
                    // With solution rollback allowed, a null return tells the import caller that
                    // the group was not created. Without it, the original identity is still
                    // returned.
                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback)
                    {
                        resourceIdentity = null;
                    }
                }
                else
                {
                    throw;
                }
            }
            // This creation entry is also written when a licence error was swallowed above, so an
            // import can log both a failure and a creation for the same resource.
            auditHelper.AddResourceAuditLogIncludingSystemResource(AuditEntryType.NewResource, resource.Identity, lastModifiedResource);

            return resourceIdentity;
            
        }

        /// <summary>
        /// Adds a new worker resource. The resource information is added with its hashed password,
        /// the worker is made a member of the everyone group and of the given groups. The resource
        /// must not already exist; an id is generated when none is set.
        /// </summary>
        /// <param name="resource">Resource information which is to be added.</param>
        /// <param name="lastModifiedResource">Resource identity of last modified resource</param>
        /// <param name="resourceInternal">Indicates whether resource is internal or not</param>
        /// <param name="isImport">Indicates an import will be imported with matching name and type.</param>
        /// <param name="addToGroups">Groups the worker is added to, or null.</param>
        /// <returns>Resource identity of the resource being added</returns>
        public ResourceIdentity AddWorkerResource(WorkerResource resource, ResourceIdentity lastModifiedResource, bool resourceInternal, bool isImport, ResourceIdentityCollection addToGroups)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            ResourceIdentity resourceIdentity = this.SetNewResourceInfo(resource);

            var auditHelper = new AuditWriter();
            try
            {
                // check for duplicates by email address
                if (!string.IsNullOrEmpty(resource.EmailAddress) && !new ResourceReader().CanResourceBeAddedOrUpdatedWithSameEmail(resource.EmailAddress, resource.Identity.Id))
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.DuplicateExistingResourceEmail, null);
                }

                if (resource.Category != null && string.IsNullOrEmpty(resource.Category.Id) && !string.IsNullOrEmpty(resource.Category.Name))
                {
                    resource.Category.Id = new CategoryReader().GetCategoryIdentity(resource.Category).Id;
                }

                using (TransactionScope scope = TransactionFactory.CreateTransaction())
                {
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    resourceRepository.AddResourceDetails(
                        resource, this.EncryptPassword(resource.Password, resourceIdentity.Id), resource.ManagerialLevel, resource.FixedCostRate, resource.VariableCostRate,
                        (short)resource.VariableCostPeriod, resource.WorkingCategory, resource.WorkingGroup, resource.StartDate, resource.EndDate,
                        resource.SecurityKey, lastModifiedResource, resource.WorkAllocationRule, isImport, resource.ExtraSettings);

                    // Every worker is a member of the everyone group, then of the groups given.
                    ResourceProcessor processor = new ResourceProcessor();
                    processor.AddResourceToGroup("7DF43CCDF24611D2804B00104B71BD15", resourceIdentity.Id, resourceInternal, isImport, false, ResourceType.Worker, true);
                    if (addToGroups != null)
                    {
                        foreach (ResourceIdentity group in addToGroups)
                        {
                            processor.AddResourceToGroup(group.Id, resourceIdentity.Id, resourceInternal, isImport, false, ResourceType.Worker, true);
                        }
                    }

                    scope.Complete();
                }
            }
            catch (UserException fe)
            {
                auditHelper.AddResourceAuditLog(AuditEntryType.AdvancedResourceOperationFailure, resource.Identity, lastModifiedResource);
                // As for groups, only a licence or user-limit failure during an import is
                // swallowed; with solution rollback allowed the import is told by a null identity.
                if ((fe.ErrorCode == ErrorCode.InvalidLicenseForAdditionOfNonLoginUser || fe.ErrorCode == ErrorCode.UsersLimitExceeded) && isImport)
                {
                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback)
                    {
                        return null;
                    }

                    return resourceIdentity;
                }

                throw;
            }

            auditHelper.AddResourceAuditLogIncludingSystemResource(AuditEntryType.NewResource, resource.Identity, lastModifiedResource);
            new ResourceProcessor().AddAuditEntryForUpdateResInGrp(resource.Identity, lastModifiedResource, addToGroups, null);

            return resourceIdentity;
        }

        /// <summary>
        /// Updates a worker resource and its group memberships. When the password was changed it is
        /// hashed, and the other sessions of the worker are logged off.
        /// </summary>
        /// <param name="resource">Resource information which is to be updated.</param>
        /// <param name="lastModifiedResource">Resource identity of last modified resource</param>
        /// <param name="addToGroups">Groups the worker is added to, or null.</param>
        /// <param name="removeFromGroups">Groups the worker is removed from, or null.</param>
        /// <param name="internalRes">Indicates whether resource is internal or not</param>
        /// <param name="sessionId">Session of the user making the change; it stays logged on.</param>
        public void UpdateWorkerResource(WorkerResource resource, ResourceIdentity lastModifiedResource, ResourceIdentityCollection addToGroups, ResourceIdentityCollection removeFromGroups, bool internalRes, string sessionId)
        {
            ArgumentValidator.ValidateForNotNull("Resource", resource);
            var auditHelper = new AuditWriter();
            try
            {
                // check for duplicates by email address
                if (!string.IsNullOrEmpty(resource.EmailAddress) && !new ResourceReader().CanResourceBeAddedOrUpdatedWithSameEmail(resource.EmailAddress, resource.Identity.Id))
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.DuplicateExistingResourceEmail, null);
                }

                using (TransactionScope scope = TransactionFactory.CreateTransaction())
                {
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    resourceRepository.UpdateResourceDetails(
                        resource, resource.PasswordChanged, this.EncryptUpdatedPassword(resource.PasswordChanged, resource.Password, resource.Identity.Id), resource.ManagerialLevel,
                        resource.FixedCostRate, resource.VariableCostRate, (short)resource.VariableCostPeriod, resource.WorkingCategory, resource.WorkingGroup,
                        resource.StartDate, resource.EndDate, resource.WorkAllocationRule, lastModifiedResource);

                    ResourceProcessor processor = new ResourceProcessor();
                    if (removeFromGroups != null)
                    {
                        foreach (ResourceIdentity group in removeFromGroups)
                        {
                            processor.RemoveResourceFromGroup(resource.Identity.Id, group.Id, internalRes);
                        }
                    }

                    if (addToGroups != null)
                    {
                        foreach (ResourceIdentity group in addToGroups)
                        {
                            processor.AddResourceToGroup(group.Id, resource.Identity.Id, internalRes, false, false, ResourceType.Worker, true);
                        }
                    }

                    if (resource.PasswordChanged)
                    {
                        new DalsaTix.Core.Users.UserWriter().LogOffSessionsAfterPasswordChange(new StringCollection(new[] { resource.Identity.Id }), sessionId);
                    }

                    scope.Complete();
                }
            }
            catch
            {
                auditHelper.AddResourceAuditLog(AuditEntryType.ResourceModifyFail, resource.Identity, lastModifiedResource);
                throw;
            }

            auditHelper.AddResourceAuditLog(AuditEntryType.ResourceModify, resource.Identity, lastModifiedResource);
            new ResourceProcessor().AddAuditEntryForUpdateResInGrp(resource.Identity, lastModifiedResource, addToGroups, removeFromGroups);
        }

        /// <summary>
        /// Add or update the resource group member attributes.
        /// </summary>
        /// <param name="addToGroups">Resource Identities of groups.</param>
        /// <param name="resourceSettingsSummary">resource extra settings summary</param>
        /// <param name="workingGroup">resource identity of working group.</param>
        /// <param name="lastModifiedResource">Resource identity of last modified resource</param>
        public void UpdateWorkerResourceGroupsAndSettings(ResourceIdentityCollection addToGroups, ResourceExtraSettingsSummary resourceSettingsSummary, ResourceIdentity workingGroup, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("resourceSettingsSummary", resourceSettingsSummary);
            ArgumentValidator.ValidateForNotNull("workingGroup", workingGroup);

            var processor = new ResourceProcessor();

            var auditHelper = new AuditWriter();

            try
            {
                using (TransactionScope scope = TransactionFactory.CreateTransaction())
                {
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    // Every existing group link is removed first, so the groups given here replace
                    // the worker's memberships instead of being added to them.
                    resourceRepository.DeleteWorkerResourceFromAllAssociatedGroups(resourceSettingsSummary.Resource);

                    // This fixed group id is always re-added before the caller's groups, so the
                    // worker stays a member of it even when addToGroups is null or empty.
                    processor.AddResourceToGroup(
                        "7DF43CCDF24611D2804B00104B71BD15",
                        resourceSettingsSummary.Resource.Id,
                        true,
                        false,
                        false,
                        ResourceType.Worker,
                        true,
                        null,
                        false);


                    if (addToGroups != null && addToGroups.Count > 0)
                    {
                        foreach (ResourceIdentity group in addToGroups)
                        {
                            processor.AddResourceToGroup(
                                group.Id,
                                resourceSettingsSummary.Resource.Id,
                                true,
                                false,
                                false,
                                ResourceType.Worker,
                                true,
                                null,
                                false);
                        }
                    }

                    resourceRepository.ModifyResourceWorkingGroup(resourceSettingsSummary.Resource.Id, workingGroup.Id);

                    // The provider timestamp is taken from local server time (DateTime.Now), not
                    // UTC, and it is stamped on every call even when nothing else changes.
                    resourceSettingsSummary.ResourceExtraSettings.FederatedSecuritySettings.ProviderLastModifiedDate = DateTime.Now;
                    resourceRepository.UpdateResourceExtraSettings(resourceSettingsSummary);

                    scope.Complete();
                }
            }
            catch
            {
                auditHelper.AddResourceAuditLog(AuditEntryType.ResourceModifyFail, resourceSettingsSummary.Resource, lastModifiedResource);
                throw;
            }

            // Success audit entries are written after the update transaction has completed, so a
            // failure while auditing cannot roll the update back.
            AddAuditEntryForResourceResetAndUpdateResInGroups(resourceSettingsSummary.Resource, lastModifiedResource, addToGroups ?? new ResourceIdentityCollection(), processor);
        }

        private void AddAuditEntryForResourceResetAndUpdateResInGroups(ResourceIdentity resource, ResourceIdentity lastModifiedResource, ResourceIdentityCollection groupsForResToAdd, ResourceProcessor processor)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            // The caller passes an empty collection in place of a null addToGroups, so this
            // validation does not throw after the update has been committed.
            ArgumentValidator.ValidateForNotNull("groupsForResToAdd", groupsForResToAdd);
            var auditHelper = new AuditWriter();
            // This scope is completed once all the audit rows it writes have been added.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The name is looked up only when the caller left it empty, so the audit
                // descriptions below carry a name.
                if (string.IsNullOrEmpty(resource.Name))
                {
                    auditHelper.PopulateResourceName(resource);
                }

                auditHelper.AddResourceAuditLogIncludingSystemResource(AuditEntryType.ResourceModify, resource, lastModifiedResource);

                var ae = new AuditEntry(AuditEntryType.PendingChangesForResourceReset, lastModifiedResource);
                ae.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.PendingChangesForResourceReset, resource.Name, resource.Id);
                auditHelper.AddAuditEntry(ae, null);

                processor.AddAuditEntryForUpdateResInGrp(resource, lastModifiedResource, groupsForResToAdd, null);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates a worker resource in the repository.
        /// </summary>
        /// <param name="resource">Resource information which is to be updated.</param>
        /// <param name="lastModifiedResource">Resource identity of last modified resource</param>
        public void UpdateGroupResource(WorkerGroupResource resource, ResourceIdentity lastModifiedResource)
        {
            // validate the existence of needed properties
            ArgumentValidator.ValidateForNotNull("Resource", resource);
            var auditHelper = new AuditWriter();
            try
            {
                // check for duplicates by email address
                if (!string.IsNullOrEmpty(resource.EmailAddress) && !new ResourceReader().CanResourceBeAddedOrUpdatedWithSameEmail(resource.EmailAddress, resource.Identity.Id))
                {
                    // The email may be reused by this same group, because its own id is passed as
                    // the exception.
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.DuplicateExistingResourceEmail, null);
                }

                using (TransactionScope scope = TransactionFactory.CreateTransaction())
                {
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    // Update uses the same fixed values as creation, so these fields are reset on
                    // every group update.
                    resourceRepository.UpdateResourceDetails(
                        resource, false, string.Empty, 99, 0f, 0f, (short)AclPermissionType.ReadUpdateDelete,
                        null, null, null, null, resource.WorkAllocationRule, lastModifiedResource);

                    scope.Complete();
                }
            }
            catch
            {
                auditHelper.AddResourceAuditLog(AuditEntryType.ResourceModifyFail, resource.Identity, lastModifiedResource);
                throw;
            }
            auditHelper.AddResourceAuditLog(AuditEntryType.ResourceModify, resource.Identity, lastModifiedResource);
        }

        /// <summary>
        /// Add resources to a group in the database
        /// </summary>
        /// <param name="parentGroupId">The id of the group to which we are adding the resources.</param>
        /// <param name="allMembers">List of resources to be added to the group.</param>
        /// <param name="isImport">Denotes whether this is an Import or not</param>
        /// <param name="validateMembers">Indicates whether to check before adding the member on parent group should be there in lu_worker_resources table.</param>
        public void AddResourcesToDatabase(string parentGroupId, WorkerGroupResourceMemberCollection allMembers, bool isImport, bool validateMembers)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                resourceRepository.AddDesignTimeGroupMembers(parentGroupId, allMembers, isImport);

                // run-time settings  -> needed during run-time scenarios, as well as solution imports (checkin/checkout)
                resourceRepository.AddRuntimeGroupMembers(parentGroupId, allMembers, isImport, validateMembers);

                scope.Complete();
            }
        }
        
        /// <summary>
        /// Delete the resource.
        /// </summary>
        /// <param name="resourceIdentity">Resource to be deleted.</param>
        /// <param name="checkMaps">Check for maps working off this resource.</param>
        /// <param name="overrideSupervisorCheck">override supervisor check</param>
        public void DeleteResource(ResourceIdentity resourceIdentity, bool checkMaps, bool overrideSupervisorCheck)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().DeleteResource(resourceIdentity, checkMaps, overrideSupervisorCheck);
                scope.Complete();
            }
        }

        /// <summary>
        /// Saves acl information into database, if resource acl already present in database it is updated else added
        /// </summary>
        /// <param name="resourceAclCollection">Collection of ResourceAcl Information</param>
        /// <param name="lastModifiedResource">Last Active Resource</param>
        public void SaveAclInfo(ResourceAclCollection resourceAclCollection, ResourceIdentity lastModifiedResource)
        {
            // validate the existence of needed properties
            ArgumentValidator.ValidateForNotNull("resourceAclCollection", resourceAclCollection);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                // The repository returns the ACL rows that existed before the save. They are
                // compared with the new set to work out what changed for auditing.
                var oldAclCollection = resourceRepository.SaveAclInfo(resourceAclCollection);
                AuditWriter auditHelper = new AuditWriter();

                // Rows are matched on resource id together with ACL type. A match whose permission
                // changed gets a change entry, and an old row with no match is audited as removed.
                foreach (var resourceAcl in oldAclCollection)
                {
                    var newResourceAcl = resourceAclCollection.FirstOrDefault(x => x.ResourceIdentity.Id == resourceAcl.ResourceIdentity.Id && x.AclType == resourceAcl.AclType);
                    if (newResourceAcl != null)
                    {
                        if (newResourceAcl.PermissionType != resourceAcl.PermissionType)
                        {
                            var ae = new AuditEntry(AuditEntryType.SecurityChanged, lastModifiedResource);
                            auditHelper.AddAuditEntry(ae, Enums.GetEnumDescription(newResourceAcl.AclType), newResourceAcl.ResourceIdentity.Name, resourceAcl.ResourceIdentity.Id, newResourceAcl.PermissionType.GetDescription());
                        }
                    }
                    else
                    {
                        // A removed entry has no name in the incoming set, so the name is read
                        // from the repository for the description.
                        resourceAcl.ResourceIdentity.Name = resourceRepository.GetResourceName(resourceAcl.ResourceIdentity);
                        var auditEntry = new AuditEntry(AuditEntryType.SecurityChanged, lastModifiedResource);
                        auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.AclRemoved, Enums.GetEnumDescription(resourceAcl.AclType), resourceAcl.ResourceIdentity.Name, resourceAcl.ResourceIdentity.Id);
                        auditHelper.AddAuditEntry(auditEntry, null);

                    }
                }

                // Incoming rows with no old counterpart are audited as additions. Duplicates in
                // the incoming collection each produce their own entry.
                foreach (var resourceAcl in resourceAclCollection)
                {
                    if (!oldAclCollection.Any(x => x.ResourceIdentity.Id == resourceAcl.ResourceIdentity.Id && x.AclType == resourceAcl.AclType))
                    {
                        var auditEntry = new AuditEntry(AuditEntryType.SecurityChanged, lastModifiedResource);
                        auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.AclAdded, Enums.GetEnumDescription(resourceAcl.AclType), resourceAcl.ResourceIdentity.Name, resourceAcl.ResourceIdentity.Id, resourceAcl.PermissionType.GetDescription());
                        auditHelper.AddAuditEntry(auditEntry, null);
                    }
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// This will set the default working group for a resource.
        /// </summary>
        /// <param name="resourceId">Resource Id to assign group to.</param>
        /// <param name="workingGroupId">The working group to assign.</param>
        public void ModifyResourceWorkingGroup(string resourceId, string workingGroupId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().ModifyResourceWorkingGroup(resourceId, workingGroupId);
                scope.Complete();
            }
        }

        /// <summary>
        /// Remove a WorkAllocationRule from a group.
        /// </summary>
        /// <param name="groupId">Group that uses the rule.</param>
        /// <param name="ruleId">The rule name to remove.</param>
        public void RemoveWorkAllocationRuleFromGroup(string groupId, string ruleId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupId", groupId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ruleId", ruleId);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().RemoveWorkAllocationRuleFromGroup(groupId, ruleId);
                scope.Complete();
            }
        }

        /// <summary>
        /// Assigns a WorkAllocationRule to a group.
        /// </summary>
        /// <param name="groupId">Group from which rule is used.</param>
        /// <param name="ruleId">The rule name to assign.</param>
        public void AssignWorkAllocationRuleToGroup(string groupId, string ruleId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupId", groupId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ruleId", ruleId);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().AssignWorkAllocationRuleToGroup(groupId, ruleId);
                scope.Complete();
            }
        }

        /// <summary>
        /// Set the supervisor work queue id for the resource id.
        /// </summary>
        /// <param name="resourceId">Set the reference on this resource.</param>
        /// <param name="supervisorId">The resource reference that is the supervisor.</param>
        public void ModifySupervisor(string resourceId, string supervisorId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("supervisorId", supervisorId);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().ModifySupervisor(resourceId, supervisorId);
                scope.Complete();
            }
        }

        /// <summary>
        /// Deletes all resources in the supplied category.
        /// </summary>
        /// <param name="categoryId">Category id to use to remove resources.</param>
        public void DeleteResourcesInCategory(string categoryId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().DeleteResourcesInCategory(categoryId);
                scope.Complete();
            }
        }

        /// <summary>
        /// Add or update the resource skill level for a process.
        /// </summary>
        /// <param name="loggedOnResource">Identifies the logged on resource.</param>
        /// <param name="targetResource">The resource to modify.</param>
        /// <param name="targetProcess">The process to modify the skill behavior.</param>
        /// <param name="skillLevel">The skill level value and ratio type to use.</param>
        /// <param name="comments">Comments as to the reason for the ratio being used.</param>
        /// <param name="overwrite">Overwrites the values for the skill level if true.</param>
        /// <returns>DateTime of the row when added or updated.</returns>
        public DateTime ApplySkillLevelToResourceAndProcess(ResourceIdentity loggedOnResource, ResourceIdentity targetResource, ProcessIdentity targetProcess, SkillLevel skillLevel, string comments, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("skillLevel", skillLevel);
            // If the repository returns a time, this initial DateTime.Now is overwritten and only
            // serves as a default.
            DateTime lastModified = DateTime.Now;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                skillLevel.LastModifiedResource = loggedOnResource;
                lastModified = resourceRepository.ApplySkillLevelToResourceAndProcess(targetResource, targetProcess, skillLevel, overwrite);
                // The skill audit entry is written in the same transaction as the change, so it is
                // rolled back along with it.
                AuditExecutor.AddResourceSkillAuditLog(AuditEntryType.ResourceSkillUpdated, skillLevel.Level, comments, loggedOnResource, targetResource, targetProcess);
                scope.Complete();
            }

            return lastModified;
        }

        /// <summary>
        /// Adds the resource to manual exclusion list to stop manual work allocation to selective resource.
        /// </summary>
        /// <param name="resourceIdentity">resource identity for resource to stop manual work allocation.</param>
        public void ExcludeFromManualWorkAllocation(ResourceIdentity resourceIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().ExcludeFromManualWorkAllocation(resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Removes the exclusion of resource from manual work allocation.
        /// </summary>
        /// <param name="resourceIdentity">resource identity</param>
        public void RemoveExclusionFromManualWorkAllocation(ResourceIdentity resourceIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().RemoveExclusionFromManualWorkAllocation(resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Remove a skill level ratio for a process.
        /// </summary>
        /// <param name="processIdentity">The unique id for the process to adjust the skill level ratios.</param>
        /// <param name="skillLevel">Skill level value to use.</param>
        /// <param name="ratioType">Ratio amount to remove.</param>
        public void RemoveProcessSkillLevelRatio(ProcessIdentity processIdentity, short skillLevel, short ratioType)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().RemoveProcessSkillLevelRatio(processIdentity, skillLevel, ratioType);
                scope.Complete();
            }
        }

        /// <summary>
        /// Remove the skill level rating for the process and resource.
        /// </summary>
        /// <param name="loggedOnResource">Identifies the logged on resource.</param>
        /// <param name="targetResource">The resource to remove the skill level.</param>
        /// <param name="targetProcess">The process to remove the skill level.</param>
        /// <param name="comments">Comments as to the reason for the ratio being used.</param>
        /// <returns>True if the operation success false if no operation was necessary.</returns>
        public bool RemoveSkillLevelForResourceAndProcess(ResourceIdentity loggedOnResource, ResourceIdentity targetResource, ProcessIdentity targetProcess, string comments)
        {
            bool removed = false;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                removed = RepositoryFactory.CreateResourceRepository().RemoveSkillLevelForResourceAndProcess(targetResource, targetProcess);
                // The removal is audited with level -1 even when removed is false and nothing was
                // deleted.
                AuditExecutor.AddResourceSkillAuditLog(AuditEntryType.ResourceSkillRemoved, -1, comments, loggedOnResource, targetResource, targetProcess);
                scope.Complete();
            }

            return removed;
        }

        /// <summary>
        /// Resets all logged on columns to not logged on.
        /// </summary>
        public void ResetLogOnStatus()
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().ResetLogOnStatus();
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the last activity time to the datetime provided.
        /// </summary>
        /// <param name="resourceId">Resource id to update the last active time.</param>
        /// <param name="lastActiveTime">Last active time.</param>
        public void UpdateLastActiveTime(ResourceIdentity resourceId, DateTime lastActiveTime)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().UpdateLastActiveTime(resourceId, lastActiveTime);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the target and actual durations and the last active time.
        /// </summary>
        /// <param name="resourceId">Resource id to update performance values.</param>
        /// <param name="targetDuration">Target duration to update.</param>
        /// <param name="actualDuration">Actual duration to update.</param>
        public void UpdatePerformanceValues(ResourceIdentity resourceId, long targetDuration, long actualDuration)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().UpdatePerformanceValues(resourceId, targetDuration, actualDuration);
                scope.Complete();
            }
        }

        /// <summary>
        /// Update the resource passcode.
        /// </summary>
        /// <param name="resourceId">Resource reference to update passcode (do not require the logged on resource to be the same).</param>
        /// <param name="encryptedPasscode">The passcode that has been encrypted.</param>
        public void UpdatePasscode(ResourceIdentity resourceId, string encryptedPasscode)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().UpdatePasscode(resourceId, encryptedPasscode);

                scope.Complete();
            }
        }

        /// <summary>
        /// Update or add the skill level value and ratio type for the process supplied.
        /// </summary>
        /// <param name="processIdentity">The unique id for the process to adjust the skill level ratios.</param>
        /// <param name="skillLevelProcessRatio">Process skill level ratio object to update or add.</param>
        /// <param name="overwrite">Overwrite the existing value if it exists.</param>
        /// <returns>DateTime of the row when added or updated.</returns>
        public DateTime UpdateProcessSkillLevelRatio(ProcessIdentity processIdentity, SkillLevelProcessRatio skillLevelProcessRatio, bool overwrite)
        {
            DateTime lastModified = DateTime.Now;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                lastModified = RepositoryFactory.CreateResourceRepository().UpdateProcessSkillLevelRatio(processIdentity, skillLevelProcessRatio, overwrite);
                scope.Complete();
            }

            return lastModified;
        }

        /// <summary>
        /// Update or add the skill level values and ratio types for the process supplied.
        /// </summary>
        /// <param name="processIdentity">The unsique id for the process to adjust the skill level ratio.</param>
        /// <param name="skillLevelProcessRatioCollection">Process skill level ratio collection object to update or add.</param>
        /// <param name="overwrite">Overwrite the existing value if it exists.</param>
        /// <returns>DateTime of the row when updated or added.</returns>
        public DateTime UpdateProcessSkillLevelRatios(ProcessIdentity processIdentity, SkillLevelProcessRatioCollection skillLevelProcessRatioCollection, bool overwrite)
        {
            DateTime lastModified = DateTime.Now;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                lastModified = RepositoryFactory.CreateResourceRepository().UpdateProcessSkillLevelRatios(processIdentity, skillLevelProcessRatioCollection, overwrite);
                scope.Complete();
            }

            return lastModified;
        }

        /// <summary>
        /// Modify the existing group with a set of direct members.
        /// </summary>
        /// <param name="groupId">The resource id of the group.</param>
        /// <param name="internalResource">The type of group internal or external.</param>
        /// <param name="getMembers">Return all members.</param>
        /// <param name="isImport">Denotes whether this is an Import or not.</param>
        /// <param name="directMembers">The direct members to use.</param>
        /// <param name="deleteAllReferences">Delete all the members of the group and all subgroups recursively.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "ok")]
        public void ModifyGroup(ref string groupId, bool internalResource, bool getMembers, bool isImport, WorkerGroupResourceMemberCollection directMembers, bool deleteAllReferences)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                ResourceProcessor resourceProcessor = new ResourceProcessor();
                // The current members are deleted before the direct members are re-added, all in
                // one transaction, so the group is never left half-updated. getMembers is passed
                // through negated.
                RepositoryFactory.CreateResourceRepository().DeleteGroupMembers(ref groupId, internalResource, !getMembers, deleteAllReferences);
                resourceProcessor.AddGroupMembers(ref groupId, directMembers, isImport, true);
                scope.Complete();
            }
        }

        /// <summary>
        /// Move all pending tasks for the passed resource to the input resource.
        /// </summary>
        /// <param name="delegateInfo">Contains information about the resource and the delegation date intervals.</param>
        public void DelegateFromTo(DelegateInfo delegateInfo)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().DelegateFromTo(delegateInfo);
                scope.Complete();
            }
        }

        /// <summary>
        /// Removes all occurrences of a resource as a member in all the groups
        /// </summary>
        /// <param name="memberResourceId">The member resource.</param>
        public void DeleteGroupMembers(string memberResourceId)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().DeleteGroupMembers(memberResourceId);

                scope.Complete();
            }
        }

        /// <summary>
        /// Call to get ResourceType by passing resourceId
        /// </summary>
        /// <param name="resourceId">Resource Id</param>
        /// <returns>Resource type search result of the found Resource or null</returns>
        public ResourceTypeSearch GetResourceType(string resourceId)
        {
            ResourceTypeSearch resourceSearch = null;
            // This is a read, but it is still wrapped in a scope so that it enlists in any ambient
            // transaction.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                resourceSearch = RepositoryFactory.CreateResourceRepository().GetResourceType(resourceId);
                scope.Complete();
            }

            return resourceSearch;
        }
        #region For 'users' id's for PasswordChange

        /// <summary>
        /// Loops through all resources and updates them with the new password.
        /// </summary>
        /// <param name="userSummaries">List of user summaries to update.</param>
        /// <param name="changePasswordOnNextLogOn">Determines if resources will be prompted to change their password upon next login.</param>
        public void UpdateResourcesWithNewPassword(UserSummaryCollection userSummaries, bool changePasswordOnNextLogOn)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().UpdateResourcesWithNewPassword(userSummaries, changePasswordOnNextLogOn);
                // The current session is read from the cookie, and it is passed along with the ids
                // of all the changed users when their sessions are logged off.
                string sessionId = CookieHelper.GetSessionCookie(GlobalSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie, "");
                var userWriter = new DalsaTix.Core.Users.UserWriter();
                // Session log-off runs inside the same transaction as the password update, so a
                // failure here rolls the password change back.
                userWriter.LogOffSessionsAfterPasswordChange(new StringCollection(from x in userSummaries select x.ResourceIdentity.Id), sessionId); 
                scope.Complete();
            }
        }

        #endregion

        /// <summary>
        /// Remove the member resource from the operating groups.
        /// </summary>
        /// <param name="parentGroupId">The parent group id to use.</param>
        /// <param name="memberResourceId">The member resource id to use in removing from groups.</param>
        /// <param name="groups">The list of groups in which the resource exists.</param>
        /// <param name="groupMembers">Collection of members present in each group.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "to avoid multiple time looping of group members")]
        public void RemoveWorkerResourceFromGroups(string parentGroupId, string memberResourceId, StringCollection groups, ref System.Collections.Generic.Dictionary<string, WorkerGroupResourceMemberCollection> groupMembers)
        {
            ArgumentValidator.ValidateForNotNull("groups", groups);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                
                // remove the resource from all of it's subgroups
                foreach (string groupId in groups)
                {
                    // When a cache dictionary is passed in, each group's members are loaded once
                    // and kept in it, so the caller can reuse them across calls. When it is null,
                    // the association count is read from the repository for every group instead.
                    if (groupMembers != null && !groupMembers.ContainsKey(groupId))
                    {
                        groupMembers.Add(groupId, resourceRepository.GetResourcesAssociatedWithGroup(groupId));                        
                    }
                    
                    int count = 0;
                    if (groupMembers == null)
                    {
                        count = resourceRepository.GetMemberAssociationCount(memberResourceId, groupId);
                    }
                    else
                    {
                        // Members are matched on member id without regard to case, so ids that
                        // differ only in letter case count as the same member. The count is the
                        // number of matching rows in the cached member list for this group.
                        var assoc = groupMembers[groupId].FindAll(x => string.Compare(x.MemberResourceId, memberResourceId, StringComparison.OrdinalIgnoreCase) == 0);
                        if (assoc != null)
                        {
                            count = assoc.Count;
                        }
                    }

                    // only remove the association if this removal has not already been performed via recursive
                    // group elimination
                    if (count == 1)
                    {
                        resourceRepository.DeleteMemberAssociations(groupId, memberResourceId, true);
                    }
                }

                // remove the member resource from the group
                resourceRepository.DeleteMemberAssociations(parentGroupId, memberResourceId, false);

                scope.Complete();
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Deactivates the resource, this will remove the group membership for Team and Administrators Groups.
        /// </summary>
        /// <param name="resourceId">Resource to be deactivated.</param>
        /// <param name="lastModifiedResource">Resource identity of last modified resource</param>
        public void DeactivateResource(string resourceId, ResourceIdentity lastModifiedResource)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().DeactivateResource(resourceId, lastModifiedResource);
                scope.Complete();
            }
        }

        /// <summary>
        /// Get the members of a role.
        /// </summary>
        /// <param name="roleIdentity">Resource id of the role being queried.</param>
        /// <returns>List of members (identity only) of the role.</returns>
        public ResourceIdentityCollection GetMembersOfRole(RoleIdentity roleIdentity)
        {
            // The argument name given to the validator differs from the parameter name, so the
            // error message will report "resourceIdentity".
            ArgumentValidator.ValidateForNotNull("resourceIdentity", roleIdentity);
            ResourceIdentityCollection resourceRoleMembers = new ResourceIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                resourceRoleMembers = RepositoryFactory.CreateResourceRepository().GetRoleMembers(roleIdentity);
                scope.Complete();
            }

            return resourceRoleMembers;
        }

        /// <summary>
        /// Update the resource profile.
        /// </summary>
        /// <param name="resourceProfile">The resource profile object.</param>
        public void UpdateResourceProfile(ResourceProfile resourceProfile)
        {
            ArgumentValidator.ValidateForNotNull("resourceProfile", resourceProfile);

            // update the git user settings
            var gitUserSettings = UpdateResourceGITUserSettings(resourceProfile.Identity, resourceProfile.GitUserSettings);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateResourceRepository().UpdateResourceProfile(resourceProfile, gitUserSettings);
                // A profile counts as empty when the picture is not a MemoryStream, holds no bytes
                // (the picture is unchanged, as the repository takes it), or the picture name is
                // null or empty.
                bool isEmptyProfile = !(resourceProfile.ProfilePicture is System.IO.MemoryStream) || resourceProfile.ProfilePicture.Length == 0 || string.IsNullOrEmpty(resourceProfile.ProfilePictureName);
                // The blob is named after the trimmed resource id, so each resource has one
                // picture blob that is overwritten on each upload.
                if (ConfigSettings.IsAzure() && !isEmptyProfile)
                {
                    Model.Azure.Blob blob = new Model.Azure.Blob();
                    blob.BlobName = resourceProfile.Identity.Id.Trim();
                    blob.BlobDataStream = resourceProfile.ProfilePicture;
                    DalsaTix.Core.Capture.CloudStorageHelper.UploadBlob(blob);
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Update the Git authorization.
        /// </summary>
        /// <param name="resourceIdentity">Resource to be updated.</param>
        /// <param name="accessTokenInfo">Information from GIT authentication.</param>
        public void UpdateResourceGITAuthorization(ResourceIdentity resourceIdentity, AccessTokenInfo accessTokenInfo)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("accessTokenInfo", accessTokenInfo);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // determine if the resource extra settings should be cloned.
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                ResourceExtraSettings resourceExtraSettings = resourceRepository.GetResourceExtraSettings(resourceIdentity);
                // Missing settings at any level are created empty, so a resource with no stored
                // settings still gets a token saved.
                if (resourceExtraSettings == null)
                {
                    resourceExtraSettings = new ResourceExtraSettings();
                }

                if (resourceExtraSettings.SourceControlSettings == null)
                {
                    resourceExtraSettings.SourceControlSettings = new SourceControlSettings();
                }

                if (resourceExtraSettings.SourceControlSettings.GITSettings == null)
                {
                    resourceExtraSettings.SourceControlSettings.GITSettings = new GITSettings();
                }

                // The token settings object is always replaced, so any earlier token values are
                // discarded rather than merged.
                resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings = new GITTokenSettings();
                resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessToken = accessTokenInfo.AccessToken;
                resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessTokenExpiryDate = accessTokenInfo.AccessTokenExpiry;
                // Value throws when the supplied expiry is null. A non-null expiry is relabelled
                // as UTC without converting it, so it must already be a UTC time.
                var theDate = resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessTokenExpiryDate.Value;
                resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessTokenExpiryDate = new DateTime?( System.DateTime.SpecifyKind(theDate, DateTimeKind.Utc));
                
                resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.RefreshToken = accessTokenInfo.RefreshToken;

                ResourceExtraSettingsSummary resourceExtraSettingsSummary = new ResourceExtraSettingsSummary();
                resourceExtraSettingsSummary.ResourceExtraSettings = resourceExtraSettings;
                resourceExtraSettingsSummary.Resource = resourceIdentity;
                resourceRepository.UpdateResourceExtraSettings(resourceExtraSettingsSummary);

                scope.Complete();
            }
        }

        /// <summary>
        /// Update the GIT user settings.
        /// </summary>
        /// <param name="resourceIdentity">Resource to be updated.</param>
        /// <param name="gitUserSettings">GIT user settings.</param>
        /// <returns>Resource extra settings.</returns>
        public ResourceExtraSettings UpdateResourceGITUserSettings(ResourceIdentity resourceIdentity, GITUserSettings gitUserSettings)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("gitUserSettings", gitUserSettings);

            // determine if the resource extra settings should be cloned.
            ResourceReader resourceReader = new ResourceReader();
            ResourceExtraSettings resourceExtraSettings = resourceReader.GetResourceExtraSettings(resourceIdentity);

            // With an empty working folder the stored settings are returned untouched, or null if
            // none exist, and nothing is created.
            if (!string.IsNullOrEmpty(gitUserSettings.GitWorkingFolder))
            {
                if (resourceExtraSettings == null)
                {
                    resourceExtraSettings = new ResourceExtraSettings();
                }

                if (resourceExtraSettings.SourceControlSettings == null)
                {
                    resourceExtraSettings.SourceControlSettings = new SourceControlSettings();
                }

                if (resourceExtraSettings.SourceControlSettings.GITSettings == null)
                {
                    resourceExtraSettings.SourceControlSettings.GITSettings = new GITSettings();
                }

                if (resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings == null)
                {
                    resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings = new GITTokenSettings();
                }

                // User settings are replaced by a fresh object that carries only the working
                // folder. Any other user-setting values held in the stored settings are dropped.
                resourceExtraSettings.SourceControlSettings.GITSettings.UserSettings = new GITUserSettings();
                resourceExtraSettings.SourceControlSettings.GITSettings.UserSettings.GitWorkingFolder = gitUserSettings.GitWorkingFolder;
            }

            return resourceExtraSettings;
        }

        public void UpdateChangePasswordOnNextLogOn()
        {
            // Unlike the other writers, this call is not wrapped in a transaction scope.
            var repo = RepositoryFactory.CreateResourceRepository();
            repo.UpdateChangePasswordOnNextLogOn();
        }

        public void SaveDefaultDesigner(ResourceIdentity resource, short defaultDesigner)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {                
                RepositoryFactory.CreateResourceRepository().SaveDefaultDesigner(resource, defaultDesigner);
                scope.Complete();
            }
        }
        /// <summary>
        /// Encrypts the password and returns it
        /// </summary>
        /// <param name="password">Password to be encrypted</param>
        /// <param name="resourceId">resource id to be used with salt</param>
        /// <returns>Encrypted password</returns>
        private string EncryptPassword(string password, string resourceId)
        {
            // A null or empty password is returned as is, without hashing.
            if (!string.IsNullOrEmpty(password))
            {
                SecurityReader securityReader = new SecurityReader();
                password = securityReader.HashPassword(password, resourceId);
            }

            return password;
        }

        /// <summary>
        /// Encrypts updated password and returns it
        /// </summary>
        /// <param name="isUpdated">Check whether the password is updated or not</param>
        /// <param name="password">Password to be encrypted</param>
        /// <param name="resourceId">resource id to be used with salt</param>
        /// <returns>Encrypted password</returns>
        private string EncryptUpdatedPassword(bool isUpdated, string password, string resourceId)
        {
            // When the password was not updated it is returned unchanged, which keeps the stored
            // hash from being hashed a second time.
            if (isUpdated)
            {
                password = this.EncryptPassword(password, resourceId);
            }

            return password;
        }

        /// <summary>
        /// Create a new resource identity and set other appropriate properties:
        /// </summary>
        /// <param name="resource">Resource object to set the new information.</param>
        /// <returns>Resource identity information newly created and stored from the resource operation.</returns>
        private ResourceIdentity SetNewResourceInfo(Resource resource)
        {
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            // Automatic population is turned off because the identity is filled in explicitly
            // here.
            resource.Identity.AutomaticallyPopulate = false;

            // generate a resource id if one is not supplied.
            if (!string.IsNullOrEmpty(resource.Identity.Id))
            {
                resourceIdentity.Id = resource.Identity.Id;
            }
            else
            {
                // A new id is generated only when none was supplied. A supplied id is kept as is.
                resourceIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
            }

            resourceIdentity.Name = resource.Identity.Name;
            resourceIdentity.ResourceType = resource.Identity.ResourceType;

            // The resource is stamped with this server's id, overwriting whatever server id it
            // carried.
            resource.Server.Id = GlobalSettings.ServerId;
            // The generated id is written back so that the resource and the returned identity
            // share the same id.
            resource.Identity.Id = resourceIdentity.Id;

            return resourceIdentity;
        }

        #endregion

    }
}
