using Agility.Common;
using DalsaTix.Common.Rules;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace DalsaTix.Core.Model.Rules
{
    /// <summary>
    /// Contains the rules
    /// </summary>
    [Serializable, DataContract]
    public class Rule
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of <see cref="Rule"/>
        /// </summary>
        public Rule()
        {
            this.Initialize();
        }
        #endregion

        #region Properties

       
        /// <summary>
        /// Gets or sets the collection of Rule's input.
        /// </summary>
        [DataMember]
        public RuleInputCollection RuleInputs { get; set; }

        /// <summary>
        /// Gets or sets the Rule's script. It is the Expression
        /// </summary>
        [DataMember]
        public string Script { get; set; }

        /// <summary>
        /// Gets or sets the rule type (Decision maker or other rules)
        /// </summary>
        [DataMember]
        public RuleEditorType RuleType { get; set; }

        #endregion Properties

        /// <summary>
        /// Returns a new Rule built from the script and does not read or change this instance.
        /// Script that is not valid XML is treated as older rule text and upgraded with
        /// allVariables and ruleType first. Valid XML is deserialized as is.
        /// </summary>
        public Rule ConvertRule(string script, RuleEditorType ruleType, RuleInputCollection allVariables)
        {
            if (!XmlValidation.IsValidXml(script))
            {
                ConditionRuleParser parser = new ConditionRuleParser();
                script = parser.UpgradeRule(script, allVariables, ruleType);
            }
            return (Rule)XmlConverter.ConvertFromXml(script, typeof(Rule));
        }
        
        /// <summary>
        /// Decodes the rule script. Currently HTML characters are being entity encoded from browser. But for rules back end, it is expecting the
        /// real string.As such, this method does the job of conversion and sets it's value to Script property. 
        /// NOTE: FOR "&amp;lt;Start&amp;gt;Current Date&amp;lt;End&amp;gt;", THIS IS A SPECIAL ENTRY FOR IMAGE CAPTURE SCRIPT. IT SHOULD NOT BE DECODED.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        /// <returns>System.String.</returns>
        public string DecodeRuleScript(string ruleText)
        {
            // Only this exact marker, compared ignoring case, is returned still encoded. Any other
            // text is decoded, so "a &lt; b" becomes "a < b".
            if (string.Equals(ruleText, "&lt;Start&gt;Current Date&lt;End&gt;", StringComparison.OrdinalIgnoreCase))
                return ruleText;
            else
                return HttpUtility.HtmlDecode(ruleText);
        }

        /// <summary>
        /// Determines whether [is rule in new format].
        /// </summary>
        /// <returns>
        /// <c>true</c> if there are no rule inputs or [is rule in new format]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsRuleInNewFormat()
        {
            // A rule with no inputs counts as new format whatever its script holds.
            return RuleInputs == null || RuleInputs.Count <= 0 || RuleFormatter.IsRuleInNewFormat(Script);
        }

        #region Functions

        /// <summary>
        /// Also runs on deserialization, where constructors do not run, so RuleInputs is not left
        /// null when the data omits it.
        /// </summary>
        private void Initialize()
        {
            // Rule properties
            this.RuleInputs = new RuleInputCollection();
        }
        #endregion Functions

        #region Event Handlers

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            // Invokes the method when the rule definition is de-serialized...
            this.Initialize();
        }
        #endregion Event Handlers
     
        /// <summary>
        /// This function will validate the Cmis Rule.
        /// </summary>
        /// <param name="ruleMetaData">rule meta data instance</param>
        /// <returns>ConditionValidationResult instance</returns>
        public Variables.ConditionValidationResult ValidateCmisRule(RuleMetaData ruleMetaData)
        {
            // Starts valid. A null ruleMetaData is reported as valid without any check.
            Variables.ConditionValidationResult result = new Variables.ConditionValidationResult() { IsValid = true, ErrorMessage = string.Empty };
            if (ruleMetaData != null)
            {
                RuleParser ruleParser = new RuleParser();
                // This will split the operators with spaces
                RuleFormatter ruleFormatter = new RuleFormatter();
                ruleFormatter.RuleParser.RuleText = ruleMetaData.Rule.Script;
                ruleFormatter.AddSpacesAroundOperators();
                // This replaces the rule's Script with the spaced-out text. The same text is what
                // gets split and what the parenthesis check reads.
                ruleMetaData.Rule.Script = ruleParser.RuleText = ruleFormatter.RuleParser.RuleText;

                // This will split the expression in the rule
                List<string> splittedRuleComparisons = ruleParser.SplitTextForComparisonOperators();
                 
                // check for thrown cmis error
                List<RuleInput> CmisVariables = ruleMetaData.Rule.RuleInputs.FindAll(x=> x.Id.Contains("03078DFDC16D448F863455B971D29EB6"));
                
                // check for inputs variables
                List<RuleInput> ruleInputVariables = ruleMetaData.Rule.RuleInputs.FindAll(x => x.Id.Contains(":"));
                // Marker inputs come first in the list, so a marker input wins over a colon-named
                // one when both occur in a left part.
                CmisVariables.AddRange(ruleInputVariables);
                
                // To split a single expression on comparison operators like == or like
                foreach (string expression in splittedRuleComparisons)
                {
                    // Split the string using the like operator to see if it has like operator
                    List<string> splitExpressions = ruleParser.SplitTextWithLikeOperator(expression);
                    bool isLikeOperator = true;
                    // One piece means there is no like operator, so the expression is split again
                    // on the other operators.
                    if (splitExpressions.Count == 1)
                    {
                        splitExpressions = ruleParser.SplitTextWithOperator(expression);
                        isLikeOperator = false;
                    }
                    // Each comparison must split into exactly a left part and a right part. This
                    // error returns at once and skips the parenthesis check.
                    if (splitExpressions.Count == 1 || splitExpressions.Count > 2)
                    {
                        result.ErrorMessage = Strings.GetString(StringName.RemoveContainingOperator);
                        result.IsValid = false;
                        return result;
                    }
                    string leftPart = splitExpressions[0].Replace('¬'.ToString(System.Globalization.CultureInfo.InvariantCulture), string.Empty).Trim();
                    // Matching is by substring, so the first input whose Id occurs anywhere in the
                    // left part is taken.
                    RuleInput variable = CmisVariables.Find(x => leftPart.Contains(x.Id));
                    if (variable == null)
                    {
                        result.ErrorMessage = Strings.GetString(StringName.ConditionNotExist);
                        result.IsValid = false;
                        // The errors below stop the loop but still reach the parenthesis check.
                        // Its message replaces this one when parentheses are unbalanced.
                        break;
                    }
                    if (string.IsNullOrWhiteSpace(splitExpressions[1]))
                    {
                        result.ErrorMessage = Strings.GetString(StringName.EmptyCondition);
                        result.IsValid = false;
                        break;
                    }
                    if (isLikeOperator && variable.VariableType != VariableType.String)
                    {
                        result.ErrorMessage = Strings.GetString(StringName.LikeOperatorNotSupported);
                        result.IsValid = false;
                        break;
                    }
                    if (variable.VariableType == VariableType.Bool)
                    {
                        string rightPart = splitExpressions[1].Replace('¬'.ToString(System.Globalization.CultureInfo.InvariantCulture), string.Empty).Trim();
                        // A boolean right side must be the exact Id of any rule input, not only
                        // the candidates above, or true or false in any case.
                        variable = ruleMetaData.Rule.RuleInputs.Find(x => x.Id == rightPart);
                        string invalidOperand = string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.GetString(StringName.InvalidBooleanOperand), leftPart);
                        if (variable == null && rightPart.ToUpperInvariant() != "true".ToUpperInvariant() && rightPart.ToUpperInvariant() != "false".ToUpperInvariant())
                        {
                            result.ErrorMessage = invalidOperand;
                            result.IsValid = false;
                            break;
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(ruleParser.RuleText))
                {
                    // Running depth of open parentheses. For "a)(" it drops to -1 at the ")" and
                    // gives the missing error. For "((a)" it ends at 1 and gives the mismatch
                    // error.
                    int i = 0;
                    foreach (char ch in ruleParser.RuleText)
                    {
                        if (ch == '(')
                        {
                            i++;
                        }
                        if (ch == ')')
                        {
                            i--;
                        }
                        if (i < 0)
                        {
                            result.ErrorMessage = Strings.GetString(StringName.ConditionRuleExpressionParanthesesMissing);
                            result.IsValid = false;
                            return result;
                        }
                    }
                    if (i != 0)
                    {
                        result.ErrorMessage = Strings.GetString(StringName.RuleExpressionParanthesesMismatch);
                        result.IsValid = false;
                        return result;
                    }
                }
            }
            return result;
        }
    }
}
