/*
 * Converts a decision table into a process graph of start, decision, output, script and end nodes,
 * and rebuilds the table's rows from such a process. ConvertToProcess makes one decision node per
 * non-else row and one output activity per row. For Collect and RuleOrder it adds shared variables
 * and script nodes, then wires the nodes according to the hit policy. InitializeFromProcess
 * reverses this by reading row numbers out of node names and parsing the stored rule XML and
 * parameter maps. The fixed name patterns row_N_decision, row_N_output and else_N_output are how
 * every step finds its nodes. The instance fields hold variables created earlier in one conversion
 * and read by later steps, so the steps must run in the order ConvertToProcess uses.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace DalsaTix.Core.BusinessRules
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Rules;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.CalculationNode;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Resource;
    using DalsaTix.Integration.Common.Xml;
    using DalsaTix.Scripting.Utilities;
    using Agility.Sdk.Model.DotNet;
    using ProcessType = DalsaTix.Core.Model.Enumerations.ProcessType;

    /// <summary>
    /// DecisionTableProcessBuilder class.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "required")]
    public partial class DecisionTableProcessBuilder
    {
        /// <summary>
        /// The design time type of a calculation node.
        /// </summary>
        private const int CalculationNodeDesignTimeType = 33;

        /// <summary>
        /// The design time type of a complex variable node.
        /// </summary>
        private const int ComplexVariableNodeDesignTimeType = 149;

        /// <summary>
        /// The complex variable.
        /// </summary>
        private ComplexVariable complexVariable = null;

        /// <summary>
        /// The collector operator.
        /// </summary>
        private Variable collectorOperator = null;

        /// <summary>
        /// The execution result.
        /// </summary>
        private Variable executionResult;

        /// <summary>
        /// The usable resources.
        /// </summary>
        private Variable usableResources;

        /// <summary>
        /// The execute else variable.
        /// </summary>
        private Variable executeElse;

        /// <summary>
        /// Converts to process.
        /// </summary>
        /// <param name="decisionTable">The decision table.</param>
        /// <param name="processType">Type of the process.</param>
        /// <returns>Decision table process.</returns>
        public Process ConvertToProcess(DecisionTable decisionTable, ProcessType processType)
        {           
            // Builds the graph in a fixed order: variables, then decision and output nodes, then
            // hit-policy script nodes, then connectors, and only at the end copies the node lists
            // into the process. The fields complexVariable, collectorOperator, executionResult,
            // usableResources and executeElse are written here or in ApplyHitPolicy and read by
            // the later steps, so those steps depend on the earlier ones having run.
            ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);
           
            // Create new process
            Process process = new Process();
            // The process takes its data, variable list and business data from the table, and
            // everything below adds to these.
            process.Data = decisionTable.ProcessData;
            process.Variables = decisionTable.Variables;
            process.VariableStore.BusinessData = process.Data.BusinessData;

            // Create new process summary
            process.ProcessSummary = new ProcessSummary();

            // Every generated process is synchronous and has capture turned off, whatever its hit
            // policy or process type.
            process.ProcessSummary.CaptureEnabled = false;
            process.ProcessSummary.Category = process.Data.Category;
            process.ProcessSummary.Description = process.Data.Description;
            process.ProcessSummary.Identity = process.Data.Identity;
            process.ProcessSummary.ProcessType = processType;
            process.ProcessSummary.Synchronous = true;
            process.ProcessSummary.Status = decisionTable.ProcessData.Status;

            // Collect and RuleOrder gather the outputs of each matching row into one dynamic
            // complex variable. It has to exist before AddOutputNodes, which reads this field when
            // it builds each output node.
            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect || decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
            {
                // Add dynamic complex variable
                complexVariable = CreateDynamicComplexVariable();
                process.Variables.Add(complexVariable);
            }

            // For the AI rule editor process type, an ExecutionResult number variable becomes a
            // process output and a UsableResources text list becomes a process input.
            // AddConditionNodes refers to UsableResources by the same fixed id, but it tests the
            // table's own process summary type rather than this parameter.
            if (processType == ProcessType.IntelligentAutomationAiRuleEditor)
            {
                this.executionResult = this.CreateExecutionResultVariable();
                process.Variables.Add(this.executionResult);
                process.Data.OutputVariables.AddUnique(new VariableIdentity { Id = this.executionResult.Identity.Id, Name = this.executionResult.Identity.Name });
                this.usableResources = this.CreateUsableResourcesVariable();
                process.Variables.Add(this.usableResources);
                process.Data.InputVariables.AddUnique(new VariableIdentity { Id = this.usableResources.Identity.Id, Name = this.usableResources.Identity.Name });
            }

            // Condition and output nodes go into a DecisionTableNodes holder first. Connectors are
            // wired on the holder, and the process receives the nodes only at the end.
            DecisionTableNodes decisionTableNodes = new DecisionTableNodes();
            // Decision nodes take their row number as id and output nodes count up from the row
            // count plus one, so three rows give decision ids 1 to 3 and output ids 4 to 6. An
            // else row gets an output node but no decision node.
            DecisionNodeCollection conditionNodes = this.AddConditionNodes(process, decisionTable);
            decisionTableNodes.ConditionNodes.AddRange(conditionNodes);
            DotNetActivityCollection outputNodes = this.AddOutputNodes(process, decisionTable);
            decisionTableNodes.OutputNodes.AddRange(outputNodes);
            // ApplyHitPolicy has to follow AddOutputNodes: it places its script nodes relative to
            // the row output nodes and derives their ids from OutputNodes.Count.
            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect || decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
            {
                this.ApplyHitPolicy(decisionTableNodes, decisionTable, process);
            }

            // Records one configuration entry per row, else rows included, numbered from 1.
            // ConvertNodes finds them again by RowNumber to restore the users of each row. Entries
            // are appended to whatever the collection already holds, and Convert.ToInt16 throws
            // OverflowException past 32767 rows.
            short row = 1;
            foreach (DecisionTableCondition condition in decisionTable.DecisionTableConditions)
            {
                DigitalAssistantRuleDataConfiguration rowConditionData = new DigitalAssistantRuleDataConfiguration();
                rowConditionData.RowNumber = row;
                rowConditionData.OnBehalfOfUser = condition.DigitalAssistantRuleConfiguration.OnBehalfOfUser;
                rowConditionData.ReassignToUser = condition.DigitalAssistantRuleConfiguration.ReassignToUser;
                decisionTable.DecisionTableData.DigitalAssistantRuleDataConfigurationCollection.Add(rowConditionData);
                row = Convert.ToInt16(row + 1, CultureInfo.InvariantCulture);
            }

            // For RuleOrder, each variable with an error-code mapping is recorded with its
            // position among the first row's outputs, matching output name against variable id.
            // When no output matches, FindIndex yields -1 and that is stored as the order. The
            // first row is read by index, so the table needs at least one row here.
            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
            {
                var errorCodeVariables = decisionTable.Variables.FindAll(x => x.ErrorCodeMappingType != ErrorCodeMappingType.None);
                if (errorCodeVariables != null)
                {
                    foreach (var errorCodeVar in errorCodeVariables)
                    {
                        int outputIndex = decisionTable.DecisionTableConditions[0].ConditionOutputs.FindIndex(x => x.Name == errorCodeVar.Identity.Id);
                        decisionTable.DecisionTableData.ErrorCodeVariableCollection.Add(new ErrorCodeVariable { Id = errorCodeVar.Identity.Id, ErrorCodeMappingType = (short)errorCodeVar.ErrorCodeMappingType, VariableOrder = (short)outputIndex });
                    }
                }
            }

            // Add start and end nodes
            decisionTableNodes.StartNode = this.CreateStartNode(0);
            // The start node must exist before AddConnectors, which links the first row's decision
            // node to it. End nodes are made by the connector methods, so a policy other than
            // First, Collect or RuleOrder leaves the process with no connectors and no end nodes.
            this.AddConnectors(decisionTableNodes, decisionTable);

            // Add decision and output nodes
            process.Nodes.AddRange(decisionTableNodes.ConditionNodes);
            process.Nodes.AddRange(decisionTableNodes.OutputNodes);
            process.Nodes.AddRange(decisionTableNodes.EndNodes);
            process.Nodes.Add(decisionTableNodes.StartNode);
            // The table data, now holding the row configurations and error-code entries added
            // above, travels with the process; ConvertComplexVariableNode later reads the hit
            // policy from here.
            process.DecisionTableData = decisionTable.DecisionTableData;
            return process;
        }

        /// <summary>
        /// Adds the condition nodes.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <param name="decisionTable">The decision table.</param>
        /// <returns>Decision node collection.</returns>
        public DecisionNodeCollection AddConditionNodes(Process process, DecisionTable decisionTable)
        {
            // Builds one decision node per non-else row. Its rule script joins the row's condition
            // parts with " and " and wraps every variable reference in ¬ markers. Every variable
            // the script mentions becomes both a rule input and an input variable of the node.
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);

            DecisionNodeCollection nodes = new DecisionNodeCollection();
            for (short decisionTableRowIndex = 0; decisionTableRowIndex <= decisionTable.DecisionTableConditions.Count - 1; decisionTableRowIndex++)
            {
                if (!decisionTable.DecisionTableConditions[decisionTableRowIndex].IsElseCondition)
                {
                    DecisionTableCondition condition = decisionTable.DecisionTableConditions[decisionTableRowIndex];
                    DecisionNode decisionNode = new DecisionNode(process.ProcessSummary, true);
                    // Rows run along a diagonal: row index 0 sits at (235, 250) and row index 2 at
                    // (475, 90). Else rows keep their index in the count, so decision positions
                    // stay in line with the output nodes of the same rows.
                    decisionNode.XPosition = 235 + (decisionTableRowIndex * 120);
                    decisionNode.YPosition = 250 - (decisionTableRowIndex * 80);
                    Rule rule = new Rule();
                    rule.RuleInputs = new RuleInputCollection();
                    string script = string.Empty;
                    // Parts whose Value is null are left out of both the script and the rule
                    // inputs.
                    condition.ConditionParts.ForEach(part =>
                    {
                        RuleInput ruleInput = new RuleInput();
                        if (part.Value != null)
                        {
                            // The part's source variable is always an input, whichever operator
                            // follows.
                            ruleInput.Id = part.Source;
                            ruleInput.Scope = SourceControlType.Variable;
                            rule.RuleInputs.AddUnique(ruleInput);
                            // Plain comparison operators are written as source, operator and value
                            // with no spaces. Source age, operator > and value 18 become ¬age¬>18,
                            // and a second part is appended after " and ".
                            if (part.Operator != "Between" && part.Operator != "In")
                            {
                                // A value that starts with ¬ is itself a variable reference such
                                // as ¬limit¬. Cutting off the first and last characters gives the
                                // id limit for the extra rule input.
                                if (part.Value.ToString().StartsWith("¬", StringComparison.OrdinalIgnoreCase))
                                {
                                    ruleInput = new RuleInput();
                                    ruleInput.Id = part.Value.ToString().Substring(1, part.Value.ToString().ToString().Length - 2);
                                    ruleInput.Scope = SourceControlType.Variable;
                                    rule.RuleInputs.AddUnique(ruleInput);
                                }

                                // Only a non-blank script gets the " and " separator, so the first
                                // part starts the script directly.
                                if (!string.IsNullOrEmpty(script.Trim()))
                                {
                                    script += " and ";
                                }

                                script += "¬" + part.Source + "¬";
                                script += part.Operator;
                                script += part.Value?.ToString();
                            }
                            else if (part.Operator == "Between")
                            {
                                // Between values are split on commas and the first two pieces are
                                // the bounds, so "1,10" on source age yields ¬age¬.Between(1,10).
                                // A value without a comma leaves one piece, and indexing the
                                // second throws IndexOutOfRangeException. Either bound may be a
                                // ¬-wrapped variable and is then added as an input.
                                string[] betweenOperaterVariables = part.Value.ToString().Split(',');
                                if (betweenOperaterVariables[0].StartsWith("¬", StringComparison.Ordinal))
                                {
                                    this.AddRuleInput(rule, betweenOperaterVariables[0]);
                                }

                                if (betweenOperaterVariables[1].StartsWith("¬", StringComparison.Ordinal))
                                {
                                    this.AddRuleInput(rule, betweenOperaterVariables[1]);
                                }

                                if (!string.IsNullOrEmpty(script.Trim()))
                                {
                                    script += " and ";
                                }

                                script += "¬" + part.Source + "¬";
                                script += ".Between(";
                                script = script + betweenOperaterVariables[0] + "," + betweenOperaterVariables[1] + ")";
                            }
                            else if (part.Operator == "In")
                            {
                                // In values may hold any number of comma-separated items, and each
                                // ¬-wrapped item becomes an input. The items are written back in
                                // order, so "a,b,c" on source x yields ¬x¬.In(a,b,c).
                                string[] inOperaterVariables = part.Value.ToString().Split(',');
                                for (int count = 0; count <= inOperaterVariables.Length - 1; count++)
                                {
                                    if (inOperaterVariables[count].StartsWith("¬", StringComparison.Ordinal))
                                    {
                                        this.AddRuleInput(rule, inOperaterVariables[count]);
                                    }
                                }

                                if (!string.IsNullOrEmpty(script.Trim()))
                                {
                                    script += " and ";
                                }

                                script += "¬" + part.Source + "¬";
                                script += ".In(";
                                // The last item closes the parenthesis instead of taking a
                                // trailing comma.
                                for (int count = 0; count <= inOperaterVariables.Length - 1; count++)
                                {
                                    if (count != inOperaterVariables.Length - 1)
                                    {
                                        script += inOperaterVariables[count] + ",";
                                    }
                                    else
                                    {
                                        script += inOperaterVariables[count] + ")";
                                    }
                                }
                            }
                        }
                    });
                    // The rule is marked as a simple rule whatever operators it holds.
                    rule.RuleType = RuleEditorType.Simple;
                    // AI rule editor tables add a clause so that a row only matches when the
                    // UsableResources list contains the row's on-behalf-of user id, or a fixed
                    // fallback id when that user has none. With an empty script the clause stands
                    // alone, otherwise it is joined with " and ". UsableResources is also added as
                    // a rule input so the node receives it.
                    if (decisionTable.ProcessData.ProcessSummary.ProcessType == ProcessType.IntelligentAutomationAiRuleEditor)
                    {
                        string uID = !string.IsNullOrEmpty(condition.DigitalAssistantRuleConfiguration.OnBehalfOfUser.Id) ? condition.DigitalAssistantRuleConfiguration.OnBehalfOfUser.Id : "7DF43CCDF24611D2804B00104B71BD10";
                        if (string.IsNullOrEmpty(script))
                        {
                            script = "¬";
                        }
                        else
                        {
                            script += " and ¬";
                        }

                        script = script + "Usbres1247F70C509943ED86087FDF8406D06C¬.Contains(\"" + uID + "\")";
                        RuleInput ruleInput = new RuleInput();
                        ruleInput.Id = "Usbres1247F70C509943ED86087FDF8406D06C";
                        ruleInput.Scope = SourceControlType.Variable;
                        rule.RuleInputs.AddUnique(ruleInput);
                    }

                    rule.Script = script;
                    // The rule is serialised to XML and kept as the node's DecisionText.
                    // ConvertNodes reads it back with XmlConverter and ConvertRuleToConditionParts
                    // parses the script into condition parts again.
                    string ruleXml = this.ConvertToXml(rule, "//Rule");
                    // Each rule input becomes an input variable of the decision node, with its
                    // base type looked up in the process variable store by id.
                    rule.RuleInputs.ForEach(ruleInput =>
                    {
                         var ruleVariable = new Variable { Identity = { Id = ruleInput.Id } };
                         process.VariableStore.UpdateVariableBaseType(ruleVariable);
                         decisionNode.InputVariables.Add(ruleVariable);
                    });

                    decisionNode.DecisionText = ruleXml;
                    // The connector methods and ConvertNodes find this node by the name
                    // row_N_decision, with N the 1-based row number, so changing the pattern
                    // breaks both.
                    decisionNode.Identity.Name = string.Format(
                             CultureInfo.InvariantCulture,
                             "row_{0}_decision",
                             (decisionTableRowIndex + 1).ToString(CultureInfo.InvariantCulture));

                    decisionNode.NodeType = NodeType.DecisionNode;
                    // The id equals the row number, so ids skip else rows: with an else row in
                    // position 2 of 3, the decision ids are 1 and 3.
                    decisionNode.Identity.Id = Convert.ToInt16(decisionTableRowIndex + 1);
                    nodes.Add(decisionNode);
                }
            }

            return nodes;
        }

        /// <summary>
        /// Adds the output nodes.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <param name="decisionTable">The decision table.</param>
        /// <returns>Dot Net Activity Collection.</returns>
        public DotNetActivityCollection AddOutputNodes(Process process, DecisionTable decisionTable)
        {
            // Builds one output activity per row, else rows included, with ids counting up from
            // the row count plus one. Each node gets the row's output variables as inputs and a
            // parameter map. Collect and RuleOrder get a complex-variable map, and the other
            // policies get an expression map keyed by the 1-based row number.
            ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);
            ArgumentValidator.ValidateForNotNull("process", process);

            DotNetActivityCollection nodes = new DotNetActivityCollection();
            // With three rows the first output node gets id 4, just above the decision ids 1 to 3.
            short index = Convert.ToInt16(decisionTable.DecisionTableConditions.Count + 1);
            for (short decisionTableRowIndex = 0; decisionTableRowIndex <= decisionTable.DecisionTableConditions.Count - 1; decisionTableRowIndex++)
            {
                DecisionTableCondition condition = decisionTable.DecisionTableConditions[decisionTableRowIndex];
                DotNetActivity outputNode;
                if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect || decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
                {
                    outputNode = new DotNetActivity(process.ProcessSummary, false, true);
                }
                else
                {
                    outputNode = new DotNetActivity(process.ProcessSummary, true, false);
                }

                outputNode.Description = decisionTable.DecisionTableConditions[decisionTableRowIndex].Description;
                outputNode.Identity.Id = index;
                this.AddInputVariablesToOutputNode(condition, outputNode, process.ProcessSummary.ProcessType, process.VariableStore);

                // Else rows are named else_N_output and the others row_N_output, N being the
                // 1-based row number. AddConnectors and ConvertNodes match nodes by these exact
                // names, and ConvertNodes sets IsElseCondition from the else_ prefix.
                if (decisionTable.DecisionTableConditions[decisionTableRowIndex].IsElseCondition)
                {
                    outputNode.Identity.Name = string.Format(
                            CultureInfo.InvariantCulture,
                            "else_{0}_output",
                            (decisionTableRowIndex + 1).ToString(CultureInfo.InvariantCulture));
                    this.ApplyNodePositionsForOutputNode(outputNode, decisionTableRowIndex, true, decisionTable.DecisionTableData.HitPolicyType);
                }
                else
                {                                
                    outputNode.Identity.Name = string.Format(
                               CultureInfo.InvariantCulture,
                               "row_{0}_output",
                               (decisionTableRowIndex + 1).ToString(CultureInfo.InvariantCulture));
                    this.ApplyNodePositionsForOutputNode(outputNode, decisionTableRowIndex, false, decisionTable.DecisionTableData.HitPolicyType);
                }

                //// Generate the parameter maps for column data variables
                if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect || decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
                {
                    // Under Collect and RuleOrder every output node takes the shared complex
                    // variable as input, so its parameter map can write the row's columns into it.
                    outputNode.InputVariables.Add(this.complexVariable);
                    ComplexVariableNodeParameterXmlGenerator.GenerateParameterMapXmlForComplexVariableNode(process, condition, outputNode);
                    // For RuleOrder the process output list is replaced by a new one holding only
                    // the complex variable. This runs for every row, so the list ends with that
                    // single entry.
                    if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
                    {
                        process.Data.OutputVariables = new VariableIdentityCollection();
                        process.Data.OutputVariables.Add(this.complexVariable.Identity);
                    }
                }
                else
                {
                    //// Generate the parameter maps for column output variables
                     CalculationNodeParameterXmlGenerator.GenerateParameterMapXmlForExpressionNode(process, condition, outputNode, decisionTableRowIndex + 1);
                }

                nodes.Add(outputNode);
                // index is a short, so Convert.ToInt16 throws OverflowException if it would pass
                // 32767.
                index = Convert.ToInt16(index + 1);
            }

            return nodes;
        }

        /// <summary>
        /// Adds the collect operator node.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <param name="decisionTable">The decision table.</param>
        /// <param name="decisionTableNodes">The decision table nodes.</param>
        /// <returns>Csharp Script Node.</returns>
        public CSharpScriptActivity AddCollectOperatorNode(Process process, DecisionTable decisionTable, DecisionTableNodes decisionTableNodes)
        {
            // Builds the script node that, under Collect, combines the values gathered in the
            // complex variable by the collector operator and writes the result to the table's
            // output variables. Its id follows all output nodes: three rows with three output
            // nodes give 3 + 3 + 1 = 7.
            ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("decisionTableNodes", decisionTableNodes);
            var index = Convert.ToInt16(decisionTableNodes.OutputNodes.Count + decisionTable.DecisionTableConditions.Count + 1);
            // The output columns come from the last row, so the rows are expected to share their
            // output column names. An empty table makes the index -1 here.
            DecisionTableCondition lastConditionRow = decisionTable.DecisionTableConditions[decisionTable.DecisionTableConditions.Count - 1];
            CSharpScriptActivity collectOperatorNode = new CSharpScriptActivity(process.ProcessSummary);
            collectOperatorNode.Identity.Id = index;
            collectOperatorNode.Identity.Name = "Collect_Operation";
            // StartMethod and ClassNamespace have to match the class and method declared in the
            // script text below, MyNamespace.Class1 and ApplyHitPolicyCollectOperator.
            collectOperatorNode.StartMethod = "ApplyHitPolicyCollectOperator";
            collectOperatorNode.ClassNamespace = "MyNamespace.Class1";
            collectOperatorNode.InputVariables.Add(this.complexVariable);
            collectOperatorNode.InputVariables.Add(this.collectorOperator);
            // The last row's output variables become outputs of this node, plus any variable its
            // values reference in ¬ markers.
            this.AddOutputVariablesToCollectOperatorNode(lastConditionRow, collectOperatorNode, process.VariableStore);
            string columnValues = string.Empty;
            // Builds one assignment per output column in column order. Columns score and grade
            // give sp.OutputVariables["score"] = hitPolicyCollectorOutput [0]; and then the same
            // line with grade and index 1.
            for (short outputCount = 0; outputCount <= lastConditionRow.ConditionOutputs.Count - 1; outputCount++)
            {
                columnValues = columnValues + string.Format(
                    CultureInfo.InvariantCulture,
                    "sp.OutputVariables[\"{0}\"] = hitPolicyCollectorOutput [{1}]; \r\n",
                    lastConditionRow.ConditionOutputs[outputCount].Name,
                    outputCount);
            }

            // The script is a string.Format template, so its literal braces are doubled. It reads
            // the complex variable and the collector operator by name from its inputs. Only when
            // the array is not null does it call the helper passed as argument {2} and then run
            // the column assignments; a null array leaves every output unwritten.
            collectOperatorNode.Script = string.Format(
            CultureInfo.InvariantCulture,
            "using System; \r\n using DalsaTix.Scripting.ScriptAssembly; \r\n \r\n namespace MyNamespace\r\n{{\r\n     \r\npublic class Class1 \r\n {{\r\n  public Class1()  \r\n {{\r\n  }}\r\n \r\n   [StartMethodAttribute()]  \r\n public void ApplyHitPolicyCollectOperator(ScriptParameters sp) \r\n  {{\r\n\t dynamic hitPolicyOutputColumnsArray = sp.InputVariables[\"{0}\"]; \r\n short collectorOperator = sp.InputVariables[\"{1}\"]; \r\n if(hitPolicyOutputColumnsArray  != null) \r\n {{  \r\n  dynamic hitPolicyCollectorOutput =  {2}  \r\n \r\n  {3} \r\n\r\n }} \r\n }} \r\n   }} \r\n }}",
            this.complexVariable.Identity.Name,
            this.collectorOperator.Identity.Name,
            "DalsaTix.Scripting.Utilities.DecisionTableHelper.ApplyCollectOperator(hitPolicyOutputColumnsArray , collectorOperator);",
            columnValues);

            return collectOperatorNode;
        }

        /// <summary>
        /// Adds the execute else node.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <param name="decisionTable">The decision table.</param>
        /// <param name="decisionTableNodes">The decision table nodes.</param>
        /// <returns>Csharp Script Node.</returns>
        public CSharpScriptActivity AddElseNode(Process process, DecisionTable decisionTable, DecisionTableNodes decisionTableNodes)
        {
            // Builds the ExecuteElse script node, which sets the executeElse boolean from the
            // contents of the complex variable and branches on it. Its two branching rules get no
            // destinations here; SetDestinationsForExecuteElseNode fills them in by position, so
            // Rules[0] has to stay the true branch and Rules[1] the false branch.
            ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("decisionTableNodes", decisionTableNodes);
            // The id follows the output nodes present when this runs. ApplyHitPolicy calls this
            // after adding the collect node, so three rows give 4 + 3 + 1 = 8 under Collect and 3
            // + 3 + 1 = 7 under RuleOrder.
            var index = Convert.ToInt16(decisionTableNodes.OutputNodes.Count + decisionTable.DecisionTableConditions.Count + 1);
            // StartMethod Method1 and class MyNamespace.Class1 have to match the names declared in
            // the script text set below.
            CSharpScriptActivity elseNode = new CSharpScriptActivity(process.ProcessSummary)
            {
                Identity =
                {
                     Id = index,
                     Name = "ExecuteElse"
                },
                StartMethod = "Method1",
                ClassNamespace = "MyNamespace.Class1"
            };

            elseNode.InputVariables.Add(this.complexVariable);
            elseNode.OutputVariables.Add(this.executeElse);
                       
            BranchingRules rules = new BranchingRules();
            BranchingRule branchingRule = new BranchingRule();
            // The branching is marked XOR, and the two rules test the same variable for true and
            // for false, so exactly one of them holds.
            rules.BranchingRuleXor = true;
            Rule rule = new Rule();
            rule.RuleInputs = new RuleInputCollection();
            var ruleInput = new RuleInput
            {
                Id = this.executeElse.Identity.Id,
                Scope = SourceControlType.Variable,
                VariableType = VariableType.Long
            };
            rule.RuleInputs.Add(ruleInput);
            rule.RuleType = RuleEditorType.CSharpScriptEditor;
            // The condition is the variable id in ¬ markers followed by =true, and the second rule
            // below uses =false.
            rule.Script = "¬" + this.executeElse.Identity.Id + "¬ =true";
            branchingRule.ConditionText = this.ConvertToXml(rule, "//Rule");
            branchingRule.NeedsValidated = false;
            rules.Rules.Add(branchingRule);

            BranchingRule branchingRule1 = new BranchingRule();
            Rule rule1 = new Rule();
            rule1.RuleInputs = new RuleInputCollection();
            var ruleInput1 = new RuleInput
            {
                Id = this.executeElse.Identity.Id,
                Scope = SourceControlType.Variable,
                VariableType = VariableType.Long
            };
            rule1.RuleInputs.Add(ruleInput1);
            rule1.RuleType = RuleEditorType.CSharpScriptEditor;
            rule1.Script = "¬" + this.executeElse.Identity.Id + "¬ =false";
            branchingRule1.ConditionText = this.ConvertToXml(rule1, "//Rule");
            branchingRule1.NeedsValidated = false;
            rules.Rules.Add(branchingRule1);
            elseNode.BranchingRules = rules;
            // The script starts with isExecuteElse = true and clears it only when the input, cast
            // with as Array, is a non-null array of rank 1 with length above 0. A non-array value,
            // a multi-dimensional array or an empty array therefore leads to the else branch.
            elseNode.Script = string.Format(
            CultureInfo.InvariantCulture,
"using System; \r\n using DalsaTix.Scripting.ScriptAssembly; \r\n \r\n namespace MyNamespace \r\n{{\r\n    \r\npublic class Class1 \r\n{{\r\n  public Class1()   \r\n{{\r\n  }}\r\n  \r\n [StartMethodAttribute()]  \r\n public void Method1(ScriptParameters sp)   \r\n {{\r\n\t  bool isExecuteElse = true;   \r\n  Array array = sp.InputVariables[\"{0}\"] as Array; \r\n  if(array  != null &&  array.Rank == 1 && array.Length > 0) \r\n {{\r\n   isExecuteElse = false ; \r\n }} \r\n  sp.OutputVariables[\"{1}\"] = isExecuteElse ; \r\n }} \r\n }} \r\n }}",
            this.complexVariable.Identity.Name,
            executeElse.Identity.Name);
            return elseNode;
        }

        /// <summary>
        /// Adds the connectors.
        /// </summary>
        /// <param name="decisionTableNodes">The decision table nodes.</param>
        /// <param name="decisionTable">The decision table.</param>
        /// <returns>Decision Table Nodes.</returns>
        public DecisionTableNodes AddConnectors(DecisionTableNodes decisionTableNodes, DecisionTable decisionTable)
        {           
            // Dispatches on hit policy. Under First, the first row that matches ends the flow,
            // while under Collect and RuleOrder every row is visited. Any other policy leaves the
            // nodes unconnected.
            ArgumentValidator.ValidateForNotNull("decisionTableNodes", decisionTableNodes);
            ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);

            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.First)
            {
                decisionTableNodes = this.AddconnectorsForFirstFound(decisionTableNodes, decisionTable);
            }
            else if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect || decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
            {
                decisionTableNodes = this.AddConnectorsForCollectAndRuleOrderPolicies(decisionTableNodes, decisionTable);
            }

            return decisionTableNodes;
        }

        /// <summary>
        /// Creates the start node.
        /// </summary>
        /// <param name="nodeIndex">Index of the node.</param>
        /// <returns>Node.</returns>
        public Node CreateStartNode(short nodeIndex)
        {
            // The start node sits at (100, 250), on the same line as the first decision node at
            // (235, 250), and takes its name from the string resources.
            return new StartNode
            {
                NodeType = NodeType.StartNode,
                Colour = "#62A716",
                Identity = new NodeIdentity
                {
                    Name = Strings.GetString(StringName.StartNode),
                    Id = nodeIndex,
                    NodeType = NodeType.StartNode
                },
                XPosition = 100,
                YPosition = 250
            };
        }

        /// <summary>
        /// Creates the end node.
        /// </summary>
        /// <param name="origins">The origins.</param>
        /// <param name="nodeIndex">The index of node.</param>
        /// <returns>The Node.</returns>
        public Node CreateEndNode(NodeSummaryCollection origins, short nodeIndex)
        {
            // End nodes get no position here; each caller sets one afterwards, mostly 200 to the
            // right of the node that leads into them.
            return new EndNode
            {
                Identity = new NodeIdentity
                {
                    Name = Strings.GetString(StringName.EndNode),
                    Id = nodeIndex,
                    NodeType = NodeType.EndNode
                },
                NodeType = NodeType.EndNode,
                Colour = "#FF9B0000",
                Origins = origins
            };
        }

        /// <summary>
        /// Initializes from process.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <param name="data">The data.</param>
        public void InitializeFromProcess(Process process, DecisionTable data)
        {
            // Rebuilds the table's rows from a generated process. The table passed in keeps its
            // DecisionTableData, which supplies the per-row user configuration.
            this.ConvertNodes(process, data);
        }
        
        /// <summary>
        /// Replaces the table's rows with rows rebuilt from node names. For each row number N it
        /// gathers the nodes whose name contains _N_. The decision node yields the condition parts,
        /// and the output node yields the outputs, the description and the else flag. The
        /// underscores on both sides keep row 1 from picking up the nodes of row 11.
        /// </summary>
        [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Required")]
        private void ConvertNodes(Process process, DecisionTable data)
        {
            data.DecisionTableConditions = new DecisionTableConditionCollection();
            int DecisionTableLength = 0;
            // The row count is the largest number found in any node name other than start, end and
            // surface nodes; names with no digits, such as the script nodes, are skipped.
            process.Nodes.ForEach(x =>
            {
                if (x.NodeType != NodeType.StartNode && x.NodeType != NodeType.EndNode && x.NodeType != NodeType.SurfaceNode && System.Text.RegularExpressions.Regex.IsMatch(x.Identity.Name, @"\d+"))
                {
                    // Names row_1_decision, row_2_output and else_3_output give a count of 3; only
                    // the first run of digits in each name is read.
                    DecisionTableLength = Math.Max(Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(x.Identity.Name, @"\d+").Value, CultureInfo.InvariantCulture), DecisionTableLength);
                }
            });

            // Every number from 1 up to the count yields a row, even one where no node is found,
            // and such a row is added with default contents.
            for (int rowNumber = 1; rowNumber <= DecisionTableLength; rowNumber++)
            {
                var rowNodes = process.Nodes.FindAll(x => x.Identity.Name.Contains("_" + rowNumber.ToString(CultureInfo.InvariantCulture) + "_"));
                DecisionTableCondition rowCondition = new DecisionTableCondition();
                foreach (Node node in rowNodes)
                {
                    if (node.NodeType == NodeType.DecisionNode)
                    {
                        // The decision text is the rule XML written by AddConditionNodes, parsed
                        // back into the row's condition parts.
                        var rule = (Rule)XmlConverter.ConvertFromXml((node as DecisionNode).DecisionText, typeof(Rule));
                        rowCondition.ConditionParts = this.ConvertRuleToConditionParts(rule);
                    }
                    else
                    {
                        // Any node of the row other than the decision node is treated as its
                        // output node, with a fresh outputs collection for each such node.
                        var outputs = new BusinessRuleOutputCollection();
                        var outputNode = node as DotNetActivity;
                        if (node.Identity.Name.StartsWith("else_", StringComparison.Ordinal))
                        {
                            rowCondition.IsElseCondition = true;
                        }

                        // The design time type decides which parameter map layout to read:
                        // calculation nodes carry one Script rule per output, and complex variable
                        // nodes carry column data. A node of any other type still sets the else
                        // flag but gives no outputs.
                        if (node.DesignTimeType == CalculationNodeDesignTimeType)
                        {
                            // The path runs from parameters to the CalculationNode param, its
                            // CalculationScriptCollection member and each sub-member. There,
                            // Script holds rule XML whose script text becomes the output value,
                            // and TargetVariable/Id gives the output name.
                            XmlConverter.ConvertFromXml<parameters>(outputNode.ParamsMappingXML).param.Find(x => x.Name == "CalculationNode").Member.Find(x => x.Name == "CalculationScriptCollection").SubMember.ForEach(sub =>
                            {
                                var output = new BusinessRuleOutput();
                                var rule = (Rule)XmlConverter.ConvertFromXml(sub.SubMember.Find(x => x.Name == "Script").Value, typeof(Rule));
                                output.Value = rule.Script;
                                output.Name = sub.SubMember.Find(x => x.Name == "TargetVariable").SubMember.Find(x => x.Name == "Id").Value;
                                // The ExecutionResult script that the generator adds to a digital-assistant row is no output of the table.
                                if (output.Name != "Exeres8B85205EDE8D4F799C27B483224B3D63")
                                {
                                    outputs.Add(output);
                                }
                            });

                            rowCondition.ConditionOutputs = outputs;
                            rowCondition.Description = outputNode.Description;
                        }
                        else if (node.DesignTimeType == ComplexVariableNodeDesignTimeType)
                        {
                            rowCondition.ConditionOutputs = this.ConvertComplexVariableNode(outputs, outputNode, process);
                            rowCondition.Description = outputNode.Description;
                        }
                    }
                }

                // User settings are restored last, so a row without nodes still gets them.
                this.PopulateConditionFromDigitalAssistantRuleDataConfiguration(data, rowNumber, rowCondition);
                data.DecisionTableConditions.Add(rowCondition);
            }
        }

        /// <summary>
        /// Populate the Condition from DigitalAssistantRuleDataConfiguration
        /// </summary>
        /// <param name="data">Decision Table.</param>
        /// <param name="rowNumber">RowNumber for which the data is to be populated.</param>
        /// <param name="rowCondition">DecisionTableCondition to be populated with data.</param>
        private void PopulateConditionFromDigitalAssistantRuleDataConfiguration(DecisionTable data, int rowNumber, DecisionTableCondition rowCondition)
        {
            // Looks up the entry that ConvertToProcess wrote for this 1-based row, and with no
            // entry the row keeps its default users. Display names are refreshed from the resource
            // reader only for users whose id is set, and these users are then assigned to the row.
            var ruleConfiguration = data.DecisionTableData.DigitalAssistantRuleDataConfigurationCollection.Find(ruleData => ruleData.RowNumber == rowNumber);
            if (ruleConfiguration != null)
            {
                ResourceReader reader = new ResourceReader();
                if (!string.IsNullOrEmpty(ruleConfiguration.OnBehalfOfUser.Id))
                {
                    ruleConfiguration.OnBehalfOfUser.Name = reader.GetResourceName(ruleConfiguration.OnBehalfOfUser);
                }

                if (!string.IsNullOrEmpty(ruleConfiguration.ReassignToUser.Id))
                {
                    ruleConfiguration.ReassignToUser.Name = reader.GetResourceName(ruleConfiguration.ReassignToUser);
                }

                rowCondition.DigitalAssistantRuleConfiguration.OnBehalfOfUser = ruleConfiguration.OnBehalfOfUser;
                rowCondition.DigitalAssistantRuleConfiguration.ReassignToUser = ruleConfiguration.ReassignToUser;
            }
        }

        /// <summary>
        /// Converts to complex variables.
        /// </summary>
        /// <param name="outputs">The outputs.</param>
        /// <param name="outputNode">The output node.</param>
        /// <param name="process">The process.</param>
        /// <returns>Business rule Output Collection.</returns>
        private BusinessRuleOutputCollection ConvertComplexVariableNode(BusinessRuleOutputCollection outputs, DotNetActivity outputNode, Process process)
        {
            // Reads the ColumnData member of the updateComplexVariableAction parameter, where each
            // sub-member is one column with ColumnName, ColumnType and Value children.
            var updateActions = XmlConverter.ConvertFromXml<parameters>(outputNode.ParamsMappingXML).param.Find(x => x.Name == "updateComplexVariableAction").Member.Find(x => x.Name == "ColumnData");
            // For RuleOrder the process output list is reset and refilled with this node's column
            // names. ConvertNodes calls this once per complex-variable row, so the list ends up
            // holding the columns of the last such row.
            if (process.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
            {
                process.Data.OutputVariables = new VariableIdentityCollection();
            }

            updateActions.SubMember.ForEach(column =>
            {
                var output = new BusinessRuleOutput();
                output.Name = column.SubMember.Find(x => x.Name == "ColumnName").Value;
                // ColumnType is stored as a number and cast straight to SimpleVariableType.
                var type = Convert.ToInt16(column.SubMember.Find(y => y.Name == "ColumnType").Value, CultureInfo.InvariantCulture);
                output.Type = (SimpleVariableType)type;
                Member valueElement = column.SubMember.Find(x => x.Name == "Value");
                // Inline values of string and date-time types, and of the raw type codes 32762 and
                // 32763, get double quotes back, so text abc becomes "abc", while other inline
                // values stay bare. A value from any other source is a variable id and is wrapped
                // in ¬ markers, the same form the condition scripts use.
                if (valueElement.Source == "inline")
                {
                    if (output.Type == SimpleVariableType.String || (short)output.Type == 32762 || output.Type == SimpleVariableType.DateTime || (short)output.Type == 32763)
                    {
                        output.Value = "\"" + valueElement.Value + "\"";
                    }
                    else
                    {
                        output.Value = valueElement.Value;
                    }
                }
                else
                {
                    output.Value = "¬" + valueElement.Value + "¬";
                }

                outputs.Add(output);

                if (process.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
                {
                    process.Data.OutputVariables.Add(new VariableIdentity { Id = output.Name, DisplayName = output.Name, Name = output.Name });
                }
            });

            return outputs;
        }

        /// <summary>
        /// Applies the hit policy.
        /// </summary>
        /// <param name="decisionTableNodes">The decision table nodes.</param>
        /// <param name="decisionTable">The decision table.</param>
        /// <param name="process">The process.</param>
        private void ApplyHitPolicy(DecisionTableNodes decisionTableNodes, DecisionTable decisionTable, Process process)
        {
            // Adds the extra nodes for Collect and RuleOrder. Only Collect gets the collector
            // operator variable and the Collect_Operation node. Either policy gets the executeElse
            // variable and the ExecuteElse node when some row is an else row. Each node joins
            // OutputNodes, which raises the count used for the next id, so for three rows the
            // collect node gets 7 and ExecuteElse 8.
            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect)
            {
                // Add collector operator variable
                this.collectorOperator = this.CreateCollectorOperatorVariable(decisionTable);
                // The variable has to be in place before AddCollectOperatorNode, which adds it as
                // an input and names it in the script.
                process.Variables.Add(this.collectorOperator);

                // Add csharp script node to collect the values from row nodes
                var collectOperatorNode = this.AddCollectOperatorNode(process, decisionTable, decisionTableNodes);
                this.ApplyNodePositionForcsharpNode(collectOperatorNode, decisionTable, decisionTableNodes);
                decisionTableNodes.OutputNodes.Add(collectOperatorNode);
            }

            // Only the existence of an else row matters here, not where it sits.
            if (decisionTable.DecisionTableConditions.Find(condition => condition.IsElseCondition == true) != null)
            {
                // Add execute else variable
                this.executeElse = this.CreateExecuteElseVariable();
                // executeElse has to be set before AddElseNode, which uses its id and name in the
                // rules and in the script.
                process.Variables.Add(this.executeElse);
                var elseNode = this.AddElseNode(process, decisionTable, decisionTableNodes);
                this.ApplyNodePositionsForExecuteElseNode(elseNode, decisionTable, decisionTableNodes);
                decisionTableNodes.OutputNodes.Add(elseNode);
            }
        }

        /// <summary>
        /// Wires the First policy. The start node leads to the row 1 decision. Each decision's true
        /// path goes to its row output, which ends at an end node of its own. Its false path goes
        /// to the next decision, to the else output, or after the last row to a separate end node,
        /// so the flow stops at the first row whose condition holds.
        /// </summary>
        private DecisionTableNodes AddconnectorsForFirstFound(DecisionTableNodes decisionTableNodes, DecisionTable decisionTable)
        {
            // End node ids start after the decision and output ids, at 2N + 1, and index rises
            // once per row plus once for each extra false or else end node. Two rows without else
            // give decisions 1 and 2, outputs 3 and 4, row end nodes 5 and 6, and false end node
            // 7.
            var index = decisionTable.DecisionTableConditions.Count * 2 + 1;
            for (int rowNumber = 1; rowNumber <= decisionTable.DecisionTableConditions.Count; rowNumber++)
            {
                // Nodes are found by name. For an else row the row_N_output and row_N_decision
                // lookups find nothing, so that row only takes the index step at the end of the
                // loop.
                var rowRuleNode = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_output", rowNumber.ToString(CultureInfo.InvariantCulture)));
                var elseRuleNode = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "else_{0}_output", (rowNumber + 1).ToString(CultureInfo.InvariantCulture)));
                var rowDecisionNode = (DecisionNode)decisionTableNodes.ConditionNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_decision", rowNumber.ToString(CultureInfo.InvariantCulture)));
                var nextRowDecisionNode = (DecisionNode)decisionTableNodes.ConditionNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_decision", (rowNumber + 1).ToString(CultureInfo.InvariantCulture)));
                var previousRowDecisionNode = (DecisionNode)decisionTableNodes.ConditionNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_decision", (rowNumber - 1).ToString(CultureInfo.InvariantCulture)));
                // DecisionTableConditions[rowNumber] is the next row in 0-based terms, and the
                // length test guards the last row.
                bool isNextRowElseCondition = decisionTable.DecisionTableConditions.Count > rowNumber && decisionTable.DecisionTableConditions[rowNumber].IsElseCondition;
                if (rowRuleNode != null && rowDecisionNode != null)
                {
                    if (rowNumber == 1)
                    {
                        rowDecisionNode.Origins.Add(new NodeSummary { Identity = decisionTableNodes.StartNode.Identity });
                        decisionTableNodes.StartNode.Destinations.Add(new NodeSummary { Identity = rowDecisionNode.Identity });
                        rowDecisionNode.IsAfterStartNode = true;
                    }
                    else
                    {
                        // A later row takes the previous row's decision as its origin, which needs
                        // the previous row to have a decision node.
                        rowDecisionNode.Origins.Add(new NodeSummary { Identity = previousRowDecisionNode.Identity });
                    }

                    // TruePath names the row output as the branch taken when the rule holds, and
                    // the same node is also added to Destinations further down.
                    rowDecisionNode.TruePath = rowRuleNode.Identity;

                    // Add end node for the row output node
                    NodeSummaryCollection origins = new NodeSummaryCollection();
                    origins.Add(new NodeSummary { Identity = rowRuleNode.Identity });
                    Node endNode = this.CreateEndNode(origins, (short)index);
                    decisionTableNodes.EndNodes.Add(endNode);

                    // Only when no further decision and no else row follows does the decision get
                    // its own false end node; with a single row this is always so.
                    if (decisionTable.DecisionTableConditions.Count == 1 || (nextRowDecisionNode == null && !isNextRowElseCondition))
                    {
                        this.ApplyNodePositionsForEndNode(rowDecisionNode, endNode);
                        NodeSummaryCollection falseOrigins = new NodeSummaryCollection();
                        falseOrigins.Add(new NodeSummary { Identity = rowDecisionNode.Identity });

                        // Update the next index
                        index++;
                        Node falseEndNode = this.CreateEndNode(falseOrigins, (short)index);
                        decisionTableNodes.EndNodes.Add(falseEndNode);
                        this.ApplyNodePositionsForEndNode(rowDecisionNode, falseEndNode);
                        rowDecisionNode.Destinations.Add(new NodeSummary { Identity = falseEndNode.Identity });
                    }
                    else if (nextRowDecisionNode == null && isNextRowElseCondition)
                    {
                        // When the next row is the else row, the false path leads to its output
                        // node, which gets an end node of its own with the next id.
                        rowDecisionNode.Destinations.Add(new NodeSummary { Identity = elseRuleNode.Identity });
                        elseRuleNode.Origins.Add(new NodeSummary { Identity = rowDecisionNode.Identity });

                        NodeSummaryCollection elseOrigins = new NodeSummaryCollection();
                        elseOrigins.Add(new NodeSummary { Identity = elseRuleNode.Identity });

                        // Update the next index
                        index++;
                        Node elseEndNode = this.CreateEndNode(elseOrigins, (short)index);
                        decisionTableNodes.EndNodes.Add(elseEndNode);
                        this.ApplyNodePositionsForEndNode(elseRuleNode, elseEndNode);
                        elseRuleNode.Destinations.Add(new NodeSummary { Identity = elseEndNode.Identity });
                    }
                    else
                    {
                        // Otherwise the false path goes to the next decision. In every case the
                        // false target enters Destinations before the true target.
                        rowDecisionNode.Destinations.Add(new NodeSummary { Identity = nextRowDecisionNode.Identity });
                    }

                    rowDecisionNode.Destinations.Add(new NodeSummary { Identity = rowRuleNode.Identity });
                    
                    //// Update end node origins and positions based on output node
                    rowRuleNode.Origins.Add(new NodeSummary { Identity = rowDecisionNode.Identity });
                    // The row's end node ends up 200 to the right of its output node, whatever
                    // position it was given above.
                    this.ApplyNodePositionsForEndNode(rowRuleNode, endNode);
                    rowRuleNode.Destinations.Add(new NodeSummary { Identity = endNode.Identity });
                }

                // index advances once per row, else rows included.
                index++;
            }

            return decisionTableNodes;
        }

        /// <summary>
        /// Wires Collect and RuleOrder so that every row is evaluated. Each decision leads to its
        /// row output on true and to the next decision on false, and each row output also leads on
        /// to the next decision. After the loop, the last ordinary rows are linked to ExecuteElse,
        /// to Collect_Operation and to end nodes according to policy.
        /// </summary>
        [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1502:AvoidExcessiveComplexity",
        Justification = "Needed")]
        private DecisionTableNodes AddConnectorsForCollectAndRuleOrderPolicies(DecisionTableNodes decisionTableNodes, DecisionTable decisionTable)
        {
            // End node ids start after every earlier node: 2N + 2 leaves room for one script node,
            // and 2N + 3 for two when there is an else row. Three rows under Collect with an else
            // row give the collect node 7, ExecuteElse 8 and the end node 9.
            var index = decisionTable.DecisionTableConditions.Find(condition => condition.IsElseCondition == true) != null ? (decisionTable.DecisionTableConditions.Count * 2) + 3 : (decisionTable.DecisionTableConditions.Count * 2) + 2;
            for (int rowNumber = 1; rowNumber <= decisionTable.DecisionTableConditions.Count; rowNumber++)
            {
                var rowRuleNode = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_output", rowNumber.ToString(CultureInfo.InvariantCulture)));
                var elseRuleNode = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "else_{0}_output", (rowNumber + 1).ToString(CultureInfo.InvariantCulture)));
                var rowDecisionNode = (DecisionNode)decisionTableNodes.ConditionNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_decision", rowNumber.ToString(CultureInfo.InvariantCulture)));
                var nextRowDecisionNode = (DecisionNode)decisionTableNodes.ConditionNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_decision", (rowNumber + 1).ToString(CultureInfo.InvariantCulture)));
                var previousRowDecisionNode = (DecisionNode)decisionTableNodes.ConditionNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_decision", (rowNumber - 1).ToString(CultureInfo.InvariantCulture)));
                bool isNextRowElseCondition = decisionTable.DecisionTableConditions.Count > rowNumber && decisionTable.DecisionTableConditions[rowNumber].IsElseCondition;
                if (rowRuleNode != null && rowDecisionNode != null)
                {
                    if (rowNumber == 1)
                    {
                        rowDecisionNode.Origins.Add(new NodeSummary { Identity = decisionTableNodes.StartNode.Identity });
                        decisionTableNodes.StartNode.Destinations.Add(new NodeSummary { Identity = rowDecisionNode.Identity });
                        rowDecisionNode.IsAfterStartNode = true;
                    }
                    else
                    {
                        rowDecisionNode.Origins.Add(new NodeSummary { Identity = previousRowDecisionNode.Identity });
                    }

                    rowDecisionNode.TruePath = rowRuleNode.Identity;
                    // When the next row is the else row, only the else output gets this decision
                    // as its origin here; the decision's link to ExecuteElse is added after the
                    // loop.
                    if (nextRowDecisionNode == null && isNextRowElseCondition)
                    {
                        elseRuleNode.Origins.Add(new NodeSummary { Identity = rowDecisionNode.Identity });
                    }
                    else if (nextRowDecisionNode != null)
                    {
                        rowDecisionNode.Destinations.Add(new NodeSummary { Identity = nextRowDecisionNode.Identity });
                    }

                    rowDecisionNode.Destinations.Add(new NodeSummary { Identity = rowRuleNode.Identity });
                    rowRuleNode.Origins.Add(new NodeSummary { Identity = rowDecisionNode.Identity });
                    // A row output continues to the next decision, so a match does not stop
                    // evaluation. The last row output's onward link is set after the loop.
                    if (nextRowDecisionNode != null)
                    {
                        rowRuleNode.Destinations.Add(new NodeSummary { Identity = nextRowDecisionNode.Identity });
                    }
                }
            }

            // The script nodes are found by their fixed names. Under RuleOrder there is no
            // Collect_Operation and that lookup gives null, and ExecuteElse is null when no row is
            // an else row.
            var collectOperatorNode = (CSharpScriptActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == "Collect_Operation");
            var executeElseNode = (CSharpScriptActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == "ExecuteElse");
            var elseRow = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name.StartsWith("else", StringComparison.Ordinal));
            // The else row is taken to be the last row, so with one the last ordinary row is
            // number N - 1, and otherwise N.
            int lastRowOutputIndex = (elseRow != null) ? decisionTable.DecisionTableConditions.Count - 1 : decisionTable.DecisionTableConditions.Count;
            var lastrowOutputNode = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_output", lastRowOutputIndex.ToString(CultureInfo.InvariantCulture)));

            //// For collect policy add destination from lastrow output node to collect operator node
            if (lastrowOutputNode != null && decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect)
            {
                lastrowOutputNode.Destinations.Add(new NodeSummary { Identity = collectOperatorNode.Identity });
                collectOperatorNode.Origins.Add(new NodeSummary { Identity = lastrowOutputNode.Identity });
            }

            // With an else row, the last ordinary decision's false path goes to ExecuteElse.
            // Without one, Collect sends it to Collect_Operation, and RuleOrder gives it an end
            // node in SetDestinationsForLastRowOutputNode.
            var lastrowDecisionNode = (DecisionNode)decisionTableNodes.ConditionNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_decision", lastRowOutputIndex.ToString(CultureInfo.InvariantCulture)));
            if (lastrowDecisionNode != null)
            {
                if (elseRow != null)
                {
                    lastrowDecisionNode.Destinations.Add(new NodeSummary { Identity = executeElseNode.Identity });
                    elseRow.Origins.Add(new NodeSummary { Identity = lastrowDecisionNode.Identity });
                }
                else if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect)
                {
                    lastrowDecisionNode.Destinations.Add(new NodeSummary { Identity = collectOperatorNode.Identity });
                }
            }

            NodeSummaryCollection endnodeOrigins;
            Node endNode;
            // Creates the main end node with id index and returns its origins list, which the
            // RuleOrder helpers reuse for the extra end nodes they create.
            this.SetEndNodeOrigins(decisionTableNodes, decisionTable, index, collectOperatorNode, executeElseNode, lastrowOutputNode, lastrowDecisionNode, out endnodeOrigins, out endNode);
            
            if (elseRow != null)
            {
                // The else path may add end nodes and returns the advanced index, so an end node
                // made afterwards gets a later id.
                index = this.SetDestinationsForExecuteElseNode(decisionTableNodes, decisionTable, index, collectOperatorNode, executeElseNode, elseRow, endnodeOrigins);
            }

            // RuleOrder ends at the last row output, and Collect ends after Collect_Operation.
            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
            {
                this.SetDestinationsForLastRowOutputNode(executeElseNode, lastrowOutputNode, lastrowDecisionNode, endNode, decisionTableNodes, index, endnodeOrigins);
            }
            else
            {
                collectOperatorNode.Destinations.Add(new NodeSummary { Identity = endNode.Identity });
            }

            return decisionTableNodes;
        }

        /// <summary>
        /// Under RuleOrder the end node's origins are the last row output and, when there is no
        /// ExecuteElse, the last decision. Under Collect its only origin is Collect_Operation. The
        /// node sits 120 to the right of the collect node under Collect, and otherwise 200 to the
        /// right of the last row output.
        /// </summary>
        private void SetEndNodeOrigins(DecisionTableNodes decisionTableNodes, DecisionTable decisionTable, int endNodeId, CSharpScriptActivity collectOperatorNode, CSharpScriptActivity executeElseNode, DotNetActivity lastrowOutputNode, DecisionNode lastrowDecisionNode, out NodeSummaryCollection endNodeOrigins, out Node endNode)
        {
            endNodeOrigins = new NodeSummaryCollection();
            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.RuleOrder)
            {
                endNodeOrigins.Add(new NodeSummary { Identity = lastrowOutputNode.Identity });
                if (executeElseNode == null)
                {
                    endNodeOrigins.Add(new NodeSummary { Identity = lastrowDecisionNode.Identity });
                }
            }
            else
            {
                endNodeOrigins.Add(new NodeSummary { Identity = collectOperatorNode.Identity });
            }

            endNode = this.CreateEndNode(endNodeOrigins, (short)endNodeId);
            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect)
            {
                endNode.XPosition = collectOperatorNode.XPosition + 120;
                endNode.YPosition = collectOperatorNode.YPosition;
            }
            else
            {
                endNode.XPosition = lastrowOutputNode.XPosition + 200;
                endNode.YPosition = lastrowOutputNode.YPosition;
            }

            decisionTableNodes.EndNodes.Add(endNode);
        }

        /// <summary>
        /// Points the true rule, Rules[0], at the else row output. Under Collect, the false rule,
        /// the default branch and the else output all lead to Collect_Operation. Under RuleOrder,
        /// two end nodes take the next two ids: one for the false and default branch, 200 right of
        /// and 10 below ExecuteElse, and one after the else output. Three rows starting at index 9
        /// return 11.
        /// </summary>
        private int SetDestinationsForExecuteElseNode(DecisionTableNodes decisionTableNodes, DecisionTable decisionTable, int endNodeId, CSharpScriptActivity collectOperatorNode, CSharpScriptActivity executeElseNode, DotNetActivity elseRowOutputNode, NodeSummaryCollection endNodeOrigins)
        {
            executeElseNode.BranchingRules.Rules[0].DestinationNode = elseRowOutputNode.Identity;
            if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.Collect)
            {
                executeElseNode.BranchingRules.DefaultNode = collectOperatorNode.Identity;
                executeElseNode.BranchingRules.Rules[1].DestinationNode = collectOperatorNode.Identity;
                executeElseNode.Destinations.Add(new NodeSummary { Identity = collectOperatorNode.Identity });
                elseRowOutputNode.Destinations.Add(new NodeSummary { Identity = collectOperatorNode.Identity });
            }
            else
            {
                endNodeId++;
                Node addedFalseEndNode = this.CreateEndNode(endNodeOrigins, (short)endNodeId);
                addedFalseEndNode.XPosition = executeElseNode.XPosition + 200;
                addedFalseEndNode.YPosition = executeElseNode.YPosition + 10;
                decisionTableNodes.EndNodes.Add(addedFalseEndNode);
                executeElseNode.BranchingRules.DefaultNode = addedFalseEndNode.Identity;
                executeElseNode.BranchingRules.Rules[1].DestinationNode = addedFalseEndNode.Identity;
                executeElseNode.Destinations.Add(new NodeSummary { Identity = addedFalseEndNode.Identity });
                endNodeId++;
                Node addedTrueEndNode = this.CreateEndNode(endNodeOrigins, (short)endNodeId);
                addedTrueEndNode.XPosition = elseRowOutputNode.XPosition + 200;
                addedTrueEndNode.YPosition = elseRowOutputNode.YPosition;
                decisionTableNodes.EndNodes.Add(addedTrueEndNode);
                elseRowOutputNode.Destinations.Add(new NodeSummary { Identity = addedTrueEndNode.Identity });
            }

            // ExecuteElse lists the else output last, after its false target.
            executeElseNode.Destinations.Add(new NodeSummary { Identity = elseRowOutputNode.Identity });
            return endNodeId;
        }

        /// <summary>
        /// Under RuleOrder the last row output always leads to the main end node. Without
        /// ExecuteElse, the last decision's false path gets its own end node with the id after
        /// endNodeId; endNodeId is a value parameter, so the caller's index stays where it was.
        /// </summary>
        private void SetDestinationsForLastRowOutputNode(CSharpScriptActivity executeElseNode, DotNetActivity lastrowOutputNode, DecisionNode lastrowDecisionNode, Node endNode, DecisionTableNodes decisionTableNodes, int endNodeId, NodeSummaryCollection endNodeOrigins)
        {
            lastrowOutputNode.Destinations.Add(new NodeSummary { Identity = endNode.Identity });
            if (executeElseNode == null)
            {
                endNodeId++;
                Node addedFalseEndNode = this.CreateEndNode(endNodeOrigins, (short)endNodeId);
                addedFalseEndNode.XPosition = lastrowDecisionNode.XPosition + 200;
                addedFalseEndNode.YPosition = lastrowDecisionNode.YPosition + 10;
                decisionTableNodes.EndNodes.Add(addedFalseEndNode);
                lastrowDecisionNode.Destinations.Add(new NodeSummary { Identity = addedFalseEndNode.Identity });
            }
        }

        /// <summary>
        /// Row outputs sit 150 further in X and 100 further in Y than their decision node: X = 385
        /// + 120·rowId and Y = 350 − 80·rowId, so rowId 0 is at (385, 350). Else outputs differ by
        /// policy: rowId 2 gives (625, 50) under Collect or RuleOrder and (505, 160) otherwise.
        /// </summary>
        private void ApplyNodePositionsForOutputNode(DotNetActivity outputNode, int rowId, bool isElseCondition, HitPolicyType hitPolicyType)
        {
            if (isElseCondition)
            {
                if (hitPolicyType == HitPolicyType.Collect || hitPolicyType == HitPolicyType.RuleOrder)
                {
                    outputNode.XPosition = 385 + (rowId * 120);
                    outputNode.YPosition = 350 - (((rowId + 1) * 80) + 60);
                }
                else
                {
                    outputNode.XPosition = 385 + ((rowId - 1) * 120);
                    outputNode.YPosition = 350 - ((rowId * 80) + 30);
                }
            }
            else
            {
                outputNode.XPosition = 385 + ((rowId) * 120);
                outputNode.YPosition = 350 - (rowId * 80);
            }
        }

        /// <summary>
        /// Places ExecuteElse at the X of row_{N-1}_output, the last ordinary output when the else
        /// row is last, and 160 less in Y. With three rows that output is at (505, 270), so
        /// ExecuteElse goes to (505, 110).
        /// </summary>
        private void ApplyNodePositionsForExecuteElseNode(CSharpScriptActivity executeElseNode, DecisionTable decisionTable, DecisionTableNodes decisionTableNodes)
        {
            var lastRowOutputNode = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_output", (decisionTable.DecisionTableConditions.Count - 1).ToString(CultureInfo.InvariantCulture)));
            executeElseNode.XPosition = lastRowOutputNode.XPosition;
            executeElseNode.YPosition = lastRowOutputNode.YPosition - 160;
        }

        /// <summary>
        /// When the last row is an else row, Collect_Operation goes 120 further in X and 80 further
        /// in Y than the else output. Otherwise it takes the X of the last row output and 160 less
        /// in Y.
        /// </summary>
        private void ApplyNodePositionForcsharpNode(CSharpScriptActivity csharpScriptNode, DecisionTable decisionTable, DecisionTableNodes decisionTableNodes)
        {
            DotNetActivity elseRow;
            if (decisionTable.DecisionTableConditions[decisionTable.DecisionTableConditions.Count - 1].IsElseCondition)
            {
                elseRow = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "else_{0}_output", decisionTable.DecisionTableConditions.Count.ToString(CultureInfo.InvariantCulture)));
                csharpScriptNode.XPosition = elseRow.XPosition + 120;
                csharpScriptNode.YPosition = elseRow.YPosition + 80;
            }
            else
            {
                DotNetActivity lastrow = (DotNetActivity)decisionTableNodes.OutputNodes.Find(conditionNode => conditionNode.Identity.Name == string.Format(CultureInfo.InvariantCulture, "row_{0}_output", decisionTable.DecisionTableConditions.Count.ToString(CultureInfo.InvariantCulture)));
                csharpScriptNode.XPosition = lastrow.XPosition;
                csharpScriptNode.YPosition = lastrow.YPosition - 160;
            }
        }

        /// <summary>
        /// An end node goes 200 to the right of the node that leads into it, at the same Y.
        /// </summary>
        private void ApplyNodePositionsForEndNode(Node node, Node endNode)
        {
            endNode.XPosition = node.XPosition + 200;
            endNode.YPosition = node.YPosition;
        }

        /// <summary>
        /// Every output node first receives the session id variable, then one input per output
        /// whose value is not null, typed from the variable store. An output value wrapped in ¬
        /// markers also adds the variable it references, so value ¬price¬ adds id price. AI rule
        /// editor processes also get ExecutionResult by its fixed id.
        /// </summary>
        private void AddInputVariablesToOutputNode(DecisionTableCondition condition, DotNetActivity outputNode, ProcessType processType, VariableStore variableStore)
        {
            var processSessionIdVariable = new Variable();
            processSessionIdVariable.Identity.Id = "SPP_SYSTEM_SESSION_ID";
            processSessionIdVariable.Identity.Name = "SPP_SYSTEM_SESSION_ID";
            processSessionIdVariable.Identity.OwnerId = null;
            processSessionIdVariable.Identity.Version = 0;
            processSessionIdVariable.BaseVariableType = VariableType.Integer;
            outputNode.InputVariables.Add(processSessionIdVariable);
            condition.ConditionOutputs.ForEach(output =>
            {
                if (output.Value != null)
                {
                    var variable = new Variable { Identity = { Id = output.Name, Name = output.Name } };
                    variableStore.UpdateVariableBaseType(variable);
                    outputNode.InputVariables.Add(variable);
                    if (output.Value.ToString().StartsWith("¬", StringComparison.Ordinal))
                    {
                        string outputVariable = output.Value.ToString().Substring(1, output.Value.ToString().Length - 2);
                        var rowVariable = new Variable { Identity = { Id = outputVariable, Name = outputVariable } };
                        variableStore.UpdateVariableBaseType(rowVariable);
                        outputNode.InputVariables.AddUniqueVariable(rowVariable);
                    }
                }
            });

            if (processType == ProcessType.IntelligentAutomationAiRuleEditor)
            {
                outputNode.InputVariables.AddUniqueVariable(new Variable { Identity = { Id = "Exeres8B85205EDE8D4F799C27B483224B3D63", Name = "ExecutionResult" }, BaseVariableType = VariableType.Number });
            }
        }

        /// <summary>
        /// The id and name are fixed, so every converted table uses the same complex variable id.
        /// The script nodes find it by this name, and it is displayed as OUTPUTS.
        /// </summary>
        private ComplexVariable CreateDynamicComplexVariable()
        {
            return new ComplexVariable 
            { 
                Identity = { 
                    Id = "dynamic25729DC609414B96B77FD94D93EFEE16", Name = "dynamic25729DC609414B96B77FD94D93EFEE16", DisplayName = "OUTPUTS" }, 
                    VariableType = VariableType.ComplexDynamic, 
                    Dynamic = true 
            };
        }

        /// <summary>
        /// ExecutionResult starts at 0. Its fixed id is the one AddInputVariablesToOutputNode adds
        /// and ConvertNodes leaves out of the row outputs.
        /// </summary>
        private Variable CreateExecutionResultVariable()
        {
            return new Variable
            {
                Identity =
                {
                    Id = "Exeres8B85205EDE8D4F799C27B483224B3D63",
                    Name = "Exeres8B85205EDE8D4F799C27B483224B3D63",
                    DisplayName = "ExecutionResult"
                },
                VariableType = VariableType.Number,
                Value = 0
            };
        }

        /// <summary>
        /// UsableResources is a text list that starts empty. Its fixed id is the variable that the
        /// clause added in AddConditionNodes tests with Contains.
        /// </summary>
        private Variable CreateUsableResourcesVariable()
        {
            return new Variable
            {
                Identity =
                {
                    Id = "Usbres1247F70C509943ED86087FDF8406D06C",
                    Name = "Usbres1247F70C509943ED86087FDF8406D06C",
                    DisplayName = "UsableResources"
                },
                VariableType = VariableType.ListSimpleText,
                Value = string.Empty
            };
        }

        /// <summary>
        /// The value is the table's collect operator cast to short, which matches the short the
        /// collect script reads.
        /// </summary>
        private Variable CreateCollectorOperatorVariable(DecisionTable decisionTable)
        {
            return new Variable
            {
                Identity =
                {
                    Id = "CollectorOperator",
                    Name = "CollectorOperator",
                    DisplayName = "CollectorOperator"
                },
                VariableType = VariableType.Number,
                Value = (short)decisionTable.DecisionTableData.CollectPolicyOperator
            };
        }

        /// <summary>
        /// The boolean that the ExecuteElse script writes and its two branching rules test; it has
        /// no initial value.
        /// </summary>
        private Variable CreateExecuteElseVariable()
        {
            return new Variable 
            { 
                Identity = 
                {
                         Id = "exeelse4BB1F63E55EA4703A2336FE38ECB3A65", Name = "exeelse4BB1F63E55EA4703A2336FE38ECB3A65", DisplayName = "ExecuteElse" 
                }, 
                VariableType = VariableType.Boolean 
            };
        }

        /// <summary>
        /// Unlike the output-node inputs, every output column is added here whether or not its
        /// value is null. Variables referenced in ¬ markers are added through AddUniqueVariable
        /// without being typed from the store.
        /// </summary>
        private void AddOutputVariablesToCollectOperatorNode(DecisionTableCondition condition, CSharpScriptActivity collectOperatorNode, VariableStore variableStore)
        {
            condition.ConditionOutputs.ForEach(output =>
            {
                var variable = new Variable { Identity = { Id = output.Name, Name = output.Name } };
                variableStore.UpdateVariableBaseType(variable);
                collectOperatorNode.OutputVariables.Add(variable);
                if (output.Value != null && output.Value.ToString().StartsWith("¬", StringComparison.Ordinal))
                {
                    string outputComplexVariable = output.Value.ToString().Substring(1, output.Value.ToString().Length - 2);
                    collectOperatorNode.OutputVariables.AddUniqueVariable(new Variable { Identity = { Id = outputComplexVariable, Name = outputComplexVariable } });
                }
            });
        }

        /// <summary>
        /// Serialises the object, selects the node by the XPath passed in, and strips the xmlns:xsd
        /// and xmlns:xsi attributes before returning the node's outer XML, so the stored text is
        /// the bare Rule element. The XPath has to match, since SelectSingleNode returns null
        /// otherwise.
        /// </summary>
        private string ConvertToXml(object parameters, string xmlNode)
        {
            var xmlDoc = global::DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(parameters), null);
            var rootNode = xmlDoc.SelectSingleNode(xmlNode);
            var schemaAttribute = rootNode.Attributes["xmlns:xsd"];
            var schemaInstanceAttribute = rootNode.Attributes["xmlns:xsi"];
            rootNode.Attributes.Remove(schemaAttribute);
            rootNode.Attributes.Remove(schemaInstanceAttribute);
            return rootNode.OuterXml.ToString();
        }

        /// <summary>
        /// Parses a rule script back into condition parts, one per " and " clause. ReplaceLiterals
        /// runs first, and values that are keys in the parser's Literals map are later swapped back
        /// for their stored text.
        /// </summary>
        private BusinessRuleCalculationElementCollection ConvertRuleToConditionParts(Rule rule)
        {
            BusinessRuleCalculationElementCollection elements = new BusinessRuleCalculationElementCollection();
            RuleFormatter formatter = new RuleFormatter();
            formatter.RuleParser.RuleText = rule.Script;
            formatter.ReplaceLiterals();
                   
            foreach (var casePart in formatter.RuleParser.RuleText.Split(new string[] { " and " }, StringSplitOptions.RemoveEmptyEntries))
            {
                var element = new BusinessRuleCalculationElement();
                // The separators are tried in array order at each position, so ¬<= and ¬>= come
                // before ¬< and ¬>, and >= is not cut at > with = left in the value. ¬age¬>=18
                // splits into ¬age and 18.
                string[] sourceAndValue = casePart.Split(new string[] { "¬<=", "¬>=", "¬.Between", "¬.In", "¬!=", "¬=", "¬<", "¬>" }, StringSplitOptions.RemoveEmptyEntries);
                // A part that does not split into exactly two pieces is still added, with its
                // fields unset.
                if (sourceAndValue.Length == 2)
                {
                    // The closing ¬ removed by the split is put back so the whole ¬age¬ can be cut
                    // out of the part. Source becomes age, removing ¬age¬ leaves >=18, and
                    // removing the value leaves the operator >=. For ¬x¬.Between(1,10) the
                    // operator comes out as .Between.
                    sourceAndValue[0] = sourceAndValue[0] + "¬";
                    element.Source = sourceAndValue[0].Replace("¬", string.Empty);
                    string operatorPart = casePart.Remove(casePart.IndexOf(sourceAndValue[0], StringComparison.OrdinalIgnoreCase), sourceAndValue[0].Length);
                    element.Operator = operatorPart.Remove(operatorPart.IndexOf(sourceAndValue[1], StringComparison.OrdinalIgnoreCase), sourceAndValue[1].Length);
                    // Parentheses are dropped and the rest split on commas, so (1,10) gives 1 and
                    // 10, which are joined with commas again at the end.
                    string[] values = sourceAndValue[1].Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
                    List<string> strings = new List<string>();
                    foreach (string val in values)
                    {
                        // Each value is trimmed. A value that is a key in the Literals map is
                        // replaced by its stored text, and any other value stays as written. Both
                        // kinds then have the parser's escape sequences replaced and each ⇤ marker
                        // turned into @ followed by a double quote.
                        if (!string.IsNullOrEmpty(val) && formatter.RuleParser.Literals.Count > 0 && formatter.RuleParser.Literals.ContainsKey(val.Trim()))
                        {
                            string formattedText = formatter.RuleParser.Literals[val.Trim()];
                            foreach (string key in formatter.RuleParser.EscapeSequences.Keys)
                            {
                                formattedText = formattedText.Replace(key, formatter.RuleParser.EscapeSequences[key]);
                            }

                            // replace the actual double quote characters
                            formattedText = formattedText.Replace("⇤", "@\"");
                            strings.Add(formattedText);
                        }
                        else
                        {
                            string formattedText = val.Trim();
                            foreach (string key in formatter.RuleParser.EscapeSequences.Keys)
                            {
                                formattedText = formattedText.Replace(key, formatter.RuleParser.EscapeSequences[key]);
                            }

                            // replace the actual double quote characters
                            formattedText = formattedText.Replace("⇤", "@\"");
                            strings.Add(formattedText);
                        }
                    }

                    element.Value = string.Join(",", strings);
                }

                elements.Add(element);
            }

            return elements;
        }

        /// <summary>
        /// Drops the first and last characters, so ¬limit¬ gives the id limit; callers only pass
        /// strings that start with ¬.
        /// </summary>
        private void AddRuleInput(Rule rule, string ruleVariable)
        {    
            RuleInput ruleInput = new RuleInput();
            ruleInput.Id = ruleVariable.Substring(1, ruleVariable.ToString().Length - 2);
            ruleInput.Scope = SourceControlType.Variable;           
            rule.RuleInputs.AddUnique(ruleInput);
        }
    }
}
