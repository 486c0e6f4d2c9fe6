namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.RecentItems;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;

    /// <summary>
    /// The Process service.
    /// </summary>
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        /// <summary>
        /// The get process latest version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process summary.</param>
        /// <returns>The <see cref="ProcessVersion"/>.</returns>
        public ProcessVersion GetProcessLatestVersion(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessVersion processVersion = new ProcessVersion();
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.None);
                processVersion = new ProcessReader().GetProcessLatestVersion(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return processVersion;
        }

        /// <summary>
        ///  Gets the skin variables for a process template
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="skin">Skin id and name.</param>
        /// <returns>The <see cref="SkinVariableCollection"/> representing the skin variables.</returns>
        public SkinVariableCollection GetProcessTemplateSkinVariables(string sessionId, SkinIdentity skin)
        {
            SkinVariableCollection skinVariables = new SkinVariableCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("skin", skin);
                SessionValidator.Validate(ref sessionId, false, AclType.VIEW_PROCESS_TEMPLATE, PermissionType.View);
                new ValidationExecutor().ValidateSkinIfNameSpecified(skin);
                skinVariables = new ProcessReader().GetProcessTemplateSkinVariables(skin);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skinVariables;
        }

        /// <summary>
        ///  Get process template version
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processTemplate">Process template identifier</param>
        /// <returns>The version of the process template.</returns>
        public double GetProcessTemplateVersion(string sessionId, ProcessTemplate processTemplate)
        {
            double processTemplateVersion = 0;

            try
            {
                ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);
                SessionValidator.Validate(ref sessionId, false, AclType.VIEW_PROCESS_TEMPLATE, PermissionType.View);
                processTemplateVersion = new ProcessReader().GetProcessTemplateVersion(processTemplate);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return processTemplateVersion;
        }

        /// <summary>
        /// Gets the Skin applicable for current user.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="skinIdentity">The skin id and name.</param>
        /// <param name="updateToRecentItems">Flag to check whether to update in recent items.</param>
        /// <returns>
        /// The Skin that matches the given id.
        /// </returns>
        /// <exception cref = "UserFaultException" />
        /// <exception cref = "AgilityFaultException" />
        public Skin GetSkin(string sessionId, SkinIdentity skinIdentity, bool updateToRecentItems = false)
        {
            Skin skin = new Skin();
            try
            {
                ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None);    // do not validate for permissions
                skin = new ProcessReader().GetSkin(skinIdentity);
                if (!string.IsNullOrWhiteSpace(skin.ResourceId))
                {
                    ResourceReader resourceReader = new ResourceReader();
                    ResourceIdentity resourceIdentity = new ResourceIdentity { Id = skin.ResourceId };
                    if (resourceReader.CheckIfResourceExists(resourceIdentity))
                    {
                        skin.ResourceName = resourceReader.GetResourceName(resourceIdentity);
                    }
                    else
                    {
                        skin.ResourceName = "Unknown";
                    }
                }

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Silent && sessionData.LogOnProtocol != LogOnProtocol.MobileApp)
                {
                    LocalizationHelper.LocalizeSkin(skin);
                }

                if (sessionData.LogOnProtocol == LogOnProtocol.MobileApp && updateToRecentItems)
                {
                    RecentItem recentItem = new RecentItem();
                    recentItem.Identity = new RecentItemIdentity();
                    recentItem.Identity.Id = skin.SkinId;
                    recentItem.Identity.Name = skin.SkinName;
                    recentItem.RecentItemType = RecentItemType.Skin;
                    new ServerWriter().SaveRecentItem(sessionData.ResourceIdentity, recentItem);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skin;
        }

        /// <summary>
        ///  Gets the associated process identifier list for given case Identity in ProcessService.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="caseIdentity">Name of the caseprocess.</param>
        /// <returns>
        /// The process Identifier List.
        /// </returns>
        /// <exception cref="UserFaultException">
        /// </exception>
        /// <exception cref="AgilityFaultException">
        /// </exception>
        public ProcessIdentityCollection GetProcessesAssociatedWithCaseDefinition(string sessionId, ProcessIdentity caseIdentity)
        {
            ProcessIdentityCollection processIdentityList = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseId", caseIdentity.Id);

                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None);    // do not validate for permissions

                ProcessReader processReader = new ProcessReader();

                if (processReader.GetMapProcessType(caseIdentity.Id) != 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaseProcessNotFound, null);
                }

                processIdentityList = processReader.GetLatestProcessesAssociatedWithCaseDefinition(caseIdentity);
                int count = processIdentityList.Count;

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Silent && sessionData.LogOnProtocol != LogOnProtocol.MobileApp)
                {
                    LocalizationHelper.LocalizeProcessIdentityCollection(processIdentityList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return processIdentityList;
        }

        /// <summary>
        ///  Gets the associated process identifier list for given case Name in ProcessService.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="caseIdentity">Process identity.</param>
        /// <returns>
        /// The processIdentifierList.
        /// </returns>
        /// <exception cref="UserFaultException">
        /// </exception>
        /// <exception cref="AgilityFaultException">
        /// </exception>
        public ProcessIdentityCollection GetProcessesAssociatedWithCaseDefinitionUsingName(string sessionId, ProcessIdentity caseIdentity)
        {
            ProcessIdentityCollection processIdentityList = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseProcessName", caseIdentity.Name);

                SessionValidator.Validate(ref sessionId, false, AclType.None);     // do not validate for permissions

                ProcessReader processReader = new ProcessReader();
                caseIdentity.Id = processReader.GetProcessIdFromProcessName(caseIdentity.Name);
                if (processReader.GetMapProcessType(caseIdentity.Id) != 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaseProcessNotFound, null);
                }

                processIdentityList = processReader.GetLatestProcessesAssociatedWithCaseDefinition(caseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return processIdentityList;
        }

        /// <summary>
        /// Gets list of jobs associated with a case.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">Name of the caseprocess.</param>
        /// <returns>The <see cref="JobHistoryCollection"/>.</returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.UserFaultException">CaseProcessNotFound.</exception>
        /// <exception cref="DalsaTix.Common.ErrorHandling.AgilityFaultException">General exception.</exception>
        public JobHistoryCollection GetProcessHistory(string sessionId, JobIdentity jobIdentity, bool associatedJobs)
        {
            JobHistoryCollection jobHistoryList = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobHistoryFilter", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None);     // do not validate for permissions

                jobHistoryList = new ProcessReader().GetProcessHistory(jobIdentity, associatedJobs, sessionData.ResourceIdentity);
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Silent && sessionData.LogOnProtocol != LogOnProtocol.MobileApp)
                {
                    LocalizationHelper.LocalizeJobHistoryCollection(jobHistoryList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return jobHistoryList;
        }

        /// <summary>
        /// Gets list jobs associated with a case.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <returns>
        /// The processIdentifierList.
        /// </returns>
        /// <exception cref="UserFaultException">
        /// Thrown for invalid session or if the casename does not exist
        /// </exception>
        /// <exception cref="AgilityFaultException">
        /// General exceptions
        /// </exception>        
        public JobHistoryCollection GetProcessHistoryUsingRef(string sessionId, CaseIdentity caseIdentity, bool associatedJobs)
        {
            JobHistoryCollection jobHistoryList = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                JobIdentity jobIdentity = new JobIdentity { Id = caseIdentity.CaseId };

                SessionValidator.Validate3(ref sessionId, AclType.None); // do not validate for permissions

                if (new JobReader().GetJobType(jobIdentity) == 1)
                {
                    jobHistoryList = this.GetProcessHistory(sessionId, jobIdentity, associatedJobs);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaseNotFound, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return jobHistoryList;
        }

        /// <summary>
        /// Updates the Rag for a process
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processId">The process id</param>
        /// <param name="version">The process version</param>
        /// <param name="ragStatus">The RAG Status which gets posted</param>
        /// <exception cref="UserFaultException">
        /// Thrown for invalid session or if the casename does not exist
        /// </exception>
        /// <exception cref="AgilityFaultException">
        /// General exceptions
        /// </exception>        
        public void UpdateRagForProcess(string sessionId, string processId, double version, RagStatus ragStatus)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processId", processId);
                ArgumentValidator.ValidateForNotNull("ragStatus", ragStatus);

                SessionValidator.Validate(ref sessionId, false, AclType.EditProcessTemplate, PermissionType.Edit);

                new ProcessWriter().UpdateRagForProcess(processId, version, ragStatus);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        
        /// <summary>
        /// Adds the Skin to Agility database.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="skin">Skin to be added.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="updateToRecentItems">Flag to check whether to update in recent items.</param>
        /// <param name="isQuickApp">Flag whether request is quick app.</param>
        /// <returns>
        /// The Skin Id of added Skin.
        /// </returns>
        /// <exception cref="AgilityFaultException">
        /// Thrown if any general error occured.
        /// </exception>
        /// <exception cref="UserFaultException">
        /// Thrown if any specific error occured.
        /// </exception>
        public SkinIdentity AddSkin(string sessionId, Skin skin, DataFormat dataFormat, bool updateToRecentItems = false, bool isQuickApp = false)
        {
            SkinIdentity skinIdentity = new SkinIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("skin", skin);
                Session session = SessionValidator.ValidateSession(ref sessionId, false, AclType.EditProcessTemplate, PermissionType.Edit);
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity.Id = session.ResourceId;

                // Also check if process is valid
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = skin.ProcessId;

                ProcessReader processReader = new ProcessReader();
                ProcessTemplate processTemplate = new ProcessTemplate();
                processTemplate.Id = skin.ProcessId;

                double activeVersion = processReader.GetProcessTemplateVersion(processTemplate);

                if (skin.ProcessVersion == 0)
                {
                    skin.ProcessVersion = activeVersion;
                }

                if (activeVersion <= 0 || activeVersion != skin.ProcessVersion)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidProcessVersion, null);
                }

                // person who added the skin should have edit access for process
                // dont check for permission for acls
                SessionValidator.ValidateArtifactAccess(userIdentity, AccessType.Process, PermissionType.Edit, processIdentity.Id, processIdentity.Version);

                if (!isQuickApp)
                {
                    this.ValidateIfTemplateIsCheckedout(processIdentity, userIdentity);
                }

                // Validate the Add Skin Input values
                ValidationExecutor validationExecutor = new ValidationExecutor();
                validationExecutor.ValidateAddSkinParameters(skin);

                if (skin.SkinRuleData != null && skin.SkinRuleData.criterion.Count > 0)
                {
                    // This is for backwards compatibility. 
                    // Eventually the rule data should be provided as expected by the server, for now we need to convert
                    // If conversion fails, then the input was wrong, still lets go on. this way we will flag an execption further below.
                    ConditionRuleParser parser = new ConditionRuleParser();
                    skin.RuleData = parser.GetSkinRuleFromCriterion(skin.SkinRuleData.criterion);
                }
                else if (skin.RuleData == null || string.IsNullOrEmpty(skin.RuleData.Script))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SkinRuleEmpty, null);
                }

                ServerService serverService = new ServerService();
                ConditionValidationResult ruleValidationResult = serverService.ValidateRule(sessionId, skin.RuleData);
                if (!ruleValidationResult.IsValid)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ConditionRuleInValid, null, ruleValidationResult.ErrorMessage);
                }

                // Check whether all the variables present in Rule expression like VR/PV are valid or not
                if (!this.AreValidRuleVariables(skin, processTemplate))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SkinRuleContainInvalidVariables, null);
                }

                processIdentity.Version = skin.ProcessVersion;

                skin.ResourceId = userIdentity.Id;
                skin.LockedByResource = userIdentity;
                
                // Check whether all the nodes presents in Rule expression are valid/attached against this process
                if (!this.AreValidSkinNodes(skin, processIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SkinRuleContainInvalidNodes, null);
                }

                if (skin.IsNewSkin)
                {
                    skin.Version = 1;
                }

                // Add the skin
                ProcessWriter processWriter = new ProcessWriter();
                skin.LastModifiedDate = DateTime.Now;
                skinIdentity = processWriter.AddSkin(skin, dataFormat);   

                if (session.LogOnProtocol == LogOnProtocol.MobileApp && updateToRecentItems)
                {
                    RecentItem recentItem = new RecentItem();
                    recentItem.Identity = new RecentItemIdentity();
                    recentItem.Identity.Id = skinIdentity.Id;
                    recentItem.Identity.Name = skinIdentity.Name;
                    recentItem.RecentItemType = RecentItemType.Skin;
                    new ServerWriter().SaveRecentItem(userIdentity, recentItem);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skinIdentity;
        }
        
        /// <summary>
        /// Gets all the nodes associated with the given skin.
        /// To get all process nodes use GetNodes in the ServerService class.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="processIdentity">Process details.</param>
        /// <param name="skinIdentity">Skin details.</param>
        /// <returns>The <see cref="SkinNodeEntityCollection"/>.</returns>
        public SkinNodeEntityCollection GetSkinNodes(string sessionId, ProcessIdentity processIdentity, SkinIdentity skinIdentity)
        {
            SkinNodeEntityCollection skinNodeEntityCollection = new SkinNodeEntityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None);   // do not validate for permissions

                ValidationExecutor validationExecutor = new ValidationExecutor();
                validationExecutor.ValidateGetSkinNodesDetails(processIdentity, skinIdentity);

                skinNodeEntityCollection = new NodeReader().GetSkinNodes(processIdentity, skinIdentity);

                if (sessionData.LogOnProtocol != LogOnProtocol.Silent && sessionData.LogOnProtocol != LogOnProtocol.MobileApp)
                {
                    LocalizationHelper.LocalizeSkinNodeCollection(skinNodeEntityCollection, processIdentity, skinIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skinNodeEntityCollection;
        }

        /// <summary>
        ///  Gets the skin variables for a process template
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="skinIdentity">Skin id and name.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>The <see cref="SkinVariableCollection"/> representing the skin variables.</returns>
        public SkinVariableCollection GetSkinVariables(string sessionId, SkinIdentity skinIdentity, DataFormat dataFormat)
        {
            SkinVariableCollection skinVariables = new SkinVariableCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("skin", skinIdentity);
                SessionValidator.Validate(ref sessionId);
                skinVariables = new ProcessReader().GetSkinVariables(skinIdentity, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skinVariables;
        }

        /// <summary>
        /// Gets the process summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">Process identity data.</param>
        /// <returns>Process summary object.</returns>
        public ProcessSummary GetProcessSummary(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessSummary processSummary = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.VIEW_PROCESS_TEMPLATE, PermissionType.View);

                ProcessReader processReader = new ProcessReader();
                processSummary = new ProcessSummary();

                processSummary = processReader.GetProcessSummary(processIdentity);

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Silent && sessionData.LogOnProtocol != LogOnProtocol.MobileApp)
                {
                    LocalizationHelper.LocalizeProcessSummary(processSummary);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
       
            return processSummary;
        }

        /// <summary>
        /// Gets the process summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">Process identity data.</param>
        /// <returns>Process summary object.</returns>
        public ProcessSummary GetProcessSummaryForSkillLevel(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessSummary processSummary = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.ProcessSkillLevelReadOnly, PermissionType.View);

                ProcessReader processReader = new ProcessReader();
                processSummary = new ProcessSummary();

                processSummary = processReader.GetProcessSummary(processIdentity);

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Silent && sessionData.LogOnProtocol != LogOnProtocol.MobileApp)
                {
                    LocalizationHelper.LocalizeProcessSummary(processSummary);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return processSummary;
        }

        /// <summary>
        /// Gets the process template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">Process identity data.</param>
        /// <returns>Process template object.</returns>
        public ProcessTemplate GetProcessTemplate(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessTemplate processTemplate = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.VIEW_PROCESS_TEMPLATE, PermissionType.View);

                new ValidationExecutor().ValidateProcessIfNameSpecified(processIdentity);

                ProcessReader processReader = new ProcessReader();
                processTemplate = new ProcessTemplate();

                processTemplate = processReader.GetProcessTemplate(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
 
            return processTemplate;
        }


        /// <summary>
        /// Imports Process skin.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="skinXML">The skin XML.</param>
        /// <exception cref="DalsaTix.Common.ErrorHandling.AgilityFaultException"><hr/>Invalid Session.<hr/></exception>
        /// <exception cref="DalsaTix.Common.ErrorHandling.UserFaultException"><hr/>Invalid Session.<hr/></exception>
        /// <returns>Error code if some error occured.</returns>
        public string ImportProcessSkin(string sessionId, string skinXML)
        {
            string exceptionCode = string.Empty;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("skin", skinXML);
                SessionValidator.Validate(ref sessionId, false, AclType.EditProcessTemplate, PermissionType.Edit);

                // Have to validate if the skin name is already exits. Cant rely on server to do this.
                object skinDownloadResult = XmlConverter.ConvertFromXml(skinXML, typeof(Skin));
               
                // For Imported Skin - SkinState to prevent get and lock should be explicitly set as shown here.
                Skin customSkin = (Skin)skinDownloadResult;
                customSkin.IsNewSkin = true;                
                customSkin.IgnoreDuplicateNameCheck = true;

                ProcessReader processReader = new ProcessReader();
                ProcessWriter processWriter = new ProcessWriter();
                ProcessTemplate processTemplate = new ProcessTemplate();

                processTemplate.Id = customSkin.ProcessId;

                if (processReader.IsProcessTemplateExists(processTemplate))
                {
                    if (processReader.CanSkinBeImported(customSkin))
                    {
                        processWriter.AddSkin(customSkin, DataFormat.Xml);
                    }
                    else
                    {
                        exceptionCode = ErrorCode.SkinWithNameInProcessAlreadyExists.ToString();
                    }
                }
                else
                {
                    exceptionCode = ErrorCode.SkinWithNameInProcessAlreadyExists.ToString();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return exceptionCode;
        }

        /// <summary>
        /// Check whether Milestone is in Use across all the Associated process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="processType">Type of the process.</param>
        /// <param name="milestoneIdentity">The milestone identity.</param>
        /// <returns>boolean value indicating milestone is in use.</returns>
        public bool IsMilestoneInUseAssocProcesses(string sessionId, ProcessIdentity processIdentity, ProcessType processType, MilestoneIdentity milestoneIdentity)
        {
            bool isMilestoneMapped = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.VIEW_PROCESS_TEMPLATE, PermissionType.View);

                ProcessReader processReader = new ProcessReader();
                isMilestoneMapped = processReader.IsMilestoneInUseAssocProcesses(processIdentity, processType, milestoneIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return isMilestoneMapped;
        }

        /// <summary>
        /// Check whether Role is in Use across all the Associated process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="processType">Type of the process.</param>
        /// <param name="roleIdentity">Resource identity to determine if role is inuse.</param>
        /// <returns>boolean value indicating role is in use.</returns>
        public bool IsRoleInUseAssocProcesses(string sessionId, ProcessIdentity processIdentity, short processType, RoleIdentity roleIdentity)
        {
            bool isRoleMapped = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", roleIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.VIEW_PROCESS_TEMPLATE, PermissionType.View);

                ProcessReader processReader = new ProcessReader();

                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity.Id = roleIdentity.Id;
                resourceIdentity.Name = roleIdentity.Name;

                isRoleMapped = processReader.IsRoleInUseAssocProcesses(processIdentity, (ProcessType)processType, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return isRoleMapped;
        }

        /// <summary> 
        /// Check whether the skin is locked or not
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="skin">Skin identity data.</param>
        /// <returns>Skin currently locked.</returns>
        public string IsSkinLocked(string sessionId, Skin skin)
        {
            string LockedBy = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("skin", skin);

                SessionValidator.Validate(ref sessionId, false, AclType.VIEW_PROCESS_TEMPLATE, PermissionType.View);

                ProcessReader processReader = new ProcessReader();
                LockedBy = processReader.IsSkinLocked(skin);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return LockedBy;
        }

        /// <summary>
        /// Check whether State is in Use across all the Associated process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="processType">Type of the process.</param>
        /// <param name="stateIdentity">State identity.</param>
        /// <returns>boolean value indicating state is in use.</returns>
        public bool IsStateInUseAssocProcesses(string sessionId, ProcessIdentity processIdentity, ProcessType processType, StateIdentity stateIdentity)
        {
            bool isStateMapped = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("processSummary", processIdentity);
                ArgumentValidator.ValidateForNotNull("stateIdentity", stateIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.VIEW_PROCESS_TEMPLATE, PermissionType.View);

                ProcessReader processReader = new ProcessReader();
                isStateMapped = processReader.IsStateInUseAssocProcesses(processIdentity, processType, stateIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return isStateMapped;
        }
    }
}
