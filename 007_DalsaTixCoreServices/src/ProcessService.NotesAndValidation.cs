namespace DalsaTix.Core.Services
{
    using JsonPayload = DalsaTix.Core.Model.Server.JsonPayload;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.JsonPayload;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Synchronous;
    using DalsaTix.Core.Users;
    using DalsaTix.Integration.Common;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Integration;

    /// <summary>
    /// This service is used to define interaction with business process
    /// </summary>
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        #region IProcessService Implementation

        /// <summary>
        /// Bulk export the specified Business processs within the skins
        /// </summary>
        /// <param name="sessionId">The identity of the session</param>
        /// <param name="skinsToExport">Skins containing process that needs to be exported</param>
        /// <returns>The exported business process.</returns>
        public ExportedProcessCollection ExportProcessSkins(string sessionId, SkinIdentityCollection skinsToExport)
        {
            // Argument checks sit outside the try block in most methods, so their exceptions reach
            // the caller without being turned into a fault.
            ArgumentValidator.ValidateForNotNull("skinsToExport", skinsToExport);

            var exportedSkins = new ExportedProcessCollection();
            try
            {
                // Validate takes the session id by ref and may replace it.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // An empty request returns an empty collection without touching the reader.
                if (skinsToExport.Count > 0)
                {
                    foreach (var skin in skinsToExport)
                    {
                        var skinToAdd = new ExportedProcess();
                        var businessSkin = new Skin();
                        businessSkin.SkinId = skin.Id;
                        businessSkin.SkinName = skin.Name;
                        businessSkin.Version = skin.Version;
                        var processReader = new ProcessReader();
                        skinToAdd.Xml = processReader.ExportProcessSkin(businessSkin);

                        // A skin that exports as empty XML is skipped without error, so the result
                        // can hold fewer entries than were requested.
                        if (!string.IsNullOrEmpty(skinToAdd.Xml))
                        {
                            // The file name uses the requested skin id. It is taken before the
                            // skin is replaced by the one parsed from the exported XML.
                            skinToAdd.FileName = businessSkin.SkinId + ".xml";
                            businessSkin = (Skin)XmlConverter.ConvertFromXml(skinToAdd.Xml, typeof(Skin));
                            // The returned identity comes from the exported XML, not from the
                            // request.
                            skinToAdd.Process = new ProcessIdentity { Id = businessSkin.SkinId, Name = businessSkin.SkinName, Version = businessSkin.Version };
                            exportedSkins.Add(skinToAdd);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return exportedSkins;
        }

        /// <summary>
        /// Returns the collection of dot net assemblies used in the specified process.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processIdentity">The script referenced to retrieve the dot net assemblies.</param>
        /// <returns>Collection of dot net reference identities used in the process.</returns>
        public DotNetReferenceIdentityCollection GetProcessDotNetAssemblies(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            var dotNetReferences = new DotNetReferenceIdentityCollection();
            
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                dotNetReferences = new ProcessReader().GetProcessDotNetAssemblies(processIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return dotNetReferences;
        }

        /// <summary>
        /// Gets the notes of the specified process.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <returns>Returns the notes of the specified process.</returns>
        public ProcessNoteCollection GetProcessNotes(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessNoteCollection notes = new ProcessNoteCollection();

            try
            {
                // Note reads need read ACL and read permission, while most queries here only need
                // a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.Read, PermissionType.Read);
                notes = new ProcessReader().GetProcessNotes(processIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return notes;
        }

        /// <summary>
        /// Adds the specified process note.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processIdentity">The identity of the process to which to add the process note.</param>
        /// <param name="processNote">The process note to be added.</param>
        public void AddProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processNote", processNote);

            try
            {
                // Adding a note needs write permission. The session owner is recorded as creator,
                // overwriting any creator sent by the caller.
                ResourceIdentity sessionOwner = SessionValidator.Validate(ref sessionId, false, AclType.Read, PermissionType.Write);
                ProcessWriter processWriter = new ProcessWriter();
                processNote.Creator = sessionOwner;
                processWriter.AddProcessNote(processIdentity, processNote);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Updates the specified process note.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processIdentity">The identity of the process to which to update the process note.</param>
        /// <param name="processNote">The process note to be updated.</param>
        public void UpdateProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processNote", processNote);

            try
            {
                ResourceIdentity sessionOwner = SessionValidator.Validate(ref sessionId, false, AclType.Read, PermissionType.Write);
                ProcessWriter processWriter = new ProcessWriter();
                // Whoever sent the update is recorded as the resource that actioned the note,
                // replacing any value supplied.
                processNote.ActionedByResource = sessionOwner;
                processWriter.UpdateProcessNote(processIdentity, processNote);
            }   
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// To get process for deletion.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processId">The process identity given by the user.</param>
        /// <returns>The process identity of deleted process</returns>
        public ProcessIdentity GetProcessToDelete(string sessionId, string processId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetProcessToDelete(processId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// To get skin for deletion.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="skinId">The skin identity given by the user.</param>
        /// <returns>The skin identity of deleted skin</returns>
        public SkinIdentity GetSkinToDelete(string sessionId, string skinId)
        {
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetSkinToDelete(skinId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Prepares assembly for synchronous processes by Persistence Asynchronously.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="syncProcesses">The sync process identity collection.</param>
        /// <returns>The process Precompile results.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "should not terminate on exception")]
        public PrecompileResults PrecompileSyncProcesses(string sessionId, ProcessIdentityCollection syncProcesses)
        {
            ArgumentValidator.ValidateForNotNull("syncProcesses", syncProcesses);
            var precompileResults = new PrecompileResults();
            precompileResults.Succeeded = true;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                // Multitenant deployments reject precompilation outright after the session check.
                // The user exception is turned into a fault by the outer handler.
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ServiceIsNotPermitted, null, "PreCompileSyncProcesses");
                }

                var processReader = new ProcessReader();                

                foreach (ProcessIdentity syncProcess in syncProcesses)
                {
                    ProcessData processData = null;
                    try
                    {
                        processData = processReader.GetMapSTAndTXSettingsUsingVersion(syncProcess, false, false);
                        if (!processData.Synchronous)
                        {
                            // This is caught by the per-process handler below, so a
                            // non-synchronous process is reported as a compiler error for that
                            // process and never faults the call.
                            throw ExceptionHandler.CreateUserException(ErrorCode.PrecompileSynchronousProcessError, null);
                        }

                        var syncProcessAssemblyGenerator = new SyncProcessAssemblyGenerator();
                        syncProcessAssemblyGenerator.GenerateSynchronousAssembly(processData.Identity); 
                    }
                    catch (Exception exception)
                    {
                        // The error collection is created on the first failure, so Succeeded stays
                        // true and CompilerErrors stays null when every process compiles or the
                        // input is empty.
                        if (precompileResults.CompilerErrors == null)
                        {
                            precompileResults.Succeeded = false;
                            precompileResults.CompilerErrors = new CompilationErrorCollection();
                        }

                        var compilerError = new CompilerError
                        {
                            ErrorText = exception.Message
                        };

                        // The identity resolved by the reader is preferred. It is used only if the
                        // lookup got that far, and otherwise the identity sent by the caller is
                        // used.
                        if (processData != null && processData.Identity != null)
                        {
                            compilerError.ProcessIdentity = processData.Identity;
                            compilerError.ProcessIdentity.AutomaticallyPopulate = false;
                        }
                        else
                        {
                            compilerError.ProcessIdentity = syncProcess;
                            // This sets a flag on the instance taken from the caller's collection,
                            // so the input item itself is changed.
                            compilerError.ProcessIdentity.AutomaticallyPopulate = false;
                        }

                        precompileResults.CompilerErrors.Add(new System.CodeDom.Compiler.CompilerError(compilerError.ProcessIdentity == null ? null : compilerError.ProcessIdentity.Id, 0, 0, string.Empty, compilerError.ErrorText));
                    }
                }

                return precompileResults;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// For the given set of process id's and versions, return the types of activities present in the processes.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="identities">Collection of process id's for which activity types need to be returned.</param>
        /// <returns>Collection of process Identities for which activity types are returned. </returns>
        public ProcessActivitiesCollection GetActivitiesForProcesses(string sessionId, ProcessIdentityCollection identities)
        {
            ArgumentValidator.ValidateForNotNull("identities", identities);

            var processIdentities = new ProcessActivitiesCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                processIdentities = new ProcessReader().GetActivitiesForProcesses(identities);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return processIdentities;
        }

        /// <summary>
        /// This method gets process summaries
        /// </summary>
        /// <param name="sessionId">The identity of the session</param>
        /// <param name="processesSummaryFilter">Specifies what processes, the process ACL, and with what properties the process's metadata to return</param>
        /// <returns>Returns a collection of processes</returns>
        public ProcessIdentityCollection GetProcessesSummary(string sessionId, ProcessesSummaryFilter processesSummaryFilter)
        {
            ArgumentValidator.ValidateForNotNull("processesSummaryFilter", processesSummaryFilter);

            var processes = new ProcessIdentityCollection();

            try
            {
                // Validate3 supplies the session owner that is used for the category check and
                // passed to the reader.
                ResourceIdentity sessionOwner = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None).ResourceIdentity;

                // ignore check if sessionOwner is superuser or if Category.Id = CaseCategories
                if (sessionOwner.Id != "7DF43CCDF24611D2804B00104B71BD10"
                    && processesSummaryFilter.Category != null
                    && !string.IsNullOrEmpty(processesSummaryFilter.Category.Id)
                    && string.Compare(processesSummaryFilter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.Ordinal) != 0
                    && !new ResourceReader().DoesResourceHasAccessToCategory(processesSummaryFilter.Category.Id, sessionOwner.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceInsufficientRightsToSpecifiedCategory, null);
                }

                // Enum.IsDefined rejects any integer cast to AccessType that has no named member.
                // This keeps out-of-range values from reaching the reader.
                if (!Enum.IsDefined(typeof(AccessType), processesSummaryFilter.AccessType))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidAccessType, null);
                }

                // The process type is checked only when UseProcessType is true. In that case only
                // None, Map and Rule are accepted.
                if (processesSummaryFilter.UseProcessType == true && processesSummaryFilter.ProcessType != ProcessType.None && processesSummaryFilter.ProcessType != ProcessType.Map &&
                   processesSummaryFilter.ProcessType != ProcessType.Rule)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidProcessType, null);
                }

                processes = new ProcessReader().GetProcessesSummary(sessionOwner, processesSummaryFilter);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return processes;
        }

        /// <summary>
        /// Validates that the configuration of a process is correct.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="process">The process properties to be validated.</param>
        /// <param name="saveProcessOptions">Indicating whether should the system save processes.</param>
        public void ValidateProcess(string sessionId, Process process, SaveProcessOptions saveProcessOptions)
        {
            // Unlike the other methods, the argument checks here are inside the try block. Null
            // arguments are therefore reported as a fault like any other failure.
            try
            {
                ArgumentValidator.ValidateForNotNull("process", process);
                ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);
                process.Validate(saveProcessOptions);
                ServerService svc = new ServerService();

                // Conditions and derived expressions are validated only for a release. Other saves
                // get only the process's own Validate call.
                if (saveProcessOptions.Release)
                {
                    List<ConditionText> conditionTexts = this.GetConditionTextForValidation(process);

                    if (conditionTexts != null)
                    {
                        ConditionRuleParser parser = new ConditionRuleParser();

                        foreach (ConditionText conditionText in conditionTexts)
                        {
                            try
                            {
                                // Conditions the parser cannot convert throw
                                // InvalidOperationException and take the fallback path below.
                                // Other exceptions end the whole validation as a fault.
                                Rule rule = parser.TryParseRuleToNewFormat(conditionText.Text);
                                ConditionValidationResult results = svc.ValidateRule(sessionId, rule);
                                // A new result object is given to each condition, and only the
                                // validity flag and message are copied from the rule service's
                                // result.
                                conditionText.Result = new ConditionValidationResult();
                                conditionText.Result.IsValid = results.IsValid;
                                conditionText.Result.ErrorMessage = results.ErrorMessage;
                            }
                            catch (InvalidOperationException)
                            {
                                this.ValidateConditionText(sessionId, process, conditionText);
                            }
                        }

                        // Results are processed once, after every condition has been validated.
                        this.ProcessResultsOfConditionTextValidation(conditionTexts);
                    }

                    string errorText = string.Empty;

                    foreach (Variable variable in process.Variables)
                    {
                        if (variable.IsDerivedExpression)
                        {
                            // A null result from the rule service counts as valid and adds nothing
                            // to the error text.
                            ConditionValidationResult results = null;
                            Rule rule = (Rule)XmlConverter.ConvertFromXml(variable.DerivedExpression, typeof(Rule));
                            results = svc.ValidateRule(sessionId, rule);

                            if (results != null && !results.IsValid)
                            {
                                // Messages are appended as "id:message" followed by ", ". For
                                // variables A and B this gives "A:msg1, B:msg2" once trimmed.
                                errorText = errorText + variable.Identity.Id + ":" + results.ErrorMessage + ", ";
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(errorText) == false)
                    {
                        errorText = errorText.Substring(0, errorText.Length - 2);
                        throw ExceptionHandler.CreateUserException(ErrorCode.RuleTypeValidationFail, null, errorText);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This method gets variable associations from the provided process and variables.
        /// </summary>
        /// <param name="sessionId">The identity of the session</param>
        /// <param name="processIdentity">Identity of the process</param>
        /// <returns>Collection of variable associations</returns>
        public VariableAssociationCollection GetAssociatedServerVariables(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processesSummaryFilter", processIdentity);
            var variableAssociations = new VariableAssociationCollection();
            var returnVariables = new VariableAssociationCollection();
            var allVariables = new VariableCollection();

            try
            {
                SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                new ProcessReader().GetProcessAssociationsWithServerVariables(processIdentity, variableAssociations);
                allVariables = this.GetProcessAndCaseVariables(processIdentity);

                if (variableAssociations.Count > 0)
                {
                    foreach (VariableAssociation variableAssociation in variableAssociations)
                    {
                        string variableId = variableAssociation.Id;
                        // An association with an empty Id falls back to the id in its Identity.
                        if (string.IsNullOrEmpty(variableId))
                        {
                            variableId = variableAssociation.Identity.Id;
                        }

                        // Only associations whose variable is not already a process or case
                        // variable are returned. Ids are compared case-insensitively using the
                        // current culture, so an association "Amount" is dropped when a variable
                        // "AMOUNT" exists.
                        if (allVariables.Where(e => e.Identity.Id.ToLower(System.Globalization.CultureInfo.CurrentCulture) == variableId.ToLower(System.Globalization.CultureInfo.CurrentCulture)).Count() == 0)
                        {
                            returnVariables.Add(variableAssociation);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnVariables;
        }


        /// <summary>
        /// This method gets the integrations from the provided process.
        /// </summary>
        /// <param name="sessionId">The identity of the session</param>
        /// <param name="processIdentity">Identity of the process</param>
        /// <returns>Collection of integration identities</returns>
        public IntegrationSiteIdentityCollection GetAssociatedIntegrations(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processesSummaryFilter", processIdentity);
            var integrationSiteIdentities = new IntegrationSiteIdentityCollection();
            var returnList = new IntegrationSiteIdentityCollection();

            try
            {
                SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                // The reader's items are copied into a new collection, which is empty when the
                // process has no integrations.
                integrationSiteIdentities = new ProcessReader().GetAssociatedIntegrations(processIdentity);

                if (integrationSiteIdentities.Count > 0)
                {
                    foreach (var integrationSiteIdentity in integrationSiteIdentities)
                    {
                        returnList.Add(integrationSiteIdentity);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnList;
        }


        /// <summary>
        /// Applies the display properties from the settings to the matching variables.
        /// </summary>
        /// <param name="settings">Business process settings.</param>
        /// <param name="variables">Variables collection.</param>
        public void GetDisplayPropertiesForVariables(BusinessProcessSettings settings, VariableCollection variables)
        {
            // No session is checked here. The variables passed in are updated in place.
            ArgumentValidator.ValidateForNotNull("settings", settings);
            ArgumentValidator.ValidateForNotNull("variables", variables);

            foreach (var variable in variables)
            {
                // Ids are matched exactly and case-sensitively, and the first matching entry wins.
                // Variables with no match keep their current display properties.
                VariableDisplayProperties variableDisplayProperties = settings.VariableDisplayPropertiesCollection.Find(x => x.VariableIdentity.Id == variable.Identity.Id);

                if (variableDisplayProperties != null)
                {
                    variable.VariableDisplayProperties = variableDisplayProperties;
                }
            }
        }

        /// <summary>
        /// This method generates Json payload for a particular process for which JobRun is started.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="methodName">Name of the method which triggered this method (e.g. Start Job)</param>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <returns>Json Payload object.</returns>
        public JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity)
        {
            JsonPayload jsonPayload = null;
            try
            {
                // The method name is passed through unchanged to label the payload.
                SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                jsonPayload = new JsonPayloadGenerator().GenerateSdkJsonPayloadForProcess(methodName, processIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jsonPayload;
        }

        /// <summary>
        /// Returns name of the node for given nodeId and process.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processIdentity">The identity of the process</param>
        /// <param name="nodeId">The identity of node</param>
        /// <returns>Name of the node.</returns>
        public NodeIdentity GetNodeName(string sessionId, ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            NodeIdentity nodeIdentity = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                // The lookup always passes NodeType.StartNode, whatever kind of node nodeId refers
                // to.
                string name = new ProcessReader().GetNodeName(processIdentity, NodeType.StartNode, nodeId);
                // An empty or missing name returns null instead of an identity with an empty name.
                if (!string.IsNullOrEmpty(name))
                {
                    nodeIdentity = new NodeIdentity();
                    nodeIdentity.Name = name;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return nodeIdentity;
        }

        /// <summary>
        /// Returns node type for given node and process.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processIdentity">The identity of the process</param>
        /// <param name="nodeId">The identity of node</param>
        /// <returns>Node type.</returns>
        public NodeType GetNodeType(string sessionId, ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // The StartNode default is never returned by itself, because any failure in the lookup
            // is thrown as a fault.
            NodeType nodeType = NodeType.StartNode;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                nodeType = new ProcessReader().GetNodeType(processIdentity, nodeId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return nodeType;
        }

        /// <summary>
        /// Return process priority for given ID and version
        /// </summary>
        /// <param name="sessionId">Identity of the session</param>
        /// <param name="processIdentity">Id of process</param>
        /// <returns>Process priority</returns>
        public short GetPriorityForMap(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Zero is only an initial value, since a failed lookup throws instead of returning it.
            short processPriority = 0;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                processPriority = new ProcessReader().GetPriorityForMap(processIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return processPriority;
        }

        /// <summary>
        /// Returns process Id using process name.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processName">The name of the process</param>
        /// <returns>identity of the process.</returns>
        public ProcessIdentity GetProcessIdFromProcessName(string sessionId, string processName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processName);

            ProcessIdentity processId = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                string id = new ProcessReader().GetProcessIdFromProcessName(processName);
                // Returns null when no process matches. The name in the result is the one passed
                // in, not one read back from storage.
                if (!string.IsNullOrEmpty(id))
                {
                    processId = new ProcessIdentity();
                    processId.Id = id;
                    processId.Name = processName;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return processId;
        }

        /// <summary>
        /// Gets name of process with given id and version
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="processIdentity">ID and optionally version of the process</param>
        /// <returns>Process name</returns>
        public string GetProcessNameForIdAndVersion(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);

                var processReader = new ProcessReader();
                // The name is written onto the caller's identity object, and that object is
                // returned through its Name.
                processIdentity.Name = processReader.GetProcessNameForIdAndVersion(processIdentity);

                // Localization is skipped when there is no session data, and for the ImsContinue
                // and FormsServer logon protocols. Those callers get the stored name.
                if(sessionData != null && 
                    sessionData.LogOnProtocol != LogOnProtocol.ImsContinue &&
                    sessionData.LogOnProtocol != LogOnProtocol.FormsServer)
                {
                    LocalizationHelper.LocalizeProcessIdentity(processIdentity);
                }
                
                return processIdentity.Name;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets all the activities for requested processes.
        /// </summary>
        /// <param name="sessionId">The identity of the session.</param>
        /// <param name="mapsList">List of Maps.</param>
        /// <param name="activityType">Type of Activity.</param>
        /// <param name="checkAssociatedMaps">Indicating whether to use recursive technique to get activities for connected activities.</param>
        /// <returns>Returns all the activities for requested processes.</returns>
        public ProcessActivitySummaryCollection GetActivityDetailsForMaps(string sessionId, ProcessIdentityCollection mapsList, ActivityTypeFilters activityType, bool checkAssociatedMaps)
        {
            ArgumentValidator.ValidateForNotNull("mapsList", mapsList);

            var activityDetails = new ProcessActivitySummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                // With checkAssociatedMaps set, activities are also gathered from connected maps,
                // as the parameter description states.
                activityDetails = new ProcessReader().GetActivityDetailsForMaps(mapsList, activityType, checkAssociatedMaps);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return activityDetails;
        }
        #endregion IProcessService Implementation
    }

}
