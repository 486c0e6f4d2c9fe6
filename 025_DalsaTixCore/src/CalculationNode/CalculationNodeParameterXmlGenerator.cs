/*
 * Builds the parameter-mapping XML for a decision-table expression node and stores it on the
 * node's ParamsMappingXML. The public method assembles three parameters in a fixed order: a
 * session id input, a CalculationNode input and a return parameter. The CalculationNode input
 * carries, in order, the process/activity identity, the node's input variables and one calculation
 * script per condition output. A DigitalAssistant process also gets one extra script holding the
 * row number. The same script collection feeds both the CalculationNode scripts and the return
 * parameter's output variables, so the two always list the same targets in the same order.
 */
using System;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Calculations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Integration.Common.Xml;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.DotNet;
using Agility.Sdk.Model.Rules;
using Agility.Sdk.Model.Variables;
using System.Collections.Generic;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using CalculationScriptCollection = Agility.Sdk.Model.Calculations.CalculationScriptCollection;
using CalculationScript = Agility.Sdk.Model.Calculations.CalculationScript;
using Variable = DalsaTix.Core.Model.Variables.Variable;
using DecisionTableCondition = DalsaTix.Core.Model.BusinessRules.DecisionTableCondition;
using DotNetActivity = DalsaTix.Core.Model.Activities.DotNetActivity;
using VariableCollection = DalsaTix.Core.Model.Variables.VariableCollection;

namespace DalsaTix.Core.CalculationNode
{
    /// <summary>
    /// Static-only helper; the private constructor below keeps callers from creating instances.
    /// </summary>
    public sealed class CalculationNodeParameterXmlGenerator
    {
        private CalculationNodeParameterXmlGenerator()
        {
        }

        /// <summary>
        /// Method to generate parameters xml for expression node
        /// </summary>
        /// <param name="process"></param>
        /// <param name="expressionNode"></param>
        public static void GenerateParameterMapXmlForExpressionNode(Process process,DecisionTableCondition condition, DotNetActivity expressionNode, int rowNumber)
        {
            // All three checks run before anything is built, so a null argument leaves
            // ParamsMappingXML untouched.
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("expressionNode", expressionNode);
            ArgumentValidator.ValidateForNotNull("condition", condition);

            // Root object for the mapping; ConvertToXml later looks up its //parameters node in
            // the serialized form.
            parameters expressionNodeParameters = new parameters();
            ParameterCollection parameterCollection = new ParameterCollection();
            expressionNodeParameters.param = parameterCollection;

            // The session and CalculationNode parameters are created first but added to the root
            // only at the end, after the CalculationNode members and the return parameter exist.
            Parameter parameter = GenerateSessionIdParam();
            Parameter parameter1 = GenerateCalculationNodeParam();

            MemberCollection paramMembers = new MemberCollection();

            // Member order inside the CalculationNode parameter is identity, then input variables,
            // then the script collection added further down.
            GenerateProcessActivityIdentityMember(paramMembers, process.ProcessIdentity, expressionNode.Identity);
            GenerateInputVariablesMember(paramMembers, expressionNode.InputVariables);

            // Shared by the script member and the return parameter, so it must be complete,
            // including any ExecutionResult script, before either is generated.
            CalculationScriptCollection calculationScripts = new CalculationScriptCollection();
            CalculationScript calculationScript = null;
            // Each condition output becomes one expression script whose target Id and Value are
            // both the output's Name. A numeric Value is formatted with the invariant culture, so
            // 2.5 becomes "2.5" whatever the thread culture. A null Value becomes an empty script,
            // which skips the rule-input branch.
            condition.ConditionOutputs.ForEach(conditionItem =>
            {
                calculationScript = new CalculationScript();
                calculationScript.TargetVariable = new OutputVariable();
                calculationScript.TargetVariable.Id = conditionItem.Name;
                calculationScript.TargetVariable.Value = conditionItem.Name;
                calculationScript.UseBusinessCalendar = false;
                Rule scriptRule = new Rule();
                scriptRule.RuleType = (short)RuleEditorType.Expression;
                scriptRule.Script = Convert.ToString(conditionItem.Value, System.Globalization.CultureInfo.InvariantCulture);
                // A value wrapped in ¬ marks reads that variable, which the compile declares only as a rule input
                // (as the rows' conditions do): "¬RATE¬" gives the input RATE.
                if (scriptRule.Script.StartsWith("¬", StringComparison.Ordinal))
                {
                    scriptRule.RuleInputs.Add(new RuleInput { Id = scriptRule.Script.Substring(1, scriptRule.Script.Length - 2), Scope = (short)SourceControlType.Variable });
                }

                // The stored script is the whole Rule serialized, not the raw expression text.
                calculationScript.Script = scriptRule.SerializeRuleToNewFormat(scriptRule);
                calculationScripts.Add(calculationScript);
            });

            // Digital-assistant rule processes (whose ExecutionResult variable DecisionTableProcessBuilder
            // adds) get one extra script that writes the row number into it. Example: rowNumber 3
            // produces the expression script "3".
            if (process.ProcessSummary.ProcessType == ProcessType.DigitalAssistant)
            {
                calculationScript = new CalculationScript();
                calculationScript.TargetVariable = new OutputVariable();
                // Fixed target Id and name for the ExecutionResult variable; they are used as
                // given and not derived from the process.
                calculationScript.TargetVariable.Id = "Exeres8B85205EDE8D4F799C27B483224B3D63";
                calculationScript.TargetVariable.Value = "ExecutionResult";
                calculationScript.UseBusinessCalendar = false;
                Rule scriptRule = new Rule();
                scriptRule.RuleType = (short)RuleEditorType.Expression;
                scriptRule.Script = rowNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                calculationScript.Script = scriptRule.SerializeRuleToNewFormat(scriptRule);
                calculationScripts.Add(calculationScript);
            }

            // Called only after the optional ExecutionResult script is appended, so that script is
            // mapped like the others.
            GenerateCalculationScriptCollectionMember(paramMembers, calculationScripts);

            // Replaces the empty collection that GenerateCalculationNodeParam created.
            parameter1.Member = paramMembers;
            Parameter parameter2 = GenerateReturnParam(calculationScripts);

            // Parameter order in the XML is sessionId, CalculationNode, then the return parameter.
            expressionNodeParameters.param.Add(parameter);
            expressionNodeParameters.param.Add(parameter1);
            expressionNodeParameters.param.Add(parameter2);

            // The method returns nothing; its only result is this assignment, which replaces any
            // mapping XML already on the node.
            expressionNode.ParamsMappingXML = ConvertToXml(expressionNodeParameters, "//parameters");
        }

