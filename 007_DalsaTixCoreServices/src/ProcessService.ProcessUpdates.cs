namespace DalsaTix.Core.Services
{
    using System;
    using System.Globalization;
    using System.ServiceModel;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Audit;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Audit;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.SourceControl;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.SourceControl;
    using DalsaTix.Core.Users;
    using DalsaTix.Core.Variables;

    /// <summary>
    /// This class represents the implementation of Process Server services.
    /// </summary>
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {

        /// <summary>
        /// Determines whether the variable to be deleted (or cloned) is in use (associated) with other process, subprocess or activity.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">Identity of the process to be deleted/cloned</param>
        /// <param name="processType">Process type of the process to be deleted/cloned</param>
        /// <param name="variableIdentity">Identity of the variable</param>
        /// <returns>True if the variable is in use; otherwise False</returns>
        public bool IsVariableInUseAssocProcesses(string sessionId, ProcessIdentity processIdentity, ProcessType processType, VariableIdentity variableIdentity)
        {
            bool isVariableInUse = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);

                isVariableInUse = new ProcessReader().IsVariableInUseAssocProcesses(processIdentity, processType, variableIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return isVariableInUse;
        }

        /// <summary>
        /// Gets a collection of variables associated with a case.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">The ProcessIdentity object used to identify the case</param>
        /// <param name="dataFormat">The DataFormat in which the variables need to be retrieved</param>
        /// <returns>The VariableCollection containing the variables associated with the case</returns>
        public VariableCollection GetProcessVariables(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat)
        {
            VariableCollection processVariables = new VariableCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                SessionValidator.Validate(ref sessionId);

                VariableReader variableReader = new VariableReader();
                ProcessReader processReader = new ProcessReader();

                ProcessSummary processSummary = new ProcessSummary();
                processSummary.Identity = processIdentity;

                if (processIdentity.Version == 0.0)
                {
                    ProcessVersion processVersion = processReader.GetLatestProcessVersion(processIdentity, ProcessStatusType.All, false);
                    processIdentity.Version = processVersion.LatestVersion;
                }

                processSummary.Identity.Version = processIdentity.Version;
                processSummary.Identity.Id = processIdentity.Id;
                processSummary.AssociatedCase = processReader.GetAssociatedCaseIdAndVersionOfMap(processIdentity);

                processVariables = variableReader.GetProcessVariables(processSummary, dataFormat, true, true, true, true, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return processVariables;
        }

        /// <summary>
        /// Marks a skin as locked by the current logged-on user.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="skin">The Skin object containing the Skin Id and GUID values</param>
        public void LockSkin(string sessionId, Skin skin)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("skin", skin);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().LockSkin(resourceIdentity.Id, skin);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets collection of SkinSummary2 objects.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="skinFilter">The SkinFilter object</param>
        /// <returns>A SkinSummary2Collection object</returns>
        public SkinSummary2Collection GetSkins(string sessionId, SkinFilter skinFilter)
        {
            SkinSummary2Collection skinCollection = new SkinSummary2Collection();

            try
            {
                ArgumentValidator.ValidateForNotNull("skinFilter", skinFilter);
                SessionData sessionData = new SessionData();

                if (!skinFilter.IgnoreACLCheck)
                {
                    sessionData = SessionValidator.Validate3(ref sessionId, AclType.Write, PermissionType.Read);
                }
                else
                {
                    sessionData = SessionValidator.Validate3(ref sessionId);
                }

                skinFilter.ResourceIdentity = sessionData.ResourceIdentity;
                CategoryAccessor categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(skinFilter.CategoryIdentity, skinFilter.ResourceIdentity);
                skinCollection = new ProcessReader().GetSkinsByCategory(skinFilter);

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.OAuth && sessionData.LogOnProtocol != LogOnProtocol.AuthScheme)
                {
                    LocalizationHelper.LocalizeSkinSummary2Collection(skinCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skinCollection;
        }

        /// <summary>
        /// Returns all the skins for the given template sorted alphabetically
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="templateId">Template Id</param>
        /// <returns>A SkinCollection object</returns>
        public SkinCollection GetSkinsByTemplate(string sessionId, string templateId)
        {
            SkinCollection skins = new SkinCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("templateId", templateId);
                SessionValidator.Validate(ref sessionId);
                skins = new ProcessReader().GetSkinsByTemplate(templateId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skins;
        }

        /// <summary>
        /// Gets all the versions of a particular skin.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="skinSummary">The SkinSummary object containing the skin name, GUID, and the template it is associated with</param>
        /// <returns>A SkinIdentityCollection object</returns>
        public SkinIdentityCollection GetSkinVersions(string sessionId, SkinSummary skinSummary)
        {
            SkinIdentityCollection skinVersions = new SkinIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("skinSummary", skinSummary);
                Skin skin = new Skin();
                skin.SkinId = skinSummary.Id;
                skin.SkinName = skinSummary.Name;
                skin.Description = skinSummary.Description;
                skin.Version = skinSummary.Version;

                if (skinSummary.ProcessTemplate != null)
                {
                    skin.ProcessId = skinSummary.ProcessTemplate.Id;
                    skin.ProcessVersion = skinSummary.ProcessTemplate.Version;
                }

                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);

                ProcessReader processReader = new ProcessReader();
                SkinCollection skins = processReader.GetSkinVersions(skin);

                foreach (Skin skinData in skins)
                {
                    SkinIdentity skinIdentity = new SkinIdentity();
                    skinIdentity.Id = skinData.SkinId;
                    skinIdentity.Name = skinData.SkinName;
                    skinIdentity.Version = skinData.Version;

                    skinVersions.Add(skinIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skinVersions;
        }

        /// <summary>
        /// Gets all the versions of a skin
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="skinSummary">The SkinSummary object containing the skin name, GUID, and the template it is associated with</param>
        /// <returns>A SkinSummary2Collection object</returns>
        public SkinSummary2Collection GetSkinVersions2(string sessionId, SkinSummary skinSummary)
        {
            SkinSummary2Collection skinVersions = new SkinSummary2Collection();

            try
            {
                ArgumentValidator.ValidateForNotNull("skinSummary", skinSummary);
                Skin skin = new Skin();
                skin.SkinId = skinSummary.Id;
                skin.SkinName = skinSummary.Name;
                skin.Description = skinSummary.Description;
                skin.Version = skinSummary.Version;

                if (skinSummary.ProcessTemplate != null)
                {
                    skin.ProcessId = skinSummary.ProcessTemplate.Id;
                    skin.ProcessVersion = skinSummary.ProcessTemplate.Version;
                }

                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);

                ProcessReader processReader = new ProcessReader();
                SkinCollection skins = processReader.GetSkinVersions(skin);

                foreach (Skin skinData in skins)
                {
                    SkinSummary2 skinSummary2 = new SkinSummary2();
                    skinSummary2.SkinIdentity = new SkinIdentity() { Name = skinData.SkinName, Id = skinData.SkinId, Version = skinData.Version };
                    skinSummary2.LastModified = new ResourceIdentity() { Name = skinData.LastModifiedUserName, Id = skinData.LastModifiedUser };
                    skinSummary2.LastModifiedDate = skinData.LastModifiedDate;
                    skinSummary2.Comments = skinData.Comments;

                    skinVersions.Add(skinSummary2);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skinVersions;
        }

        /// <summary>
        /// Returns True if any map exist for the given process template.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processTemplate">The ProcessTemplate object</param>
        /// <returns>True if any map exist for the given process template and false in all other cases</returns>
        public bool IsProcessTemplateExists(string sessionId, ProcessTemplate processTemplate)
        {
            bool isTemplateExists = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);
                SessionValidator.Validate(ref sessionId);
                isTemplateExists = new ProcessReader().IsProcessTemplateExists(processTemplate);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return isTemplateExists;
        }

        /// <summary>
        /// Unlocks a process overriding lock acquired by other users, if any.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">Identity of the unlocking Process</param>
        public void UnlockProcessForce(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Alterable, PermissionType.Write);

                if (GlobalSettings.isSourceControlEnabled)
                {
                    ProcessType processType = (ProcessType)GetMapProcessType(sessionId, processIdentity.Id);
                    checkIfProcessIsCheckedOut(processIdentity, processType, false);
                }

                new ProcessWriter().UnlockProcessForce(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Unlocks a specified skin.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="skin">The Skin object containing the Skin Id and GUID values</param>
        public void UnlockSkin(string sessionId, Skin skin)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("skin", skin);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().UnlockSkin(resourceIdentity.Id, skin);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Unlocks a skin overiding the lock acquired by other users, if any.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="skin">The Skin object containing the SkinId and GUID values.</param>
        public void UnlockSkinForce(string sessionId, Skin skin)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("skin", skin);
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                new ProcessWriter().UnlockSkinForce(skin);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Adds the budget for the specified process.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">The identity of the process for which the budget needs to be added</param>
        /// <param name="budget">The budget to be added to the
        /// process</param>
        public void UpdateBudgetForProcess(string sessionId, ProcessIdentity processIdentity, Budget budget)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("budget", budget);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().UpdateBudgetForProcess(processIdentity, budget);

                // after updation the process the map should refresh from the cache
                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);

                AuditExecutor.AddProcessPropertyUpdatedAuditLog("Budget", processIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Adds the expected cost for the specified process.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">The identity of the process for which the expected cost needs to be added</param>
        /// <param name="expectedCost">The expected cost associated
        /// with the process execution</param>
        public void UpdateExpectedCostForProcess(string sessionId, ProcessIdentity processIdentity, double expectedCost)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().UpdateExpectedCostForProcess(processIdentity, expectedCost);

                // after updation the process the map should refresh from the cache
                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);

                AuditExecutor.AddProcessPropertyUpdatedAuditLog("Expected Cost", processIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Adds the expected duration for the specified process.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">The identity of the process for which the expected duration needs to be added</param>
        /// <param name="duration">The expected duration to be added to the process</param>
        public void UpdateExpectedDurationForProcess(string sessionId, ProcessIdentity processIdentity, Duration duration)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("duration", duration);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().UpdateExpectedDurationForProcess(processIdentity, duration);

                // after updation the process the map should refresh from the cache
                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);

                AuditExecutor.AddProcessPropertyUpdatedAuditLog("Expected Duration", processIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Adds the priority for the specified process.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">The identity of the process for which the priority needs to be added.</param>
        /// <param name="priority">The priority associated with the process</param>
        public void UpdatePriorityForProcess(string sessionId, ProcessIdentity processIdentity, short priority)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().UpdatePriorityForProcess(processIdentity, priority);

                // after updation the process the map should refresh from the cache
                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);

                AuditExecutor.AddProcessPropertyUpdatedAuditLog("Priority", processIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates roles.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">Identity of the process</param>
        /// <param name="roles">Collection of roles to be updated</param>
        /// <param name="serverId"> server Id</param>
        public void UpdateRoles(string sessionId, ProcessIdentity processIdentity, RoleCollection roles, string serverId)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("roles", roles);
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().UpdateRoles(processIdentity, roles, serverId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Replaces Process role members.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="processIdentity">Instance of ProcessIdentity class</param>
        /// <param name="roleIdentity">Instance of RoleIdentity class</param>
        /// <param name="resources">Instance of ResourceIdentityCollection Specifies a collection of resources that will replace the existing role membership of Process role</param>
        public void ReplaceProcessRoleMembers(string sessionId, ProcessIdentity processIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().ReplaceProcessRoleMembers(processIdentity, roleIdentity, resources);

                // after updation the process the map should refresh from the cache
                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates the resources for the specified process.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="businessProcess">The resources assigned to the process are updated</param>
        public void UpdateActivityResourcesForProcess(string sessionId, Process businessProcess)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("businessProcess", businessProcess);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                SourceControlReader sourceControlReader = new SourceControlReader();
                SourceControlItemSummary sourceControlItemSummary = new SourceControlItemSummary();
                if (GlobalSettings.isSourceControlEnabled && businessProcess.ProcessIdentity != null && !businessProcess.IgnoreSourceControlItemCheckOutWarning)
                {
                    sourceControlItemSummary.SourceControlItemIdentity.Id = businessProcess.ProcessIdentity.Id;
                    sourceControlReader.CheckIfItemInSourceControlOrCheckedOutToDifferentResource(sourceControlItemSummary, resourceIdentity);
                }

                new ProcessWriter().UpdateActivityResourcesForProcess(businessProcess);

                AuditExecutor.AddProcessAuditLog(AuditEntryType.UpdatedResourcesToProcess, businessProcess.ProcessIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the entity relationship data of a SPP entity definition.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="sppEntityDefinitionIdentity">SPP entity definition identity</param>
        /// <returns> EntityRelationshipData </returns>
        public EntityRelationshipData GetSPPEntityRelationshipData(string sessionId, SPPEntityDefinitionIdentity sppEntityDefinitionIdentity)
        {
            EntityRelationshipData childDataCollection = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("sppEntityDefinitionIdentity", sppEntityDefinitionIdentity);
                SessionValidator.Validate(ref sessionId);

                childDataCollection = new ProcessReader().GetSppEntityRelationshipData(sppEntityDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return childDataCollection;
        }

        /// <summary>
        /// Updates the resources for the specified activity.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="nodeIdentity">The identity of the activity for which the resources need to be added.</param>
        /// <param name="activityResources">The ActivityResources object that needs to be added for the specified
        /// activity.</param>
        /// <param name="processIdentity">Identity of the process</param>
        /// <param name="serverId">server Id</param>
        public void UpdateActivityResourcesForNode(string sessionId, NodeIdentity nodeIdentity, ActivityResources activityResources, ProcessIdentity processIdentity, string serverId)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("activityResources", activityResources);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("serverId", serverId);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);

                new ProcessWriter().UpdateActivityResourcesForNode(nodeIdentity, activityResources, processIdentity, serverId);

                // after updation the process the map should refresh from the cache
                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);

                AuditExecutor.AddActivityPropertyUpdatedAuditLog("Resources", nodeIdentity, processIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Validates that the given map is not a System MAp or a map created by outdated api
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="processIdentity">Represents map details (id and version)</param>
        /// <returns>True validates the condition else false</returns>
        public bool ValidateCaseDefinitionCanBeCopied(string sessionId, ProcessIdentity processIdentity)
        {
            bool isValid = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                isValid = new ProcessReader().ValidateCaseDefinitionCanBeCopied(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return isValid;
        }

        /// <summary>
        /// Perform case assessment and case selection for sampling and case assignment for checking.
        /// </summary>
        /// <param name="sessionId"> User session id</param>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <returns>bool</returns>
        public bool PerformSampling(string sessionId, JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId);

                short checkSelectSelectionForSampling = 0;
                JobReader jobReader = new JobReader();
                JobWriter jobWriter = new JobWriter();
                ResourceReader resourceReader = new ResourceReader();
                ProcessReader processReader = new ProcessReader();
                ProcessWriter processWriter = new ProcessWriter();
                JobSamplingAndChecking jobSamplingInfo = jobReader.GetJobSamplingAndChecklingInfo(jobIdentity);

                //// job not found, or job is not valid (case assessment should not be done for an invalid job)
                if (jobSamplingInfo == null)
                {
                    return false;
                }

            // LEVEL_ALL  =  -1
                short LEVEL_ALL = -1;
                SkillLevelProcessRatio skillLevelProcessRatio = resourceReader.GetSkillLevelProcessRatioForLevelAndType(jobSamplingInfo.ProcessIdentity, LEVEL_ALL, (short)SkillLevelProcessRatioType.Sampling);

                //// no rule based sampling is on
                if (skillLevelProcessRatio == null)
                {
                    return false;
                }

                //// job is already assessed for sampling or selected for checking
                if (jobSamplingInfo.AssessedForSampling == 1 || jobSamplingInfo.SelectedForChecking == 1)
                {
                    return false;
                }

                processWriter.IncrementProcessSamplingAssessedCount(jobSamplingInfo.ProcessIdentity);

                //// Check if the current value of percentage of cases selected is less than % on rule
                //// If true, set td32_jobs.md32_selected_for_sampling = 1
                ProcessSampling processSampling = new ProcessSampling();
                processSampling = processReader.ReadProcessSamplingData(jobSamplingInfo.ProcessIdentity);

                if ((Convert.ToDouble(processSampling.NumberSelected, CultureInfo.InvariantCulture) / processSampling.NumberAssessed) * 100 < skillLevelProcessRatio.Value)
                {
                    checkSelectSelectionForSampling = 1;
                }
                else
                {
                    checkSelectSelectionForSampling = 0;
                }

                jobWriter.SetJobSelectedForSampling(jobIdentity, checkSelectSelectionForSampling);
                if (checkSelectSelectionForSampling == 1)
                {
                    processWriter.IncrementProcessSamplingSelectedCount(jobSamplingInfo.ProcessIdentity);
                }

                return Convert.ToBoolean(checkSelectSelectionForSampling);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
    }
}
