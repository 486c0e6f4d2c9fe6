/*
 * Saves, reverts, builds and reads process maps, and also reverts skins and reads system settings
 * and milestones. Every public method validates the caller's session before touching storage, and
 * routes failures raised inside its try block through ExceptionHandler.ProcessExceptionAsFault, so
 * callers get a fault rather than the raw exception. SaveProcess2 checks locks and
 * capture-solution and quick-app membership before handing the map to ProcessWriter. RevertProcess
 * re-stamps a stored process as a new open or released version and persists it through
 * SaveProcess. AddNodes, DeleteNodes, CreateProcess and CreateProcessBasedOnExisting share one
 * path: MapXml turns the request into map XML, which is passed to ImportProcess with categories,
 * resources and groups enabled.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Caching;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Audit;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Categories;
using DalsaTix.Core.CustomProcess;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Processes;
using DalsaTix.Core.QuickApps;
using DalsaTix.Core.Reporting;
using DalsaTix.Core.Server;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Users;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// ProcessService exposes service layer operation for process maps
    /// </summary>   
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        #region Methods - Public

        /// <summary>
        /// Method to save process
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="process">process</param>
        /// <param name="saveProcessOptions">save process options</param>
        /// <param name="upgrade">is boolean type used for upgrading the component in case of import when upgrade is set to true</param>
        /// <returns>A SavedProcess obj representing the saved process</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Checking process.ProcessSummary for not null")]
        public SavedProcess SaveProcess2(string sessionId, Process process, SaveProcessOptions saveProcessOptions, bool upgrade)
        {
            // Checked before the try block, so a null process is rejected before any session work
            // and never reaches the audit-logging catch below.
            ArgumentValidator.ValidateForNotNull("process", process);

            // Stays null until pw.SaveProcess returns. The catch block tests it to decide whether
            // to write an audit entry, so entries are written only for failures after the write
            // itself, which here means during capture-solution removal.
            SavedProcess savedProcess = null;
            ProcessWriter pw = new ProcessWriter();
            // Receives the validated session's resource id. It then serves as the saving user, the
            // lock comparison value, the subject of the artifact-access check and the audit
            // subject.
            ResourceIdentity savedBy = new ResourceIdentity();
            // Null until one of the ValidateSession calls below returns; ResourceId and
            // LogOnProtocol are read from it later.
            Session sessionData = null;
            try
            {
                if (process.ProcessSummary != null)
                {
                    // The ACL checked depends on the map kind. Caseworker maps, business rules and
                    // decision tables need Modify on top-level design objects; every other type
                    // needs Modify on workflows.
                    switch (process.ProcessSummary.ProcessType)
                    {
                        case ProcessType.CaseworkerMap:
                        case ProcessType.BusinessRule:
                        case ProcessType.DecisionTable:
                            sessionData = SessionValidator.ValidateSession(ref sessionId, validateWithDataCenterSystemSessionId: false, aclType: AclType.TopLevelDesignObject, permissionToCheck: PermissionType.Modify);

                            break;
                        default:
                            sessionData = SessionValidator.ValidateSession(ref sessionId, validateWithDataCenterSystemSessionId: false, aclType: AclType.Workflow, permissionToCheck: PermissionType.Modify); ;
                            break;

                    }
                    // Copies the integration-server flag from the options onto the summary, so it
                    // reaches ProcessWriter together with the process.
                    process.ProcessSummary.IsIntegrationServerMode = saveProcessOptions.IsIntegrationServerMode;

                }
                else
                {
                    // Without a summary the type cannot be read, so the workflow ACL is used, the
                    // same as the default branch above.
                    sessionData = SessionValidator.ValidateSession(ref sessionId, validateWithDataCenterSystemSessionId: false, aclType: AclType.Workflow, permissionToCheck: PermissionType.Modify);
                }

                savedBy.Id = sessionData.ResourceId;
                // The lock holder is compared with the saver below. A lock held by the saver
                // passes; a holder with any other id, including an empty one, stops the save.
                ResourceIdentity lockedBy = IsProcessLocked(sessionId, process.ProcessIdentity);

                CaptureSolutionService captureSolutionService = new CaptureSolutionService();
                // Both memberships are looked up once, before any guard, so the same results drive
                // the checks here and the association removal after the write.
                CaptureSolutionIdentityCollection captureSolutionIdentityCollection = captureSolutionService.IsArtefactInCaptureSolution(CaptureSolutionArtefactType.Process, process.ProcessIdentity.Id);

                QuickAppService quickWorkflowSolutionService = new QuickAppService();
                QuickAppIdentity quickWorkflowSolutionIdentity = quickWorkflowSolutionService.IsArtefactInQuickWorkflowSolution(QuickWorkflowSolutionArtefactType.Process, process.ProcessIdentity.Id);


                if (lockedBy != null && lockedBy.Id != savedBy.Id)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.checkinLockedByAnotherUser);
                }

                // A process that belongs to any capture solution can be saved only when the caller
                // agrees to drop the association or is publishing the capture solution itself.
                if (captureSolutionIdentityCollection.Count > 0 && !saveProcessOptions.RemoveCaptureSolutionAssociation && !saveProcessOptions.IsCaptureSolutionPublish)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.disassociateCaptureSolution);
                }

                // For an IntelligentAutomation quick app, a save that neither drops the
                // association nor publishes the app must pass isFirstRpaNode; otherwise it fails
                // with cannotSaveRpaFromMoreThanOneProcess.
                if (quickWorkflowSolutionIdentity != null && !saveProcessOptions.RemoveQuickWorkflowSolutionAssociation && !saveProcessOptions.IsQuickWorkflowSolutionPublish && quickWorkflowSolutionIdentity.AppType == QuickAppType.IntelligentAutomation)
                {
                    if (!isFirstRpaNode(process))
                        throw ExceptionHandler.CreateUserException(ErrorCode.cannotSaveRpaFromMoreThanOneProcess);
                }

                // Called ahead of any write, like the guards above.
                CheckNodeContainsUnsupportedDocumentContainerNodes(process);

                //Adding the business data list to the process variables.
                AddBusinessDataToProcessVariables(process);

                ProcessReader pr = new ProcessReader();
                // Artifact access is checked only when the map already exists. A first save of a
                // new map relies solely on the session ACL chosen above.
                if (pr.ProcessMapExists(process.ProcessIdentity))
                {
                    SessionValidator.ValidateArtifactAccess(savedBy, AccessType.Update, PermissionType.Modify, process.ProcessIdentity.Id, process.ProcessIdentity.Version);
                }
                // Runs after the access checks and before the Mobility adjustment and the write.
                ValidateProcess(sessionId, process, saveProcessOptions);

                //If User launched from AE, add the process to the "Recent Items".
                if (sessionData.LogOnProtocol == LogOnProtocol.Mobility)
                {
                    // This changes the caller's own options instance, so AddToRecentItems stays
                    // set on it after the call returns.
                    saveProcessOptions.AddToRecentItems = true;
                }

                if (quickWorkflowSolutionIdentity != null)
                {
                    // The quick-app link is removed before the write, and only when removal was
                    // requested and this is not a quick-app publish.
                    if (saveProcessOptions.RemoveQuickWorkflowSolutionAssociation && !saveProcessOptions.IsQuickWorkflowSolutionPublish)
                    {
                        quickWorkflowSolutionService.DeleteQuickApp(sessionId, quickWorkflowSolutionIdentity, true, false, false);
                    }
                }
                // ProcessWriter performs the write. Its result is both the method's return value
                // and the flag the catch block tests.
                savedProcess = pw.SaveProcess(savedBy, process, saveProcessOptions, upgrade, false);

                // Capture-solution associations are dropped only after the write succeeds, with
                // one DeleteCaptureSolution call for each solution found earlier.
                if (captureSolutionIdentityCollection.Count > 0 && saveProcessOptions.RemoveCaptureSolutionAssociation && !saveProcessOptions.IsCaptureSolutionPublish)
                {
                    foreach (CaptureSolutionIdentity captureSolutionIdentity in captureSolutionIdentityCollection)
                    {
                        captureSolutionService.DeleteCaptureSolution(sessionId, captureSolutionIdentity, true, false);
                    }
                }
            }
            catch (Exception e)
            {
                // do audit logging in case of save error
                if (savedProcess != null && savedProcess.Identity != null)
                {
                    // Release failures get release-fail entries, and plain saves get save-fail or
                    // check-in-error entries. Business rules are logged against a
                    // BusinessRuleIdentity built from the process identity; other types are logged
                    // against the saved identity.
                    if (saveProcessOptions.Release)
                    {
                        if (process.ProcessSummary.ProcessType == ProcessType.BusinessRule)
                            AuditExecutor.AddBusinessRuleAuditLog(AuditEntryType.BusinessRuleReleaseFail, new BusinessRuleIdentity
                            {
                                Id = process.ProcessIdentity.Id,
                                Name = process.ProcessIdentity.Name,
                                Version = process.ProcessIdentity.Version
                            }, savedBy);
                        else
                            AuditExecutor.AddProcessAuditLog(AuditEntryType.ProcessReleaseFail, savedProcess.Identity, savedBy);
                    }
                    else if (process.ProcessSummary.ProcessType == ProcessType.BusinessRule)
                        AuditExecutor.AddBusinessRuleAuditLog(AuditEntryType.BusinessRuleSaveFail, new BusinessRuleIdentity
                        {
                            Id = process.ProcessIdentity.Id,
                            Name = process.ProcessIdentity.Name,
                            Version = process.ProcessIdentity.Version
                        }, savedBy);
                    else
                        AuditExecutor.AddProcessAuditLog(AuditEntryType.CheckinErrorProcess, savedProcess.Identity, savedBy);
                }
                // Every caught exception, audited or not, is rethrown as a fault through
                // ExceptionHandler.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return savedProcess;
        }

       

        /// <summary>
        /// Reverts the process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>ProcessVersion representing concrete version of the revert process</returns>
        public ProcessVersion RevertProcess(string sessionId, ProcessIdentity processIdentity, RevertProcessOptions revertProcessOptions, Process process)
        {
            // All three arguments are validated before the try block, so these rejections are
            // neither audited nor converted by the catch below.
            ArgumentValidator.ValidateForNotNull("revertProcessOptions", revertProcessOptions);
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Starts as an empty identity, so the catch still has a resource to pass to the audit
            // log when session validation itself fails.
            ResourceIdentity resource = new ResourceIdentity();
            try
            {
                // Validation of session as all user authentication has completed
                resource = SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Modify);

                // Set to false only by the "99" check below, which turns the revert into a
                // revertProcessMaxVersions error.
                bool isValidVersion = true;
                ProcessDetail pdm = new ProcessDetail();
                ProcessVersion revertProcessVersionInfo = new ProcessVersion();

                ResourceIdentity lockedBy = IsProcessLocked(sessionId, processIdentity);

                // An empty lock id counts as unlocked here; only a different, non-empty holder
                // blocks the revert.
                if (lockedBy != null && !string.IsNullOrEmpty(lockedBy.Id) && lockedBy.Id != resource.Id)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.checkinLockedByAnotherUser);
                }

                // Check access of the user for the process.
                const short permission = 0;
                // GetProcessAccessPermission is called with permission 0. A grant of 0 or 1 allows
                // the revert; any other value ends in revertProcessAccessDenied.
                short grant = GetProcessAccessPermission(sessionId, processIdentity, permission);
                if (grant == 1 || grant == 0)
                {
                    // Get the latest version of the process.
                    var latestVersion = GetLatestProcessVersion(sessionId, processIdentity, ProcessStatusType.Both, false).LatestVersion;

                    // Only Release is taken from the revert options. Everything else keeps the
                    // SaveProcessOptions defaults, apart from IgnoreSaveWarnings on the open path.
                    SaveProcessOptions saveOptions = new SaveProcessOptions();
                    saveOptions.Release = (revertProcessOptions.ProcessStatus == RevertStatus.Released);

                    if (revertProcessOptions.IgnoreDuplicateProcessName)
                    {
                        process.Data.IgnoreDuplicateNameCheck = true;
                    }

                    if (revertProcessOptions.ProcessStatus == RevertStatus.Released)
                    {
                        // A released revert keeps the latest version number unchanged and marks
                        // the data both Open and Released.
                        process.Data.Status = ProcessStatusType.Open | ProcessStatusType.Released;
                        process.Data.Identity.Version = (double)latestVersion;
                    }
                    else
                    {
                        // The digits after the dot are compared with "99". Example: latest 3.99
                        // gives "3.99", the dot at index 1 and fraction "99", so the revert is
                        // refused; 3.5 gives fraction "5" and proceeds. With no dot, IndexOf
                        // returns -1 and the whole string is compared.
                        string latestString = latestVersion.ToString(CultureInfo.InvariantCulture);
                        int dotIndex = latestString.IndexOf(".", StringComparison.CurrentCulture);
                        //If latest version contains 99 after the decimal point dont allow revert of the process
                        if (latestString.Substring((dotIndex + 1)) == "99")
                        {
                            isValidVersion = false;
                        }
                        else
                        {
                            process.Data.Status = ProcessStatusType.Open;
                            // On the open path the version is the latest rounded to two places
                            // (for example, 3.456 becomes 3.46), and save warnings are ignored.
                            process.Data.Identity.Version = Math.Round(latestVersion, 2);
                            saveOptions.IgnoreSaveWarnings = true;
                        }
                    }

                    if (!isValidVersion)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.revertProcessMaxVersions);
                    }

                    // Before SaveProcess, the data is stamped as locked by and last modified by
                    // the caller at the current local time, with Overwrite set and comments
                    // cleared.
                    process.Data.CurrentVersion = (double)latestVersion;
                    process.Data.LockedBy = new ResourceIdentity();
                    process.Data.LockedBy.Id = resource.Id;
                    process.Data.LockedBy.Name = string.Empty;
                    process.Data.LastModifiedBy = new ResourceIdentity();
                    process.Data.LastModifiedBy.Id = resource.Id;
                    process.Data.LastModifiedOn = DateTime.Now;
                    process.Data.Overwrite = true;
                    process.Data.Comments = string.Empty;
                    // Business-rule and decision-table processes take their decision table from
                    // the released rule data of the BusinessRule read for this identity.
                    if (process.ProcessSummary.ProcessType == ProcessType.BusinessRuleProcess || process.ProcessSummary.ProcessType == ProcessType.DecisionTableProcess)
                    {
                        BusinessRule businessRule = new ServerReader().GetBusinessRule(new BusinessRuleIdentity() { Id = processIdentity.Id, Name = processIdentity.Name, Version = processIdentity.Version });
                        process.DecisionTableData = businessRule.ReleaseRuleData.DecisionTableData;
                    }
                    //If any of the categories/resources/groups in the process are missing, then create them.
                    ImportExportHelper importExportHelper = new ImportExportHelper();
                    // Runs after all the fields above are set and immediately before the save.
                    importExportHelper.UpdateLabelTextOnImport(process);

                    // A null result from SaveProcess skips the block below, and the still-empty
                    // revertProcessVersionInfo is returned.
                    if (SaveProcess(sessionId, process, saveOptions, false) != null)
                    {
                        ProcessStatusType processFilter = ProcessStatusType.Both;
                        AccessType accessType = new AccessType();
                        GetLatestProcessVersion(sessionId: sessionId, processIdentity: processIdentity, status: processFilter, includeVersionInfo: false);
                        // The summary is read from the last entry of the list GetMapVersions
                        // returns; an empty list throws here and passes through the audit-logging
                        // catch.
                        List<ProcessDetail> processes = (List<ProcessDetail>)GetMapVersions(sessionId: sessionId, processIdentity: processIdentity, mapStatus: processFilter, accessType: accessType, excludeLatestVersion: false);

                        pdm = processes[processes.Count - 1];

                        // Only the version, last-modified date, name and modifier name are copied
                        // into the result.
                        revertProcessVersionInfo.LatestVersion = pdm.Identity.Version;
                        revertProcessVersionInfo.LastModifiedDate = pdm.LastModifiedDate;
                        revertProcessVersionInfo.ProcessName = pdm.Identity.Name;
                        revertProcessVersionInfo.LastModifiedByName = pdm.LastModifiedBy;
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.revertProcessAccessDenied);
                }

                return revertProcessVersionInfo;
            }
            catch (Exception fe)
            {
                // Check in error, add audit log
                if (processIdentity != null)
                {
                    // Every failure inside the try writes a RevertErrorProcess entry. The resource
                    // is still the empty identity if session validation was what failed.
                    AuditExecutor.AddProcessAuditLog(AuditEntryType.RevertErrorProcess, processIdentity, resource);
                }

                // get the exception to be thrown
                throw ExceptionHandler.ProcessExceptionAsFault(fe, true);
            }
        }

        /// <summary>
        /// this method will be used to insert a new one release skin on  checkout of the skin
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="skinIdentity">skin Identity</param>
        /// <returns>version of the skin</returns>
        public SkinIdentity RevertSkin(string sessionId, SkinIdentity skinIdentity)
        {
            // Stays empty until validation succeeds. It is used only as the lock owner and
            // modifier, because this method writes no audit entry.
            ResourceIdentity resource = new ResourceIdentity();
            try
            {
                resource = SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Modify);
                // Access and checkout are checked on the skin's template, at version 0, not on the
                // skin itself.
                string skinTemplateId = new ProcessReader().GetSkinTemplateId(skinIdentity);
                SessionValidator.ValidateArtifactAccess(resource, AccessType.Update, PermissionType.Modify, skinTemplateId, (double)0);
                ValidateIfTemplateIsCheckedout(new ProcessIdentity { Id = skinTemplateId }, resource);
                // The stored skin is re-stamped in memory with the latest version, the caller as
                // lock holder and modifier, the current time and no comments. Nothing is written
                // until AddSkin.
                Skin skin = GetSkin(sessionId, skinIdentity, false);
                double latestVersion = GetLatestVersionForSkin(sessionId, skinIdentity);
                skin.Version = latestVersion;
                skin.LockedByResource = new ResourceIdentity();
                skin.LockedByResource.Id = resource.Id;
                skin.LockedByResource.Name = string.Empty;
                skin.LastModifiedUser = resource.Id;
                skin.LastModifiedUserName = resource.Name;
                skin.LastModifiedDate = DateTime.Now;
                skin.Comments = string.Empty;

                // The lock test runs on the re-stamped skin. An empty id or the caller's own id
                // passes; any other holder fails with checkInSkinLocked.
                string lockedId = IsSkinLocked(sessionId, skin);
                if (!string.IsNullOrEmpty(lockedId) && lockedId != resource.Id)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.checkInSkinLocked);
                }

                // AddSkin writes the skin as XML, and the identity it returns is the method's
                // result.
                return AddSkin(sessionId, skin, DataFormat.Xml, false, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// this method will insert the nodes into existing process
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="processIdentity">processIdentity</param>
        /// <param name="newNodesInfo">node collection</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Checking newNodeInfo for null")]
        public void AddNodes(string sessionId, ProcessIdentity processIdentity, ActivityNodeCollection newNodesInfo)
        {
            // The argument checks sit inside the try, so their failures also come back as faults.
            try
            {
                // Add parameter to validate process name
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // Besides being non-null, the identity must carry a non-empty name.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity.Name", processIdentity.Name);
                ArgumentValidator.ValidateForNotNull("newNodesInfo", newNodesInfo);

                SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Modify);

                ExportedProcess exportedProcess = new ExportedProcess();
                // DeleteNodes, CreateProcess and CreateProcessBasedOnExisting use the same import
                // options, so categories, resources and groups with resource members are imported
                // along with the map.
                ProcessImportOptions importOptions = new ProcessImportOptions();
                importOptions.ImportCategories = true;
                importOptions.ImportResources = true;
                importOptions.ImportGroupsWithResourceMembers = true;

                //Convert the nodes to mapXml
                MapXml mapXmlObj = new MapXml();
                // SessionId is set before VerifyInputs here. The other builders set it after
                // verification, but still before ConvertToMapXml.
                mapXmlObj.SessionId = sessionId;
                // When VerifyInputs returns false, the method returns without importing and
                // without reporting an error.
                if (mapXmlObj.VerifyInputs(sessionId, processIdentity, newNodesInfo.ToArray(), false))
                {
                    // The generated map XML is wrapped as an ExportedProcess so that ImportProcess
                    // applies the change.
                    string newmapxml = mapXmlObj.ConvertToMapXml(sessionId);
                    exportedProcess.Xml = newmapxml;

                    //To import
                    ImportProcess(sessionId, exportedProcess, importOptions);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// this method will delete the nodes from the existing process
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="processIdentity">process Identity</param>
        /// <param name="nodeIdentityCollection">node collection</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Checking nodeIdentityCollection for not null")]
        public void DeleteNodes(string sessionId, ProcessIdentity processIdentity, NodeIdentityCollection nodeIdentityCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("nodeIdentityCollection", nodeIdentityCollection);
                SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Modify);
                ExportedProcess exportedProcess = new ExportedProcess();
                ProcessImportOptions importOptions = new ProcessImportOptions();
                importOptions.ImportCategories = true;
                importOptions.ImportResources = true;
                importOptions.ImportGroupsWithResourceMembers = true;
                MapXml mapXmlObj = new MapXml();
                List<string> activityListToDelete = new List<string>();
                // Nodes reach MapXml by name only, in collection order; duplicate names are passed
                // through unchanged.
                foreach (NodeIdentity nodeIdentity in nodeIdentityCollection)
                {
                    activityListToDelete.Add(nodeIdentity.Name);
                }
                string[] activityName = activityListToDelete.ToArray();
                // Verification receives the process name, not the full identity as in AddNodes.
                if (mapXmlObj.VerifyInputs(sessionId, processIdentity.Name, activityName, false))
                {
                    mapXmlObj.SessionId = sessionId;
                    string deleteMapXml = mapXmlObj.ConvertToMapXml(sessionId);
                    exportedProcess.Xml = deleteMapXml;
                    // Nothing is imported when verification fails, and no error is raised.
                    ImportProcess(sessionId, exportedProcess, importOptions);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }
        /// <summary>
        /// this method will create a process
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="newMapInfo">New Map Info</param>
        public void CreateProcess(string sessionId, NewMapInfo newMapInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("newMapInfo", newMapInfo);
                SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Modify);
                ExportedProcess exportedProcess = new ExportedProcess();
                ProcessImportOptions importOptions = new ProcessImportOptions();
                importOptions.ImportCategories = true;
                importOptions.ImportResources = true;
                importOptions.ImportGroupsWithResourceMembers = true;
                MapXml mapXmlObj = new MapXml();
                // A false verification ends the call silently; otherwise the generated XML goes
                // through ImportProcess like the other builders.
                if (mapXmlObj.VerifyInputs(sessionId, newMapInfo, true))
                {
                    mapXmlObj.SessionId = sessionId;
                    string createProcessMapXml = mapXmlObj.ConvertToMapXml(sessionId);
                    exportedProcess.Xml = createProcessMapXml;
                    ImportProcess(sessionId, exportedProcess, importOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Creates a new process based on an existing process
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="baseProcessIdentity">base process identity</param>
        /// <param name="processName">process name</param>
        public void CreateProcessBasedOnExisting(string sessionId, ProcessIdentity baseProcessIdentity, string processName)
        {
            try
            {
                // Only the base identity is checked here; processName goes to VerifyInputs
                // unchecked.
                ArgumentValidator.ValidateForNotNull("baseProcessIdentity", baseProcessIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Modify);
                ExportedProcess exportedProcess = new ExportedProcess();
                ProcessImportOptions importOptions = new ProcessImportOptions();
                importOptions.ImportCategories = true;
                importOptions.ImportResources = true;
                importOptions.ImportGroupsWithResourceMembers = true;
                MapXml mapXmlObj = new MapXml();
                if (mapXmlObj.VerifyInputs(sessionId, baseProcessIdentity, processName))
                {
                    mapXmlObj.SessionId = sessionId;
                    string createProcessMapXml = mapXmlObj.ConvertToMapXml(sessionId);
                    exportedProcess.Xml = createProcessMapXml;
                    ImportProcess(sessionId, exportedProcess, importOptions);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// returns the system settings.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <returns>system settings</returns>
        public SystemSettings GetSystemSettings(string sessionId)
        {
            SystemSettings serverSystemSettings = null;
            try
            {
                // Any valid session is enough, since no ACL or permission is checked.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                ProcessReader reader = new ProcessReader();
                serverSystemSettings = reader.GetSystemSettings();
            }
            catch (Exception ex)
            {

                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return serverSystemSettings;

        }
        /// <summary>
        /// Gets the process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The map identity.</param>
        /// <param name="releasedVersion">if set to <c>true</c> [released version].</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should be generic")]
        public Process GetProcess(string sessionId, ProcessIdentity processIdentity, bool releasedVersion = false)
        {
            Process process = null;
            try
            {
                // The session needs no ACL. Access is instead checked for this artifact's id and
                // version with View permission.
                var sessionData = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                SessionValidator.ValidateArtifactAccess(sessionData, AccessType.Update, PermissionType.View, processIdentity.Id,
                    processIdentity.Version);
                ProcessReader reader = new ProcessReader();
                // releasedVersion is passed straight through to the reader.
                process = reader.GetProcess(processIdentity, releasedVersion);
                CategoryAccessor categoryAccessor = new CategoryAccessor();
                // The category comes from the stored data, so category access can only be checked
                // after loading.
                categoryAccessor.CheckCategoryAccess(process.Data.Category, sessionData);
                // Applied to every loaded process before the lookups below.
                GetBusinessDataFromProcessVariables(process);
                // This check is added to identify if the capture classification group is available in the database
                if (process != null && 
                    process.Data != null &&
                    process.Data.Settings != null  &&
                    (process.Data.Settings.CaptureProcessSettings.ClassificationGroup != null) &&
                    (!string.IsNullOrWhiteSpace(process.Data.Settings.CaptureProcessSettings.ClassificationGroup.Id)))
                {
                    CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
                    // The saved version number is discarded before the classification group is
                    // looked up by its identity.
                    process.Data.Settings.CaptureProcessSettings.ClassificationGroup.Version = 0;
                    try
                    {
                        ClassificationGroup classificationGroup =
                            captureReader.GetClassificationGroup(process.Data.Settings.CaptureProcessSettings.ClassificationGroup);
                        if (classificationGroup != null)
                        {
                            // A group that is found replaces the saved identity wholesale.
                            process.Data.Settings.CaptureProcessSettings.ClassificationGroup = classificationGroup.Identity;
                        }
                    }
                    catch (UserException exp)
                    {
                        // A group that is not found keeps its id but gets a localized placeholder
                        // name. Any other user error is rethrown to the outer catch and becomes a
                        // fault.
                        if (exp.ErrorCode == ErrorCode.notFoundForID)
                        {
                            process.Data.Settings.CaptureProcessSettings.ClassificationGroup.Name = Strings.GetString(StringName.ClassificationGroupRemoved);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // This check is added to identify if the cnj form is still available in the database
                if (process != null && process.Data != null && process.Data.CnjFormIdentity != null && (!string.IsNullOrWhiteSpace(process.Data.CnjFormIdentity.Id)))
                {
                    FormReader formReader = new FormReader();
                    // The form name is always re-read by id. A blank result is replaced with the
                    // same placeholder string used for a missing classification group.
                    process.Data.CnjFormIdentity.Name = formReader.GetFormName(process.Data.CnjFormIdentity.Id);

                    if (string.IsNullOrWhiteSpace(process.Data.CnjFormIdentity.Name))
                    {
                        process.Data.CnjFormIdentity.Name = Strings.GetString(StringName.ClassificationGroupRemoved);
                    }
                }

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return process;
        }

        /// <summary>
        /// indicates if the node passed is start node or not.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="processIdentity">map reference</param>
        /// <param name="nodeIdentity">node reference</param>
        /// <returns>
        /// true if the node is start node else false
        /// </returns>
        public bool IsStartNode(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            bool isStartNode = false;

            try
            {
                // No ACL is required; the answer comes directly from ProcessReader.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                ProcessReader processReader = new ProcessReader();
                isStartNode = processReader.IsStartNode(processIdentity, nodeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return isStartNode;
        }

        /// <summary>
        /// Exports the process.
        /// Checks if the session exists and session has permissions for the key.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processesToExport">The map identity.</param>
        /// <param name="exportOptions"> Process export options</param>
        /// <returns>exported Process Collection</returns>
        public ExportedProcessCollection ExportProcesses(
        string sessionId,
        ProcessIdentityCollection processesToExport,
        ProcessExportOptions exportOptions)
        {
            // An empty input collection yields this empty collection.
            ExportedProcessCollection exportedProcessCollection = new ExportedProcessCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("processesToExport", processesToExport);
                SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.View);

                // Each identity is exported separately with the same options and merged into one
                // collection by AddUniqueData. A failure on any identity discards the partial
                // result and faults the whole call.
                foreach (ProcessIdentity processingProcessesToExport in processesToExport)
                {
                    ExportedProcessCollection currentExportedProcessCollection = ExportProcess(sessionId, processingProcessesToExport, exportOptions);
                    exportedProcessCollection.AddUniqueData(currentExportedProcessCollection);
                }

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return exportedProcessCollection;
        }


        /// <summary>
        /// Gets the process milestones.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="processIdentity">process identity</param>
        /// <returns>MilestoneSummaryCollection</returns>
        public MilestoneSummaryCollection GetProcessMilestones(string sessionId, ProcessIdentity processIdentity)
        {
            MilestoneSummaryCollection tasks = null;
            try
            {
                // Validate3 checks View on workflows, and the session data it returns goes to
                // CaseReader together with the identity.
                var sessionData = SessionValidator.Validate3(ref sessionId, AclType.Workflow, PermissionType.View);
                CaseReader caseReader = new CaseReader();
                tasks = caseReader.GetMilestones(processIdentity, sessionData);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return tasks;
        }

        #endregion

    }
}