        /// <summary>
        /// This method generates the session Id Parameter
        /// </summary>
        /// <returns></returns>
        private static Parameter GenerateSessionIdParam()
        {
            // Field, Source and Value all name the same system session variable, and the parameter
            // is an input of type System.String.
            Parameter sessionIdParam = new Parameter
            {
                DataType = "System.String",
                Direction = "in",
                Field = "SPP_SYSTEM_SESSION_ID",
                FieldType = null,
                Name = "sessionId",
                ParameterDirection = 0,
                Selection = false,
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID"
            };

            return sessionIdParam;
        }

        /// <summary>
        /// This method generates the process activity identity member collection
        /// </summary>
        /// <param name="paramMembers"></param>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        private static void GenerateProcessActivityIdentityMember(MemberCollection paramMembers, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            // Top-level member with two identity fields (ProcessIdentity, NodeId) and the activity
            // name as children, all filled below.
            Member processActivityIdentityMember = new Member
            {
                Selection = false,
                Index = 0,
                SubMember = new MemberCollection(),
                MemberType = "Agility.Sdk.Model.Activities.ProcessActivityIdentity",
                Name = "ProcessActivityIdentity",
                Source = "",
                Value = "",
                Field = "",
            };

            Member processIdentityMember = new Member
            {
                Selection = false,
                Index = 0,
                SubMember = new MemberCollection(),
                MemberType = "Agility.Sdk.Model.Processes.ProcessIdentity",
                Name = "ProcessIdentity",
                Source = "",
                Value = "",
                Field = "",
            };

            processActivityIdentityMember.SubMember.Add(processIdentityMember);

            processIdentityMember.SubMember = new MemberCollection();

            // "inline" members carry their literal text in Value, so the process Id and Name are
            // written directly into the XML.
            Member processIdMember = new Member
            {
                Selection = false,
                Index = 0,
                SubMember = new MemberCollection(),
                MemberType = "System.String",
                Name = "Id",
                Source = "inline",
                Value = processIdentity.Id,
                Field = "",

            };

            Member processNameMember = new Member
            {
                Selection = false,
                Index = 0,
                SubMember = new MemberCollection(),
                MemberType = "System.String",
                Name = "Name",
                Source = "inline",
                Field = "",
                Value = processIdentity.Name
            };

