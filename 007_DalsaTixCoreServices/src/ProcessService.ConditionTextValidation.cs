/*
 * Supports process export and rule validation in ProcessService. The export helpers turn child
 * maps, the maps associated with them, and the maps named by skin nodes or escalation triggers
 * into one XML file per map. They change the shared exportOptions in place, so later calls see the
 * last identity, version and flags they set. Validation works in three steps.
 * GetConditionTextForValidation collects every rule text in a process, ValidateConditionText
 * checks each one against a job variable set that CreateJobVariableCollection builds, and
 * ProcessResultsOfConditionTextValidation gathers the failures into one user exception. Two other
 * checks reject unsupported document container nodes and templates that are checked out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Debug;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Security;
using DalsaTix.Core.SourceControl;
using DalsaTix.Core.Variables;
using DalsaTix.Integration.Common.ErrorHandling;
using Newtonsoft.Json;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        /// <summary>
        /// This method will recursively export all Child map  and its associations
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="childMaps"></param>
        /// <param name="exportOptions"></param>
        /// <param name="nestedMaps"></param>
        /// <param name="xmlData"></param>
        /// <param name="skinMaps"></param>
        private void ExportChildMaps(string sessionId, ResourceIdentity resourceIdentity, ExportedProcessCollection childMaps, ProcessExportOptions exportOptions, ref ExportedProcessCollection nestedMaps, XmlData xmlData, ExportedProcessCollection skinMaps)
        {
            // An empty childMaps list does nothing at all: nothing is added and no skins are
            // exported.
            if (childMaps.Count > 0)
            {
                // In an SPA export the child maps go into the package helper's process list
                // instead of nestedMaps. The associated maps exported below go into nestedMaps in
                // both cases.
                if (exportOptions.IsSpaExport)
                {
                    exportOptions.SpaPackageExportHelper.Processes.AddUniqueData(childMaps);
                }
                else
                {
                    nestedMaps.AddUniqueData(childMaps);
                }

                // One collection is shared across every child map, so GetAssociatedMaps adds the
                // associated identities of all children into it.
                ProcessIdentityCollection associatedProcessofParentMap = new ProcessIdentityCollection();
                //loop thru the child maps
                foreach (ExportedProcess eProcess in childMaps)
                {
                    GetAssociatedMaps(sessionId, eProcess.Process, associatedProcessofParentMap);
                }

                ExportedProcessCollection childMapsResult = new ExportedProcessCollection();
                //loop thru again and export associated childmaps
                foreach (ProcessIdentity p in associatedProcessofParentMap)
                {
                    // Each associated map gets a new XmlData, so each export's XML stays separate.
                    XmlData childData = new XmlData();
                    //change the identity to export different child maps
                    exportOptions.ProcessIdentity = p;
                    InternalExportAsXML(resourceIdentity, exportOptions, childData, null);

                    ExportedProcess chilProcess = new ExportedProcess();
                    chilProcess.Process = p;
                    // The file name is the map Id plus its version. For example, Id "Map1" at
                    // version 3 gives "Map1_V3.xml".
                    chilProcess.FileName = p.Id + "_V" + p.Version.ToString() + ".xml";
                    chilProcess.Xml = childData.Xml;
                    // ProcessType and Assets are read from exportOptions after InternalExportAsXML
                    // has run for this map.
                    chilProcess.ProcessType = exportOptions.ProcessType;
                    chilProcess.Assets = exportOptions.Assets;
                    childMapsResult.Add(chilProcess);
                }

                //add the unique data
                nestedMaps.AddUniqueData(childMapsResult);
                //export skins for assosiated items
                ExportAssociatedSkins(sessionId, resourceIdentity, childMapsResult, exportOptions, xmlData, skinMaps, ref nestedMaps);
            }
        }



        /// <summary>
        /// Gets the overridden maps and the maps used in triggers
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="exportOptions"></param>
        /// <param name="skinXml"></param>
        /// <param name="associatedProcessofParentMap"></param>
        /// <returns></returns>
        private ExportedProcessCollection GetOverridenMapsAndMapsUsedInTriggers(string sessionId, ResourceIdentity resourceIdentity, ProcessExportOptions exportOptions, string skinXml, ProcessIdentityCollection associatedProcessofParentMap)
        {
            // Reads the skin XML, collects the process identities that skin nodes and escalation
            // triggers refer to and that the parent's associated maps don't already contain, then
            // exports each at its latest published version.
            ExportedProcessCollection exportedProcessesUsedInTriggers = new ExportedProcessCollection();
            // The deserialized Skin is used without a null check, so skinXml must hold a valid
            // Skin document.
            Skin skinNodes = (Skin)XmlConverter.ConvertFromXml(skinXml, typeof(Skin));
            ProcessIdentityCollection uniqueProcessUsedInTriggers = new ProcessIdentityCollection();
            foreach (SkinNodeEntity skinNode in skinNodes.SkinNodes)
            {
                // A skin node counts only if its process has an Id and that process is not already
                // in the parent's associated set.
                if (skinNode.Process != null && !string.IsNullOrEmpty(skinNode.Process.Id) && associatedProcessofParentMap.FindProcessIdentity(skinNode.Process) == null)
                {
                    uniqueProcessUsedInTriggers.Add(skinNode.Process);
                }
            }

            // Escalation trigger maps are read only when BpEscalationEntityModified equals "true".
            // The comparison ignores case, so "TRUE" also counts.
            if (skinNodes.PropertyData != null && string.Compare(skinNodes.PropertyData.BpEscalationEntityModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                foreach (Trigger processExceptionTrigger in skinNodes.PropertyData.BusinessProcessEscalationEntity)
                {
                    if (!string.IsNullOrWhiteSpace(processExceptionTrigger.ExceptionMap.Id))
                    {
                        // The identity is built with the Id only. Its version is filled in below
                        // from the latest published version.
                        ProcessIdentity sortData = new ProcessIdentity();
                        sortData.Id = processExceptionTrigger.ExceptionMap.Id;
                        if (associatedProcessofParentMap.FindProcessIdentity(sortData) == null)
                        {
                            uniqueProcessUsedInTriggers.Add(sortData);
                        }
                    }
                }
            }

            foreach (ProcessIdentity tProcess in uniqueProcessUsedInTriggers)
            {
                XmlData tempData = new XmlData();

                exportOptions.ProcessIdentity = tProcess;
                // Looks up the latest version that has Publish status, so a trigger map is
                // exported at its published version, not a draft.
                ProcessVersion ver = GetLatestProcessVersion(sessionId, tProcess, ProcessStatusType.Publish, false);
                // tProcess and exportOptions.ProcessIdentity are the same object here. This
                // chained assignment therefore also stamps the published version onto tProcess,
                // which becomes exportedProcess.Process.
                exportOptions.ProcessIdentity.Version = exportOptions.Version = ver.LatestVersion;
                // Turns off resource extension export for these maps. The flag stays off on
                // exportOptions after this method returns.
                exportOptions.ExportResourcesExtensions = false;

                InternalExportAsXML(resourceIdentity, exportOptions, tempData, null);

                ExportedProcess exportedProcess = new ExportedProcess();
                exportedProcess.Process = tProcess;
                // exportOptions.Version equals tProcess.Version at this point, so the name matches
                // the identity stored on the exported process.
                exportedProcess.FileName = tProcess.Id + "_V" + exportOptions.Version.ToString() + ".xml";
                exportedProcess.Xml = tempData.Xml;
                exportedProcess.Assets = exportOptions.Assets;
                exportedProcessesUsedInTriggers.AddUniqueDataItem(exportedProcess);
            }

            return exportedProcessesUsedInTriggers;
        }

        /// <summary>
        /// Gets the condition text for validation.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <returns>List of condition Text to be validated.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private List<ConditionText> GetConditionTextForValidation(Process process)
        {
            // Gathers every rule text in the process that needs validating, each tagged with its
            // RuleEditorType and, except for the predictive model script, with its node. The
            // sources are the predictive model script, activity exit conditions, preconditions,
            // collection-modifier scripts, decision texts and branching rules.
            List<ConditionText> conditions = new List<ConditionText>();
            // Each link in the chain must be non-null and Script must be non-empty before the
            // predictive model is included.
            if (process.Data.PredictiveModel != null && process.Data.PredictiveModel.ScoreRules != null && process.Data.PredictiveModel.ScoreRules.RuleData != null && !string.IsNullOrEmpty(process.Data.PredictiveModel.ScoreRules.RuleData.Script))
            {
                string scriptAsXmlString = string.Empty;
                // The serializer is built from RuleData's runtime type, and the whole RuleData
                // object is serialized to XML text, not just its Script string.
                XmlSerializer serializer = new XmlSerializer(process.Data.PredictiveModel.ScoreRules.RuleData.GetType());
                using (StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
                {
                    using (XmlWriter txtWriter = XmlWriter.Create(sw))
                    {
                        serializer.Serialize(txtWriter, process.Data.PredictiveModel.ScoreRules.RuleData);
                        scriptAsXmlString = sw.ToString();
                    }
                }

                // This is the only condition added without a Node.
                // ProcessResultsOfConditionTextValidation relies on that null to label its error
                // as the predictive model.
                conditions.Add(new ConditionText() { Text = scriptAsXmlString, TextType = RuleEditorType.PredictiveModel });
            }

            foreach (Node node in process.Nodes)
            {
                ActivityNode activityNode = node as ActivityNode;
                if (activityNode != null)
                {
                    // An exit condition is collected only when all three flags are set: needs
                    // validating, advanced rules in use, and exit condition in use.
                    if (activityNode.Resources.AdvanceWorkflowRules.NeedsValidated && activityNode.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules && activityNode.Resources.AdvanceWorkflowRules.UseExitCondition)
                    {
                        // A null exit condition is sent for validation as an empty string rather
                        // than being skipped.
                        conditions.Add(new ConditionText() { Text = activityNode.Resources.AdvanceWorkflowRules.ExitCondition ?? string.Empty, TextType = RuleEditorType.ActivityCompletionRule, Node = node });
                    }

                    if (!string.IsNullOrEmpty(activityNode.PreconditionText))
                    {
                        conditions.Add(new ConditionText() { Text = activityNode.PreconditionText, TextType = RuleEditorType.PreConditionRule, Node = node });
                    }

                    // This is an exact type match, so types derived from DotNetActivity are not
                    // included here.
                    if (node.GetType() == typeof(DotNetActivity))
                    {
                        DotNetActivity dnaNode = node as DotNetActivity;
                        // Only DotNetActivity nodes whose DesignTimeType is 33 have their
                        // collection-modifier scripts read from ParamsMappingXML.
                        if (node.DesignTimeType == 33)
                        {
                            List<Member> collectionModifierMembers = dnaNode.GetCalculationScriptCollectionMembers(dnaNode.ParamsMappingXML, false);
                            foreach (Member member in collectionModifierMembers)
                            {
                                Member scriptMember = member.SubMember.Find(i => i.Name == "Script");

                                if (!string.IsNullOrEmpty(scriptMember.Value))
                                {
                                    // Each member with a non-empty Script sub-member adds one
                                    // condition. A node with several such members adds several
                                    // conditions.
                                    conditions.Add(new ConditionText() { Text = scriptMember.Value, TextType = RuleEditorType.CollectionModifierActivityRule, Node = node });
                                }
                            }
                        }
                    }
                }
                else if (node.GetType() == typeof(DecisionNode))
                {
                    // This is also an exact type match. An activity node never reaches this branch
                    // because of the if above.
                    DecisionNode decisionNode = node as DecisionNode;
                    if (decisionNode.NeedsValidated)
                    {
                        conditions.Add(new ConditionText() { Text = decisionNode.DecisionText, TextType = RuleEditorType.DecisionRule, Node = node });
                    }
                }

                // Branching rules are read for every node type, including activities and
                // decisions, after the checks above.
                if (node.BranchingRules != null && node.BranchingRules.Rules != null)
                {
                    foreach (BranchingRule rule in node.BranchingRules.Rules)
                    {
                        // In a case lifecycle process every branching rule is validated, whatever
                        // its NeedsValidated flag says.
                        if (rule.NeedsValidated || node.Process.ProcessType == ProcessType.CaseLifeCycle)
                        {
                            conditions.Add(new ConditionText() { Text = rule.ConditionText, TextType = RuleEditorType.ActivityStartRule, Node = node });
                        }
                    }
                }
            }

            return conditions;
        }

        /// <summary>
        /// Validates the condition text.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="process">The process.</param>
        /// <param name="condition">The condition.</param>
        private void ValidateConditionText(string sessionId, Process process, ConditionText condition)
        {
            // Only these six rule types are validated here. Any other type, such as
            // CollectionModifierActivityRule, leaves condition.Result unchanged.
            switch (condition.TextType)
            {
                case RuleEditorType.ActivityStartRule:
                case RuleEditorType.ActivityCompletionRule:
                case RuleEditorType.DecisionRule:
                case RuleEditorType.PreConditionRule:
                case RuleEditorType.CaseMilestoneRule:
                case RuleEditorType.PredictiveModel:
                    {
                        // CreateJobVariableCollection runs again for every condition, so the
                        // server, case and document lookups are repeated once per validated rule.
                        ServerService serverService = new ServerService();

                        // note: The datatype information associated with job variables is the wrong datatype object as the JobVariable uses Agility datatypes.
                        // There is an issue opened to move to the object type but for 5.9.2 the information is only available to the server health scan validate process so there is a duplication of logic that can be fixed once this datatype issue is resolved
                        condition.Result = serverService.ValidateConditionText(sessionId, condition.Text, CreateJobVariableCollection(sessionId, process));
                        break;
                    }
            }
        }

        /// <summary>
        /// Processes the results of condition text validation.
        /// </summary>
        /// <param name="conditions">The conditions.</param>
        private void ProcessResultsOfConditionTextValidation(List<ConditionText> conditions)
        {
            // Every condition's Result is read here, so ValidateConditionText must have set it
            // first. Where is lazy: Count() and the foreach each run the filter again. The result
            // of Where is never null.
            IEnumerable<ConditionText> invalidConditions = conditions.Where(condition => !condition.Result.IsValid);
            if (invalidConditions != null && invalidConditions.Count() > 0)
            {
                StringBuilder conditionErrorMessage = new StringBuilder();
                // Each failure adds one line, "name: label \nerror\n". For example, a case
                // lifecycle start rule on node "Review" with error "bad" gives "Review: Invalid
                // condition path \nbad\n".
                foreach (ConditionText condition in invalidConditions)
                {
                    // A null Node marks the predictive model condition, which is labelled with a
                    // resource string instead of a node name.
                    if (condition.Node != null)
                    {
                        if (condition.TextType == RuleEditorType.ActivityStartRule)
                        {
                            if (condition.Node.Process.ProcessType == ProcessType.CaseLifeCycle)
                            {
                                conditionErrorMessage.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}\n", condition.Node.Identity.Name, "Invalid condition path \n" + condition.Result.ErrorMessage);
                            }
                            else
                            {
                                conditionErrorMessage.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}\n", condition.Node.Identity.Name, "Invalid Business Rule \n" + condition.Result.ErrorMessage);
                            }
                        }
                        else
                        {
                            // Every node-level rule other than a start rule is labelled "Invalid
                            // Precondition". This includes exit conditions, decisions and
                            // collection-modifier scripts.
                            conditionErrorMessage.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}\n", condition.Node.Identity.Name, "Invalid Precondition \n" + condition.Result.ErrorMessage);
                        }
                    }
                    else
                    {
                        conditionErrorMessage.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}\n", ErrorStringResources.PredictiveModel, condition.Result.ErrorMessage);
                    }
                }

                // All invalid conditions are reported together in one exception rather than
                // failing on the first one.
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidMapCustomMessage, null, conditionErrorMessage.ToString());
            }
        }

        /// <summary>
        /// Creates Job variable collection
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="process">Process</param>
        /// <returns>Job variable collection</returns>
        private JobVariableCollection CreateJobVariableCollection(string sessionId, Process process)
        {
            // Builds the variable set used for rule validation. Sources are added in order:
            // current-server variables, process variables, associated-case variables, fields
            // derived from document and folder variables, entity attributes, and document
            // container properties. Every entry becomes a World-type JobVariable.
            JobVariableCollection variableCollection = new JobVariableCollection();

            VariableSummaryCollection allVariables = new VariableSummaryCollection();

            ServerService serverService = new ServerService();
            string currentServerId = serverService.GetServerId(sessionId);

            // The filter is scoped to the server that the session reports as current.
            ServerVariablesFilter serverVariablesFilter = new ServerVariablesFilter { CategoryIdentity = new CategoryIdentity { Id = string.Empty }, ServerIdentity = new ServerIdentity { Id = currentServerId } };
            VariableSummaryCollection serverVariables = serverService.GetServerVariables(sessionId, serverVariablesFilter);

            allVariables.AddRange(serverVariables);
            foreach (Variable process_variable in process.Variables)
            {
                // Only the Id, type and value are copied into the summary.
                allVariables.Add(new VariableSummary() { Identity = new VariableIdentity() { Id = process_variable.Identity.Id }, VariableType = process_variable.VariableType, Value = process_variable.Value });
            }

            // Case variables are added only when the process has an associated case with a
            // non-empty CaseId.
            if (process.Data.AssociatedCase != null && !string.IsNullOrEmpty(process.Data.AssociatedCase.CaseId))
            {
                VariableCollection caseVariables = GetProcessVariables(sessionId, process.Data.AssociatedCase.ConvertToProcessIdentity(), DataFormat.Xml);

                foreach (Variable variable in caseVariables)
                {
                    allVariables.Add(new VariableSummary() { Identity = new VariableIdentity() { Id = variable.Identity.Id }, VariableType = variable.VariableType, Value = variable.Value });
                }
            }

            // The return value is ignored because GetFolderOrDocVariables appends to allVariables
            // in place.
            GetFolderOrDocVariables(allVariables);

            // Entity attributes are derived from the process variables only, not from the server
            // or case variables.
            PopulateEntityVariables(allVariables, process.Variables);

            GetDocumentContainerProperties(sessionId, allVariables, process);

            foreach (VariableSummary variable in allVariables)
            {
                // Every entry is passed on as a World variable with just its Id and Value,
                // whatever its original type.
                variableCollection.Add(new JobVariable() { Id = variable.Identity.Id, Value = variable.Value, VariableType = VariableType.World });
            }

            return variableCollection;
        }

        /// <summary>
        /// Get document container variables
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="allVariables">Global collection of attributes</param>
        /// <param name="process">Process</param>
        private void GetDocumentContainerProperties(string sessionId, VariableSummaryCollection allVariables, Process process)
        {
            // Document container properties are appended without the duplicate-Id check that the
            // folder, document and entity helpers use.
            ClientService clientservice = new ClientService();
            VariableSummaryCollection documentProperties = clientservice.GetDocumentContainerProperties(sessionId, process);
            allVariables.AddRange(documentProperties);
        }

        /// <summary>
        /// Gets the folder and document variables.
        /// </summary>
        /// <param name="allVariables">The collection of all variables eg Server, Global, Process..</param>
        /// <returns>Folder and Document variables</returns>
        private VariableSummaryCollection GetFolderOrDocVariables(VariableSummaryCollection allVariables)
        {
            // Throws when allVariables is null.
            ArgumentValidator.ValidateForNotNull("allVariables", allVariables);

            try
            {
                VariableSummaryCollection documentAttributes = new VariableSummaryCollection();

                // Derived fields are collected in documentAttributes first and added in the loop
                // below, so allVariables is not changed while it is being enumerated.
                foreach (VariableSummary variable in allVariables)
                {
                    const int documentVariable = (int)VariableType.Document;
                    const int folderVariable = (int)VariableType.Folder;
                    // The variable type is compared as an int against the Document and Folder enum
                    // values.
                    if ((int)variable.VariableType == documentVariable)
                    {
                        ClientService clientservices = new ClientService();
                        VariableCollection docVarCol = new VariableCollection();

                        Variable docvar = new Variable();
                        docvar.VariableType = VariableType.Document;
                        docvar.Value = variable.Value;

                        docVarCol.Add(docvar);
                        // Asks for the fields of a single document variable that carries this
                        // variable's value.
                        VariableSummaryCollection docProperties = clientservices.GetDocumentFields(docVarCol, true);
                        foreach (VariableSummary attrib in docProperties)
                        {
                            // Each field's Id and DisplayName are prefixed with the owning
                            // variable's. For example, variable "Doc1" with field "Amount" gives
                            // "Doc1Amount".
                            attrib.Identity.Id = variable.Identity.Id + attrib.Identity.Id;
                            attrib.Identity.DisplayName = variable.Identity.DisplayName + attrib.Identity.DisplayName;

                            attrib.SimpleVariableType = attrib.SimpleVariableType;
                            documentAttributes.Add(attrib);
                        }
                    }
                    else if ((int)variable.VariableType == folderVariable)
                    {
                        ClientService clientservices = new ClientService();
                        VariableCollection folderVarCol = new VariableCollection();

                        Variable foldervar = new Variable();
                        foldervar.VariableType = VariableType.Folder;
                        foldervar.Value = variable.Value;

                        folderVarCol.Add(foldervar);
                        // This is the folder counterpart of the document lookup above. Its fields
                        // get the same prefixing.
                        VariableSummaryCollection folderProperties = clientservices.GetFolderFields(folderVarCol, true);
                        foreach (VariableSummary attrib in folderProperties)
                        {
                            attrib.Identity.Id = variable.Identity.Id + attrib.Identity.Id;
                            attrib.Identity.DisplayName = variable.Identity.DisplayName + attrib.Identity.DisplayName;

                            attrib.SimpleVariableType = attrib.SimpleVariableType;
                            documentAttributes.Add(attrib);
                        }
                    }
                }

                foreach (VariableSummary variable in documentAttributes)
                {
                    // A derived field is added only if no variable with the same Id already
                    // exists. Variables already present keep precedence.
                    if (allVariables.FirstOrDefault(var => var.Identity.Id == variable.Identity.Id) == null)
                    {
                        allVariables.Add(variable);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the client service calls, is rethrown as a
                // fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return allVariables;
        }

        /// <summary>
        /// Populates the entity variables.
        /// </summary>
        /// <param name="allVariables">All variables.</param>
        /// <param name="variableCollection">The variable collection.</param>
        private void PopulateEntityVariables(VariableSummaryCollection allVariables, VariableCollection variableCollection)
        {
            // Both arguments must be non-null, or validation throws before any work is done.
            ArgumentValidator.ValidateForNotNull("allVariables", allVariables);
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            try
            {
                VariableSummaryCollection entityAttributes = new EntityVariableProcessor().GetEntityAttributes(variableCollection);
                // A null result from the entity processor just means nothing is added.
                if (entityAttributes != null)
                {
                    foreach (VariableSummary entityAttribute in entityAttributes)
                    {
                        // An entity attribute whose Id already exists is skipped, so earlier
                        // variables take precedence.
                        if (allVariables.FirstOrDefault(var => var.Identity.Id == entityAttribute.Identity.Id) == null)
                        {
                            allVariables.Add(entityAttribute);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns a map's process variables followed by the variables of its associated case, if
        /// the map has one. The caller's processIdentity is not changed.
        /// </summary>
        private VariableCollection GetProcessAndCaseVariables(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                VariableCollection completeSetofAttributes = new VariableCollection();
                VariableCollection processAttributes = new VariableCollection();
                VariableCollection caseAttributes = new VariableCollection();
                ProcessReader processReader = new ProcessReader();
                VariableReader variableReader = new VariableReader();

                DataFormat dataformat = DataFormat.Xml;

                // Variables are read as JSON when the current WCF endpoint is a JSON endpoint, and
                // as XML otherwise.
                if (WcfUtilities.IsJsonEndpoint())
                {
                    dataformat = DataFormat.Json;
                }

                ProcessSummary processSummary = new ProcessSummary();
                processSummary.Identity = processIdentity;
                processAttributes = variableReader.GetProcessVariables(processSummary, dataformat, true, true, true, true, false);

                // A null result means the map has no associated case, so caseAttributes stays
                // empty.
                CaseIdentity caseIdentity = processReader.GetAssociatedCaseIdAndVersionOfMap(processIdentity);

                if (caseIdentity != null)
                {
                    // processSummary.Identity is given a new identity for the associated case, so
                    // the caller's processIdentity is not changed. The process variables were read
                    // before this, so they are not affected.
                    processSummary.Identity = new ProcessIdentity();
                    processSummary.Identity.Id = caseIdentity.CaseId;
                    processSummary.Identity.Version = caseIdentity.Version;
                    caseAttributes = variableReader.GetProcessVariables(processSummary, dataformat, true, true, true, true, false);
                }

                // Process variables come first and case variables after them, without removing
                // duplicate Ids.
                completeSetofAttributes.AddRange(processAttributes);
                completeSetofAttributes.AddRange(caseAttributes);
                return completeSetofAttributes;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a fault, including a null argument from the check
                // above.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Check Node contains scriptTask, softwareTask, microflowTask node and throw exception to restrict sending job to TCWS.
        /// </summary>
        /// <param name="process">contains all the process nodes</param>
        private void CheckNodeContainsUnsupportedDocumentContainerNodes(Process process)
        {
            // Stops at the first node with one of the listed design-time types. The error names
            // that node.
            foreach (Node node in process.Nodes)
            {
                switch (node.DesignTimeType)
                {
                    case (short)DesignTimeNodeType.ExternalScriptTask:
                    case (short)DesignTimeNodeType.SoftwareTask:
                    case (short)DesignTimeNodeType.ManualSoftwareTask:
                    case (short)DesignTimeNodeType.MicroflowTask:
                        {
                            // The exception carries the node name, so only the first unsupported
                            // node found is reported.
                            throw ExceptionHandler.CreateUserException(ErrorCode.PCSUnsupportedNodes, null, node.Identity.Name);
                        }
                }
            }
        }

        /// <summary>
        /// Validates if template is checked out
        /// </summary>
        /// <param name="templateIdentity">Identity of template</param>
        /// <param name="resourceIdentity">Resource identity object</param>
        private void ValidateIfTemplateIsCheckedout(ProcessIdentity templateIdentity, ResourceIdentity resourceIdentity)
        {
            // Does nothing when source control is turned off globally.
            if (GlobalSettings.isSourceControlEnabled)
            {
                SourceControlItemSummary sourceControlItemSummary = new SourceControlItemSummary();
                // Only the template Id is set on the summary before the source control check.
                sourceControlItemSummary.SourceControlItemIdentity.Id = templateIdentity.Id;
                SourceControlReader _sourceControlReader = new SourceControlReader();
                // Throws a system exception when the reader's check reports that the template is
                // in source control or checked out to a resource other than the one given.
                if (_sourceControlReader.CheckIfItemInSourceControlOrCheckedOutToDifferentResource(sourceControlItemSummary, resourceIdentity, false))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.SSTemplateCheckedOut, null);
                }
            }
        }
    }
}
