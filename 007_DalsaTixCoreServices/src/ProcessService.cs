/*
 * Exposes service operations that copy and save processes and read process variable display
 * properties and decision-table rules. Each operation checks the session through SessionValidator,
 * hands the work to reader and writer helpers such as ProcessReader, ProcessWriter and
 * ServerReader, and turns any exception into a fault with
 * ExceptionHandler.ProcessExceptionAsFault. CopyProcess loads a process and gives it a new
 * identity. It builds a map from old to new data model ids and uses that map to rewrite
 * data-object variables and node parameter XML before saving. The decision-table getters turn the
 * rule identity into a process identity, load that process through GetProcess and merge it with
 * the released rule data, and GetDecisionTableRuleWithData reuses GetDecisionTableRule and adds
 * the caller's maintenance access permission.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using Agility.Sdk.Model;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Audit;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessTest;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// This is the core service for processes includes the resource, activity, data model, and
    /// full API for processes
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        /// <summary>
        /// This method will copy a process along with all the resources (activity models, data models, variables, etc.)
        /// attached to it
        /// </summary>
        /// <param name="sessionId">The current session id</param>
        /// <param name="processIdentity">The name and version of the process to be copied</param>
        /// <returns>Name and version of the copied process</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required.")]
        public ProcessIdentity CopyProcess(string sessionId, ProcessIdentity processIdentity)
        {
            Process copiedProcess;
            // savedProcess and currentUserIdentity are declared outside the try so the catch block
            // can read them; each stays null if the failure happens before it is assigned.
            SavedProcess savedProcess = null;
            ResourceIdentity currentUserIdentity = null;
            try
            {
                var processWriter = new ProcessWriter();
                var processReader = new ProcessReader();
                var processTestReader = new ProcessTestReader();

                // Requires write permission on the admin API. The session id is passed by ref, so
                // the validator can change the value used afterwards, and the returned user
                // identity is later given to the test plan reader and to the writer as the acting
                // user.
                currentUserIdentity = SessionValidator.Validate(ref sessionId, false, AclType.AdminApi, PermissionType.Write);

                // The loaded source process is changed in place from here on, so this same object
                // becomes the copy that is saved at the end.
                copiedProcess = processReader.GetProcess(processIdentity, false);

                #region Update Process details
                // Clearing the lock and assigning a fresh GUID, version 0.01, a unique name and
                // Unreleased status makes the copy a separate new process rather than another
                // version of the source.
                copiedProcess.Data.LockedBy = null;
                copiedProcess.Data.Identity.Id = GuidGenerator.GenerateGuid();
                copiedProcess.Data.Identity.Version = 0.01;
                copiedProcess.Data.Identity.Name = processReader.GetUniqueProcessName(copiedProcess.ProcessIdentity);
                copiedProcess.Data.Status = ProcessStatusType.Unreleased;
                copiedProcess.Data.CreationDate = DateTime.Now;

                // The predictive model carries its own process id, so it is pointed at the new id;
                // a process without a predictive model skips this step.
                if (copiedProcess.Data.PredictiveModel != null)
                {
                    copiedProcess.Data.PredictiveModel.ProcessID = copiedProcess.Data.Identity.Id;
                }
                copiedProcess.ReplaceOldRoleIdWithNewRoleId();
                #endregion

                // Maps each data model's original id to its id in the copy. It is filled by the
                // loop below and read later by the variable and UpdateVariable node rewrites, so
                // those steps must run after this loop. Dictionary.Add throws on a duplicate old
                // id, which would fail the whole copy.
                var dataModelIdMapping = new Dictionary<string, string>();

                #region Update DataModel details
                if (copiedProcess.Data.ProcessDataModels != null)
                {
                    foreach (var dataModel in copiedProcess.Data.ProcessDataModels)
                    {
                        // Every data model is re-owned by the copied process whatever its scope.
                        dataModel.OwnerId = copiedProcess.Data.Identity.Id;
                        var oldId = dataModel.Identity.Id;

                        // A process-scoped model whose id equals the source process id takes the
                        // new process id as its id and is renamed DOCSET_ plus that id; every
                        // other model gets a fresh GUID. Example: with source id A and new id B,
                        // model A becomes id B named DOCSET_B.
                        if (oldId == processIdentity.Id && dataModel.Data.Scope == DataModelScope.Process)
                        {
                            dataModel.Identity.Id = copiedProcess.Data.Identity.Id;
                            dataModel.Identity.Name = "DOCSET_" + copiedProcess.Data.Identity.Id;

                            dataModel.Data.Fields.ForEach(field =>
                            {
                                // The field named Rules_ plus the old id, compared
                                // case-insensitively, is renamed and given a matching display
                                // name. Each RULETEXT field two levels below it then has its text
                                // rewritten so the rules keep referring to the copied model.
                                if (field.Identity.Name.Equals("Rules_" + processIdentity.Id, StringComparison.OrdinalIgnoreCase))
                                {
                                    field.Identity.Name = "Rules_" + copiedProcess.Data.Identity.Id;
                                    field.Identity.DisplayName = "Rules_" + copiedProcess.Data.Identity.Id;

                                    var docSetOldId = "DOCSET_" + oldId;
                                    foreach (var groupedField in field.SubFields)
                                    {
                                        foreach (var newField in groupedField.SubFields)
                                        {
                                            if (newField.Identity.Name == "RULETEXT")
                                            {
                                                // The default value is read as text with the
                                                // invariant culture, and null or empty text is left
                                                // untouched. string.Replace is case-sensitive, so
                                                // DOCSET_A.Amount > 5 becomes DOCSET_B.Amount > 5,
                                                // but a lower-case spelling would not change.
                                                var ruleText = Convert.ToString(newField.DefaultValue, CultureInfo.InvariantCulture);
                                                if (!string.IsNullOrEmpty(ruleText))
                                                {
                                                    newField.DefaultValue = ruleText.Replace(docSetOldId, dataModel.Identity.Name);
                                                }
                                            }
                                        }
                                    }
                                }

                            });
                        }
                        else
                        {
                            dataModel.Identity.Id = GuidGenerator.GenerateGuid();
                        }

                        // Recorded after the id change, so the process-scoped model maps the old
                        // process id to the new process id and every other model maps to its fresh
                        // GUID.
                        dataModelIdMapping.Add(oldId, dataModel.Identity.Id);
                    }
                }
                #endregion

                #region Update Variables
                // Only DataObject variables hold a serialized reference to a data model; variables
                // of other types are copied unchanged.
                var dataObjectVariables = copiedProcess.Variables.FindAll(x => x.VariableType == VariableType.DataObject);
                var dataObjectProcessor = new DataObjectProcessor();
                foreach (var variable in dataObjectVariables)
                {
                    // Each value is deserialized, its model id is looked up in the mapping, and
                    // the value is reserialized only when a mapping exists. TryGetValue leaves
                    // dataModelId null for an unknown id, which IsNullOrEmpty catches, so a model
                    // id not found among the process's data models keeps its original value.
                    var dataObject = dataObjectProcessor.DeserializeDataObject(Convert.ToString(variable.Value));
                    var dataModelId = string.Empty;
                    dataModelIdMapping.TryGetValue(dataObject.ModelIdentity.Id, out dataModelId);
                    if (!string.IsNullOrEmpty(dataModelId))
                    {
                        dataObject.ModelIdentity.Id = dataModelId;
                        variable.Value = dataObjectProcessor.SerializeDataObject(dataObject);
                    }
                }
                #endregion

                #region Update Nodes
                // Only the three node kinds tested below carry parameter XML that refers to the
                // process identity or to data model ids; every other node is copied as is.
                foreach (var node in copiedProcess.Nodes)
                {
                    if (node.DesignTimeType == 122 ||
                        node.DesignTimeType == 156 ||
                        node.DesignTimeType == 149)
                    {
                        DotNetActivity dotNetActivity = node as DotNetActivity;
                        #region Start Process Node
                        if (node.DesignTimeType == 122) // Start Process
                        {
                            // The node's parameter mapping XML is deserialized into the parameters
                            // type, edited in memory and serialized back at the end of this
                            // branch.
                            var parameters =
                                XmlConverter.ConvertFromXml<parameters>(dotNetActivity.ParamsMappingXML);

                            if (parameters != null)
                            {
                                foreach (var param in parameters.param)
                                {
                                    // All three members of the processIdentity parameter are set
                                    // from the copy's identity, so the node refers to the new
                                    // process. The version is written with the invariant culture,
                                    // so 0.01 becomes the text 0.01 whatever the server's locale.
                                    if (param.Name == "processIdentity")
                                    {
                                        foreach (var member in param.Member)
                                        {
                                            if (member.Name == "Id")
                                            {
                                                member.Value = copiedProcess.Data.Identity.Id;
                                            }

                                            if (member.Name == "Version")
                                            {
                                                member.Value = Convert.ToString(copiedProcess.Data.Identity.Version, CultureInfo.InvariantCulture);
                                            }

                                            if (member.Name == "Name")
                                            {
                                                member.Value = copiedProcess.Data.Identity.Name;
                                            }
                                        }
                                    }
                                    else if (param.Name == "exportConnectorInput")
                                    {
                                        // For exportConnectorInput only the Id submember under
                                        // ProcessIdentity is replaced; any Name or Version
                                        // submembers keep the source values.
                                        var exportInputValue = param.Member;

                                        foreach (var member in exportInputValue)
                                        {
                                            if (member.Name == "ProcessIdentity")
                                            {
                                                var member2 = member.SubMember;
                                                foreach (var subMember in member2)
                                                {
                                                    if (subMember.Name == "Id")
                                                    {
                                                        subMember.Value = copiedProcess.Data.Identity.Id;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Writing the edited parameters back is what stores the rewritten
                            // mapping on the node.
                            dotNetActivity.ParamsMappingXML = XmlConverter.ConvertToXml(parameters);
                        }
                        #endregion

                        #region Update Variable Node
                        if (node.DesignTimeType == 156) // UpdateVariable
                        {
                            var parameters =
                            XmlConverter.ConvertFromXml<parameters>(dotNetActivity.ParamsMappingXML);

                            if (parameters != null)
                            {
                                foreach (var param in parameters.param)
                                {
                                    // DataModelId members of updateDataListVariableAction are
                                    // looked up in the mapping; ids that are not in it keep their
                                    // current value, in the same way as the variable rewrite
                                    // above.
                                    if (param.Name == "updateDataListVariableAction")
                                    {
                                        foreach (var member in param.Member)
                                        {
                                            if (member.Name == "DataModelId")
                                            {
                                                var newDataModelId = string.Empty;
                                                dataModelIdMapping.TryGetValue(member.Value, out newDataModelId);
                                                if (!string.IsNullOrEmpty(newDataModelId))
                                                {
                                                    member.Value = newDataModelId;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            dotNetActivity.ParamsMappingXML = XmlConverter.ConvertToXml(parameters);
                        }
                        #endregion

                        if (node.DesignTimeType == 149) // Complex Variable Node
                        {
                            // Complex variable nodes are rewritten by a separate helper that
                            // receives the copy's new identity.
                            UpdateComplexVariableNodeParamsXml(dotNetActivity, copiedProcess.Data.Identity);
                        }
                    }
                }
                #endregion

                #region Update TestPlan
                // The test plan is read for the source identity as the validated user. Each test
                // case is then pointed at the copy, and script steps that have a node identity get
                // the new process id as their data owner.
                copiedProcess.Data.TestPlan = processTestReader.GetProcessTestPlan(processIdentity, currentUserIdentity);
                foreach (var testCase in copiedProcess.Data.TestPlan)
                {
                    testCase.ProcessIdentity = copiedProcess.Data.Identity;
                    foreach (var step in testCase.ScriptSteps)
                    {
                        if (step.ActionData.ScriptNodeIdentity != null)
                        {
                            step.ActionData.ScriptNodeIdentity.DataOwnerId = copiedProcess.Data.Identity.Id;
                        }
                    }
                }
                #endregion

                //For copy overriding the LastUpdatedBy and LastUpdatedDate.
                copiedProcess.SourceProcessIdentity = processIdentity;

                // The rest of the copy's save behaviour comes from these options together with
                // SourceProcessIdentity, which is set just above.
                var saveProcessOptions = new SaveProcessOptions
                {
                    IgnoreSaveWarnings = false, // Ignoring warnings leads to saving corrupt process.
                    Release = true //When copying a latest version of the process, after copying, the latest version should continue to be the 
                    //latest version, not revert to the older version of process unreleased.
                };
                // The final two false arguments match those used by SaveProcess below, while
                // upgrade there is passed through from the caller.
                savedProcess = processWriter.SaveProcess(currentUserIdentity, copiedProcess, saveProcessOptions, false, false);
            }
            catch (Exception e)
            {
                // Adds a save audit entry only when a saved process exists, then rethrows the
                // error as a fault; every method here passes true as the second argument.
                if (savedProcess != null)
                {
                    AuditExecutor.AddProcessAuditLog(AuditEntryType.SaveProcess, savedProcess.Identity, currentUserIdentity);
                }
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            // Returns the identity of the saved copy, which differs from the processIdentity
            // argument in id, name and version.
            return savedProcess.Identity;
        }

        /// <summary>
        /// To save processes, business rule, activity, predictive model, sub-process.
        /// </summary>
        /// <param name="sessionId">The unique identifier assigned to each user session when they log into the system.</param>
        /// <param name="process">Instance of the Process class.</param>
        /// <param name="saveProcessOptions">Associated options to use when saving the process.</param>
        /// <param name="upgrade">Indicate whether to save the process in locked mode.</param>
        /// <returns>ProcessIndentity of the the saved process.</returns>
        public ProcessIdentity SaveProcess(string sessionId, Process process, SaveProcessOptions saveProcessOptions, bool upgrade)
        {
            // processIdentity stays null until the writer returns, so the audit entry in the catch
            // block is written only if that assignment finished.
            ProcessIdentity processIdentity = null;
            var processWriter = new ProcessWriter();
            var currentUserIdentity = new ResourceIdentity();
            try
            {
                // The session is validated first and ValidateProcess then receives the possibly
                // updated session id, so a process is checked only for a caller with admin API
                // write permission and is saved only after it passes that check.
                currentUserIdentity = SessionValidator.Validate(ref sessionId, false, AclType.AdminApi, PermissionType.Write);
                ValidateProcess(sessionId, process, saveProcessOptions);

                // The caller's upgrade flag and options are passed straight to the writer, and
                // only the identity of the saved result is kept.
                processIdentity = processWriter.SaveProcess(currentUserIdentity, process, saveProcessOptions, upgrade, false).Identity;
            }
            catch (Exception exception)
            {
                if (processIdentity != null)
                {
                    AuditExecutor.AddProcessAuditLog(AuditEntryType.SaveProcess, processIdentity, currentUserIdentity);
                }
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return processIdentity;
        }


        /// <summary>
        /// Gets the process variable display properties
        /// </summary>
        /// <param name="sessionId">The current session id</param>
        /// <param name="processIdentity">The processIdentity for getting the variable properties</param>
        /// <param name="inputOutputVariables">The process input output variables for setting the acess scope value for the properties</param>
        /// <param name="caseProcessIdentity">The caseProcessIdentity for getting the variable properties</param>
        /// <returns>A variabledisplayproperties collection</returns>
        public VariableDisplayPropertiesCollection GetProcessVariableDisplayProperties(string sessionId, ProcessIdentity processIdentity,
                                                                                       InputOutputVariables inputOutputVariables, ProcessIdentity caseProcessIdentity)
        {
            var returnValue = new VariableDisplayPropertiesCollection();
            try
            {
                // A null identity or an empty id is rejected before the session is checked. The
                // session check here uses AclType.All with PermissionType.None, unlike the save
                // operations, which require admin API write permission.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                var processReader = new ProcessReader();
                // The reader builds the collection from the process, the input and output
                // variables and the case process identity; the empty collection created above is
                // returned only on a successful path.
                returnValue = processReader.GetProcessVariableDisplayProperties(processIdentity, inputOutputVariables, caseProcessIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return returnValue;
        }

        /// <summary>
        /// Save DigitalAssistantRule
        /// </summary>
        /// <param name="sessionId">string</param>
        /// <param name="digitalAssistantRule">DigitalAssistantRule</param>
        /// <param name="saveProcessOptions">SaveProcessOptions</param>
        /// <returns>BusinessRuleIdentity</returns>
        public BusinessRuleIdentity SaveDigitalAssistantRule(string sessionId, DigitalAssistantRule digitalAssistantRule, SaveProcessOptions saveProcessOptions)
        {
            try
            {
                // Both arguments are checked before the shared helper runs. The rule's identity
                // and decision table go to the same internal save as SaveDecisionTableRule, so the
                // two entry points differ only in argument shape and in the process type passed.
                ArgumentValidator.ValidateForNotNull("digitalAssistantRule", digitalAssistantRule);
                ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

                return SaveDecisionTableRuleInternal(sessionId, digitalAssistantRule.RuleIdentity, digitalAssistantRule.DecisionTable,
                    saveProcessOptions, ProcessType.DigitalAssistantRule);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Save DecisionTable Rule
        /// </summary>
        /// <param name="sessionId">string</param>
        /// <param name="businessRuleIdentity">BusinessRuleIdentity</param>
        /// <param name="decisionTable">DecisionTable</param>
        /// <param name="saveProcessOptions">SaveProcessOptions</param>
        /// <returns>BusinessRuleIdentity</returns>        
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "need to check")]
        public BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity businessRuleIdentity,
                                                          DecisionTable decisionTable, SaveProcessOptions saveProcessOptions)
        {
            try
            {
                // All three arguments are checked before the shared helper runs, and the save is
                // tagged as ProcessType.DecisionTableRule.
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
                ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);
                ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

                return SaveDecisionTableRuleInternal(sessionId, businessRuleIdentity, decisionTable, saveProcessOptions, ProcessType.DecisionTableRule);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets decision table for the given identity
        /// </summary>
        /// <param name="sessionId">string</param>
        /// <param name="ruleIdentity">BusinessRuleIdentity</param>
        /// <returns>DecisionTable</returns>
        public DecisionTable GetDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            // This check runs before the try block, so its exception reaches the caller without
            // passing through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);

            var decisionTable = new DecisionTable();
            var decisionTableProcessBuilder = new DecisionTableProcessBuilder();
            var currentUserIdentity = new ResourceIdentity();

            try
            {

                // The rule's id, name and version are reused as a process identity to load the
                // process behind the rule and to check access to it.
                var processIdentity = new ProcessIdentity
                {
                    Id = ruleIdentity.Id,
                    Name = ruleIdentity.Name,
                    Version = ruleIdentity.Version
                };

                // Requires read permission on the decision-table ACL. The session's resource id
                // becomes the user identity for the artifact check below.
                var currentSession = SessionValidator.ValidateSession(ref sessionId, false, AclType.DecisionTable, PermissionType.Read);
                currentUserIdentity.Id = currentSession.ResourceId;
                var processReader = new ProcessReader();
                // Maintenance read access is enforced only when a process map exists for this
                // identity; without one the artifact check is skipped.
                if (processReader.ProcessMapExists(processIdentity))
                {
                    SessionValidator.ValidateArtifactAccess(currentUserIdentity, AccessType.MaintenanceAccess, PermissionType.Read, processIdentity.Id, processIdentity.Version);
                }
                // Uses the service's own GetProcess with the validated session id. Its data and
                // its latest-version flag are copied onto the decision table.
                var retValue = GetProcess(sessionId, processIdentity, false);
                decisionTable.ProcessData = retValue.Data;
                decisionTable.ProcessData.IsHighestVersion = retValue.ProcessSummary.LatestVersion;

                // Omit process variables saving its identity to decision table.
                Variable retainVar = retValue.Variables.FirstOrDefault(var => var.Identity.Id.Equals("dynamic25729DC609414B96B77FD94D93EFEE16", StringComparison.OrdinalIgnoreCase));

                // Five lookups in all each remove at most one variable matched by a fixed id,
                // compared case-insensitively. They remove from retValue.Variables, which becomes
                // the decision table's variable list below, so these variables never reach the
                // caller.
                if (retainVar != null)
                {
                    retValue.Variables.Remove(retainVar);
                }

                retainVar = retValue.Variables.FirstOrDefault(var => var.Identity.Id.Equals("exeelse4BB1F63E55EA4703A2336FE38ECB3A65", StringComparison.OrdinalIgnoreCase));

                if (retainVar != null)
                {
                    retValue.Variables.Remove(retainVar);
                }

                retainVar = retValue.Variables.FirstOrDefault(var => var.Identity.Id.Equals("Collctyp5ABD8AC9CEB74DAFBA9E98A4EE79BF8C", StringComparison.OrdinalIgnoreCase));

                if (retainVar != null)
                {
                    retValue.Variables.Remove(retainVar);
                }

                retainVar = retValue.Variables.FirstOrDefault(var => var.Identity.Id.Equals("Exeres8B85205EDE8D4F799C27B483224B3D63", StringComparison.OrdinalIgnoreCase));

                if (retainVar != null)
                {
                    retValue.Variables.Remove(retainVar);
                }

                retainVar = retValue.Variables.FirstOrDefault(var => var.Identity.Id.Equals("Usbres1247F70C509943ED86087FDF8406D06C", StringComparison.OrdinalIgnoreCase));

                if (retainVar != null)
                {
                    retValue.Variables.Remove(retainVar);
                }

                // Assigns the same list instance, so InitializeFromProcess and the scope loop
                // below work on the filtered variables.
                decisionTable.Variables = retValue.Variables;

                var serverReader = new ServerReader();
                // Only the released rule data is used; both the decision table data and the input
                // and output parameters come from ReleaseRuleData.
                var rule = serverReader.GetBusinessRule(ruleIdentity);
                decisionTable.DecisionTableData = rule.ReleaseRuleData.DecisionTableData;
                decisionTableProcessBuilder.InitializeFromProcess(retValue, decisionTable);
                // Each remaining variable takes its access scope from the released input whose
                // Name equals the variable id, or failing that from a matching output; with
                // neither, the scope is left unchanged. Example: a variable with id Amount takes
                // the scope of an input parameter named Amount.
                decisionTable.Variables.ForEach(variable =>
                    {
                        ParameterDetails val = rule.ReleaseRuleData.Inputs.Find(var => var.Name == variable.Identity.Id);

                        if (val == null)
                            val = rule.ReleaseRuleData.Outputs.Find(var => var.Name == variable.Identity.Id);

                        if (val != null)
                        {
                            variable.VariableAccessScope = val.VariableAccessScope;
                        }
                    });
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return decisionTable;
        }

        /// <summary>
        /// Gets decision table data for the given identity
        /// </summary>
        /// <param name="sessionId">string</param>
        /// <param name="ruleIdentity">BusinessRuleIdentity</param>
        /// <returns>DecisionTableWithData</returns>
        public DecisionTableWithData GetDecisionTableRuleWithData(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            // As in GetDecisionTableRule, this check runs before the try block and is not
            // converted into a fault.
            ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);

            var decisionTableWithData = new DecisionTableWithData();
            var maintenanceUserIdentity = new ResourceIdentity();
            try
            {
                var processIdentity = new ProcessIdentity
                {
                    Id = ruleIdentity.Id,
                    Name = ruleIdentity.Name,
                    Version = ruleIdentity.Version
                };

                // The session is validated here and again inside GetDecisionTableRule, which
                // receives the possibly updated session id.
                var currentSession = SessionValidator.ValidateSession(ref sessionId, false, AclType.DecisionTable, PermissionType.Read);
                maintenanceUserIdentity.Id = currentSession.ResourceId;
                decisionTableWithData.DecisionTable = GetDecisionTableRule(sessionId, ruleIdentity);

                #region Get a temporary access permission for the logged in user.

                var processReader = new ProcessReader();
                // The permission is looked up for the session's resource id on the rule's process
                // identity and is returned next to the decision table rather than enforced here.
                decisionTableWithData.MaintenanceAccessPermission = processReader.GetAccessPermission(processIdentity, currentSession.ResourceId, AccessType.MaintenanceAccess);


                #endregion
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return decisionTableWithData;
        }
    }
}