            // Formatted with the invariant culture so a version such as 1.5 is written "1.5" and
            // never "1,5".
            Member processVersionMember = new Member
            {
                Selection = false,
                Index = 0,
                SubMember = new MemberCollection(),
                MemberType = "System.Double",
                Name = "Version",
                Source = "inline",
                Field = "",
                Value = processIdentity.Version.ToString(System.Globalization.CultureInfo.InvariantCulture)
            };

            processIdentityMember.SubMember.Add(processIdMember);
            processIdentityMember.SubMember.Add(processNameMember);
            processIdentityMember.SubMember.Add(processVersionMember);

            // The node Id is written as text but typed System.Int16 for the receiving side.
            Member nodeIdMember = new Member
            {
                Selection = false,
                Index = 0,
                SubMember = new MemberCollection(),
                MemberType = "System.Int16",
                Name = "NodeId",
                Source = "inline",
                Value = nodeIdentity.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)
            };

            Member activityNameMember = new Member
            {
                Selection = false,
                Index = 0,
                SubMember = new MemberCollection(),
                MemberType = "System.String",
                Name = "ActivityName",
                Source = "inline",
                Value = nodeIdentity.Name
            };

            // NodeId and ActivityName sit beside ProcessIdentity as direct children of
            // ProcessActivityIdentity, not inside it.
            processActivityIdentityMember.SubMember.Add(nodeIdMember);
            processActivityIdentityMember.SubMember.Add(activityNameMember);

