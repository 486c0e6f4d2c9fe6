/*
 * Loads a process's rule metadata from the database and turns each stored script into Rule
 * objects, splitting calculation-node parameter XML into one rule per expression. It also walks a
 * process's nodes to gather every variable they read or write into the process's used-variable
 * list, and then works out each used variable's scope (process, server or view) and type.
 * SetVariablesScope reads VariablesUsedInMap and the decision nodes' InputVariablesWithScope,
 * which AddNodeVariables fills, so its results depend on AddNodeVariables having run first.
 * Smaller helpers gather activities across a map and its associated maps, local data models,
 * business data and custom service owner details.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Rules;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Search;
using System.Text.RegularExpressions;
using DalsaTix.Integration.Model;
using System.Xml.Linq;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This class represents Repository class for Process Common tasks.
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Private Methods
        /// <summary>
        /// Runs the caller's SQL with the process id (converted from its string form to binary) and
        /// version as parameters, and reads each row by column position: 0 node id, 1 node name or
        /// target variable id, 2 case-sensitive flag, 3 script, 4 destination id, and for
        /// notifications 5 to 8 the skin fields. Rows with a blank script are skipped, and a rule
        /// is dropped when its converted script is blank, so an empty result is possible even when
        /// rows exist.
        /// </summary>
        private RuleMetaDataCollection ReadRules(ProcessIdentity processIdentity, RuleEditorType ruleType, RuleInputCollection allVariables, string sql)
        {
            RuleMetaDataCollection ruleMetaDatas = new RuleMetaDataCollection();

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
            DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(sql);

            databaseAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(cmd, "@Version", DbType.Decimal, processIdentity.Version);

            // Only calculation-node queries get these three extra parameters with fixed method,
            // assembly and class names, so SQL for other rule types must not reference them.
            if (ruleType == RuleEditorType.CalculationNode)
            {
                databaseAccessor.AddInParameter(cmd, "@METHOD_NAME", DbType.String, "ExecuteCalculationNode");
                databaseAccessor.AddInParameter(cmd, "@ASSEMBLY_NAME", DbType.String, "TaldeRo.Sdk.dll");
                databaseAccessor.AddInParameter(cmd, "@CLASS_NAME", DbType.String, "TaldeRo.Sdk.ServerService");
            }

            using (DatabaseReader dr = databaseAccessor.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    // Convert.ToString returns an empty string for DBNull, so a null script column
                    // ends up in the blank-script check below rather than throwing.
                    string ruleScript = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                    if (!string.IsNullOrEmpty(ruleScript) && !string.IsNullOrWhiteSpace(ruleScript))
                    {
                        RuleMetaData ruleMetaData = new RuleMetaData();

                        // Convert.ToInt16 throws OverflowException when the node id is outside the
                        // short range.
                        ruleMetaData.NodeId = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // For a calculation row with node id 0, column 1 carries a target variable
                        // id rather than a node name, and the name is left empty.
                        if (ruleType == RuleEditorType.CalculationNode && ruleMetaData.NodeId == 0)
                        {
                            ruleMetaData.TargetVariableIdentity = new VariableIdentity() { Id = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim() };
                            ruleMetaData.NodeName = string.Empty;
                        }
                        else
                        {
                            ruleMetaData.NodeName = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }

                        // An empty name falls back to the node id as text; for example, node id 0
                        // from the branch above gets the name "0", and node 7 with a blank name
                        // gets "7".
                        ruleMetaData.NodeName = string.IsNullOrEmpty(ruleMetaData.NodeName) ? ruleMetaData.NodeId.ToString(CultureInfo.InvariantCulture) : ruleMetaData.NodeName;

                        // Any positive value counts as case-sensitive; zero or a negative value
                        // does not.
                        ruleMetaData.CaseSensitive = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture) > 0 ? true : false;

                        ruleMetaData.RuleType = ruleType;

                        ruleMetaData.DestinationId = Convert.ToInt16(dr.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // Each rule gets its own copy of the identity, so later changes to one
                        // rule's identity do not reach the caller's object or other rules.
                        ruleMetaData.ProcessIdentity = new ProcessIdentity()
                        {
                            Id = processIdentity.Id,
                            Version = processIdentity.Version,
                            Name = processIdentity.Name
                        };

                        if (ruleType == RuleEditorType.Notification)
                        {
                            // Column 5 is cast straight to a byte array and is not checked for
                            // DBNull, while columns 6 to 8 are optional and leave the skin fields
                            // unset when null.
                            ruleMetaData.SkinId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(5));

                            if (!dr.IsDBNull(6))
                                ruleMetaData.SkinActiveFrom = Convert.ToDateTime(dr.GetColumnValue(6), CultureInfo.InvariantCulture);

                            if (!dr.IsDBNull(7))
                                ruleMetaData.SkinActiveTo = Convert.ToDateTime(dr.GetColumnValue(7), CultureInfo.InvariantCulture);

                            if (!dr.IsDBNull(8))
                                ruleMetaData.SkinVersion = Convert.ToDouble(dr.GetColumnValue(8), CultureInfo.InvariantCulture);
                        }

                        if (ruleType == RuleEditorType.ScoringNode)
                        {
                            // Scoring scripts are serialized predictive models; the rule comes
                            // from the model's score rules and the row is dropped when the model,
                            // its weights or its score rules are missing.
                            PredictiveModelEntity predictiveModel = (PredictiveModelEntity)XmlConverter.ConvertFromXml(ruleScript, typeof(PredictiveModelEntity));
                            if (predictiveModel != null && predictiveModel.VariableWeights != null && predictiveModel.ScoreRules != null)
                            {
                                ruleMetaData.Rule = predictiveModel.ScoreRules.RuleData;
                                ruleMetaData.VariableWeights = predictiveModel.VariableWeights;

                                if (!string.IsNullOrWhiteSpace(ruleMetaData.Rule.Script))
                                {
                                    ruleMetaDatas.Add(ruleMetaData);
                                }
                            }
                        }
                        else if (ruleType == RuleEditorType.CalculationNode && ruleMetaData.NodeId != 0)
                        {
                            // Calculation nodes with a real node id hold parameter XML that can
                            // yield several rules; the row's own metadata is only the template
                            // each expanded rule copies from and is not added itself.
                            ruleMetaDatas.AddRange(this.ProcessExpressionNodeParameterXml(ruleScript, ruleMetaData));
                        }
                        else
                        {
                            ruleMetaData.Rule = new Rule();
                            // ConvertRule returns the converted rule, which replaces the empty
                            // one, using allVariables to resolve variable references in the
                            // script.
                            ruleMetaData.Rule = ruleMetaData.Rule.ConvertRule(ruleScript, ruleType, allVariables);

                            if (!string.IsNullOrWhiteSpace(ruleMetaData.Rule.Script))
                            {
                                ruleMetaDatas.Add(ruleMetaData);
                            }
                        }
                    }
                }
            }

            return ruleMetaDatas;
        }

        /// <summary>
        /// Parses calculation-node parameter XML into one rule per expression. Member 1 of the
        /// second param lists the variables and member 2 lists the expressions; in each expression,
        /// sub-member 0 is the script, 2 the target variable and 3 the business-calendar flag. An
        /// empty collection is returned when the parameters or the second param are missing.
        /// </summary>
        private RuleMetaDataCollection ProcessExpressionNodeParameterXml(string parametersXML, RuleMetaData nodeRuleMetaData)
        {
            RuleMetaDataCollection ruleMetaDataCollection = new RuleMetaDataCollection();
            parameters parameters = null;

            XmlSerializer serializer = new XmlSerializer(typeof(parameters));
            using (StringReader stringReader = new StringReader(parametersXML))
            {
                XmlTextReader xmlReader = new XmlTextReader(stringReader);
                // With no resolver, external entities and DTD references in the parameter XML are
                // not fetched.
                xmlReader.XmlResolver = null;
                parameters = (parameters)serializer.Deserialize(xmlReader);
            }

            // Fewer than two params, or a null second param, means no expressions to read, so an
            // empty collection is returned instead of failing.
            if (parameters == null
                || parameters.param == null
                || parameters.param.Count < 2
                || (parameters.param[1] == null))
            {
                return ruleMetaDataCollection;
            }

            List<Member> parameterMembers = parameters.param[1].Member;
            // The second param is assumed to hold at least three members; with fewer, the indexing
            // throws ArgumentOutOfRangeException.
            Member variableMembers = parameterMembers[1];
            Member ruleMembers = parameterMembers[2];

            RuleInputCollection allVariables = new RuleInputCollection();

            foreach (Member parameter in variableMembers.SubMember)
            {
                RuleInput var = new RuleInput();
                // Each variable's id is the value of its first sub-member; this list is used only
                // when upgrading expressions that are not yet XML.
                var.Id = parameter.SubMember[0].Value;
                allVariables.Add(var);
            }

            foreach (Member member in ruleMembers.SubMember)
            {
                Member ruleScript = member.SubMember[0];
                Member variableName = member.SubMember[2];
                Member calcFlowBranch = member.SubMember[3];

                RuleMetaData ruleMetaData = new RuleMetaData();
                // The process identity object is shared with the node's metadata rather than
                // copied, so every rule from this node points at the same instance.
                ruleMetaData.ProcessIdentity = nodeRuleMetaData.ProcessIdentity;
                ruleMetaData.NodeId = nodeRuleMetaData.NodeId;
                ruleMetaData.NodeName = nodeRuleMetaData.NodeName;
                ruleMetaData.RuleType = nodeRuleMetaData.RuleType;
                ruleMetaData.DestinationId = nodeRuleMetaData.DestinationId;

                ruleMetaData.TargetVariableIdentity = new VariableIdentity()
                {
                    Id = variableName.SubMember[0].Value,
                    Name = variableName.SubMember[0].Value
                };
                // Convert.ToBoolean accepts "True" or "False" in any case, returns false for null
                // and throws FormatException for any other text.
                ruleMetaData.UseBusinessCalendar = Convert.ToBoolean(calcFlowBranch.Value, CultureInfo.InvariantCulture);

                string convertedRuleScript = ruleScript.Value;
                // A script that is not valid XML is taken as an old-style condition expression and
                // upgraded before it is deserialized as a Rule.
                if (!XmlValidation.IsValidXml(ruleScript.Value))
                {
                    //for compatibility with new rules, for prey the old condition expression to new rule sccipt
                    ConditionRuleParser conditionRuleParser = new ConditionRuleParser();
                    convertedRuleScript = conditionRuleParser.UpgradeRule(convertedRuleScript, allVariables, ruleMetaData.RuleType);
                }

                ruleMetaData.Rule = (Rule)XmlConverter.ConvertFromXml(convertedRuleScript, typeof(Rule));

                if (!string.IsNullOrWhiteSpace(ruleMetaData.Rule.Script))
                {
                    ruleMetaDataCollection.Add(ruleMetaData);
                }
            }

            return ruleMetaDataCollection;
        }
        /// <summary>
        /// Copies scope and type onto each node variable from a matching used-in-map variable. Ids
        /// are compared as is first; when they differ, both are normalized through the
        /// data-backbone and entity-field processors and compared again. Every pair is checked, so
        /// when several used variables match, the last one in the list wins. Null or empty node
        /// lists are left untouched.
        /// </summary>
        private void UpdateVariablesScope(VariableCollection nodeVariables, Process process)
        {
            if (nodeVariables != null && nodeVariables.Count > 0)
            {
                nodeVariables.ForEach(x =>
                {
                    process.VariablesUsedInMap.ForEach(y =>
                    {
                        string xStr = x.Identity.Id;
                        string yStr = y.Identity.Id;
                        string fieldName = string.Empty;
                        short entityId = 0;

                        if (xStr == yStr)
                        {
                            x.VariableScope = y.VariableScope;
                            x.VariableType = y.VariableType;
                        }
                        else
                        {
                            // Only the local copy xStr is rewritten; the variable's own identity
                            // id is not changed.
                            JobVariableProcessor.ProcessPotentialDataBackboneId(ref xStr, ref entityId, ref fieldName);

                            // The entity-field step runs only when the backbone step has not
                            // reported entity id 32750.
                            if (entityId != 32750)
                            {
                                EntityFieldProcessing.ProcessPotentialFieldID(ref xStr, ref entityId, ref fieldName);
                            }

                            JobVariableProcessor.ProcessPotentialDataBackboneId(ref yStr, ref entityId, ref fieldName);

                            if (entityId != 32750)
                            {
                                EntityFieldProcessing.ProcessPotentialFieldID(ref yStr, ref entityId, ref fieldName);
                            }

                            if (xStr == yStr)
                            {
                                x.VariableScope = y.VariableScope;
                                x.VariableType = y.VariableType;
                            }
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Sets every node to debug mode, then adds each node's input and output variables to the
        /// process's unique used-variable list. Decision nodes get their inputs from the activity
        /// repository; activity nodes contribute their own inputs and outputs, the mapped variables
        /// of sub-job and new-job activities, and the inputs of their precondition, branching and
        /// exit-condition rules.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need actual node type to process variables")]
        private void AddNodeVariables(ref Process process)
        {
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity();

            // One identity object is reused for every decision node, with only NodeId overwritten
            // per node.
            processActivityIdentity.ProcessId = process.ProcessIdentity.Id;
            processActivityIdentity.Version = process.ProcessIdentity.Version;
            foreach (Node node in process.Nodes)
            {
                //Always set Debug as true in designer to get request, response and other input/output variables
                node.DebugMode = true;
                if (node.NodeType == NodeType.Decision)
                {
                    processActivityIdentity.NodeId = node.Identity.Id;
                    InputOutputVariables activityInputOutputVariables = activityRepository.GetActivityInputOutputVariables(processActivityIdentity, VariableInputOutput.Input, null);
                    // Inputs are stored on the decision node only when the repository returns at
                    // least one, so InputVariablesWithScope can stay unset for a decision node.
                    if (activityInputOutputVariables != null && activityInputOutputVariables.InputVariables.Count > 0)
                    {
                        ((DecisionNode)node).InputVariablesWithScope = activityInputOutputVariables.InputVariables;
                        process.AddUniqueUsedVariables(activityInputOutputVariables.InputVariables);
                    }
                }
                else if (node as ActivityNode != null)
                {
                    ActivityNode activityNode = node as ActivityNode;
                    ConditionRuleParser conditionRuleParser = new ConditionRuleParser();

                    // The session id variable is removed from the node's inputs before they are
                    // recorded, so it never reaches the used-variable list.
                    activityNode.InputVariables.RemoveAll(x => x.Identity.Id == "SPP_SYSTEM_SESSION_ID");
                    process.AddUniqueUsedVariables(activityNode.InputVariables);

                    CreateSubJobActivity createSubJobActivity = node as CreateSubJobActivity;
                    if (createSubJobActivity != null)
                    {
                        if (createSubJobActivity.InputMappedVariables != null)
                        {
                            // Mapped variables are flattened with GetVariables(false) and added
                            // both to the used list and to the node's own lists, so the scope pass
                            // later updates them too.
                            VariableCollection mappedInputs = createSubJobActivity.InputMappedVariables.GetVariables(false);
                            process.AddUniqueUsedVariables(mappedInputs);
                            activityNode.InputVariables.AddRange(mappedInputs);
                        }
                        if (createSubJobActivity.OutputMappedVariables != null)
                        {
                            VariableCollection mappedOutputs = createSubJobActivity.OutputMappedVariables.GetVariables(false);
                            process.AddUniqueUsedVariables(mappedOutputs);
                            activityNode.OutputVariables.AddRange(mappedOutputs);
                        }
                    }
                    CreateNewJobActivity newJobActivity = node as CreateNewJobActivity;
                    if (newJobActivity != null)
                    {
                        if (newJobActivity.InputMappedVariables != null)
                        {
                            VariableCollection mappedInputs = newJobActivity.InputMappedVariables.GetVariables(false);
                            process.AddUniqueUsedVariables(mappedInputs);
                            activityNode.InputVariables.AddRange(mappedInputs);
                        }
                        if (newJobActivity.OutputMappedVariables != null)
                        {
                            VariableCollection mappedOutputs = newJobActivity.OutputMappedVariables.GetVariables(false);
                            process.AddUniqueUsedVariables(mappedOutputs);
                            activityNode.OutputVariables.AddRange(mappedOutputs);
                        }
                    }
                    // Outputs are recorded after mapped outputs are appended, so mapped outputs
                    // are passed to AddUniqueUsedVariables a second time.
                    process.AddUniqueUsedVariables(activityNode.OutputVariables);

                    ParameterXmlHelper.ProcessInputOutputVariables(node, activityNode);

                    if (!string.IsNullOrEmpty(activityNode.PreconditionText))
                    {
                        // Condition texts are parsed into the newer rule format only to collect
                        // the variables they read; the parsed rules are not kept.
                        Rule newRule = conditionRuleParser.TryParseRuleToNewFormat(activityNode.PreconditionText);
                        process.AddUniqueUsedVariables(newRule.RuleInputs.ConvertToVariables());
                    }
                    if (activityNode.BranchingRules != null && activityNode.BranchingRules.Rules != null)
                    {
                        foreach (BranchingRule item in activityNode.BranchingRules.Rules)
                        {
                            if (!string.IsNullOrEmpty(item.ConditionText))
                            {
                                Rule newRule = conditionRuleParser.TryParseRuleToNewFormat(item.ConditionText);
                                process.AddUniqueUsedVariables(newRule.RuleInputs.ConvertToVariables());
                            }
                        }
                    }
                    if (activityNode.Resources != null && activityNode.Resources.AdvanceWorkflowRules != null && !string.IsNullOrEmpty(activityNode.Resources.AdvanceWorkflowRules.ExitCondition))
                    {
                        Rule newRule = conditionRuleParser.TryParseRuleToNewFormat(activityNode.Resources.AdvanceWorkflowRules.ExitCondition);
                        process.AddUniqueUsedVariables(newRule.RuleInputs.ConvertToVariables());
                    }
                }
            }
        }

        /// <summary>
        /// Resolves scopes in passes over VariablesUsedInMap: ids found among the process's own
        /// variables become Process scope, ids still at View scope that match a server variable
        /// become Server, and for case processes the remaining View variables take their type from
        /// the associated case. Results are then copied onto node variables, and in debug-test mode
        /// output variables also receive display names and values from the process definition.
        /// caseIdentity is set only for case processes and is null otherwise.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need actual node type to process variables")]
        private void SetVariablesScope(ref Process process, bool debugTestMode, out CaseIdentity caseIdentity)
        {
            caseIdentity = null;

            // check if variables are global, server, job, activity scope
            foreach (var variable in process.VariablesUsedInMap)
            {
                // Event names are not variables and are skipped in the process-scope pass.
                if (!RuleFormatter.IsEventName(variable.Identity.Id))
                {
                    string varId = variable.Identity.Id;
                    string fieldName = string.Empty;
                    short entityId = 0;

                    // The id is normalized the same way as in UpdateVariablesScope before being
                    // looked up among the process variables.
                    JobVariableProcessor.ProcessPotentialDataBackboneId(ref varId, ref entityId, ref fieldName);

                    if (entityId != 32750)
                    {
                        EntityFieldProcessing.ProcessPotentialFieldID(ref varId, ref entityId, ref fieldName);
                    }

                    Variable veriable = process.Variables.Find(x => x.Identity.Id == varId);

                    // When the normalized id is not found and the raw id contains an underscore,
                    // the raw id is tried as well.
                    if (veriable == null && variable.Identity.Id.Contains("_"))
                    {
                        veriable = process.Variables.Find(x => x.Identity.Id == variable.Identity.Id);
                    }

                    if (veriable != null)
                    {
                        variable.VariableScope = VariableScope.Process;
                        variable.VariableType = veriable.VariableType;
                    }
                }
            }
            // Passing null asks the variable repository for server variables without a filter
            // object.
            var serverVariables = variableRepository.GetServerVariablesInfo(null);
            foreach (var variable in process.VariablesUsedInMap)
            {
                // The match also requires the used variable to still be at View scope, so
                // variables marked Process in the first pass keep that scope even when a server
                // variable shares the id.
                Variable serverVariable = serverVariables.Find(x => x.Identity.Id == variable.Identity.Id && variable.VariableScope == VariableScope.View);

                if (serverVariable != null)
                {
                    variable.VariableScope = VariableScope.Server;
                    variable.VariableType = serverVariable.VariableType;
                }
            }

            List<Variable> viewVariables = process.VariablesUsedInMap.FindAll(x => x.VariableScope == VariableScope.View);
            // View variables are looked up against a case only for case-process maps; other maps
            // leave them as they are.
            if (viewVariables != null && process.ProcessSummary.ProcessType == ProcessType.CaseProcess)
            {
                caseIdentity = this.GetAssociatedCaseIdAndVersionOfMap(process.ProcessIdentity);
                foreach (Variable viewVariable in viewVariables)
                {
                    // The view variable's identity is changed in place to point at the associated
                    // case and its version before its type is fetched.
                    viewVariable.Identity.OwnerId = caseIdentity.CaseId;
                    viewVariable.Identity.Version = caseIdentity.Version;
                    VariableSummary variableSummary = variableRepository.GetVariableValueAndType(viewVariable.Identity, false);

                    // A view variable the repository does not know keeps its current type.
                    if (variableSummary != null)
                    {
                        viewVariable.VariableType = variableSummary.VariableType;
                        viewVariable.VariableScope = VariableScope.View;
                    }
                }
            }
            foreach (var variable in process.VariablesUsedInMap)
            {
                // Runs the server match again after the view pass, so any variable still at View
                // scope whose id matches a server variable ends up with Server scope.
                Variable view = serverVariables.Find(x => x.Identity.Id == variable.Identity.Id && variable.VariableScope == VariableScope.View);

                if (view != null)
                {
                    variable.VariableScope = VariableScope.Server;
                    variable.VariableType = view.VariableType;
                }
            }

            foreach (Node node in process.Nodes)
            {
                if (node.NodeType == NodeType.Decision)
                {
                    DecisionNode decisionNode = node as DecisionNode;
                    // Decision nodes are updated through InputVariablesWithScope, which may be
                    // null when AddNodeVariables found no inputs; UpdateVariablesScope then does
                    // nothing.
                    UpdateVariablesScope(decisionNode.InputVariablesWithScope, process);
                }
                else if (node as ActivityNode != null)
                {
                    ActivityNode agentNode = node as ActivityNode;
                    UpdateVariablesScope(agentNode.InputVariables, process);
                    UpdateVariablesScope(agentNode.OutputVariables, process);
                    // In debug-test mode, output variables found in the process definition take
                    // their display name and value from it, so tests start from the defined
                    // values.
                    if (debugTestMode)
                    {
                        foreach (Variable variable in agentNode.OutputVariables)
                        {
                            Variable temp = process.Variables.Find(i => i.Identity.Id == variable.Identity.Id);
                            if (temp != null)
                            {
                                variable.Identity.DisplayName = temp.Identity.DisplayName;
                                variable.Value = temp.Value;
                            }
                        }
                    }
                }
            }
        }

        //Used for custom service processes, to retrieve owner info and personal category
        private void GetCustomServiceData(ProcessData data)
        {
            // Throws when data is null; data's identity supplies the id, name and version used to
            // look up the custom service.
            ArgumentValidator.ValidateForNotNull("data", data);

            CustomServiceIdentity customServiceIdentity = new CustomServiceIdentity();
            customServiceIdentity.Id = data.Identity.Id;
            customServiceIdentity.Name = data.Identity.Name;
            customServiceIdentity.Version = data.Identity.Version;

            ICustomActivityTypeRepository customActivityTypeRepository = RepositoryFactory.CreateCustomActivityTypeRepository();
            CustomService currentCustomService = customActivityTypeRepository.GetCustomService(customServiceIdentity);

            ProcessIdentity temp = new ProcessIdentity()
            {
                Id = currentCustomService.Identity.Id,
                Name = currentCustomService.Identity.Name,
                Version = currentCustomService.Identity.Version
            };

            LocalizationHelper.LocalizeProcessIdentity(temp);

            currentCustomService.Identity.Name = temp.Name;

            // Only the owner and group are written back to data.
            data.Owner = currentCustomService.Data.Owner;
            data.CustomServiceGroup = currentCustomService.Identity.Group;
        }
        /// <summary>
        /// Collects activity details for the map, and when checkAssociatedMaps is set, also for
        /// every embedded map and create-new-job map it references, each at its latest published
        /// version. Database errors are wrapped in a system exception with the activities-retrieval
        /// error code; other exceptions pass through.
        /// </summary>
        private ProcessActivitySummaryCollection InternalGetActivitiesForProcesses(ProcessIdentity processIdentity, ActivityTypeFilters activityTypeFilters, bool checkAssociatedMaps)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessActivitySummaryCollection processActivitySummaryCollection = new ProcessActivitySummaryCollection();
            try
            {
                processActivitySummaryCollection = InternalGetActivityDetailsForMap(processIdentity, activityTypeFilters);

                if (checkAssociatedMaps)
                {
                    ProcessIdentityCollection embeddedIdentityCollection = new ProcessIdentityCollection();
                    BusinessRuleIdentityCollection procedureRuleCollection = null;
                    // Both calls fill the same identity collection, so embedded maps and
                    // create-new-job maps are handled by one loop.
                    GetAllEmbeddedMapsForMap(processIdentity, embeddedIdentityCollection, procedureRuleCollection);
                    GetCreateNewJobMaps(processIdentity, embeddedIdentityCollection, procedureRuleCollection);

                    foreach (ProcessIdentity associatedMapIdentity in embeddedIdentityCollection)
                    {
                        ProcessVersion latestVersion = this.GetLatestMapVersion(associatedMapIdentity, ProcessStatusType.Published, false);
                        // The version on each collected identity is overwritten with the latest
                        // published version before its activities are read.
                        associatedMapIdentity.Version = latestVersion.LatestVersion;
                        processActivitySummaryCollection.AddRange(InternalGetActivityDetailsForMap(associatedMapIdentity, activityTypeFilters));
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Server_ProcessActivitiesRetrievalFailure, ex);
            }

            return processActivitySummaryCollection;
        }

        // get all the data models to which this process has access to
        private DataModelCollection GetProcessDataModels(ProcessIdentity processIdentity)
        {
            // Asks for local data models owned by the process id, filtered to the process's exact
            // version.
            IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
            DataModelFilter filter = new DataModelFilter();
            filter.OwnerId = processIdentity.Id;
            filter.UseVersion = true;
            filter.Version = processIdentity.Version;
            DataModelCollection processDataModels = dataModelRepository.GetLocalDataModels(filter);
            return processDataModels;
        }

        /// <summary>
        /// Reads the business rule that shares the process's id and version, including its details,
        /// and returns the business data held on that rule.
        /// </summary>
        private BusinessDataVariableCollection GetBusinessData(ProcessIdentity processIdentity)
        {
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
            BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity();
            businessRuleIdentity.Id = processIdentity.Id;
            businessRuleIdentity.Version = processIdentity.Version;
            BusinessRule businessRules = serverRepository.GetBusinessRule(businessRuleIdentity, true);
            BusinessDataVariableCollection projectDMSFields = businessRules.Rule.BusinessData;
            return projectDMSFields;
        }
        #endregion
    }
}
