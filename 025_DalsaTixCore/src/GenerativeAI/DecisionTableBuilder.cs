/*
 * Turns a decision table described in AI-generated JSON into a DecisionTable model, with its
 * variables, backing process data and condition rows. Build parses and checks the JSON, then
 * creates a Process whose defaults come from ProcessBuilder.SetDefaults. It builds the expression,
 * input and output variables with VariableBuilder and rewrites derived expressions into rule
 * scripts, then passes the table to BuildConditions. BuildConditions finds variables in the
 * collection the table already holds, so variables must exist before conditions are built, and it
 * can append generated expression variables to that same collection. Small helpers normalize
 * operator text and wrap values in the markers the condition format expects.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.GenerativeAI.DecisionTables;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Rules;
using Newtonsoft.Json;

namespace DalsaTix.Core.GenerativeAI
{
    public class DecisionTableBuilder
    {
        /// <summary>
        /// Checks both arguments and turns malformed or incomplete JSON into an AiJsonInvalid
        /// system exception. It returns a table with a Unique hit policy whose ProcessData comes
        /// from a Process built here but never returned. Only a JsonReaderException from parsing is
        /// translated; other exception types raised while deserializing pass through unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", 
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "for logging")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catching only the deserialization exception")]
        public DecisionTable Build(ItemToGenerate decisionTableToGenerate, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("decisionTableToGenerate", decisionTableToGenerate);

            AIDecisionTable returnedDecisionTable;
            try
            {
                // Null values and JSON members that match no property are ignored, so extra fields
                // in the AI output do not fail parsing.
                returnedDecisionTable = JsonConvert.DeserializeObject<AIDecisionTable>(
                        decisionTableToGenerate.ItemJson,
                        new JsonSerializerSettings 
                        { 
                            DateFormatHandling = DateFormatHandling.MicrosoftDateFormat, 
                            NullValueHandling = NullValueHandling.Ignore,
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        });
                // Any of the three lists being missing or empty rejects the JSON with the same error as a
                // parse failure, so a table always has at least one input, one output and one
                // condition row.
                if (returnedDecisionTable == null || returnedDecisionTable.InputVariables == null || returnedDecisionTable.OutputVariables == null || returnedDecisionTable.Conditions == null
                    || returnedDecisionTable.InputVariables.Count == 0 || returnedDecisionTable.OutputVariables.Count == 0 || returnedDecisionTable.Conditions.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.AiJsonInvalid);
                }
            }
            catch (JsonReaderException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AiJsonInvalid);
            }
            
            returnedDecisionTable.InitializeObjects();
            DecisionTable decisionTable = new DecisionTable();
            decisionTable.DecisionTableData = new DecisionTableData();
            decisionTable.DecisionTableData.HitPolicyType = HitPolicyType.Unique;
            // The shown-on-table list starts empty, gets the inputs and then the outputs in build
            // order, and BuildConditions later appends any condition source not yet listed.
            decisionTable.DecisionTableData.ShowOnTableVariables = new VariableIdentityCollection();

            // SetDefaults must run before the variables are built, because every BuildVariables
            // call below uses this process's ProcessSummary.
            Process process = new Process();
            SetDefaults(process, returnedDecisionTable, resource);

       
            VariableBuilder variableBuilder = new VariableBuilder();
            // Expression variables go on the table first, but unlike inputs and outputs they are
            // neither shown on the table nor registered on the process.
            decisionTable.Variables.AddUniqueRange(variableBuilder.BuildVariables(returnedDecisionTable.ExpressionVariables, process.ProcessSummary));
            VariableCollection inputVariables = variableBuilder.BuildVariables(returnedDecisionTable.InputVariables, process.ProcessSummary);
            decisionTable.Variables.AddUniqueRange(inputVariables);
            inputVariables.ForEach(x=> {
                        decisionTable.DecisionTableData.ShowOnTableVariables.Add(x.Identity);
                        process.Data.InputVariables.Add(x.Identity);
                     });
            VariableCollection outputVariables = variableBuilder.BuildVariables(returnedDecisionTable.OutputVariables, process.ProcessSummary);
            decisionTable.Variables.AddUniqueRange(outputVariables);
            outputVariables.ForEach(x=> {
                        decisionTable.DecisionTableData.ShowOnTableVariables.Add(x.Identity);
                        process.Data.OutputVariables.Add(x.Identity);
                    });
            // Derived expressions are rewritten only after all three lists are on the table, so an
            // expression can refer to a variable declared later in the JSON.
            decisionTable.Variables.ForEach(x => {
                if (x.IsDerivedExpression)
                {
                    x.DerivedExpression = BuildRuleScriptsForVariableExpressions(x.DerivedExpression, decisionTable.Variables);
                }
            });

            // Each Build call gives the business rule a newly generated GUID, and the rule takes
            // the table's name from the JSON.
            process.Data.BusinessRule = new BusinessRuleIdentity() { Name = returnedDecisionTable.Name, Id = BinaryConverter.GenerateGuid() };
            decisionTable.ProcessData = process.Data;

            // Conditions come last because their sources and outcomes are found by id among the
            // variables added above.
            BuildConditions(decisionTable, returnedDecisionTable);
  
            return decisionTable;
        }

        /// <summary>
        /// Converts free-text expression text into a rule script in XML. Each table variable whose
        /// id occurs as a whole word, in any case, is collected, and its occurrences are rewritten
        /// to the id's own casing. For example, with ids PRICE and QTY, "price * qty" becomes
        /// "PRICE * QTY" and both identities go to the parser. If the parsed rule fails
        /// RuleValidator, the returned script is a constant "True" rule with no inputs.
        /// </summary>
        private string BuildRuleScriptsForVariableExpressions(string text, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);
            VariableCollection variableCollection = new VariableCollection();
            VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();

            foreach (var variable in variables)
            {
                if (Regex.IsMatch(text, @"\b" + variable.Identity.Id + @"\b", RegexOptions.IgnoreCase))
                {
                    variableCollection.Add(variable);
                    variableIdentityCollection.Add(variable.Identity);
                    text = Regex.Replace(text, @"\b" + variable.Identity.Id + @"\b", variable.Identity.Id, RegexOptions.IgnoreCase);
                }
            }

            // The parser receives only the identities that matched the text, not the whole
            // variable collection.
            RuleData ruleData =  new ConditionRuleParser().ValidateAndConvertRuleToNewFormat(text, variableIdentityCollection, RuleEditorType.FieldInteraction);

            // Records whether any input reported by the parser had to be stripped, which decides
            // whether the rule is parsed again.
            var removed = false;

            // Makes sure we are working with ALL variables available in the Decision Table
            foreach (var variableIdentity in ruleData.InputVariables)
            {
                if (!variables.Exists(x => x.Identity.Id == variableIdentity.Id))
                {
                    // An input the parser reports that is not a table variable is deleted from the
                    // text as a whole word. This match is case-sensitive because no IgnoreCase
                    // option is given.
                    text = Regex.Replace(text, @"\b" + Regex.Escape(variableIdentity.Id) + @"\b", string.Empty);
                    removed = true;
                }
            }
            
            // If we removed the input variable, rebuild to make sure our new formatted rule is up to date with the correct dependant variables.
            if (removed)
            {
                // The second parse uses the same identity collection as the first, and only the
                // cleaned text differs.
                ruleData = new ConditionRuleParser().ValidateAndConvertRuleToNewFormat(text, variableIdentityCollection, RuleEditorType.FieldInteraction);
            }

            // Simple validation on the rule, see if it's a good scriptless rule
           Rule rule = (Rule)XmlConverter.ConvertFromXml(ruleData.RuleScript, typeof(Rule));
            // Any non-empty error message counts as a failure, whatever the error is.
            if (!string.IsNullOrEmpty(new RuleValidator().ValidateRule(new RuleMetaData { Rule = rule, RuleType = RuleEditorType.FieldInteraction }).ErrorMessage))
            {
                // true.ToString() yields "True", which makes the rule a constant script.
                rule.Script = true.ToString();
                rule.RuleInputs = new RuleInputCollection();
                ruleData.RuleScript = XmlConverter.ConvertToXml(rule);
            }
            return ruleData.RuleScript;
        }

        /// <summary>
        /// Applies the shared process defaults, where the name is truncated to 40 characters. It
        /// then makes the process synchronous and grants Execute and ExecuteRemote to the resource
        /// identity named "Everyone".
        /// </summary>
        private void SetDefaults(Process process, AIDecisionTable returnedDecisionTable, ResourceIdentity resource)
        {
            new ProcessBuilder().SetDefaults(process, returnedDecisionTable.Name, returnedDecisionTable.Description, resource);

            process.Data.Synchronous = true;

            // A new collection replaces any access tokens set earlier, so the two Allow entries
            // below are the only ones.
            process.Data.ResourceAccessTokens = new ResourceAccessCollection();

            ResourceAccess resAccess = new ResourceAccess();
            resAccess.ResourceIdentity = new ResourceIdentity();
            resAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resAccess.ResourceIdentity.Name = "Everyone";
            resAccess.AccessType = AccessType.Execute;
            resAccess.PermissionType = PermissionType.Allow;
            process.Data.ResourceAccessTokens.Add(resAccess);

            resAccess = new ResourceAccess();
            resAccess.ResourceIdentity = new ResourceIdentity();
            resAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resAccess.ResourceIdentity.Name = "Everyone";
            resAccess.AccessType = AccessType.ExecuteRemote;
            resAccess.PermissionType = PermissionType.Allow;
            process.Data.ResourceAccessTokens.Add(resAccess);

        }

        /// <summary>
        /// Normalizes the operator by trimming it, removing every space and upper-casing it with
        /// the invariant culture, then maps the result to a symbol. For example, "Less Than"
        /// becomes "LESSTHAN" and then "&lt;", and "not equals" becomes "&lt;&gt;". Text that
        /// matches no case is returned in its normalized form: "&gt;=" stays "&gt;=", and
        /// "contains" comes back as "CONTAINS".
        /// </summary>
        private string GetOperator(string operatorText)
        {
            operatorText = operatorText.Trim().Replace(" ", string.Empty).ToUpper(CultureInfo.InvariantCulture);
            switch (operatorText)
            {
                case "EQUALS":
                case "==":
                    {
                        return "=";
                    }
                case "!=":
                case "NOTEQUALS":
                    {
                        return "<>";
                    }
                case "LESSTHAN":
                    {
                        return "<";
                    }
                case "GREATERTHAN":
                    {
                        return ">";
                    }
                case "LESSTHANEQUALS":
                    {
                        return "<=";
                    }
                case "GREATERTHANEQUALS":
                    {
                        return ">=";
                    }
                // The plain and dot-prefixed spellings both map to the method-style operator.
                case ".BETWEEN":
                case "BETWEEN":
                    {
                        return ".Between";
                    }
                case "IN":
                case ".IN":
                    {
                        return ".In";
                    }
                default:
                    {
                        return operatorText;
                    }
            }
        }

        /// <summary>
        /// Adds one DecisionTableCondition per AI condition, in JSON order, replacing any existing
        /// collection. A condition with no parts becomes the else row. expressionCount is shared
        /// across all conditions, so generated outcome variables are numbered OUTCOMEEXPRESSION1,
        /// OUTCOMEEXPRESSION2 and so on within one build.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        private void BuildConditions(DecisionTable decisionTable, AIDecisionTable returnedDecisionTable)
        {
            decisionTable.DecisionTableConditions = new DecisionTableConditionCollection();
            var expressionCount = 1;
            returnedDecisionTable.Conditions.ForEach(condition =>
            {

                DecisionTableCondition decisionTableCondition = new DecisionTableCondition();
                decisionTableCondition.ConditionParts = new BusinessRuleCalculationElementCollection();
                decisionTableCondition.Description = condition.Comment;
                if (condition.ConditionParts.Count == 0)
                {
                    decisionTableCondition.IsElseCondition = true;
                }
                else
                {
                    condition.ConditionParts.ForEach(conditionPart =>
                    {
                        // Build Condition
                        BusinessRuleCalculationElement decisionTableBRElement = new BusinessRuleCalculationElement();
                        // The source name is trimmed before lookup, but the value lookup below
                        // uses the value text as given.
                        var inputVar = decisionTable.Variables.FindVariable(conditionPart.SourceVariable.Trim());
                        decisionTableBRElement.Source = inputVar.Identity.Id;
                        // Set Value from condition value
                        var valueVar = string.IsNullOrEmpty(conditionPart.Value) ? null : decisionTable.Variables.FindVariable(conditionPart.Value);
                        // A value that names a table variable becomes a marked variable reference.
                        // Otherwise Text inputs get a quoted literal, YesNo inputs get true or
                        // false, and other types keep the raw text. For example, "gold" on a Text
                        // input becomes "\"gold\"", and "Yes" on a YesNo input becomes "true".
                        if (valueVar != null)
                        {
                            decisionTableBRElement.Value = GetFormattedConditionVariableId(valueVar.Identity.Id);
                        }
                        else if (inputVar.VariableType == VariableType.Text)
                        {
                            decisionTableBRElement.Value = GetFormattedConditionInlineValue(conditionPart.Value);
                        }
                        else if (inputVar.VariableType == VariableType.YesNo)
                        {
                            decisionTableBRElement.Value = FormatBooleanValue(conditionPart.Value);
                        }
                        else
                        {
                            decisionTableBRElement.Value = conditionPart.Value;
                        }

                        decisionTableBRElement.Operator = GetOperator(conditionPart.Operator);

                        
                        decisionTableCondition.ConditionParts.Add(decisionTableBRElement);

                        // Add function to add variables to Show On Table 
                        if (!decisionTable.DecisionTableData.ShowOnTableVariables.Exists(x => x.Id.Equals(inputVar.Identity.Id, StringComparison.OrdinalIgnoreCase)))
                        {
                            // The existence check ignores case, so a source that is already a
                            // declared input or output is not listed twice.
                            decisionTable.DecisionTableData.ShowOnTableVariables.Add(inputVar.Identity);
                        }
                    });
                }

                BusinessRuleOutput decisionTableBROutput = new BusinessRuleOutput();
                // The outcome must name a variable on the table, or the whole build fails with
                // AiJsonInvalid.
                var outputVariable = decisionTable.Variables.FindVariable(condition.Outcome.OutputVariable);
                if (outputVariable == null)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.AiJsonInvalid);
                }

                // The output name is stored upper-cased whatever casing the JSON used.
                decisionTableBROutput.Name = condition.Outcome.OutputVariable.ToUpperInvariant();
                decisionTableBROutput.Type = VariableConverter.GetSimpleVariableTypeFromVariableType(outputVariable.VariableType);

                // The outcome value is upper-cased before lookup, so a value that names a variable
                // in any casing is treated as a reference.
                var outcomeValueVariable = decisionTable.Variables.FindVariable(condition.Outcome.Value.ToUpperInvariant());


                // The value is treated as a literal or expression when it is not a variable, or
                // when it names the output variable itself.
                if (outcomeValueVariable == null || outcomeValueVariable.Identity.Id.Equals(decisionTableBROutput.Name, StringComparison.OrdinalIgnoreCase))
                {
                    var isOutcomeIsAnExpression = false;

                    decisionTable.Variables.ForEach(x =>
                    {
                        // This is a plain substring test on the upper-cased value. If an
                        // arithmetic sign remains after removing a contained id, the value is an
                        // expression. For example, "base * 2" with variable BASE leaves " * 2",
                        // which contains "*".
                        if (condition.Outcome.Value.ToUpperInvariant().Contains(x.Identity.Id))
                        {
                            var cleanOutcomeValue = condition.Outcome.Value.ToUpperInvariant().Replace(x.Identity.Id, string.Empty);
                            if (cleanOutcomeValue.Contains("+") || cleanOutcomeValue.Contains("-") || cleanOutcomeValue.Contains("*") || cleanOutcomeValue.Contains("/"))
                            {
                                isOutcomeIsAnExpression = true;
                            }
                        }
                    });

                    if (isOutcomeIsAnExpression)
                    {
                        // The generated Expression variable is added to the table, so later
                        // conditions and the output below can refer to it by its marked id.
                        Variable newExpressionVariable = new Variable();
                        newExpressionVariable.Identity = new VariableIdentity 
                        {
                            Id = "OUTCOMEEXPRESSION" + expressionCount.ToString(CultureInfo.InvariantCulture),
                            Name = "OUTCOMEEXPRESSION" + expressionCount.ToString(CultureInfo.InvariantCulture),
                            DisplayName = "OutcomeExpression" + expressionCount.ToString(CultureInfo.InvariantCulture)
                        };
                        expressionCount++;

                        //Expression
                        newExpressionVariable = VariableFactory.CreateVariable(VariableType.Expression, newExpressionVariable.Identity, decisionTable.ProcessData.ProcessSummary);
                        newExpressionVariable.DerivedExpression = BuildRuleScriptsForVariableExpressions(condition.Outcome.Value, decisionTable.Variables);
                        decisionTable.Variables.Add(newExpressionVariable);

                        decisionTableBROutput.Value = GetFormattedConditionVariableId(newExpressionVariable.Identity.Id);
                    }
                    else
                    {
                        // The literal is converted to the output variable's type, and Text outputs
                        // are then wrapped in double quotes.
                        decisionTableBROutput.Value = VariableConverter.ConvertVariableValue(condition.Outcome.Value, outputVariable.VariableType, string.Empty, outputVariable.Identity.Name);
                        if (outputVariable.VariableType == VariableType.Text)
                        {
                            decisionTableBROutput.Value = GetFormattedConditionInlineValue(decisionTableBROutput.Value);
                        }
                    }

                }
                else
                {
                    // The reference uses the upper-cased outcome text, not the found variable's
                    // stored id.
                    decisionTableBROutput.Value = GetFormattedConditionVariableId(condition.Outcome.Value.ToUpperInvariant());
                }


                decisionTableCondition.ConditionOutputs.Add(decisionTableBROutput);

                decisionTable.DecisionTableConditions.Add(decisionTableCondition);
            });
        }

        /// <summary>
        /// Marks a variable reference with ¬ on each side; for example, "PRICE" becomes "¬PRICE¬".
        /// </summary>
        private string GetFormattedConditionVariableId(string variableId)
        {
            return $"¬{variableId}¬";
        }

        /// <summary>
        /// A null value yields an empty quoted string.
        /// </summary>
        private string GetFormattedConditionInlineValue(object inlineValue)
        {
            return $"\"{inlineValue?.ToString()}\"";
        }

        /// <summary>
        /// Maps TRUE or YES to "true" and FALSE or NO to "false", ignoring case. Any other text,
        /// such as "maybe", is returned unchanged.
        /// </summary>
        private string FormatBooleanValue(string value)
        {
            switch (value.ToUpperInvariant())
            {
                case "TRUE":
                case "YES":
                    {
                        return "true";
                    }
                case "FALSE":
                case "NO":
                    {
                        return "false";
                    }
                default:
                    {
                        return value;
                    }
            }
        }
    }
}