            paramMembers.Add(processActivityIdentityMember);
        }

        /// <summary>
        /// This method generates the input variables member collection.
        /// </summary>
        /// <param name="paramMembers"></param>
        private static void GenerateInputVariablesMember(MemberCollection paramMembers, VariableCollection inputVariables)
        {
            // Array member with one InputVariable child per variable; an empty collection still
            // adds the array member, just with no children.
            Member inputVariablesCollectionMember = new Member
            {
                Selection = false,
                MemberType = "Agility.Sdk.Model.Variables.InputVariable[]",
                Name = "InputVariables",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty
            };

            // Each entry pairs an inline Id with a Value member whose Source, Value and Field all
            // hold the variable Id. The value is therefore bound to that variable rather than
            // given as a literal.
            inputVariables.ForEach((Variable inputVariable) =>
            {
                Member inputVariableMember = GenerateMember("Agility.Sdk.Model.Variables.InputVariable", string.Empty, string.Empty, string.Empty, string.Empty);
                Member variableIdMember = GenerateMember("System.String", "Id", "inline", inputVariable.Identity.Id, string.Empty);

                inputVariableMember.SubMember.Add(   variableIdMember);

                Member valueMember = GenerateMember("System.Object", "Value", inputVariable.Identity.Id, inputVariable.Identity.Id, inputVariable.Identity.Id);
                inputVariableMember.SubMember.Add(valueMember);

                inputVariablesCollectionMember.SubMember.Add(inputVariableMember);
            });

            paramMembers.Add(inputVariablesCollectionMember);
        }

        /// <summary>
        /// This method generates the calc node parameter
        /// </summary>
        private static Parameter GenerateCalculationNodeParam()
        {
            // Member starts empty; the caller fills it with the identity, input and script members
            // and then assigns it.
            Parameter calculationNodeParam = new Parameter
            {
                Selection = false,
                Member = new MemberCollection(),
                Direction = "in",
                DataType = "Agility.Sdk.Model.Calculations.CalculationNode",
                Name = "CalculationNode",
                Field = "",
                Source = "",
                Value = ""

            };

            return calculationNodeParam;
        }

        /// <summary>
        /// This method generates the calculation script collection member.
        /// </summary>
        /// <param name="paramMembers"></param>
        /// <param name="scriptCollection"></param>
        private static void GenerateCalculationScriptCollectionMember(MemberCollection paramMembers, CalculationScriptCollection scriptCollection)
        {
            // One CalculationScript child is added per script, in the collection's order.
            Member calculationScriptCollectionMember = GenerateMember("Agility.Sdk.Model.Calculations.CalculationScript[]", "CalculationScriptCollection", string.Empty, string.Empty, string.Empty);

            scriptCollection.ForEach((CalculationScript script) =>
            {
                Member calculationScriptMember = GenerateMember("Agility.Sdk.Model.Calculations.CalculationScript", string.Empty, string.Empty, string.Empty, string.Empty);
                // The script's serialized rule text is written inline as-is.
                Member scriptMember = GenerateMember("System.String", "Script", "inline", script.Script, string.Empty);

                calculationScriptMember.SubMember.Add(scriptMember);

                Member descriptionMember = GenerateMember("System.String", "Description", "inline", string.Empty, string.Empty);
                calculationScriptMember.SubMember.Add(descriptionMember);

                Member targetVariableMember = GenerateMember("Agility.Sdk.Model.Variables.OutputVariable", "TargetVariable", string.Empty, string.Empty, string.Empty);
                Member targetVariableIdMember = GenerateMember("System.String", "Id", "inline", script.TargetVariable.Id, string.Empty);

                targetVariableMember.SubMember.Add(targetVariableIdMember);

                // Like the input variables, the target's value is bound by repeating its Id in
                // Source, Value and Field.
                Member targetVariableValueMember = GenerateMember("System.Object", "Value", script.TargetVariable.Id, script.TargetVariable.Id, script.TargetVariable.Id);
                targetVariableMember.SubMember.Add(targetVariableValueMember);

                calculationScriptMember.SubMember.Add(targetVariableMember);

                // Always the literal "False", matching the UseBusinessCalendar = false the caller
                // sets on every script.
                Member useBusinessCalendarMember = GenerateMember("System.Boolean", "UseBusinessCalendar", "inline", "False", string.Empty);

                calculationScriptMember.SubMember.Add(useBusinessCalendarMember);
                calculationScriptCollectionMember.SubMember.Add(calculationScriptMember);
            });

            paramMembers.Add(calculationScriptCollectionMember);
        }

        /// <summary>
        /// This method generates the member with the provided info
        /// </summary>        
        private static Member GenerateMember(string memberType, string name, string source, string value, string field)
        {
            // Every generated member has Selection false and Index 0; only type, name, source,
            // value and field vary.
            Member member = new Member
            {
                MemberType = memberType,
                Name = name,
                Source = source,
                Value = value,
                Field = field,
                Selection = false,
                Index = 0

            };

            return member;
        }

        /// <summary>
        /// This method generates the return param
        /// </summary>        
        private static Parameter GenerateReturnParam(CalculationScriptCollection scriptCollection)
        {
            // Direction "ret" marks this as the return parameter, typed as an OutputVariable
            // array.
            Parameter returnParam = new Parameter
            {
                Member = new MemberCollection(),
                Selection = false,
                Direction = "ret",
                DataType = "Agility.Sdk.Model.Variables.OutputVariable[]",
                Name = "Return Parameter",
                Field = "",
                Source = string.Empty,
                Value = string.Empty
            };

            MemberCollection returnTypeMembers = new MemberCollection();

            // One OutputVariable per script, in script order. For example, two condition outputs
            // in a DigitalAssistant process give three entries, the last targeting
            // ExecutionResult.
            scriptCollection.ForEach((CalculationScript script) =>
            {
                Member OutputVariable = GenerateMember("Agility.Sdk.Model.Variables.OutputVariable", string.Empty, string.Empty, string.Empty, string.Empty);
                Member outputVariableIdMember = GenerateMember("System.String", "Id", "inline", script.TargetVariable.Id, string.Empty);
                OutputVariable.SubMember.Add(outputVariableIdMember);

                Member outputVariableValueMember = GenerateMember("System.Object", "Value", script.TargetVariable.Id, script.TargetVariable.Id, script.TargetVariable.Id);
                OutputVariable.SubMember.Add(outputVariableValueMember);

                returnTypeMembers.Add(OutputVariable);
            });

            // Replaces the empty collection set in the initializer above.
            returnParam.Member = returnTypeMembers;

            return returnParam;
        }

        /// <summary>
        /// Converts parameter to xml with given name space
        /// </summary>        
        private static string ConvertToXml(object parameters, string xmlNode)
        {
            // The parameters object is serialized to text, then parsed back so the root node can
            // be selected and edited.
            XmlDocument tempDoc = XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(parameters));

            // Selects the first parameters element anywhere in the document.
            XmlNode node = tempDoc.SelectSingleNode(xmlNode);

            // The xsd and xsi namespace declarations are taken off the root so the stored XML
            // carries only the mapping itself.
            XmlAttribute xmlns_xsd = node.Attributes["xmlns:xsd"];
            XmlAttribute xmlns_xsi = node.Attributes["xmlns:xsi"];

            node.Attributes.Remove(xmlns_xsd);
            node.Attributes.Remove(xmlns_xsi);

            // Only the selected node's markup is returned, not the whole document.
            return node.OuterXml.ToString();
        }
    }
}
