namespace DalsaTix.Core.Resource
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Audit;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using ServerErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Audit;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Audit;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Personas;
    using DalsaTix.Core.Security;
    using Microsoft.Data.SqlClient;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static DalsaTix.Core.Model.GlobalSettings;

    /// <summary>
    /// Processor for resources.
    /// </summary>
    public partial class ResourceProcessor
    {
        /// <summary>
        /// Updates group members. Supplied resource might be a normal resource or  a group resource
        /// </summary>
        /// <param name="resource">Group Resource</param>
        /// <param name="internalResource">identifies the origin of the resources</param>
        /// <param name="isImport">This defines if the group member will be added to temporary table (true) in case of import, if (false) to the database.</param>
        public void UpdateGroupMembers(WorkerGroupResource resource, bool internalResource, bool isImport)
        {
            if (resource != null)
            {
                WorkerGroupResourceMemberCollection directMembers = new WorkerGroupResourceMemberCollection(resource, internalResource);
                StringCollection exploredGroups = new StringCollection();
                string groupId = resource.Identity.Id;
                // ModifyGroup records this group id in exploredGroups before walking the groups
                // that contain it, so a group reached through more than one path appears more than
                // once in the list.
                ModifyGroup(ref groupId, internalResource, false, isImport, exploredGroups, directMembers);
                // Runs after the whole tree walk so that groups reached more than once are rebuilt
                // a second time from their stored direct members, after all their nested groups
                // have been updated.
                ProcessExploredGroups(exploredGroups, internalResource, isImport);
            }
        }

        /// <summary>
        /// Remove a given resource from a given group.
        /// </summary>
        /// <param name="removeResourceId">Resource to be removed.</param>
        /// <param name="groupId">Source group to removed to.</param>
        /// <param name="internalResource">identifies the origin of the resources</param>
        /// <returns>true of operation was successfull. False otherwise.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public bool RemoveResourceFromGroup(string removeResourceId, string groupId, bool internalResource)
        {
            bool removed = false;
            ResourceReader reader = new ResourceReader();
            // Members are read from the database rather than taken from the caller, so the removal
            // decision uses the group's stored direct membership.
            WorkerGroupResourceMemberCollection directMembers = reader.GetDirectGroupMembers(groupId);
            // The id match is exact and case sensitive here, while RemoveGroupResourcesFromGroup
            // matches ids ignoring case.
            WorkerGroupResourceMember groupMember = directMembers.Find(
                x => x.MemberResourceId == removeResourceId);

            if (groupMember != null)
            {
                ResourceIdentityCollection removeResourceIds = new ResourceIdentityCollection()
                {
                    new ResourceIdentity()
                    {
                        Id = removeResourceId
                    }
                };

                // Workers are removed from this group and the groups that contain it. Any other
                // member type is treated as a nested group, which needs the group's membership
                // rebuilt.
                if (groupMember.ResourceType == (short)ResourceType.Worker)
                {
                    RemoveWorkerResourcesFromGroup(groupId, removeResourceIds);
                }
                else
                {
                    RemoveGroupResourcesFromGroup(groupId, removeResourceIds, internalResource, directMembers);
                }

                // Set only when the resource was a direct member; a resource that reaches the
                // group only through a nested group is left alone and false is returned.
                removed = true;
            }

            return removed;
        }

        /// <summary>
        /// Adds a resource into a given group.
        /// </summary>
        /// <param name="parentGroupId">The ID of the parent group to which the resource should be added.</param>
        /// <param name="resourceId">The ID of the resource to add into a group.</param>
        /// <param name="resourceInternal">Identifies whether the resource is inside or outside of this TaldeRo installation.</param>
        /// <param name="isImport">This defines if the group member will be added to temporary table (true) in case of import, if (false) to the database.</param>
        /// <param name="getMemberType">Specifies if the resource type has to be obtained from the database or used as supplied to the method</param>
        /// <param name="memberType">The type of resource that needs to be added to the group</param>
        /// <param name="validateMembers">Enable/disable the member validation for insert</param>
        /// <param name="lastModifiedResource">The name of the user that updates the group.</param>
        /// <param name="updateAuditGroup">Whether to update the audit or not.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public void AddResourceToGroup(string parentGroupId, string resourceId, bool resourceInternal, bool isImport, bool getMemberType, ResourceType memberType, bool validateMembers, ResourceIdentity lastModifiedResource = null,
                                        bool updateAuditGroup = false)
        {
            WorkerGroupResourceMemberCollection groupResources = new WorkerGroupResourceMemberCollection();
            // parentGroupId and resourceId are passed by ref and may be rewritten by the lookup,
            // so every later step, including the audit entries, uses the values it returns.
            WorkerGroupResourceMemberCollection runtimeMembers = this.GetAssociatedResourcesWithMember(ref parentGroupId, ref resourceId, resourceInternal, getMemberType, memberType, ref groupResources);

            // The list starts with parentGroupId itself, followed by every group that contains it,
            // directly or through other groups, so the new members reach every ancestor.
            StringCollection exploredGroups = GetAllAssociatedGroups(parentGroupId);
            // groupResources goes only to the parent group, while runtimeMembers goes to the
            // parent and to every group in exploredGroups.
            this.AddMembers(parentGroupId, isImport, groupResources, runtimeMembers, exploredGroups, validateMembers);

            if (lastModifiedResource != null)
            {
                AuditWriter auditWriter = new AuditWriter();
                ResourceIdentity groupResource = new ResourceIdentity();
                groupResource.Id = parentGroupId;
                // The change-working-group entry is written whenever a modifying user is given,
                // whether updateAuditGroup is set or not.
                auditWriter.AddResourceAuditLogIncludingSystemResource(AuditEntryType.ChangeWorkingGroup, groupResource, lastModifiedResource);

                if (updateAuditGroup)
                {
                    var memberResource = new ResourceIdentity() { Id = resourceId };
                    ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection()
                    {
                        memberResource
                    };

                    // Passing null for the removals is allowed, because AddAuditEntryForUpdateGrp
                    // returns early only when both lists are null or empty.
                    this.AddAuditEntryForUpdateGrp(groupResource, lastModifiedResource, resourceIdentityCollection, null);
                }
            }
        }

        /// <summary>
        /// Adds Resources into a given group.
        /// </summary>
        /// <param name="parentGroupId">The ID of the parent group to which the resource should be added.</param>
        /// <param name="members">The collection of names and Ids of resources to add into a group.</param>
        /// <param name="resourceInternal">Identifies whether the resource is inside or outside of this TaldeRo installation.</param>
        /// <param name="isImport">This defines if the group member will be added to temporary table (true) in case of import, if (false) to the database.</param>
        /// <param name="validateAssociatedMembers">Bool for check the Associated member validation</param>
        public void AddResourcesToGroup(string parentGroupId, ResourceIdentityCollection members, bool resourceInternal, bool isImport, bool validateAssociatedMembers)
        {
            // A null list throws here; an empty list passes and leads to AddMembers with empty
            // collections, which writes nothing.
            ArgumentValidator.ValidateForNotNull("members", members);
            WorkerGroupResourceMemberCollection groupResources = new WorkerGroupResourceMemberCollection();
            ResourceReader resourceReader = new ResourceReader();

            // The ancestors are computed once before the loop, since every member is added into
            // the same group.
            StringCollection exploredGroups = this.GetAllAssociatedGroups(parentGroupId);
            WorkerGroupResourceMemberCollection associatedMemebers = new WorkerGroupResourceMemberCollection();

            foreach (ResourceIdentity resource in members)
            {
                string memberId = resource.Id;

                // groupResources is shared by ref across iterations, so it builds up the direct
                // rows for all members, while each call's associated members are appended to one
                // combined list.
                associatedMemebers.AddRange(this.GetAssociatedResourcesWithMember(ref parentGroupId, ref memberId, resourceInternal, false, resource.ResourceType, ref groupResources));
            }

            if (validateAssociatedMembers)
            {
                foreach (WorkerGroupResourceMember member in associatedMemebers)
                {
                    // Only internal workers are checked, and only outside imports. Groups, case
                    // participants and external workers are never checked here.
                    if (!isImport && member.Internal && member.ResourceType == (short)ResourceType.Worker)
                    {
                        if (!resourceReader.ValidateResourceId(new ResourceIdentity { Id = member.MemberResourceId }))
                        {
                            throw ExceptionHandler.CreateUserException(ServerErrorCodes.InvalidGroupMember, null);
                        }
                    }
                }
            }

            // Validation is always turned on for the insert, whatever validateAssociatedMembers
            // says; that flag controls only the id check above.
            this.AddMembers(parentGroupId, isImport, groupResources, associatedMemebers, exploredGroups, true);
        }

        /// <summary>
        /// Update Group Members
        /// </summary>
        /// <param name="parentGroupId">The ID of the parent group to which the resource should be added.</param>
        /// <param name="members">The collection of names and Ids of resources to add into a group.</param>
        /// <param name="isImport">This defines if the group member will be added to temporary table (true) in case of import, if (false) to the database.</param>
        /// <param name="validateMembers">Enable/disable the member validation for insert</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "ok")]
        public void AddGroupMembers(ref string parentGroupId, WorkerGroupResourceMemberCollection members, bool isImport, bool validateMembers)
        {
            // A null or empty collection does nothing, so no writer call is made and no error is
            // raised.
            if (members != null && members.Count > 0)
            {
                ResourceReader resourceReader = new ResourceReader();
                WorkerGroupResourceMemberCollection updatedMembers = new WorkerGroupResourceMemberCollection();
                try
                {
                    foreach (WorkerGroupResourceMember member in members)
                    {
                        // Normalises member types for storage. Case types and role types are
                        // stored as groups, and any type not listed here becomes a worker.
                        switch (member.ResourceType)
                        {
                            case (short)ResourceType.Worker:
                                member.ResourceType = (short)ResourceType.Worker;
                                break;
                            case (short)ResourceType.Group:
                            case (short)ResourceType.CaseType:
                            case (short)ResourceType.RoleType:
                                member.ResourceType = (short)ResourceType.Group;
                                break;
                            case (short)ResourceType.CaseParticipant:
                                member.ResourceType = (short)ResourceType.CaseParticipant;
                                break;
                            default:
                                member.ResourceType = (short)ResourceType.Worker;
                                break;
                        }

                        // Both the parent and the source id are set to this group, marking each
                        // member as a direct member of it.
                        member.ParentGroupId = parentGroupId;
                        // This changes the caller's member objects in place, so the caller's
                        // collection shows the normalised types and parent ids afterwards.
                        member.SourceResourceId = parentGroupId;
                        updatedMembers.Add(member);
                        if (member.ResourceType == (short)ResourceType.Group)
                        {
                            // The workers reached through a nested group are added too, with
                            // ParentGroupId set to this group, so the nested group's workers are
                            // stored as members of this group.
                            var associatedWorkers = resourceReader.GetResourcesAssociatedWithGroup(member.MemberResourceId);
                            if (associatedWorkers != null)
                            {
                                foreach (WorkerGroupResourceMember w in associatedWorkers)
                                {
                                    w.ParentGroupId = parentGroupId;
                                    // Every associated entry is forced to the worker type,
                                    // whatever type the reader returned.
                                    w.ResourceType = (short)ResourceType.Worker;
                                }

                                updatedMembers.AddRange(associatedWorkers);
                            }
                        }
                    }

                    ResourceWriter resourceWriter = new ResourceWriter();
                    // All direct and expanded rows are written in one call.
                    resourceWriter.AddResourcesToDatabase(parentGroupId, updatedMembers, isImport, validateMembers);
                }
                catch (SqlException e)
                {
                    // During an import any SqlException is swallowed, so duplicates and other
                    // insert failures are ignored. Outside imports a duplicate key gives a user
                    // error and anything else gives a system error.
                    if (!isImport)
                    {
                        if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer))
                        {
                            throw ExceptionHandler.CreateUserException(ServerErrorCodes.ErrorInsertingGroupMemberAlreadyExist, e);
                        }

                        throw ExceptionHandler.CreateSystemException(ServerErrorCodes.ErrorInsertingGroupMember, e);
                    }
                }
            }
        }

        /// <summary>
        /// This method can be used to validate the supplied resource instance.
        /// </summary>
        /// <param name="resource">Resource information.</param>
        /// <param name="managerialLevel">Managerial level of the user.</param>
        /// <param name="startDate">Start date for working in the resource.</param>
        /// <param name="endDate">End date for working in the resource.</param>
        /// <param name="associatedResources">Associated resources.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void ValidateResource(Resource resource, short managerialLevel, DateTime? startDate, DateTime? endDate, ResourceIdentityCollection associatedResources)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            // validate skill levels
            if (resource.SkillLevelMax < 1 || resource.SkillLevelMax > 10)
            {
                throw ExceptionHandler.CreateUserException(ServerErrorCodes.InvalidSkillLevels, null);
            }

            if (resource.SkillLevelMin < 1 || resource.SkillLevelMin > 10)
            {
                throw ExceptionHandler.CreateUserException(ServerErrorCodes.InvalidSkillLevels, null);
            }

            // validate security level
            if (resource.SecurityLevel < 1 || resource.SecurityLevel > 10)
            {
                throw ExceptionHandler.CreateUserException(ServerErrorCodes.InvalidSecurityLevel, null);
            }

            if (resource.ResourceType == (short)ResourceType.Group)
            {
                if (associatedResources != null && associatedResources.Count > 0)
                {
                    foreach (ResourceIdentity identity in associatedResources)
                    {
                        // check if we are trying to add a group to its own associations
                        if (resource.Identity.Id.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == identity.Id.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                        {
                            throw ExceptionHandler.CreateUserException(ServerErrorCodes.UnableToAddGroupToItself, null);
                        }
                    }
                }
            }
            else
            {
                // verify start and end dates
                this.ValidateStartAndEndDates(startDate, endDate);

                // Verify that the supplied managerial level is valid with respect to the existing subordnates.
                this.ValidateManagerialLevelForSubordinates(resource, managerialLevel);
            }

            // Verify the supervisior managerial level is greater than the resource managerial level.
            this.ValidateSupervisorManagerialLevel(resource, managerialLevel);
        }

        /// <summary>
        /// Add a new case participant to the server.
        /// </summary>
        /// <param name="resource">The case participant to add.</param>
        /// <param name="lastUpdatedUser">The user that is adding the resource.</param>
        /// <returns>The id of the newly added resource /</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1625:ElementDocumentationMustNotBeCopiedAndPasted", Justification = "Reviewed.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ResourceIdentity AddCaseParticipant(WorkerResource resource, ResourceIdentity lastUpdatedUser)
        {
            ArgumentValidator.ValidateForNotNull("WorkerResource", resource);
            // Name and category are checked before the type and email checks in
            // ValidateCaseParticipant, so these argument errors are raised first.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("ResourceName", resource.Identity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceCategoryId", resource.Category.Id);
            ArgumentValidator.ValidateForNotNull("WorkerResource", lastUpdatedUser);

            // Any id the caller supplied is replaced with a fresh one, so this call always creates
            // a new participant.
            resource.Identity.Id = BinaryConverter.GenerateGuid();
            // The fixed participant fields must be set before validation, because
            // ValidateCaseParticipant requires the CaseParticipant type that is assigned here.
            this.SetCaseParticipantDetails(resource);
            this.ValidateCaseParticipant(resource);

            try
            {
                ResourceWriter resourceWriter = new ResourceWriter();
                resourceWriter.AddWorkerResource(resource, lastUpdatedUser, true, false, null);
            }
            catch (UserException e)
            {
                // The writer reports a duplicate as an existing group member; it is translated
                // into the participant-specific error. Other user errors are rethrown unchanged.
                if ((int)e.ErrorCode == (int)ServerErrorCodes.ErrorInsertingGroupMemberAlreadyExist)
                {
                    throw ExceptionHandler.CreateUserException(ServerErrorCodes.CaseParticipantAlreadyExists, null);
                }

                throw;
            }

            return resource.Identity;
        }

        /// <summary>
        /// Update an existing case participant
        /// </summary>
        /// <param name="resource">The case participant to update.</param>
        /// <param name="lastUpdatedUser">The user that is adding the resource.</param>
        /// <param name="sessionId">Session id of a user update the resource.</param>
        public void UpdateCaseParticipant(WorkerResource resource, ResourceIdentity lastUpdatedUser, string sessionId)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            // The same fixed fields are applied on update, so caller values for levels, working
            // group and NT name are overwritten.
            this.SetCaseParticipantDetails(resource);
            this.ValidateCaseParticipant(resource);

            ResourceWriter resourceWriter = new ResourceWriter();
            resourceWriter.UpdateWorkerResource(resource, lastUpdatedUser, null, null, true, sessionId);
        }

        /// <summary>
        /// Deletes a specified resource and cascade deletes the associated mappings.
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity.</param>
        /// <param name="checkMaps">True if we need to check unit maps, false if not.</param>
        /// <param name="overrideSupervisorCheck">True if we need to check supervisor maps, false if not.</param>
        public void DeleteResource(ResourceIdentity resourceIdentity, bool checkMaps, bool overrideSupervisorCheck)
        {
            ArgumentValidator.ValidateForNotNull(nameof(resourceIdentity), resourceIdentity);

            ResourceWriter resourceWriter = new ResourceWriter();
            // The resource row is deleted first; membership clean-up runs afterwards, keyed by the
            // id alone.
            resourceWriter.DeleteResource(resourceIdentity, checkMaps, overrideSupervisorCheck);

            if (resourceIdentity.ResourceType == ResourceType.Group)
            {
                // Deleting a group also rebuilds the groups that contained it, so their members
                // that came through this group are removed.
                this.DeleteGroup(resourceIdentity.Id);
            }
            else
            {
                // Other resource types only have their group memberships removed.
                resourceWriter.DeleteGroupMembers(resourceIdentity.Id);
            }
        }

        /// <summary>
        /// Updates a specified resource. If the update group members is true, resource configuration and groups members will also be updated.
        /// </summary>
        /// <param name="resource">Group resource to update</param>
        /// <param name="lastModifiedResource">The resource that modified the resource.</param>
        /// <param name="addMembers">Members that need to be added to the group.</param>
        /// <param name="removeMembers">Members that need to be removed from the group.</param>
        /// <param name="internalRes">Origin of the resource.</param>
        /// <param name="useSuppliedGroupMembers">Source of group members.</param>
        /// /// <param name="validateAssociatedMembers">Validate associated members </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public void UpdateGroupResource(WorkerGroupResource resource, ResourceIdentity lastModifiedResource, ResourceIdentityCollection addMembers, ResourceIdentityCollection removeMembers, bool internalRes, bool useSuppliedGroupMembers, bool validateAssociatedMembers)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            // The literal 99 is passed as the managerial level; for groups it is used only by the
            // supervisor check.
            ValidateResource(resource, 99, null, null, resource.AssociatedResources);

            if (resource.UpdateGroupMembers)
            {
                // Either the whole member set on the resource is rebuilt, or only the supplied add
                // and remove lists are applied.
                if (!useSuppliedGroupMembers)
                {
                    this.UpdateGroupMembers(resource, internalRes, false);
                }
                else
                {
                    this.UpdateGroupMembers(resource.Identity.Id, internalRes, removeMembers, addMembers, validateAssociatedMembers);
                }
            }

            ResourceWriter resourceWriter = new ResourceWriter();
            resourceWriter.UpdateGroupResource(resource, lastModifiedResource);
            // Audit entries come only from the supplied lists; when members are rebuilt from the
            // resource itself and both lists are empty, no member entries are written.
            this.AddAuditEntryForUpdateGrp(resource.Identity, lastModifiedResource, addMembers, removeMembers);
        }

        /// <summary>
        /// Adds audit entry for resource update.
        /// </summary>
        /// <param name="resource">The resource that is updated.</param>
        /// <param name="lastModifiedResource">The resource that modified the resource.</param>
        /// <param name="groupsForResToAdd">Groups from which the resource is getting added.</param>
        /// <param name="groupsForResToRemove">Groups from which the resource is getting removed.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Reviewed.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1139:UseLiteralSuffixNotationInsteadOfCasting", Justification = "Reviewed. Suppression is OK here.")]
        public void AddAuditEntryForUpdateResInGrp(ResourceIdentity resource, ResourceIdentity lastModifiedResource, ResourceIdentityCollection groupsForResToAdd, ResourceIdentityCollection groupsForResToRemove)
        {
            // Nothing is written when both lists are null or empty, and the resource is not
            // checked for null in that case.
            if ((groupsForResToAdd == null || (groupsForResToAdd != null && groupsForResToAdd.Count == 0))
                && (groupsForResToRemove == null || (groupsForResToRemove != null && groupsForResToRemove.Count == 0)))
            {
                return;
            }

            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            // One entry object is reused and only its description changes, so every row written by
            // the helpers shares the same type and modifying user.
            AuditEntry entry = new AuditEntry(AuditEntryType.UpdateResource, lastModifiedResource);

            if (string.IsNullOrEmpty(resource.Name))
            {
                // The name is filled in before the loops because each description uses it.
                auditWriter.PopulateResourceName(resource);
            }

            // Add entries for groups in which the resource got added.
            InternalAddAuditEntryForResUpdate(resource, groupsForResToAdd, auditWriter, entry, ResourceActionType.Added);

            // Add entries for groups from which the resource got removed.
            InternalAddAuditEntryForResUpdate(resource, groupsForResToRemove, auditWriter, entry, ResourceActionType.Removed);
        }

        /// <summary>
        /// Adds audit entry for group update.
        /// </summary>
        /// <param name="groupRes">Group resouce for which other resources were added.</param>
        /// <param name="lastModifiedResource">The resource that modified the resource.</param>
        /// <param name="addMembers">Other resources that were added to the group.</param>
        /// <param name="removeMembers">Membersthat need to be removed from the group.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Reviewed.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1139:UseLiteralSuffixNotationInsteadOfCasting", Justification = "Reviewed. Suppression is OK here.")]
        public void AddAuditEntryForUpdateGrp(ResourceIdentity groupRes, ResourceIdentity lastModifiedResource, ResourceIdentityCollection addMembers, ResourceIdentityCollection removeMembers)
        {
            // Nothing is written when both lists are null or empty, and groupRes is not checked
            // for null in that case.
            if ((addMembers == null || (addMembers != null && addMembers.Count == 0))
                && (removeMembers == null || (removeMembers != null && removeMembers.Count == 0)))
            {
                return;
            }

            ArgumentValidator.ValidateForNotNull("groupRes", groupRes);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry entry = new AuditEntry(AuditEntryType.UpdateResource, lastModifiedResource);

            // The group name is filled in before the loops because each description includes it.
            if (string.IsNullOrEmpty(groupRes.Name))
            {
                auditWriter.PopulateResourceName(groupRes);
            }

            // Add entries on updation of group during addition of resources in the group
            this.InternalAuditEntryForGrpUpdate(groupRes, addMembers, auditWriter, entry, ResourceActionType.Added);

            // Add entries on updation of group during removal of resources from the group
            this.InternalAuditEntryForGrpUpdate(groupRes, removeMembers, auditWriter, entry, ResourceActionType.Removed);
        }

        /// <summary>
        /// Gets the audit entry type.
        /// </summary>
        /// <param name="type">Type of resource action.</param>
        /// <param name="resourceType">Type of resource that is added/removed.</param>
        /// <returns>Audit entry type.</returns>
        private static AuditEntryType GetAuditEntryType(ResourceActionType type, ResourceType resourceType)
        {
            // -1 is returned for any action other than Added or Removed.
            AuditEntryType entryType = (AuditEntryType)(-1);
            // A nested group gets the group-to-group entry types; any other type, including case
            // participants, uses the resource-to-group types.
            if (resourceType == ResourceType.Group)
            {
                switch (type)
                {
                    case ResourceActionType.Added:
                        entryType = AuditEntryType.AddGroupToOtherGroup;
                        break;

                    case ResourceActionType.Removed:
                        entryType = AuditEntryType.RemoveGroupFromOtherGroup;
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case ResourceActionType.Added:
                        entryType = AuditEntryType.AddResourceToGroup;
                        break;

                    case ResourceActionType.Removed:
                        entryType = AuditEntryType.RemoveResourceFromGroup;
                        break;
                }
            }

            return entryType;
        }

        /// <summary>
        /// Adds audit entries for update group based on the list of members.
        /// </summary>
        /// <param name="groupRes">Group resource.</param>
        /// <param name="members">Members to be updated.</param>
        /// <param name="auditWriter">Writer object for writing entries.</param>
        /// <param name="entry">AuditEntry object.</param>
        /// <param name="type">Type of resource action.</param>
        private void InternalAuditEntryForGrpUpdate(ResourceIdentity groupRes, ResourceIdentityCollection members, AuditWriter auditWriter, AuditEntry entry, ResourceActionType type)
        {
            if (members != null)
            {
                foreach (ResourceIdentity memberRes in members)
                {
                    // The entry type follows the type of each member, so added groups and added
                    // workers are logged under different types.
                    AuditEntryType auditEntryType = GetAuditEntryType(type, memberRes.ResourceType);

                    if (String.IsNullOrEmpty(memberRes.Name))
                    {
                        // Fills in a missing member name on the caller's identity object before it
                        // is used in the description.
                        auditWriter.PopulateResourceName(memberRes);
                    }

                    entry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(auditEntryType, memberRes.Name, memberRes.Id, groupRes.Name);
                    auditWriter.AddAuditEntry(entry);
                }
            }
        }

        /// <summary>
        /// Writes one audit row per group, built from the updated resource and each group's name.
        /// The entry type depends on the updated resource's type, not the group's.
        /// </summary>
        private static void InternalAddAuditEntryForResUpdate(ResourceIdentity resource, ResourceIdentityCollection groups, AuditWriter auditWriter, AuditEntry entry, ResourceActionType type)
        {
            if (groups != null)
            {
                foreach (ResourceIdentity group in groups)
                {
                    // Depends only on the resource, so the value is the same for every group in
                    // the loop.
                    AuditEntryType auditEntryType = GetAuditEntryType(type, resource.ResourceType);

                    if (String.IsNullOrEmpty(group.Name))
                    {
                        auditWriter.PopulateResourceName(group);
                    }

                    entry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(auditEntryType, resource.Name, resource.Id, group.Name);
                    auditWriter.AddAuditEntry(entry);
                }
            }
        }

        /// <summary>
        /// Validates that the start date lies before the end date.
        /// </summary>
        /// <param name="startDate">The start date of the new resource.</param>
        /// <param name="endDate">The end date of the new resource.</param>
        private void ValidateStartAndEndDates(DateTime? startDate, DateTime? endDate)
        {
            bool startDateDefined = true;
            bool endDateDefined = true;

            // For a nullable value this is true when it has no value, so either date may be
            // omitted.
            if (startDate.Equals(null))
            {
                startDateDefined = false;
            }

            if (endDate.Equals(null))
            {
                endDateDefined = false;
            }

            // The order is checked only when both dates are present.
            if (startDateDefined)
            {
                if (endDateDefined)
                {
                    // start date must be before end date
                    if (DateTime.Compare(startDate.Value, endDate.Value) >= 0)
                    {
                        throw ExceptionHandler.CreateUserException(ServerErrorCodes.StartDateIsInvalid, null);
                    }
                }
            }
        }

        /// <summary>
        /// Validates the managerial level of the supervisor with respect to resource.
        /// </summary>
        /// <param name="resource">The resource whose supervisor has to be validated.</param>
        /// <param name="managerialLevel">Manegerial level of the user.</param>
        private void ValidateSupervisorManagerialLevel(Resource resource, short managerialLevel)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            // Resources with no supervisor, or with an empty supervisor id, skip this check.
            if (resource.Supervisor != null && resource.Supervisor.Id != null && resource.Supervisor.Id.Length > 0)
            {
                ResourceReader resourceReader = new ResourceReader();

                // get Supervisor information
                WorkerResource supervisor = resourceReader.GetWorkerResource(resource.Supervisor, false);

                // If the supervisor cannot be read or has no id, the check passes.
                if (supervisor != null && supervisor.Identity != null && supervisor.Identity.Id != null && supervisor.Identity.Id.Length > 0)
                {
                    // check resource is a user or supervisor is a Group
                    if (supervisor.Identity.ResourceType == ResourceType.Group)
                    {
                        // no further processing required
                        return;
                    }
                    else
                    {
                        // if supervisor's managerial level is currently greater than or equal to resources managerial level
                        // update might fail, so throw an exception.
                        if (supervisor.ManagerialLevel >= managerialLevel)
                        {
                            throw ExceptionHandler.CreateUserException(ServerErrorCodes.SupervisorManagerialLevelNotComplient, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates the managerial level of the resource with respect to its subordinates.
        /// </summary>
        /// <param name="resource">Resource to be validated.</param>
        /// <param name="managerialLevel">Resource managerial level.</param>
        private void ValidateManagerialLevelForSubordinates(Resource resource, short managerialLevel)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ResourceReader resourceReader = new ResourceReader();

            // Any direct subordinate returned for this managerial level blocks the change.
            SubordinateCollection subordinates = resourceReader.GetDirectSubordinatesUsingManagerialLevel(resource.Identity, managerialLevel, false);

            if (subordinates != null && subordinates.Count > 0)
            {
                // generate a user exception.
                throw ExceptionHandler.CreateUserException(ServerErrorCodes.ManagerialLevelNotComplientWithSubordinate, null);
            }
        }

        /// <summary>
        /// Process the explored groups.
        /// </summary>
        /// <param name="exploredGroups">Processed group ids.</param>
        /// <param name="internalResource">identifies the origin of the resources</param>
        /// <param name="isImport">This defines if the group member will be added to temporary table (true) in case of import, if (false) to the database.</param>
        private void ProcessExploredGroups(StringCollection exploredGroups, bool internalResource, bool isImport)
        {
            // Records groups already rebuilt, so a group listed several times is rebuilt only
            // once.
            StringCollection processed = new StringCollection();
            if (exploredGroups != null)
            {
                foreach (string groupIdVal in exploredGroups)
                {
                    string groupId = groupIdVal;
                    if (processed.Find(
                        id => id == groupId) == null)
                    {
                        // Process duplicates
                        if (exploredGroups.Count(item => item == groupId) > 1)
                        {
                            processed.Add(groupIdVal);
                            StringCollection newExploredGroups = new StringCollection();
                            // The members passed in are replaced inside ModifyGroup, which reloads
                            // them from the database because getMembers is true.
                            WorkerGroupResourceMemberCollection directMembers = new WorkerGroupResourceMemberCollection();
                            // A new explored list is used so this rebuild does not add to the list
                            // being walked by the foreach.
                            this.ModifyGroup(ref groupId, internalResource, true, isImport, newExploredGroups, directMembers);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates the case participant in case some failure occurs when adding participant.
        /// </summary>
        /// <param name="resource">case participant identity.</param>
        private void ValidateCaseParticipant(WorkerResource resource)
        {
            if (resource.Identity.ResourceType != ResourceType.CaseParticipant)
            {
                throw ExceptionHandler.CreateUserException(ServerErrorCodes.InvalidCaseParticipantResource, null);
            }

            // Email is required because SetCaseParticipantDetails copies it into NTName.
            if (string.IsNullOrEmpty(resource.EmailAddress))
            {
                throw ExceptionHandler.CreateUserException(ServerErrorCodes.EmailAddressRequired, null);
            }

            // Already checked as an argument in AddCaseParticipant; this check also covers
            // UpdateCaseParticipant.
            if (string.IsNullOrEmpty(resource.Category.Id))
            {
                throw ExceptionHandler.CreateUserException(ServerErrorCodes.CategoryRequired, null);
            }

            this.ValidateStartAndEndDates(resource.StartDate, resource.EndDate);
            this.ValidatePersona(resource);
        }

        /// <summary>
        /// Validates the persona associated with case participant resource if persona not yet created, throws the user exception for it.
        /// </summary>
        /// <param name="resource">The resource.</param>
        private void ValidatePersona(WorkerResource resource)
        {
            if (resource.PersonaIdentity != null)
            {
                // Only checked when an id or a name is given; an identity with neither is
                // accepted.
                if (!string.IsNullOrEmpty(resource.PersonaIdentity.Id) || !string.IsNullOrEmpty(resource.PersonaIdentity.Name))
                {
                    PersonaReader personaReader = new PersonaReader();
                    // The lookup result is used without a null check; an empty id means no persona
                    // matched.
                    string newId = personaReader.GetPersona(resource.PersonaIdentity).Identity.Id;

                    if (string.IsNullOrEmpty(newId))
                    {
                        throw ExceptionHandler.CreateUserException(ServerErrorCodes.InvalidNotificationData, null);
                    }
                }
            }
        }

        /// <summary>
        /// Modifies the existing group to have the exact same operation configuration as the supplied group.
        /// </summary>
        /// <param name="groupId">Group to be selected for modifcation</param>
        /// <param name="internalResource">Resource is part of the installation or not.</param>
        /// <param name="getMembers">Gets or sets the resource member.</param>
        /// <param name="isImport">This defines if the group member will be added to temporary table (true) in case of import, if (false) to the database.</param>
        /// <param name="exploredGroups">Group which had already been analyzed and updated.</param>
        /// <param name="directMembers">All direct members in the new Group</param>
        private void ModifyGroup(ref string groupId, bool internalResource, bool getMembers, bool isImport, StringCollection exploredGroups, WorkerGroupResourceMemberCollection directMembers)
        {
            ArgumentValidator.ValidateForNotNull(nameof(exploredGroups), exploredGroups);

            ResourceWriter resourceWriter = new ResourceWriter();
            // With getMembers set, the caller's members are ignored and the stored direct members
            // are used. Without it, the supplied members are used and the group is recorded in the
            // explored list.
            if (getMembers)
            {
                ResourceReader resourceReader = new ResourceReader();
                directMembers = resourceReader.GetDirectGroupMembers(groupId);
            }
            else
            {
                exploredGroups.Add(groupId);
            }

            // false makes the writer rebuild the group rather than delete it.
            bool deleteGroup = false;
            resourceWriter.ModifyGroup(ref groupId, internalResource, getMembers, isImport, directMembers, deleteGroup);
            // Walks up to the groups that contain this one, so their membership reflects the
            // change.
            this.ModifyAssociatedGroups(ref groupId, exploredGroups, internalResource, isImport);
        }

        /// <summary>
        /// Updates the group to have the exact same operation configuration as the supplied group for all the associated sub groups.
        /// </summary>
        /// <param name="groupId">Group to be used for scanning for the operations.</param>
        /// <param name="exploredGroups">Group which had already been analyzed and updated.</param>
        /// <param name="internalResource">Resource is part of the installation or not.</param>
        /// <param name="isImport">This defines if the group member will be added to temporary table (true) in case of import, if (false) to the database.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "ok")]
        private void ModifyAssociatedGroups(ref string groupId, StringCollection exploredGroups, bool internalResource, bool isImport)
        {
            ResourceReader resourceReader = new ResourceReader();
            // Each id returned is a group that contains groupId.
            StringCollection associatedGroups = resourceReader.GetAssociatedGroupsResourceIds(groupId);
            if (associatedGroups != null
                && associatedGroups.Count > 0)
            {
                foreach (string id in associatedGroups)
                {
                    string tempGroupId = id;
                    if (exploredGroups != null)
                    {
                        // A group already seen is still added again, so the repeat count tells
                        // ProcessExploredGroups to rebuild it later, but it is not walked again.
                        // This also stops the recursion on cycles.
                        if (exploredGroups.Find(
                            tmpId => tmpId == tempGroupId) != null)
                        {
                            exploredGroups.Add(id);
                            continue;
                        }
                        else
                        {
                            exploredGroups.Add(id);
                        }
                    }

                    WorkerGroupResourceMemberCollection directMembers = new WorkerGroupResourceMemberCollection();
                    // Each containing group is rebuilt from its stored members, then its own
                    // containing groups are walked, sharing one explored list.
                    this.ModifyGroup(ref tempGroupId, internalResource, true, isImport, exploredGroups, directMembers);
                }
            }
        }

        /// <summary>
        /// Deletes from associated groups.
        /// </summary>
        /// <param name="groupResourceId">Group resource id to be searched for the parent groups for deletion.</param>
        private void DeleteFromAssociatedGroups(string groupResourceId)
        {
            // A separate processor instance is used; it keeps no state, so the results match using
            // this one.
            ResourceProcessor resourceProcessor = new ResourceProcessor();
            WorkerGroupResourceMemberCollection deletedResource = null;
            ResourceReader resourceReader = new ResourceReader();
            deletedResource = resourceReader.GetAssociatedGroupsDetails(groupResourceId);
            if (deletedResource != null
                && deletedResource.Count > 0)
            {
                foreach (WorkerGroupResourceMember member in deletedResource)
                {
                    // internalResource is always true here. Each parent group is rebuilt from its
                    // direct members minus the deleted group.
                    resourceProcessor.RemoveResourceFromGroup(groupResourceId, member.ParentGroupId, true);
                }
            }
        }

        /// <summary>
        /// Sets the case participant details.
        /// </summary>
        /// <param name="resource">Resouce to be updated.</param>
        private void SetCaseParticipantDetails(WorkerResource resource)
        {
            resource.Server.Id = ServerSettings.ServerId;
            resource.Identity.ResourceType = ResourceType.CaseParticipant;
            // Min 10 and max 1 are deliberate fixed values that still pass ValidateResource's
            // 1..10 range checks on each bound.
            resource.SkillLevelMin = 10;
            resource.SkillLevelMax = 1;
            resource.SecurityLevel = 1;
            resource.ManagerialLevel = 99;
            resource.VariableCostPeriod = PeriodType.Hours;

            if (resource.WorkingGroup != null)
            {
                // Participants never keep a working group; the id is blanked rather than the
                // reference cleared.
                resource.WorkingGroup.Id = string.Empty;
            }

            // A caller-supplied key is kept; a new one is generated only when it is null or empty.
            if (string.IsNullOrEmpty(resource.SecurityKey))
            {
                resource.SecurityKey = BinaryConverter.GenerateGuid();
            }

            // The email address doubles as the NT name, so changing the email changes the login
            // name on update.
            resource.NTName = resource.EmailAddress;
        }

        /// <summary>
        /// Gets the complete set of linked groups based on the starting parent group.
        /// </summary>
        /// <param name="parentGroupId">The ID of the parent group for which to find all related groups.</param>
        /// <returns>A <see cref="StringCollection"/> of group IDs.</returns>
        private StringCollection GetAllAssociatedGroups(string parentGroupId)
        {
            ResourceReader resourceReader = new ResourceReader();

            StringCollection exploredGroups = new StringCollection();
            // The start group is first, so callers adding members also write to it in the ancestor
            // loop.
            exploredGroups.Add(parentGroupId);

            // Breadth-first over a growing list; the count is read again each pass, so groups
            // appended later are visited too.
            for (int i = 0; i < exploredGroups.Count; i++)
            {
                string groupId = exploredGroups[i];
                StringCollection associatedGroups = resourceReader.GetAssociatedGroupsResourceIds(groupId);
                if (associatedGroups != null && associatedGroups.Count > 0)
                {
                    // Adding only unique ids means each group is visited once, which also ends the
                    // loop when containment forms a cycle.
                    exploredGroups.AddUniqueRange(associatedGroups);
                }
            }

            return exploredGroups;
        }

        /// <summary>
        /// Deletes a specified group.
        /// </summary>
        /// <param name="groupIdToBeDeleted">Resource id of the group to be deleted.</param>
        private void DeleteGroup(string groupIdToBeDeleted)
        {
            WorkerGroupResourceMemberCollection directMembers = new WorkerGroupResourceMemberCollection();
            ResourceWriter resourceWriter = new ResourceWriter();
            bool deleteGroup = true;

            // With deleteGroup true and no members, the writer removes the group's membership; the
            // id may be rewritten through ref.
            resourceWriter.ModifyGroup(ref groupIdToBeDeleted, true, false, false, directMembers, deleteGroup);

            // All of the members of other groups containing this group had their members deleted. Now add them
            // back using any remaining direct member groups they have.
            this.DeleteFromAssociatedGroups(groupIdToBeDeleted);
        }

        /// <summary>
        /// Removes group resource(s) from a given group.
        /// </summary>
        /// <param name="groupId">The ID of group from which a group is to be removed.</param>
        /// <param name="removeResourceIds">Resource ID(s) to be removed.</param>
        /// <param name="internalResource">TA Resources value.</param>
        /// <param name="directMembers">Direct group members</param>
        /// <returns>Count of removed resource.</returns>
        private bool RemoveGroupResourcesFromGroup(string groupId, ResourceIdentityCollection removeResourceIds, bool internalResource, WorkerGroupResourceMemberCollection directMembers)
        {
            // Members are matched ignoring case and removed from the caller's list in place, so
            // the remaining list becomes the group's new direct membership.
            int impactedMembers = directMembers.RemoveAll(
                x => removeResourceIds.Any(
                        y => string.Compare(y.Id, x.MemberResourceId, StringComparison.OrdinalIgnoreCase) == 0));

            if (impactedMembers > 0)
            {
                StringCollection impactedGroups = new StringCollection();
                // Rebuilds the group from the remaining members and records its containing groups
                // for the duplicate pass.
                ModifyGroup(ref groupId, internalResource, false, false, impactedGroups, directMembers);
                this.ProcessExploredGroups(impactedGroups, internalResource, false);
            }

            // Returns true only when something was removed; UpdateGroupMembers then skips the
            // separate add because the rebuild already included the new members.
            return impactedMembers > 0;
        }

        /// <summary>
        /// Removes worker resources(s) from a given group.
        /// </summary>
        /// <param name="groupId">The ID of group from which a group is to be removed.</param>
        /// <param name="removeResourceIds">Resource ID(s) to be removed.</param>
        private void RemoveWorkerResourcesFromGroup(string groupId, ResourceIdentityCollection removeResourceIds)
        {
            StringCollection associatedGroups = this.GetAllAssociatedGroups(groupId);
            ResourceWriter resourceWriter = new ResourceWriter();

            // The cache is shared across all removals so member lists for the same groups are
            // loaded once; it is null when nothing is to be removed.
            Dictionary<string, WorkerGroupResourceMemberCollection> cachedMembersDictionary = removeResourceIds.Count > 0 ? new Dictionary<string, WorkerGroupResourceMemberCollection>() : null;
            foreach (ResourceIdentity memberRes in removeResourceIds)
            {
                // Each worker is removed from this group and from every group that contains it.
                resourceWriter.RemoveWorkerResourceFromGroups(groupId, memberRes.Id, associatedGroups, ref cachedMembersDictionary);
            }
        }

        /// <summary>
        /// Updates the members of the group.
        /// </summary>
        /// <param name="groupId">Group ID.</param>
        /// <param name="internalResource">Resource is part of the installation or not.</param>
        /// <param name="removeResourceIds">Resources to be removed.</param>
        /// <param name="newResourceIds">Resource to be added.</param>
        /// <param name="validateAssociatedMembers">Group associated members are validated or not.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "all strings can not be defined in resource file")]
        private void UpdateGroupMembers(string groupId, bool internalResource, ResourceIdentityCollection removeResourceIds, ResourceIdentityCollection newResourceIds, bool validateAssociatedMembers)
        {
            bool deleteGroup = false;

            if (removeResourceIds != null && removeResourceIds.Count > 0)
            {
                // Large removals, meaning more than 50 members, or any nested-group removal, take
                // the full rebuild path instead of removing workers one by one.
                deleteGroup = removeResourceIds.Count > 50
                            || removeResourceIds.Exists(x => x.ResourceType == ResourceType.Group);

                if (deleteGroup)
                {
                    ResourceReader resourceReader = new ResourceReader();

                    // Get the current direct members of the group
                    WorkerGroupResourceMemberCollection directMembers = resourceReader.GetDirectGroupMembers(groupId);

                    // Append the complete list of resources that should be direct members of the group.
                    // This list in the stored procedure should include the direct new members,
                    // the direct existing members that should not be deleted, and all members of
                    // associated groups already in the database.
                    directMembers.AddRange(this.GetDirectMembers(groupId, internalResource, newResourceIds));
                    // If none of the removal ids matched a direct member, this returns false and
                    // the new members are added again through AddResourcesToGroup below.
                    deleteGroup = this.RemoveGroupResourcesFromGroup(groupId, removeResourceIds, internalResource, directMembers);
                }
                else
                {
                    this.RemoveWorkerResourcesFromGroup(groupId, removeResourceIds);
                }
            }

            // Skipped after a successful rebuild, since the new members were already part of it;
            // otherwise runs even when nothing was removed.
            if (!deleteGroup && newResourceIds != null)
            {
                // isImport is fixed to false, so new members go straight to the database.
                this.AddResourcesToGroup(groupId, newResourceIds, internalResource, false, validateAssociatedMembers);
            }
        }

        /// <summary>
        /// Gets the direct group members.
        /// </summary>
        /// <param name="groupId">Group Id</param>
        /// <param name="internalResource">Resource is part of the installation or not.</param>
        /// <param name="newResourceIds">New Resource Ids</param>
        /// <returns>Direct group members.</returns>
        private WorkerGroupResourceMemberCollection GetDirectMembers(string groupId, bool internalResource, ResourceIdentityCollection newResourceIds)
        {
            WorkerGroupResourceMemberCollection directMembers = new WorkerGroupResourceMemberCollection();
            if (newResourceIds != null && newResourceIds.Count > 0)
            {
                directMembers.AddDirectMembers(newResourceIds, groupId, internalResource);
            }

            return directMembers;
        }

        /// <summary>
        /// Builds the rows needed to add one member to a group. The member's direct row is appended
        /// to groupResources; the returned runtime members are the member itself for a worker, or
        /// the workers reached through it for a group, all marked with the parent group.
        /// </summary>
        /// <param name="parentGroupId">The ID of the group the member is added to.</param>
        /// <param name="resourceId">The ID of the member to add.</param>
        /// <param name="resourceInternal">Identifies whether the member is inside this installation.</param>
        /// <param name="getMemberType">Read the member type from the database instead of using memberType.</param>
        /// <param name="memberType">The type of the member, used when getMemberType is false.</param>
        /// <param name="groupResources">Direct rows for the parent group; the member's row is appended.</param>
        /// <returns>Runtime members to be written into the parent group and the groups containing it.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "ok")]
        private WorkerGroupResourceMemberCollection GetAssociatedResourcesWithMember(ref string parentGroupId, ref string resourceId, bool resourceInternal, bool getMemberType, ResourceType memberType, ref WorkerGroupResourceMemberCollection groupResources)
        {
            ResourceReader resourceReader = new ResourceReader();
            if (getMemberType)
            {
                ResourceTypeSearch resourceTypeSearch = resourceReader.GetResourceType(resourceId);
                if (resourceTypeSearch == null || !resourceTypeSearch.Found)
                {
                    throw ExceptionHandler.CreateUserException(ServerErrorCodes.InvalidGroupMember, null);
                }

                memberType = resourceTypeSearch.ResourceType;
            }

            // Case types and role types are stored as groups, as in AddGroupMembers.
            if (memberType == ResourceType.CaseType || memberType == ResourceType.RoleType)
            {
                memberType = ResourceType.Group;
            }

            WorkerGroupResourceMember member = new WorkerGroupResourceMember();
            member.ParentGroupId = parentGroupId;
            member.SourceResourceId = parentGroupId;
            member.MemberResourceId = resourceId;
            member.Internal = resourceInternal;
            member.ResourceType = (short)memberType;
            groupResources.Add(member);

            WorkerGroupResourceMemberCollection runtimeMembers = new WorkerGroupResourceMemberCollection();
            if (memberType == ResourceType.Group)
            {
                WorkerGroupResourceMemberCollection associatedWorkers = resourceReader.GetResourcesAssociatedWithGroup(resourceId);
                if (associatedWorkers != null)
                {
                    foreach (WorkerGroupResourceMember worker in associatedWorkers)
                    {
                        worker.ParentGroupId = parentGroupId;
                        worker.ResourceType = (short)ResourceType.Worker;
                        runtimeMembers.Add(worker);
                    }
                }
            }
            else
            {
                WorkerGroupResourceMember runtimeMember = new WorkerGroupResourceMember();
                runtimeMember.ParentGroupId = parentGroupId;
                runtimeMember.SourceResourceId = parentGroupId;
                runtimeMember.MemberResourceId = resourceId;
                runtimeMember.Internal = resourceInternal;
                runtimeMember.ResourceType = (short)memberType;
                runtimeMembers.Add(runtimeMember);
            }

            return runtimeMembers;
        }

        /// <summary>
        /// Add Members to the group
        /// </summary>
        /// <param name="parentGroupId">Group Id</param>
        /// <param name="isImport">This defines if the group member will be added to temporary table (true) in case of import, if (false) to the database.</param>
        /// <param name="groupResources">Member to be added.</param>
        /// <param name="runtimeMembers">Group Resources after evaluating all the associated groups and removing the duplicates.</param>
        /// <param name="exploredGroups">Collection of associated group information.</param>
        /// <param name="validateMembers">Validation of member is required or not.</param>
        private void AddMembers(string parentGroupId, bool isImport, WorkerGroupResourceMemberCollection groupResources, WorkerGroupResourceMemberCollection runtimeMembers, StringCollection exploredGroups, bool validateMembers)
        {
            try
            {
                ResourceWriter resourceWriter = new ResourceWriter();
                // Direct rows go only to the parent group.
                if (groupResources.Count > 0)
                {
                    resourceWriter.AddResourcesToDatabase(parentGroupId, groupResources, isImport, validateMembers);
                }

                // The same runtime members are written into every group in exploredGroups, which
                // begins with the parent itself.
                if (runtimeMembers.Count > 0 && exploredGroups.Count > 0)
                {
                    foreach (string exploredGroup in exploredGroups)
                    {
                        resourceWriter.AddResourcesToDatabase(exploredGroup, runtimeMembers, isImport, validateMembers);
                    }
                }
            }
            catch (SqlException e)
            {
                // Unlike AddGroupMembers, failures here are raised during imports as well.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ServerErrorCodes.ErrorInsertingGroupMemberAlreadyExist, e);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ServerErrorCodes.ErrorInsertingGroupMember, e);
                }
            }
        }
    }
}
