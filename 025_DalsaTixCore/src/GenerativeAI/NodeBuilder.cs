/*
 * Turns a list of AI-proposed steps into a connected node collection for a process: a start node,
 * one or two nodes per step, and an end node. Build drives the flow: each step is first split,
 * where it carries a two-way condition, into an activity node plus a separate decision node given
 * a fresh id above the highest step id. Each resulting step is then converted by BuildNode, which
 * delegates conditions to BuildConditionText. Finally SetOrigins walks every destination to fill
 * in the reverse links, so it must run only after all nodes, including the end node, are in the
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Rules;

namespace DalsaTix.Core.GenerativeAI
{
    public class NodeBuilder
    {
        public NodeCollection Build(List<AIStep> steps, Process process)
        {
            ArgumentValidator.ValidateListForNotNullOrEmpty("steps", steps);
            ArgumentValidator.ValidateForNotNull("process", process);

            // add the start & end node to the collection
            NodeCollection nodes = new NodeCollection();
            nodes.Add(BuildStartNode(process.ProcessSummary));

            // the steps may hold a decision within them, we need to separate them out
            // this will affect the nodeIds
            short maxNodeId = steps.Max(x => x.NodeId);

            foreach (AIStep s in steps)
            {
                (AIStep nodestep, AIStep decisionStep) = ExtractActivtityAndDecisionNodesFromStep(s, ref maxNodeId);

                if (nodestep != null)
                {
                    nodes.Add(BuildNode(nodestep, process.ProcessSummary, process.Variables));
                }

                if (decisionStep != null)
                {
                    nodes.Add(BuildNode(decisionStep, process.ProcessSummary, process.Variables));
                }
            }

            // The end node has id -1, which is the id every "no next node" reference is mapped to.
            nodes.Add(BuildEndNode(process.ProcessSummary));

            // Must follow the end node being added; otherwise destinations of -1 would not be
            // found and SetOrigins would throw.
            SetOrigins(nodes);

            return nodes;
        }

        /// <summary>
        /// Only single-condition steps are checked; a next or else id equal to the step's own id is
        /// redirected to -1, the end node, so no node links to itself.
        /// </summary>
        private AIStep RemoveSelfLoopIfExists(AIStep step)
        {
            if (step != null && step.NextNodes.Count == 1)
            {
                if (step.NextNodes[0].NextNodeId == step.NodeId)
                {
                    step.NextNodes[0].NextNodeId = -1;
                }

                if (step.NextNodes[0].ElseNextNodeId == step.NodeId)
                {
                    step.NextNodes[0].ElseNextNodeId = -1;
                }
            }

            return step;
        }

        /// <summary>
        /// Returns (activity, decision). A split happens only when there is exactly one condition
        /// with text and two different positive targets. Example: with step ids 1 to 3, a machine
        /// step 2 with true target 3 and else target 1 becomes activity 2 pointing to new decision
        /// 4, which goes to 3 or 1.
        /// </summary>
        private (AIStep nodeStep, AIStep decisionStep) ExtractActivtityAndDecisionNodesFromStep(AIStep step, ref short maxNodeId)
        {
            // this method seperates the decision nodes from the activity nodes

            if (step.NextNodes.Count == 1 && !string.IsNullOrEmpty(step.NextNodes[0].ConditionText))
            {
                // Target ids of 0 or below fail this test, so a condition pointing at the start or
                // end node is not split and falls through to the single-step path.
                if (step.NextNodes[0].NextNodeId > 0 && step.NextNodes[0].ElseNextNodeId > 0 && step.NextNodes[0].NextNodeId != step.NextNodes[0].ElseNextNodeId)
                {
                    AIStep machineStep = new AIStep();
                    AIStep decisionStep = new AIStep();

                    if (step.NodeType == "machine")
                    {
                        maxNodeId++;
                        machineStep = ExtractActivtyNodeFromAIStep(step, maxNodeId, "machine");
                        decisionStep = ExtractDecisionNodeFromAIStep(step, maxNodeId);
                    }
                    else if (step.NodeType == "human")
                    {
                        maxNodeId++;
                        machineStep = ExtractActivtyNodeFromAIStep(step, maxNodeId, "human");
                        decisionStep = ExtractDecisionNodeFromAIStep(step, maxNodeId);
                    }
                    else if (step.NextNodes[0].NextNodeId == step.NodeId && step.NextNodes[0].ElseNextNodeId == step.NodeId)
                    {
                        // Both targets equal the step's own id here, so it is kept as a single
                        // activity step.
                        machineStep = step;
                        decisionStep = null;
                    }
                    else
                    {
                        // Any other node type, such as "decision", is passed on whole as the
                        // decision step with its original id and type.
                        machineStep = null;
                        decisionStep = step;
                    }

                    return (machineStep, decisionStep);
                }
            }

            // if the nodetype is decision change it to machine
            if (step.NodeType == "decision")
            {
                step.NodeType = "machine";
            }

            return (step, null);
        }

        private AIStep ExtractDecisionNodeFromAIStep(AIStep step, short nodeId)
        {
            AIStep decisionStep = new AIStep();

            decisionStep.NodeType = "decision";
            decisionStep.NodeId = nodeId;
            decisionStep.Name = step.Name;
            decisionStep.Description = step.Description;
            // The same list and condition objects as the original step are reused, so the quote
            // replacement below also changes the original step's condition.
            decisionStep.NextNodes = step.NextNodes;

            // single quotes in the conditions are problematic
            decisionStep.NextNodes[0].ConditionText = decisionStep.NextNodes[0].ConditionText.Replace("'", "\"");

            return decisionStep;
        }

        private AIStep ExtractActivtyNodeFromAIStep(AIStep step, short decisionNodeId, string nodeType)
        {
            AIStep machineStep = new AIStep();

            machineStep.NodeType = nodeType;
            machineStep.NodeId = step.NodeId;
            machineStep.Name = step.Name;
            machineStep.Description = step.Description;
            machineStep.InputVariables = step.InputVariables;
            machineStep.OutputVariables = step.OutputVariables;
            // The activity gets one unconditional link to its decision node; the else id of 0 is
            // not read for activity nodes, only NextNodeId is.
            machineStep.NextNodes = new List<AICondition>() { new AICondition() {
                NextNodeId = decisionNodeId,
                ElseNextNodeId = 0,
            } };

            return machineStep;
        }

        private NodeSummary BuildNodeSummary(short nodeId, NodeType nodeType)
        {
            NodeSummary node = new NodeSummary();

            node.Identity.Id = nodeId;
            node.Identity.NodeType = nodeType;

            return node;
        }

        /// <summary>
        /// Sets only the id, leaving the node type unset; used for destination links, while origins
        /// use the typed overload.
        /// </summary>
        private NodeSummary BuildNodeSummary(short nodeId)
        {
            NodeSummary node = new NodeSummary();

            node.Identity.Id = nodeId;

            return node;
        }

        private NodeSummaryCollection BuildDestinationsNodeSummary(List<AICondition> nodes)
        {
            NodeSummaryCollection summary = new NodeSummaryCollection();

            foreach (var node in nodes)
            {
                // Id 0 belongs to the start node, so a target of 0 is treated as "go to the end"
                // and rewritten to -1 on the condition itself.
                if (node.NextNodeId == 0)
                {
                    node.NextNodeId = -1;
                }

                // A null target also becomes a link to the end node.
                summary.Add(BuildNodeSummary(node.NextNodeId ?? -1));
            }

            return summary;
        }

        /// <summary>
        /// Same 0-to-end mapping as above, for a single decision branch.
        /// </summary>
        private NodeSummary BuildDestinationNodeSummary(short nodeId)
        {
            if (nodeId == 0)
            {
                nodeId = -1;
            }

            return BuildNodeSummary(nodeId);
        }

        private Node BuildStartNode(ProcessSummary processSummary)
        {
            Node node = NodeFactory.CreateNode(NodeType.Start, processSummary, null);

            node.Colour = "#62A716";
            node.InheritNodeGroupColorFromSystem = true;
            node.Identity.Id = 0;
            node.Identity.Name = Strings.GetString(StringName.DefaultStartNodeName);
            // Hard-wired to id 1, so the step list must contain a node with id 1 or SetOrigins
            // will throw.
            node.Destinations.Add(BuildNodeSummary((short)1));

            return node;
        }

        private Node BuildEndNode(ProcessSummary processSummary)
        {
            Node node = NodeFactory.CreateNode(NodeType.End, processSummary, null);

            node.Colour = "#FF9B0000";
            node.InheritNodeGroupColorFromSystem = true;
            node.Identity.Id = -1;
            node.Identity.Name = Strings.GetString(StringName.DefaultEndNodeName);

            return node;
        }

        /// <summary>
        /// Maps id 0 to -1 as the destination helpers do; a step whose own id is 0 would therefore
        /// get the end node's id.
        /// </summary>
        private NodeIdentity BuildNodeIdentity(short nodeId, string name)
        {
            if (nodeId == 0)
            {
                nodeId = -1;
            }

            NodeIdentity node = new NodeIdentity() { Id = nodeId, Name = name };

            return node;
        }

        /// <summary>
        /// Builds a typed node in two stages: a bare node carrying only identity, process and type
        /// is handed to NodeFactory, whose result replaces it before the type-specific fields are
        /// filled in.
        /// </summary>
        private Node BuildNode(AIStep step, ProcessSummary processSummary, VariableCollection processVariables)
        {
            step = RemoveSelfLoopIfExists(step);
            JsonBuilder builder = new JsonBuilder();
            // Names are capped at 40 characters; decision names are later shortened further to
            // leave room for a question mark.
            step.Name = builder.TruncateItemNameToMaxLength(step.Name, 40);

            Node node = new Node
            {
                Identity = BuildNodeIdentity(step.NodeId, step.Name),
                Process = processSummary
            };

            // Any node type other than "machine" or "decision" is built as a user node; "human" is
            // simply the explicit case of that default.
            switch (step.NodeType)
            {
                case "machine":
                    node.Identity.NodeType = NodeType.Machine;
                    node.DesignTimeType = (short)NodeType.Machine;
                    break;
                case "decision":
                    node.Identity.NodeType = NodeType.Decision;
                    break;
                case "human":
                    node.Identity.NodeType = NodeType.User;
                    node.DesignTimeType = (short)NodeType.User;
                    break;
                default:
                    node.Identity.NodeType = NodeType.User;
                    node.DesignTimeType = (short)NodeType.User;
                    break;
            }

            node = NodeFactory.CreateNode(node, processSummary);

            // Id 1 is the start node's fixed destination.
            if (node.Identity.Id == 1) 
            {
                node.IsAfterStartNode = true;
            }

            ActivityNode activityNode = node as ActivityNode;

            if (activityNode != null)
            {
                // Machine nodes run automatically; user nodes do not.
                activityNode.Automatic = node.NodeType != NodeType.User;
                activityNode.Description = step.Description;
                activityNode.DesignInfo = step.Description;
            }

            // Relies on the factory having returned an ActivityNode for every non-decision type.
            if (node.NodeType != NodeType.Decision)
            {
                activityNode.SetDefaults();

                VariableBuilder variableBuilder = new VariableBuilder();

                activityNode.InputVariables = variableBuilder.BuildInputOutputVariables(step.InputVariables, processSummary, processVariables);
                activityNode.OutputVariables = variableBuilder.BuildInputOutputVariables(step.OutputVariables, processSummary, processVariables);

                // Self loops were already removed, and targets of 0 or null become links to the
                // end node.
                activityNode.Destinations.AddRange(BuildDestinationsNodeSummary(step.NextNodes));
            }
            else
            {
                BuildDecisionNode(node as DecisionNode, step, processVariables);
            }

            return node;
        }

        /// <summary>
        /// Uses only the first condition; the true branch is added to Destinations before the false
        /// branch.
        /// </summary>
        private void BuildDecisionNode(DecisionNode node, AIStep step, VariableCollection processVariables)
        {
            ArgumentValidator.ValidateForNotNull("step", step);

            var nextNode = step.NextNodes[0];

            node.InheritNodeGroupColorFromSystem = true;
            node.Description = step.Description;

            (string conditionText, VariableCollection variables) = BuildConditionText(nextNode.ConditionText, processVariables);

            node.DecisionText = conditionText;
            node.InputVariables = variables;

            node.TruePath = BuildNodeIdentity(nextNode.NextNodeId ?? -1, null);
            node.FalsePath = BuildNodeIdentity(nextNode.ElseNextNodeId ?? -1, null);

            node.Destinations.Add(BuildDestinationNodeSummary(nextNode.NextNodeId ?? -1));
            node.Destinations.Add(BuildDestinationNodeSummary(nextNode.ElseNextNodeId ?? -1));

            // Example: a 40-character name without a question mark is cut to 38 characters and
            // becomes 39 with "?" appended.
            if (!node.Identity.Name.EndsWith("?", StringComparison.OrdinalIgnoreCase))
            {
                JsonBuilder builder = new JsonBuilder();

                node.Identity.Name = builder.TruncateItemNameToMaxLength(node.Identity.Name, 38);
                node.Identity.Name = node.Identity.Name + "?";
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Replace(System.String,System.String)", Justification = "Should be ok")]
        private (string conditionText, VariableCollection variables) BuildConditionText(string text, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);

            VariableCollection variablesUsed = new VariableCollection();

            VariableIdentityCollection collection = new VariableIdentityCollection();

            foreach (Variable variable in variables)
            {
                // Matches a variable id as a whole word, ignoring case.
                string pattern = @"\b" + variable.Identity.Id + @"\b";

                if (Regex.IsMatch(text, pattern, RegexOptions.IgnoreCase))
                {
                    variablesUsed.Add(variable);
                    collection.Add(variable.Identity);
                    // Rewrites every match to the id's exact casing so the parser sees the
                    // canonical name.
                    text = Regex.Replace(text, pattern, variable.Identity.Id, RegexOptions.IgnoreCase);
                }
            }

            // The parser is given only the identities of variables matched above.
            RuleData data = new ConditionRuleParser().ValidateAndConvertRuleToNewFormat(text, collection, RuleEditorType.Format);

            // if the AI has made up some variables, remove them and revalidate again with the new text
            bool removedSomeVariables = false;

            // Any input the parser reports that is not a process variable is deleted from the text
            // as a whole word before parsing again.
            foreach (VariableIdentity item in data.InputVariables)
            {
                if (!variables.Exists(x => x.Identity.Id == item.Id))
                {
                    text = Regex.Replace(text, @"\b" + Regex.Escape(item.Id) + @"\b", string.Empty);
                    removedSomeVariables = true;
                }
            }

            if (removedSomeVariables == true)
            {
                // The second parse uses the same identity collection, since only unknown names
                // were removed.
                data = new ConditionRuleParser().ValidateAndConvertRuleToNewFormat(text, collection, RuleEditorType.Format);
            }

            Rule rule = (Rule)XmlConverter.ConvertFromXml(data.RuleScript, typeof(Rule));

            var validatorResults = new RuleValidator().ValidateRule(new RuleMetaData { Rule = rule, RuleType = RuleEditorType.Format });

            // If the final rule still fails validation, it is replaced by a rule whose script is
            // "True" with no inputs, instead of failing the build.
            if (!string.IsNullOrEmpty(validatorResults.ErrorMessage))
            {
                rule.Script = true.ToString();
                rule.RuleInputs = new RuleInputCollection();
                data.RuleScript = XmlConverter.ConvertToXml(rule);
            }

            // The variables returned are those matched in the text, even when the rule was
            // replaced by the fallback.
            return (data.RuleScript, variablesUsed);
        }

        /// <summary>
        /// First pass: every destination must resolve to a node in the collection, else an
        /// InstructionFlowFailure exception is thrown; each resolved node records its source as an
        /// origin, with id and type.
        /// </summary>
        private void SetOrigins(NodeCollection nodes)
        {
            for (short i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];

                foreach (NodeSummary destination in node.Destinations)
                {
                    var destinationNode = nodes.GetNodeUsingId(destination.Identity.Id);

                    if (destinationNode == null)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.InstructionFlowFailure);
                    }

                    destinationNode.Origins.Add(BuildNodeSummary(node.Identity.Id, node.NodeType));
                }
            }

            // Second pass: any non-start node that nothing links to is flagged as following the
            // start node.
            for (short i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];

                if (node.NodeType != NodeType.Start && node.Origins.Count == 0)
                {
                    node.IsAfterStartNode = true;
                }
            }
        }
    }
}
