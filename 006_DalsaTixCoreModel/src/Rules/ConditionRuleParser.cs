/*
 * Upgrades legacy rule text and parameter XML into Rule objects whose variables are marked as
 * ¬id¬, and reads such rules back into precondition rows. Most conversions follow one path.
 * Placeholders for the known inputs are stored in the rulePlaceholders field.
 * ReplaceAnyVariablesFound then scans the text for those ids, wraps each match and records it in
 * actualRuleInputs, so the field must be set before that scan runs. TryParseRuleToNewFormat
 * decides whether text is already in the new format: XML that deserializes as a Rule counts as
 * new, and the InvalidOperationException from anything else sends callers down the upgrade path.
 */
namespace DalsaTix.Core.Model.Rules
{
    #region using...

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Rules;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Integration.Restful;
    using DalsaTix.Core.Model.Integration.Garrotix;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Common.Xml;
    using DalsaTix.Integration.Model;
    using DalsaTix.Common.Xml;
    #endregion

    /// <summary>
    /// Class ConditionRuleParser.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public class ConditionRuleParser : RuleParser
    {
        /// <summary>
        /// The event validation placeholders.
        /// </summary>
        private RuleInputCollection rulePlaceholders;

        /// <summary>
        /// The actual rule inputs collection.
        /// </summary>
        private RuleInputCollection actualRuleInputs = new RuleInputCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionRuleParser"/> class.
        /// </summary>
        public ConditionRuleParser()
        {
            // IsValid comes from the RuleParser base class. The private fields hold state shared
            // between calls: rulePlaceholders is the set of ids the variable scan looks for, and
            // actualRuleInputs collects the ids that scan actually matched. Only UpgradeRule's
            // expression branch clears actualRuleInputs, so on a reused instance it otherwise
            // keeps the ids of earlier calls.
            this.IsValid = true;
            // Starts empty, so FindRuleVariable finds no session variables until callers fill this
            // collection. When filled, that lookup checks it before form variables and controls.
            this.SessionVariables = new SessionVariableCollection();
        }

        /// <summary>
        /// Gets or sets the session variables list.
        /// </summary>
        /// <value>The session variables list.</value>
        [DataMember]
        public SessionVariableCollection SessionVariables { get; set; }

        /// <summary>
        /// Upgrades the rule.
        /// </summary>
        /// <param name="oldFormat">The old format.</param>
        /// <param name="placeholders">The placeholders.</param>
        /// <param name="ruleType">Type of the rule.</param>
        /// <returns>Rule as string.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "object is properly disposed")]
        public string UpgradeRule(string oldFormat, RuleInputCollection placeholders, RuleEditorType ruleType)
        {
            // Builds a Rule of the requested type from legacy text and returns it serialized as
            // XML, except for Email, which returns the converted script as plain text. The
            // placeholders are also stored in rulePlaceholders, because the expression branch
            // relies on that field when GetRuleTextInNewFormat calls ReplaceAnyVariablesFound.
            Rule newRule = new Rule();
            string rule = string.Empty;
            this.rulePlaceholders = placeholders;
            newRule.RuleType = ruleType;

            // Expression-style types are re-tokenized and scanned for ids, while the text-style
            // types only swap their positional or marker slots for ¬id¬ by plain string
            // replacement.
            switch (ruleType)
            {
                case RuleEditorType.Decision:
                case RuleEditorType.ExitCondition:
                case RuleEditorType.BranchingRule:
                case RuleEditorType.Expression:
                case RuleEditorType.Cmis:
                    // actualRuleInputs is reset so that RuleInputs ends up holding only the
                    // placeholders the scan really found in this text, not every placeholder
                    // passed in and not inputs left over from an earlier call.
                    this.actualRuleInputs = new RuleInputCollection();
                    newRule.Script = this.GetRuleTextInNewFormat(oldFormat, placeholders);
                    newRule.RuleInputs = this.actualRuleInputs;
                    break;

                case RuleEditorType.Precondition:
                    // Precondition text carries its own § and ¶ markers, so the placeholders
                    // argument is not used here. BuildRuleTextForPrecondition derives the inputs
                    // from the script itself and overwrites rulePlaceholders.
                    newRule.Script = oldFormat;
                    this.BuildRuleTextForPrecondition(newRule);
                    break;

                case RuleEditorType.SupportingInfo:
                    newRule.Script = oldFormat;
                    newRule.RuleInputs = placeholders;
                    if (placeholders != null && placeholders.Count > 0)
                    {
                        int count = 0;
                        // Legacy text refers to inputs by position, and the n-th placeholder
                        // replaces {n}. Example: placeholders Amount and Name with "Pay {0} to
                        // {1}" give "Pay ¬Amount¬ to ¬Name¬". A placeholder whose {n} is absent
                        // changes nothing, and a {n} with no matching placeholder stays in the
                        // text.
                        foreach (RuleInput input in placeholders)
                        {
                            newRule.Script = newRule.Script.Replace("{" + count.ToString() + "}", "¬" + input.Id + "¬");
                            count++;
                        }
                    }

                    break;

                case RuleEditorType.Email:
                    newRule.Script = oldFormat;
                    // Uses the same positional {n} replacement as SupportingInfo. The script is
                    // returned unserialized further down, so these ¬id¬ markers are the whole
                    // result.
                    int count1 = 0;
                    if (placeholders != null && placeholders.Count > 0)
                    {
                        foreach (RuleInput input in placeholders)
                        {
                            newRule.Script = newRule.Script.Replace("{" + count1.ToString() + "}", "¬" + input.Id + "¬");
                            count1++;
                        }
                    }

                    newRule.RuleInputs = placeholders;
                    break;

                case RuleEditorType.RestService:
                    newRule.Script = oldFormat;
                    if (placeholders != null && placeholders.Count > 0)
                    {
                        // REST text marks each input as _%INPUT_PREFIX%_id_%INPUT_POSTFIX%_. Only
                        // ids present in placeholders are converted, so a marker for any other id
                        // stays in the text unchanged.
                        foreach (RuleInput input in placeholders)
                        {
                            newRule.Script = newRule.Script.Replace("_%INPUT_PREFIX%_" + input.Id + "_%INPUT_POSTFIX%_", "¬" + input.Id + "¬");
                        }
                    }

                    newRule.RuleInputs = placeholders;
                    break;

                // The action types get no script here; the Rule is still serialized below with
                // only its RuleType set.
                case RuleEditorType.BeingConditionAction:
                    break;
                case RuleEditorType.CalculationRuleAction:
                    break;
                case RuleEditorType.DisplayRuleAction:
                    break;
                case RuleEditorType.RestServiceAction:
                    break;
            }

            // email rule is clear text. no need to serialize it
            if (ruleType != RuleEditorType.Email)
            {
                // The XmlSerializer output of a Rule is the form that TryParseRuleToNewFormat
                // deserializes, which is how converted text is recognized as new format on a later
                // pass.
                XmlSerializer ser = new XmlSerializer(newRule.GetType());
                using (StringWriter textWriter = new StringWriter(CultureInfo.InvariantCulture))
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(textWriter))
                    {
                        ser.Serialize(xmlWriter, newRule);
                        rule = textWriter.ToString();
                    }
                }
            }
            else
            {
                rule = newRule.Script;
            }

            return rule;
        }

        /// <summary>
        /// Gets the rule text in new format.
        /// </summary>
        /// <param name="ruleTextValue">The rule text value.</param>
        /// <param name="placeholders">The rule text placeholders.</param>
        /// <returns>A string that represents the rule text in new format.</returns>
        public string GetRuleTextInNewFormat(string ruleTextValue, RuleInputCollection placeholders)
        {
            // Rebuilds legacy expression text token by token, wrapping known input ids as ¬id¬.
            // ReplaceAnyVariablesFound reads the rulePlaceholders field rather than the
            // placeholders argument, so the caller must set that field first, as UpgradeRule does.
            // The argument itself is only used for the early exit.
            string buildRuleText = string.Empty;
            RuleFormatter formatter = new RuleFormatter();
            formatter.RuleParser.RuleText = ruleTextValue;

            // Blank input returns an empty string. Input without placeholders comes back
            // unchanged, since there is nothing to wrap.
            if (string.IsNullOrWhiteSpace(ruleTextValue))
            {
                return string.Empty;
            }

            // firstly, we start building the rule, and if we have placeholders, prepare them to be build into the rule text.
            // at the moment of building, we will check if the placeholder exists in the rule text.. and just build it, otherwise skipped
            if (placeholders == null || placeholders.Count == 0)
            {
                return ruleTextValue;
            }

            // now the actual parser for the rule
            this.RuleText = ruleTextValue;

            // this would find and replace symbols consisting of at
            this.ReplaceAtSymbolLiterals();

            // this will remove the \ from \", \n, \t, \a
            this.RuleText = this.ReplaceEscapeSequence();

            // this will remove any string literals found
            this.ValidateAndStripLiterals(true);

            // the tokens returned for the rule
            this.PrepareRuleForParsing();

            // Tokens come from the base parser after string literals were stripped and replaced by
            // keys in Literals. Each token is mapped back: literal keys to their text, operator
            // tokens through the operator dictionaries, and parentheses kept with no leading
            // space. Anything else is scanned for placeholder ids. Example: with placeholder Age
            // and tokens (, Age, a comparison token, 18 and ), the result is "( ¬Age¬ <mapped
            // operator> 18)", provided 18 is not a literal key.
            foreach (string token in this.Tokens)
            {
                if (this.Literals.ContainsKey(token))
                {
                    buildRuleText = buildRuleText + " " + this.Literals[token];
                }
                else if (token == "(")
                {
                    buildRuleText = buildRuleText + token;
                }
                else if (token == ")")
                {
                    buildRuleText = buildRuleText + token;
                }
                else if (this.ArithmeticOperator.ContainsKey(token))
                {
                    buildRuleText = buildRuleText + " " + this.ArithmeticOperator[token];
                }
                else if (this.ComparisonOperator.ContainsKey(token))
                {
                    buildRuleText = buildRuleText + " " + this.ComparisonOperator[token];
                }
                else if (this.LogicalOperator.ContainsKey(token))
                {
                    // Logical operators get a space on both sides, so the next token's own leading
                    // space leaves two spaces after them.
                    buildRuleText = buildRuleText + " " + this.LogicalOperator[token] + " ";
                }
                else
                {
                    // Every token not recognized as a literal, a parenthesis or an operator is
                    // treated as possible variable text. ReplaceAnyVariablesFound also adds every
                    // id it matches to actualRuleInputs.
                    buildRuleText = buildRuleText + " " + this.ReplaceAnyVariablesFound(token);
                }
            }

            // The rebuilt text is stored back into RuleText because the two restore steps below
            // take no argument, and the result is read back from that property.
            this.RuleText = buildRuleText;

            this.ReplaceAtSymbolPlaceHolder();

            // to replace the guid placeholders with literals by placing back the \ in them
            this.ReplaceEscapeSequenceGuids();

            return this.RuleText;
        }

        /// <summary>
        /// Tries the parse rule to new format.
        /// </summary>
        /// <param name="oldFormatRule">The old format rule.</param>
        /// <returns>Rule object.</returns>
        public Rule TryParseRuleToNewFormat(string oldFormatRule)
        {
            // Deserializes rule XML into a Rule. For text that is not such XML, XmlSerializer
            // throws InvalidOperationException, and several callers catch exactly that to decide
            // the text is still in the legacy format. A null argument makes StringReader throw
            // ArgumentNullException instead, which those catch blocks do not handle.
            Rule ruleObject = new Rule();
            using (TextReader reader = new StringReader(oldFormatRule))
            {
                XmlSerializer ser = new XmlSerializer(ruleObject.GetType());
                ruleObject = (Rule)ser.Deserialize(reader);
            }

            return ruleObject;
        }

        /// <summary>
        /// Builds the rule inputs for precondition.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        /// <returns>Rule inputs as list.</returns>
        public RuleInputCollection BuildRuleInputsPrecondition(string ruleText)
        {
            // Collects the distinct variable ids of a precondition script by scanning it one
            // character at a time. The § and ¶ markers are first turned into the words PREFIX and
            // POSTFIX, so they are scanned as letters of the surrounding word. Once the word is
            // complete, they are removed or turned into suffixes. Null or empty text gives an
            // empty collection.
            RuleInputCollection ruleInputs = new RuleInputCollection();
            if (!string.IsNullOrEmpty(ruleText))
            {
                ruleText = ruleText.Replace("§", "PREFIX");
                ruleText = ruleText.Replace("¶", "POSTFIX");

                // Enclose all expression $[]$ within #[]#
                ruleText = this.FixupExpressionVariables(ruleText);

                // Remove any old markers
                ruleText = ruleText.Replace("#[", string.Empty);
                ruleText = ruleText.Replace("]#", string.Empty);

                // One trailing space is added so that the last word in the text is followed by a
                // separator, and the else branch flushes it like every other word.
                ruleText = ruleText.PadRight(ruleText.Length + 1, ' ');
                char[] ruleChar = ruleText.ToCharArray();
                StringBuilder ruleWord = new StringBuilder();
                bool validVariable = false;
                bool ignoreRuleObject = false;

                // Loop through and replace characters with validate rule
                for (int i = 0; i < ruleChar.Length; i++)
                {
                    // A word becomes a candidate only once it contains a character that
                    // StringHelper.ValidAlpha accepts. Digits extend a word but do not make it a
                    // candidate, so a bare number such as 42 is never collected.
                    if (StringHelper.ValidAlpha(ruleText[i]) && !ignoreRuleObject)
                    {
                        validVariable = true;
                        ruleWord.Append(ruleText[i].ToString());
                    }
                    else if (char.IsNumber(ruleText[i]) && !ignoreRuleObject)
                    {
                        ruleWord.Append(ruleText[i].ToString());
                    }
                    else if (ruleText[i].CompareTo('\"') == 0)
                    {
                        ignoreRuleObject = !ignoreRuleObject;
                    }
                    else
                    {
                        // Any other character ends the word. The word is kept only when it
                        // contains a letter, is not a keyword per Enums.IsKeyword, and is ended by
                        // a character that StringHelper.ValidOperatorOrSpace accepts. It must also
                        // not be AND, OR, NOT, True or False in any letter case. The buffer is
                        // cleared whether or not the word is kept.
                        if (validVariable && !Enums.IsKeyword(ruleWord.ToString()))
                        {
                            if (StringHelper.ValidOperatorOrSpace(ruleText[i]) || i == ruleChar.Length)
                            {
                                // Build Form Possibilities List.
                                if (string.Compare(ruleWord.ToString(), "AND", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(ruleWord.ToString(), "OR", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(ruleWord.ToString(), "NOT", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(ruleWord.ToString(), "True", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(ruleWord.ToString(), "False", StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    // PREFIX is dropped, and POSTFIXP or POSTFIXC becomes its
                                    // fixed suffix string. These are the same suffixes that
                                    // BuildRuleTextForPrecondition writes for ¶P and ¶C and that
                                    // VariableFound later recognizes. Example: §Age¶P becomes
                                    // PREFIXAgePOSTFIXP and then the id Age followed by the P
                                    // suffix, provided ValidAlpha accepts these letters.
                                    ruleWord = ruleWord.Replace("PREFIX", string.Empty).Replace("POSTFIXP", "_0F9DBFA9754D4A90A74E926D53924FFC").Replace("POSTFIXC", "_1377275FC84A43309CA2D77814FE36C4");
                                    RuleInput ruleInput = new RuleInput();
                                    ruleInput.Id = ruleWord.ToString();

                                    // Ids are compared with ordinal equality, so exact repeats are
                                    // skipped but ids that differ only in letter case are both
                                    // kept.
                                    if (!ruleInputs.Any(r => r.Id == ruleInput.Id))
                                    {
                                        ruleInputs.Add(ruleInput);
                                    }
                                }
                            }
                        }

                        ruleWord.Remove(0, ruleWord.Length);
                        validVariable = false;
                    }
                }
            }

            return ruleInputs;
        }

        /// <summary>
        /// Fixups the expression variables.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Rule as string.</returns>
        public string FixupExpressionVariables(string value)
        {
            // Removes each #[ ... ]# marker pair and replaces every dot inside the pair with a
            // fixed suffix string; dots outside pairs are left alone. Example: "#[Form.Total]# >
            // 1" becomes Form, the dot suffix, Total, and then " > 1". Null or empty input returns
            // an empty string, and text without #[ is returned unchanged.
            string retValue = string.Empty;
            if (!string.IsNullOrEmpty(value))
            {
                retValue = value;
                int foundIndex = retValue.IndexOf("#[", StringComparison.OrdinalIgnoreCase);
                if (foundIndex >= 0)
                {
                    bool findTokens = true;
                    int endIndex = -1;
                    endIndex = retValue.IndexOf("]#", StringComparison.OrdinalIgnoreCase);
                    while (findTokens)
                    {
                        // A pair is processed only when the first ]# lies after the first #[. A ]#
                        // that comes before the first #[ stops the loop and leaves the rest of the
                        // text as it is.
                        if (foundIndex >= 0 && endIndex > 0 && endIndex > foundIndex)
                        {
                            string front = string.Empty;
                            if (foundIndex > 0)
                            {
                                front = retValue.Substring(0, foundIndex);
                            }

                            front += retValue.Substring(foundIndex + "#[".Length, endIndex - (foundIndex + "#[".Length)).Replace(".", "_3056B503785B4162AB112D9C72F58E08_");

                            // When the closing marker ends the string there is no tail to append,
                            // so the result is returned at once.
                            if (endIndex == retValue.Length - "]#".Length)
                            {
                                retValue = front;
                                return retValue.ToString();
                            }

                            retValue = front + retValue.Substring(endIndex + "]#".Length);
                            // Searching again from the start of the rebuilt text finds the next
                            // unprocessed pair, because the markers of the processed pair are
                            // already gone.
                            foundIndex = retValue.IndexOf("#[", StringComparison.OrdinalIgnoreCase);
                            endIndex = retValue.IndexOf("]#", StringComparison.OrdinalIgnoreCase);
                            if (foundIndex >= 0 && endIndex > 0 && endIndex > foundIndex)
                            {
                                findTokens = true;
                            }
                            else
                            {
                                findTokens = false;
                            }
                        }
                        else
                        {
                            findTokens = false;
                        }
                    }
                }
            }

            return retValue.ToString();
        }

        /// <summary>
        /// Builds the rule text for precondition.
        /// </summary>
        /// <param name="rule">The rule.</param>
        public void BuildRuleTextForPrecondition(Rule rule)
        {
            // Converts a precondition script in place. It sets rule.RuleInputs from the script,
            // stores those inputs in rulePlaceholders for the id scan, wraps literal occurrences
            // of those ids, and then converts the remaining § and ¶ markers. A null rule or an
            // empty script leaves the rule unchanged.
            if (rule != null)
            {
                if (!string.IsNullOrEmpty(rule.Script))
                {
                    // first we need to get all the parameters.
                    rule.RuleInputs = this.BuildRuleInputsPrecondition(rule.Script);
                    this.rulePlaceholders = rule.RuleInputs;

                    // Replace rule script placeholders
                    if (this.rulePlaceholders != null && this.rulePlaceholders.Count > 0)
                    {
                        // ReplaceAnyVariablesFound needs at least one placeholder, hence the count
                        // check. It also adds each matched id to actualRuleInputs.
                        rule.Script = this.ReplaceAnyVariablesFound(rule.Script);
                    }

                    // § opens a marker and ¶P or ¶C closes it. So §Age¶P becomes ¬, Age, the P
                    // suffix and ¬, which is the same id that BuildRuleInputsPrecondition produced
                    // for it.
                    rule.Script = rule.Script.Replace("§", "¬").Replace("¶P", "_0F9DBFA9754D4A90A74E926D53924FFC¬").Replace("¶C", "_1377275FC84A43309CA2D77814FE36C4¬");
                }
            }
        }

        /// <summary>
        /// Validates the and converts rule to new format.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        /// <param name="inputVariables">The input variables.</param>
        /// <param name="editorType">Type of the editor.</param>
        /// <returns>A string that represents the rule.</returns>
        public RuleData ValidateAndConvertRuleToNewFormat(string ruleText, VariableIdentityCollection inputVariables, RuleEditorType editorType)
        {
            // Returns the rule text in new format together with its input variables. Text that
            // already deserializes as a Rule is returned unchanged; when the caller passed no
            // variables, InputVariables is filled from that rule's inputs. Legacy text is upgraded
            // through UpgradeRule.
            RuleData data = new RuleData();
            data.InputVariables = inputVariables;
            try
            {
                Rule rule = this.TryParseRuleToNewFormat(ruleText);

                if (data.InputVariables == null || data.InputVariables.Count == 0)
                {
                    // A passed-in empty collection is kept rather than replaced, so the caller's
                    // own instance receives the ids.
                    data.InputVariables = data.InputVariables ?? new VariableIdentityCollection();
                    foreach (RuleInput input in rule.RuleInputs)
                    {
                        data.InputVariables.Add(new VariableIdentity { Id = input.Id });
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // Reached only when the text is not rule XML, which is how legacy text is
                // detected.
                RuleInputCollection placeholders = new RuleInputCollection();
                if (data.InputVariables == null || data.InputVariables.Count == 0)
                {
                    // Email text uses positional {0}, {1} slots rather than a condition, so
                    // variables are not parsed out of it. Email callers pass their variable list
                    // in.
                    if (editorType != RuleEditorType.Email)
                    {
                        data.InputVariables = this.DetermineVariables(ruleText);
                    }
                }

                foreach (VariableIdentity variableIdentity in data.InputVariables)
                {
                    // Names that IsValidVariable rejects are left out of the placeholders, so they
                    // stay as plain text in the upgraded rule.
                    if (this.IsValidVariable(variableIdentity.Id))
                    {
                        placeholders.Add(new RuleInput() { Id = variableIdentity.Id, Scope = SourceControlType.None });
                    }
                }

                // ruleText now becomes the serialized Rule XML, or the plain script for Email, and
                // RuleScript receives that value.
                ruleText = this.UpgradeRule(ruleText, placeholders, editorType);
            }

            data.RuleScript = ruleText;
            return data;
        }

        /// <summary>
        /// Determines whether the specified current variable name is valid.
        /// </summary>
        /// <param name="currentVariableName">Name of the current variable.</param>
        /// <returns>A boolean value(true/false).</returns>
        public bool IsValidVariable(string currentVariableName)
        {
            // Judges a name only by its first two characters and rejects four patterns: underscore
            // then lowercase, lowercase then digit, uppercase then lowercase, and lowercase then
            // lowercase. Examples: Total, total, x1 and _id are rejected, while TOTAL, X1, _ID and
            // 1x pass. Null, empty and one-character names always pass.
            bool validConditionId = true;
            if (!string.IsNullOrEmpty(currentVariableName))
            {
                if (currentVariableName.Length > 1)
                {
                    if (currentVariableName.ElementAt(0) == '_' && char.IsLower(currentVariableName.ElementAt(1)))
                    {
                        validConditionId = false;
                    }
                    else if (char.IsLower(currentVariableName.ElementAt(0)) && char.IsNumber(currentVariableName.ElementAt(1)))
                    {
                        validConditionId = false;
                    }
                    else if (char.IsUpper(currentVariableName.ElementAt(0)) && char.IsLower(currentVariableName.ElementAt(1)))
                    {
                        validConditionId = false;
                    }
                    else if (char.IsLower(currentVariableName.ElementAt(0)) && char.IsLower(currentVariableName.ElementAt(1)))
                    {
                        validConditionId = false;
                    }
                }
            }

            return validConditionId;
        }

        /// <summary>
        /// Determines the variables.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        /// <returns>The variables in the rule.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public VariableIdentityCollection DetermineVariables(string ruleText)
        {
            // Delegates entirely to ConditionTextParser.GetVariablesFromCondition. Within this
            // class it is called when the caller supplied no variables for a non-email rule.
            return ConditionTextParser.GetVariablesFromCondition(ruleText);
        }

        /// <summary>
        /// Gets the rule from criterion.
        /// </summary>
        /// <param name="criterionCollection">The criterion collection.</param>
        /// <returns><see cref="Rule"/> instance.</returns>
        public Rule GetSkinRuleFromCriterion(Skins.CriterionCollection criterionCollection)
        {
            // Joins the criteria into one skin rule. Each criterion is written as ¬varid¬, its
            // compare operator and its formatted values, and criteria are separated by AND.
            // Example: varid Color, operator =, values red and blue, with type String, give
            // ¬Color¬ = "red","blue". A null collection gives an empty script.
            Rule rule = new Rule { RuleType = RuleEditorType.Skin };
            StringBuilder ruleText = new StringBuilder();

            if (criterionCollection != null)
            {
                int criterionCount = criterionCollection.Count;
                // criterionStartCount counts the criteria seen so far; comparing it with the total
                // tells whether another criterion follows.
                int criterionStartCount = 0;
                foreach (var criteria in criterionCollection)
                {
                    criterionStartCount++;
                    // A criterion without a varid contributes only its values. They are left
                    // unquoted because no type is passed for them.
                    if (!string.IsNullOrEmpty(criteria.varid))
                    {
                        if (!rule.RuleInputs.Any(r => r.Id == criteria.varid))
                        {
                            rule.RuleInputs.Add(new RuleInput() { Id = criteria.varid });
                        }

                        ruleText.Append("¬" + criteria.varid + "¬");
                        ruleText.Append(" " + criteria.CompareOperator + " ");
                        ruleText.Append(this.FormatSkinRuleCriterianValue(criteria.values.value, criteria.varType));
                    }
                    else
                    {
                        if (criteria.values.value != null)
                        {
                            ruleText.Append(this.FormatSkinRuleCriterianValue(criteria.values.value, null));
                        }
                    }

                    // AND is written after every criterion except the last, counted by position,
                    // so it is also written after a criterion that added no text.
                    if (criterionStartCount < criterionCount)
                    {
                        ruleText.Append(" AND ");
                    }
                }
            } 

            rule.Script = ruleText.ToString();
            return rule;    
        }

        /// <summary>
        /// Gets the rule from criterion.
        /// </summary>
        /// <param name="criterionCollection">The criterion collection.</param>
        /// <returns><see cref="Rule"/> instance.</returns>
        public Rule GetRuleFromCriterion(Processes.CriterionCollection criterionCollection)
        {
            // Concatenates the criteria with no separators, in the order start parenthesis,
            // operand, end parenthesis, operator, so any spacing must already be inside those
            // strings. Example: a criterion with StartParenthesis (, variable Age and Operator >,
            // followed by a literal 18 with EndParenthesis ), gives (¬Age¬>18).
            Rule rule = new Rule { RuleType = RuleEditorType.PredictiveModel };
            StringBuilder ruleText = new StringBuilder();

            if (criterionCollection != null)
            {
                foreach (Criterion criteria in criterionCollection)
                {
                    if (!string.IsNullOrEmpty(criteria.StartParenthesis))
                    {
                        ruleText.Append(criteria.StartParenthesis);
                    }

                    if (!criteria.IsLiteral)
                    {
                        // Non-literal values are variable ids. The first occurrence of each is
                        // recorded as an input whose Value carries the variable's display name.
                        ruleText.Append("¬" + criteria.Value + "¬");
                        if (!rule.RuleInputs.Any(r => r.Id == criteria.Value))
                        {
                            rule.RuleInputs.Add(new RuleInput() { Id = criteria.Value, Value = criteria.VariableDisplayName });
                        }
                    }
                    else
                    {
                        ruleText.Append(criteria.Value);
                    }

                    if (!string.IsNullOrEmpty(criteria.EndParenthesis))
                    {
                        ruleText.Append(criteria.EndParenthesis);
                    }

                    if (!string.IsNullOrEmpty(criteria.Operator))
                    {
                        ruleText.Append(criteria.Operator);
                    }
                }
            }

            rule.Script = ruleText.ToString();
            return rule;
        }

        #region SignDocument Conversions

        /// <summary>
        /// Determines whether [is sign document activity script in new format] [the specified rule].
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <returns>
        /// <c>true</c> if [is sign document activity script in new format] [the specified rule]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSignDocActivityScriptInNewFormat(Rule rule)
        {
            // A rule counts as new format as soon as it has any script; the content of the script
            // is not inspected.
            if (rule != null && !string.IsNullOrEmpty(rule.Script))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether [is generic document template in new format] [the specified generated document template].
        /// </summary>
        /// <param name="generatedDocumentTemplate">The generated document template.</param>
        /// <returns>
        /// <c>true</c> if [is generic document template in new format] [the specified generated document template]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsGenericDocumentTemplateInNewFormat(GeneratedDocumentTemplateSettings generatedDocumentTemplate)
        {
            if (generatedDocumentTemplate != null)
            {
                // One converted rule, either subject or body, is enough for the template to count
                // as new format.
                if (this.IsSignDocActivityScriptInNewFormat(generatedDocumentTemplate.EmailSubjectRule)
                    || this.IsSignDocActivityScriptInNewFormat(generatedDocumentTemplate.EmailBodyRule))
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether [is soft pro document template in new format] [the specified soft pro template].
        /// </summary>
        /// <param name="garroTixTemplate">The soft pro template.</param>
        /// <returns>
        /// <c>true</c> if [is soft pro document template in new format] [the specified soft pro template]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsGarroTixDocumentTemplateInNewFormat(SignDocTemplateSettings garroTixTemplate)
        {
            if (garroTixTemplate != null)
            {
                if (this.IsSignDocActivityScriptInNewFormat(garroTixTemplate.EmailSubjectRule)
                    || this.IsSignDocActivityScriptInNewFormat(garroTixTemplate.EmailBodyRule))
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified sign document activity settings [are document templates in new format].
        /// </summary>
        /// <param name="signDocumentActivitySettings">The sign document activity settings.</param>
        /// <returns><c>true</c> if the specified sign document activity settings [are document templates in new format]; otherwise, <c>false</c>.</returns>
        public bool AreDocumentTemplatesInNewFormat(SignDocumentsActivitySettings signDocumentActivitySettings)
        {
            if (signDocumentActivitySettings != null)
            {
                // Unlike the per-template checks, this needs both templates to be present and in
                // new format. A null template makes the whole result false.
                if (this.IsGenericDocumentTemplateInNewFormat(signDocumentActivitySettings.GeneratedDocumentTemplate)
                    && this.IsGarroTixDocumentTemplateInNewFormat(signDocumentActivitySettings.GarrotixTemplate))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Updates the sign document activity document templates to rule objects.
        /// </summary>
        /// <param name="signDocumentActivitySettings">The sign document activity settings.</param>
        public void UpgradeSignDocActivityDocumentTemplatesToRuleObjects(SignDocumentsActivitySettings signDocumentActivitySettings)
        {
            // Rewrites each non-null subject and body of both templates into the matching
            // EmailSubjectRule or EmailBodyRule through UpdateScriptToNewFormat. The original
            // EmailSubject and EmailBody values are left in place.
            if (signDocumentActivitySettings != null)
            {
                #region Generic Document Template

                if (signDocumentActivitySettings.GeneratedDocumentTemplate != null)
                {
                    if (signDocumentActivitySettings.GeneratedDocumentTemplate.EmailSubject != null)
                    {
                        signDocumentActivitySettings.GeneratedDocumentTemplate.EmailSubjectRule = this.UpdateScriptToNewFormat(signDocumentActivitySettings.GeneratedDocumentTemplate.EmailSubject);
                    }

                    if (signDocumentActivitySettings.GeneratedDocumentTemplate.EmailBody != null)
                    {
                        signDocumentActivitySettings.GeneratedDocumentTemplate.EmailBodyRule = this.UpdateScriptToNewFormat(signDocumentActivitySettings.GeneratedDocumentTemplate.EmailBody);
                    }
                }

                #endregion

                #region GarroTix Document Template

                if (signDocumentActivitySettings.GarrotixTemplate != null)
                {
                    if (signDocumentActivitySettings.GarrotixTemplate.EmailSubject != null)
                    {
                        signDocumentActivitySettings.GarrotixTemplate.EmailSubjectRule = this.UpdateScriptToNewFormat(signDocumentActivitySettings.GarrotixTemplate.EmailSubject);
                    }

                    if (signDocumentActivitySettings.GarrotixTemplate.EmailBody != null)
                    {
                        signDocumentActivitySettings.GarrotixTemplate.EmailBodyRule = this.UpdateScriptToNewFormat(signDocumentActivitySettings.GarrotixTemplate.EmailBody);
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Updates the script to new format.
        /// </summary>
        /// <param name="dynamicInlineText">The dynamic inline text instance.</param>
        /// <returns>A new instance of the <see cref="Rule"/>.</returns>
        public Rule UpdateScriptToNewFormat(DynamicInlineText dynamicInlineText)
        {
            // Turns dynamic inline text with positional {n} slots into a Rule, where the n-th rule
            // input replaces {n}, as in UpgradeRule's email branch. RuleType is set to SignDoc
            // only when both the text and the variable list are present. Otherwise the Rule keeps
            // the raw text, or nothing when the argument is null.
            Rule rule = new Rule();
            if (dynamicInlineText != null)
            {
                rule.Script = dynamicInlineText.Text;

                if (dynamicInlineText.VariablesInOrder != null && !string.IsNullOrEmpty(rule.Script))
                {
                    // The replacement below pairs {n} with the n-th entry of RuleInputs, so the
                    // order of these inputs must match the numbering used in the text.
                    rule.RuleInputs.ConvertFromVariables(dynamicInlineText.VariablesInOrder);

                    if (!string.IsNullOrEmpty(rule.Script) && rule.RuleInputs != null && rule.RuleInputs.Count > 0)
                    {
                        string tempRuleText = rule.Script;
                        int count = 0;
                        foreach (RuleInput ruleInput in rule.RuleInputs)
                        {
                            tempRuleText = tempRuleText.Replace("{" + count.ToString() + "}", "¬" + ruleInput.Id + "¬");
                            count++;
                        }
                        rule.Script = tempRuleText;
                    }

                    // this type is used to replace the rule text possible with any of the documenttemplate settings and garrotix settings
                    rule.RuleType = RuleEditorType.SignDoc;
                }
            }

            return rule;
        }
        #endregion

        /// <summary>
        /// Updates the email node XML.
        /// </summary>
        /// <param name="paramXml">The parameter XML.</param>
        /// <returns>XML as string for the parameter.</returns>
        public string UpdateEmailNodeXml(string paramXml)
        {
            // Upgrades an email node's parameter XML. For each emailInfo parameter not yet typed
            // EmailInfo3, Subject and Body and their variable lists are replaced by SubjectRule
            // and BodyRule members. An inputVariables parameter listing every variable id used is
            // then appended. The updated parameters are returned as XML without the xsd and xsi
            // namespace attributes.
            parameters parameterEntity = null;
            XmlSerializer deserializer = new XmlSerializer(typeof(parameters));
            using (StringReader stringReader = new StringReader(paramXml))
            {
                XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
                // A null XmlResolver stops the reader from resolving external DTDs or entities
                // that the input refers to.
                xmlTextReader.XmlResolver = null;
                parameterEntity = (parameters)deserializer.Deserialize(xmlTextReader);
            }

            // A separate parser instance does the conversions, so this instance's placeholder
            // fields are not changed by them.
            ConditionRuleParser ruleParser = new ConditionRuleParser();

            RuleData ruleData = null;

            // Holds the distinct ids across subject and body, in the order first seen; they become
            // the inputVariables parameter at the end.
            List<string> inputVariables = new List<string>();

            // find email info params member node
            foreach (Parameter parameter in parameterEntity.param)
            {
                // A parameter already typed EmailInfo3 is skipped. The type is changed before the
                // members are rewritten.
                if (parameter.Name == "emailInfo" && parameter.DataType != "Agility.Sdk.Model.Email.EmailInfo3")
                {
                    // email node
                    // Agility.Sdk.Model.Email.EmailInfo3
                    parameter.DataType = "Agility.Sdk.Model.Email.EmailInfo3";

                    // get subject node
                    var subjectMember = parameter.Member.Find(i => i.Name == "Subject");
                    var tempSubjectRule = subjectMember.Value;

                    // get subject variables node
                    var subjectVariablesMember = parameter.Member.Find(i => i.Name == "SubjectVariables");

                    VariableIdentityCollection subjectVariables = new VariableIdentityCollection();
                    // Each variable member holds the id in its first sub-member and the name in
                    // its second. A member with fewer sub-members makes the indexing here throw.
                    foreach (Member member in subjectVariablesMember.SubMember)
                    {
                        if (!inputVariables.Contains(member.SubMember[0].Value))
                        {
                            inputVariables.Add(member.SubMember[0].Value);
                        }

                        subjectVariables.Add(new VariableIdentity
                        {
                            Id = member.SubMember[0].Value,
                            Name = member.SubMember[1].Value
                        });
                    }

                    // With the Email type, legacy subject text has its {n} slots replaced through
                    // UpgradeRule's email branch, and the result stays plain text rather than rule
                    // XML.
                    ruleData = ruleParser.ValidateAndConvertRuleToNewFormat(tempSubjectRule,
                        subjectVariables, RuleEditorType.Email);
                    // Replaces SubjectVariables with a SubjectRule member and removes Subject.
                    // Nothing changes when the converted script is empty.
                    this.BuildParamXmlFormEmailNode(ruleData, parameter, subjectVariablesMember, subjectMember, "SubjectRule");

                    // Body
                    // get body node
                    var bodyMember = parameter.Member.Find(i => i.Name == "Body");
                    var tempBodyRule = bodyMember.Value;

                    // get body variables node
                    var bodyVariablesMember = parameter.Member.Find(i => i.Name == "BodyVariables");

                    VariableIdentityCollection bodyVariables = new VariableIdentityCollection();
                    foreach (Member member in bodyVariablesMember.SubMember)
                    {
                        if (!inputVariables.Contains(member.SubMember[0].Value))
                        {
                            inputVariables.Add(member.SubMember[0].Value);
                        }

                        bodyVariables.Add(new VariableIdentity
                        {
                            Id = member.SubMember[0].Value,
                            Name = member.SubMember[1].Value
                        });
                    }

                    // The body goes through the same conversion, with its own variable list, and
                    // ends up in a BodyRule member.
                    ruleData = ruleParser.ValidateAndConvertRuleToNewFormat(tempBodyRule, bodyVariables, RuleEditorType.Email);
                    this.BuildParamXmlFormEmailNode(ruleData, parameter, bodyVariablesMember, bodyMember, "BodyRule");

                }
            }

            // build the input variable nodes
            Parameter actualInputVariables = new Parameter();
            // Each id becomes an InputVariable entry, and its Value sub-member names the id as its
            // Value, Field and Source.
            actualInputVariables.Direction = "in";
            actualInputVariables.DataType = "Agility.Sdk.Model.Variables.InputVariable[]";
            actualInputVariables.Name = "inputVariables";
            actualInputVariables.Member = new MemberCollection();

            foreach (string inputVariable in inputVariables)
            {
                Member memberInputVariable = new Member();
                memberInputVariable.SubMember = new MemberCollection();
                memberInputVariable.MemberType = "Agility.Sdk.Model.Variables.InputVariable";

                // sub member id
                Member subMemberVariableId = new Member();
                subMemberVariableId.MemberType = "System.String";
                subMemberVariableId.Name = "Id";
                subMemberVariableId.Source = "inline";
                subMemberVariableId.Value = inputVariable;
                memberInputVariable.SubMember.Add(subMemberVariableId);

                // sub member value
                Member subMemberVariableValue = new Member()
                {
                    MemberType = "System.Object",
                    Name = "Value",
                    Value = inputVariable,
                    Field = inputVariable,
                    Source = inputVariable
                };

                memberInputVariable.SubMember.Add(subMemberVariableValue);
                actualInputVariables.Member.Add(memberInputVariable);
            }

            parameterEntity.param.Add(actualInputVariables);

            // The parameter list is serialized whole, including parameters this method did not
            // touch.
            string updatedParamXml = this.ConvertParametersToXml(parameterEntity);

            return updatedParamXml;
        }

        /// <summary>
        /// Validates the rule and convert to new format.
        /// </summary>
        /// <param name="parameterEntity">The parameter entity.</param>
        public void ValidateRuleAndConvertToNewFormat(parameters parameterEntity)
        {
            // Upgrades CMIS search parameters in place. The condition part of the query is split
            // off, and each {n} slot in it is filled with the converted rule of field n. The
            // fields parameter is then replaced by a searchCriteria Rule parameter, followed by a
            // variables parameter. A null argument changes nothing.
            if (parameterEntity != null)
            {
                Parameter ruleParameter = new Parameter();
                Parameter variableParameter = new Parameter();
                Rule ruleData = new Rule();
                ruleData.RuleType = RuleEditorType.Cmis;
                ruleData.Script = string.Empty;

                // The query parameter is found by a case-insensitive name. Its text is split after
                // the first WHERE: the query keeps everything up to and including WHERE, and the
                // rest becomes the rule script. A query without WHERE stays whole, with an empty script.
                Parameter queryParam = parameterEntity.param.Find(i => i.Name.ToUpperInvariant() == "Query".ToUpperInvariant());
                // The fresh parser does the XML round trips and UpgradeFields below, while this
                // instance runs the conversions.
                ConditionRuleParser parser = new ConditionRuleParser();
                if (queryParam != null && queryParam.Value.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    string queryStatement = queryParam.Value.Remove(queryParam.Value.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) + "WHERE".Length);
                    ruleData.Script = queryParam.Value.Remove(0, queryStatement.Length);
                    queryParam.Value = queryStatement;
                }

                Parameter fieldsParam = parameterEntity.param.Find(i => i.Name == "fields");
                if (fieldsParam != null)
                {
                    // memberInd is the position of the field, which is the n used by the {n} slots
                    // in the query text.
                    for (int memberInd = 0; memberInd < fieldsParam.Member.Count; memberInd++)
                    {
                        foreach (Member member in fieldsParam.Member[memberInd].SubMember)
                        {
                            if (member.Name == "Value")
                            {
                                // The field value is converted with no known variables, so its ids
                                // come from DetermineVariables. The resulting rule XML is then
                                // parsed back to get its script and inputs.
                                var ruleText = this.ValidateAndConvertRuleToNewFormat(member.Value, null, RuleEditorType.Cmis).RuleScript;
                                Rule fieldsRule = parser.TryParseRuleToNewFormat(ruleText);
                                // Quoted slots are replaced first so that their quotes disappear
                                // with them; the unquoted pass then catches the rest. Example:
                                // script " Name = '{0}'" with field 0 script ¬Cust¬ gives " Name =
                                // ¬Cust¬".
                                ruleData.Script = ruleData.Script.Replace("'{" + memberInd.ToString() + "}'", fieldsRule.Script.Trim());
                                ruleData.Script = ruleData.Script.Replace("{" + memberInd.ToString() + "}", fieldsRule.Script.Trim());

                                foreach (RuleInput input in fieldsRule.RuleInputs)
                                {
                                    if (!ruleData.RuleInputs.Any(i => i.Id == input.Id))
                                    {
                                        // An input takes its type from the MemberType of the Value
                                        // sub-member and is added only once per id.
                                        input.VariableType = VariableConverter.GetTypeOfValue(member.MemberType, VariableType.Empty);
                                        ruleData.RuleInputs.Add(input);
                                    }
                                }
                            }

                            // The field's Name value is also registered as an input so that
                            // UpgradeFields below can wrap it. Its type comes from the MemberType
                            // of the Name sub-member.
                            if (member.Name == "Name" && !ruleData.RuleInputs.Any(i => i.Id == member.Value))
                            {
                                VariableType type = VariableConverter.GetTypeOfValue(member.MemberType, VariableType.Empty);
                                ruleData.RuleInputs.Add(new RuleInput() { Id = member.Value, VariableType = type });
                            }
                        }
                    }
                }

                // UpgradeFields wraps in ¬ markers every space-separated word of the script that
                // equals an input id.
                Rule newRuleData = parser.UpgradeFields(ruleData);
                if (newRuleData != null)
                {
                    ruleData.Script = newRuleData.Script;
                    ruleData.RuleInputs.AddRange(newRuleData.RuleInputs);
                }

                ruleParameter = this.BuildRuleXmlForCMIS(ruleData);
                variableParameter = this.BuildVariableXmlForCMIS(ruleData);

                // The index of fieldsParam is read before the replace, so the variables parameter
                // lands directly after searchCriteria.
                int fieldParamIndex = parameterEntity.param.IndexOf(fieldsParam);
                parameterEntity.param.Replace(fieldsParam, ruleParameter);
                parameterEntity.param.Insert(fieldParamIndex + 1, variableParameter);
            }
        }

        /// <summary>
        /// Upgrades the rest service parameters.
        /// </summary>
        /// <param name="paramMappings">The parameter mappings.</param>
        public void UpgradeRestServiceParameters(parameters paramMappings)
        {
            // Upgrades the URL and body members of a REST parameter set. GetRestfulParamMembers
            // fills the three locals through ref from the parameter list. Ids are pulled from
            // _%INPUT_PREFIX%_..._%INPUT_POSTFIX%_ markers and kept only if they also appear among
            // the input-variable members.
            ArgumentValidator.ValidateForNotNull("paramMappings", paramMappings);

            MemberCollection memberInputVariables = new MemberCollection();
            Member memberUrl = new Member();
            Member memberBody = new Member();
            RestfulServiceHelper.GetRestfulParamMembers(paramMappings.param, ref memberInputVariables, ref memberUrl, ref memberBody);

            string url = memberBody.Value;
            string body = memberUrl.Value;
            RuleInputCollection ruleInputs = null;

            if (!string.IsNullOrWhiteSpace(url))
            {
                ruleInputs = new RuleInputCollection();
                StringCollection variables = this.ExtractVariableFromString(url, "_%INPUT_PREFIX%_", "_%INPUT_POSTFIX%_");
                // ruleInputs holds only the ids that occur both in the marked text and in the
                // input-variable members.
                ruleInputs = this.GetRuleInputs(memberInputVariables, variables);
                // Text that already deserializes as rule XML is left unchanged. Anything else is
                // rewritten by UpgradeRule with the RestService type, which swaps the markers for
                // ¬id¬.
                try
                {
                    this.TryParseRuleToNewFormat(memberBody.Value);
                }
                catch (InvalidOperationException)
                {
                    memberBody.Value = this.UpgradeRule(memberBody.Value, ruleInputs, RuleEditorType.RestService);
                }
            }

            if (!string.IsNullOrWhiteSpace(body))
            {
                ruleInputs = new RuleInputCollection();
                StringCollection variables = this.ExtractVariableFromString(body, "_%INPUT_PREFIX%_", "_%INPUT_POSTFIX%_");
                ruleInputs = this.GetRuleInputs(memberInputVariables, variables);
                try
                {
                    this.TryParseRuleToNewFormat(memberUrl.Value);
                }
                catch (InvalidOperationException)
                {
                    memberUrl.Value = this.UpgradeRule(memberUrl.Value, ruleInputs, RuleEditorType.RestService);
                }
            }
        }

        /// <summary>
        /// Converts the all bad rules.
        /// </summary>
        /// <param name="formActionCollection">The form action collection.</param>
        /// <param name="form">The form.</param>
        /// <param name="errors">The errors.</param>
        /// <param name="upgradeForm">if set to <c>true</c> [upgrade form].</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "This is required to have a bool for upgrading the form")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "upgradeForm", Justification = "This is a parameter passed and updated to use in the RuleUpgrade call class")]
        public void UpdateFormActionsRules(IEnumerable<FormAction> formActionCollection, Form form, RuleValidationErrorCollection errors, ref bool upgradeForm, bool isImport)
        {
            // Creates rule objects for legacy form actions that have none, and sets upgradeForm to
            // true whenever it changes one. Each action is handled in its own try block. On a
            // normal save a failure is recorded in errors and the loop continues; during import it
            // is rethrown as a user exception, which ends the loop.
            ArgumentValidator.ValidateForNotNull("formActionCollection", formActionCollection);
            ArgumentValidator.ValidateForNotNull("form", form);
            // All controls of the form are gathered once and shared by every lookup below.
            FormControlCollection allControls = form.GetAllControlsOfForm(true, true);

            // go thru all actions
            foreach (FormAction currentAction in formActionCollection)
            {
                try
                {
                    switch (currentAction.Identity.ActionType)
                    {
                        case FormActionType.BeginCondition:
                            BeginConditionAction begingCondition = currentAction as BeginConditionAction;
                            // Only actions with no RuleData and at least one firing condition are
                            // upgraded, so an action converted earlier is left alone.
                            if (begingCondition.RuleData == null && begingCondition.FiringCondition != null && begingCondition.FiringCondition.Count > 0)
                            {
                                // GenerateRulePlaceholders replaces rulePlaceholders. The next
                                // lines assign that field as the rule's inputs, and
                                // GetDisplayRuleText uses it to wrap ids, so these calls must run
                                // in this order.
                                this.GenerateRulePlaceholders(form, allControls, begingCondition.FiringCondition);
                                begingCondition.RuleData = new Rule();
                                begingCondition.RuleData.RuleType = RuleEditorType.BeingConditionAction;
                                begingCondition.RuleData.RuleInputs = this.rulePlaceholders;
                                begingCondition.RuleData.Script = this.GetDisplayRuleText(begingCondition.FiringCondition);
                                upgradeForm = true;
                            }

                            break;
                        case FormActionType.DisplayRule:
                            DisplayRuleAction dupDisplay = currentAction as DisplayRuleAction;
                            // A display rule with conditions but no RuleData is built the same way
                            // as a begin condition. One that already has RuleData is only
                            // re-checked when importing into document or folder forms.
                            if (dupDisplay.Rule != null && dupDisplay.Rule.RuleData == null && dupDisplay.Rule.Conditions.Count > 0)
                            {
                                this.GenerateRulePlaceholders(form, allControls, dupDisplay.Rule.Conditions);
                                dupDisplay.Rule.RuleData = new Rule();
                                dupDisplay.Rule.RuleData.RuleType = RuleEditorType.DisplayRuleAction;
                                dupDisplay.Rule.RuleData.RuleInputs = this.rulePlaceholders;
                                dupDisplay.Rule.RuleData.Script = this.GetDisplayRuleText(dupDisplay.Rule.Conditions);
                                upgradeForm = true;
                            }
                            else if (dupDisplay.Rule != null && dupDisplay.Rule.RuleData != null && Enums.IsDocumentOrFolderForm(form.FormType) && isImport)
                            {
                                // Verify and upgrade form action to handle choice control
                                Rule data = this.VerifyAndUpgradeFormActionRuleData(dupDisplay.Rule.RuleData, allControls, isImport, ref upgradeForm);
                                // upgradeForm is passed by ref, so
                                // VerifyAndUpgradeFormActionRuleData sets it when it wraps a combo
                                // box reference, and the rebuilt rule is then stored.
                                if (data != null && upgradeForm)
                                {
                                    dupDisplay.Rule.RuleData = data;
                                }
                            }

                            break;
                        case FormActionType.CalculationRule:
                            CalculationRuleAction calcAction = currentAction as CalculationRuleAction;
                            if (calcAction.CalculationRule != null && calcAction.CalculationRule.RuleData == null && calcAction.CalculationRule.Calculations.Count > 0)
                            {
                                calcAction.CalculationRule.RuleData = new Rule();
                                calcAction.CalculationRule.RuleData.RuleType = RuleEditorType.CalculationRuleAction;
                                calcAction.CalculationRule.RuleData.RuleInputs = new RuleInputCollection();
                                // A lone calculation whose id is the Current Date token keeps that
                                // token as the whole script, with no inputs. Every other
                                // calculation list is turned into text with placeholders.
                                if (calcAction.CalculationRule.Calculations.Count == 1 && calcAction.CalculationRule.Calculations[0].Id == "&lt;Start&gt;Current Date&lt;End&gt;")
                                {
                                    calcAction.CalculationRule.RuleData.Script = "&lt;Start&gt;Current Date&lt;End&gt;";
                                }
                                else
                                {
                                    // The script is built first because that call also refills
                                    // rulePlaceholders, which the next line reads.
                                    calcAction.CalculationRule.RuleData.Script = this.GenerateRulePlaceholdersAndGetRuleText(form, allControls, calcAction.CalculationRule.Calculations);
                                    calcAction.CalculationRule.RuleData.RuleInputs = this.rulePlaceholders;
                                }

                                upgradeForm = true;
                            }

                            break;
                        case FormActionType.RESTfulService:
                            RestfulServiceAction restAction = currentAction as RestfulServiceAction;
                            // REST actions are not gated on missing RuleData. Their URL and body
                            // are each tested for rule XML on every pass.
                            if (restAction.Method != null)
                            {
                                ParameterCollection parameterCollection = new ParameterCollection();
                                parameterCollection = restAction.Method.Parameters;

                                if (parameterCollection.Count > 0)
                                {
                                    MemberCollection memberInputVariables = null;
                                    Member memberUrl = null;
                                    Member memberBody = null;
                                    RestfulServiceHelper.GetRestfulParamMembers(parameterCollection, ref memberInputVariables, ref memberBody, ref memberUrl);

                                    if (memberUrl != null)
                                    {
                                        string url = memberUrl.Value;

                                        // A URL that already deserializes as rule XML is kept.
                                        // Otherwise it is rebuilt with placeholders and stored as
                                        // serialized rule XML.
                                        try
                                        {
                                            this.TryParseRuleToNewFormat(url);
                                        }
                                        catch (InvalidOperationException)
                                        {
                                            if (!string.IsNullOrWhiteSpace(url))
                                            {
                                                // GenerateRestfulServiceRulePlaceholders also
                                                // replaces rulePlaceholders with the ids found in
                                                // this value.
                                                Rule data = this.GenerateRestfulServiceRulePlaceholders(form, allControls, url);
                                                memberUrl.Value = this.SerializeRule(data);
                                            }

                                            // upgradeForm is set here even when the value was
                                            // blank and nothing was rebuilt.
                                            upgradeForm = true;
                                        }
                                    }

                                    if (memberBody != null)
                                    {
                                        string body = memberBody.Value;

                                        try
                                        {
                                            this.TryParseRuleToNewFormat(body);
                                        }
                                        catch (InvalidOperationException)
                                        {
                                            if (!string.IsNullOrWhiteSpace(body))
                                            {
                                                Rule data = this.GenerateRestfulServiceRulePlaceholders(form, allControls, body);
                                                memberBody.Value = this.SerializeRule(data);
                                            }

                                            upgradeForm = true;
                                        }
                                    }
                                }
                            }

                            break;
                    }
                }
                catch (Exception ex)
                {
                    // support validating action rules when forms are imported
                    if (!isImport)
                    {
                        // Outside import, the error names the form and the action, and the loop
                        // moves on to the next action.
                        RuleValidationError error = new RuleValidationError();
                        error.FormIdentity = form.FormIdentity;
                        error.FormActionIdentity = currentAction.Identity;
                        error.ErrorMessage = ex.Message;
                        errors.Add(error);
                    }
                    else
                    {
                        // During import, the first failure aborts the whole update with a
                        // user-facing error.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ImportFormFailedDueToRuleException, null, currentAction.Identity.Name, form.FormIdentity.Version, form.FormIdentity.Name, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the parameter supporting information.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <returns>Activity preconditions.</returns>
        public ActivityPreconditionCollection GetActivityPreconditionInputs(Rule rule)
        {
            // Turns a precondition script back into ActivityPrecondition rows. The script is split
            // into conditions, and each row carries its parentheses, logical operator, position
            // and operator symbol. Id and Value are each resolved to an event or a variable. A
            // side that resolves to neither is stored as LiteralValue, so when both sides are
            // literal, the text of Value wins.
            ArgumentValidator.ValidateForNotNull("rule", rule);
            ActivityPreconditionCollection preConditions = new ActivityPreconditionCollection();
            ConditionCollection conditionCollection = new ConditionCollection();
            conditionCollection = this.BuildRuleCondition(rule.Script);

            // Else build the display row
            if (conditionCollection != null && conditionCollection.Count > 0)
            {
                foreach (Condition pre in conditionCollection)
                {
                    ActivityPrecondition node = new ActivityPrecondition
                    {
                        CloseBrackets = pre.EndParenthesis,
                        LogOperator = pre.LogicalOperator,
                        OpenBrackets = pre.StartParenthesis,
                        Position = (short)conditionCollection.IndexOf(pre)
                    };

                    // Condition operators arrive in spaced form, such as GREATER THAN, and are
                    // mapped to symbols such as >.
                    node.Operator = this.GetOperatorString(pre.Operator);

                    if (pre.Id != null)
                    {
                        // VariableFound also fills the node's Event or Variable when it resolves
                        // the id.
                        if (!this.VariableFound(pre.Id, rule.RuleInputs, node))
                        {
                            node.LiteralValue = pre.Id;
                        }
                    }

                    if (pre.Value != null)
                    {
                        if (!this.VariableFound(pre.Value, rule.RuleInputs, node))
                        {
                            node.LiteralValue = pre.Value;
                        }
                    }

                    preConditions.Add(node);
                }
            }

            return preConditions;
        }

        /// <summary>
        /// We need to do something before parsing the rule:   change fields, variables, parameters, medatadata, custom action field name etc names.
        /// </summary>
        /// <param name="oldRule">The old rule.</param>
        /// <returns>The new rule.</returns>
        public Rule UpgradeFields(Rule oldRule)
        {
            // Rebuilds the script word by word, splitting on single spaces, and wraps in ¬ each
            // word that equals an input id after trimming. Example: "Name = Cust" with input Cust
            // gives " Name = ¬Cust¬", including the leading space. Consecutive spaces yield empty
            // words, and each adds one more space. A null rule gives a new Rule with nothing set.
            Rule newRule = new Rule();
            if (oldRule != null)
            {
                string[] arr = oldRule.Script.Trim().Split(new char[] { ' ' });

                for (int index = 0; index < arr.Length; index++)
                {
                    string field = arr[index];
                    if (oldRule.RuleInputs.Any(i => i.Id.Trim() == field.Trim()))
                    {
                        newRule.Script = newRule.Script + " ¬" + field.Trim() + "¬";
                    }
                    else
                    {
                        newRule.Script = newRule.Script + " " + field.Trim();
                    }
                }
            }

            return newRule;
        }

        /// <summary>
        /// This method verify and upgrade the rule context based on controls
        /// This is invoked during form-import.
        /// </summary>
        /// <param name="actionRule">Rule that needs be verified and upgraded</param>
        /// <param name="formControls">Collection of form controls</param>
        /// <param name="isImport">Set to true if sync is caused by form import operation, else false</param>
        /// <param name="upgradeForm">Flag to indicate the form needs be upgraded</param>
        /// <returns>Newly generated rule object</returns>
        public Rule VerifyAndUpgradeFormActionRuleData(Rule actionRule, FormControlCollection formControls, bool isImport, ref bool upgradeForm)
        {
            // Copies the rule and re-tokenizes its script. Each Control.Property token whose
            // control is a CaptureComboBox becomes a ¬token¬ string input, and upgradeForm is set.
            // Other tokens are mapped back through the literal and operator dictionaries, and all
            // tokens are joined with single spaces. Returns null when the script is empty.
            ArgumentValidator.ValidateForNotNull("actionRule", actionRule);
            Rule newRule = null;
            if (!string.IsNullOrEmpty(actionRule.Script))
            {
                // A new Rule with its own RuleInputs collection is built, so the combo box inputs
                // added below go into that collection and not into actionRule.RuleInputs.
                newRule = new Rule { RuleInputs = new RuleInputCollection(), Script = actionRule.Script, RuleType = actionRule.RuleType };
                if (actionRule.RuleInputs.Count > 0)
                {
                    newRule.RuleInputs.AddRange(actionRule.RuleInputs);
                }

                RuleParser parser = new RuleParser();
                parser.RuleText = newRule.Script.Trim();
                // Import passes false to ValidateAndStripLiterals and other callers pass true;
                // RuleParser defines what the flag does.
                if (isImport)
                {
                    parser.ValidateAndStripLiterals(false);
                }
                else
                {
                    parser.ValidateAndStripLiterals(true);
                }

                parser.PrepareRuleForParsing();

                // Now loop thru to fix the variables
                string[] tokens = parser.Tokens;
                for (int i = 0; i < tokens.Length; i++)
                {
                    string token = tokens[i];
                    // Dotted tokens not already wrapped in ¬ are read as control references. A
                    // dotted token whose control is not a combo box is kept unchanged and does not
                    // go through the dictionary mapping of the else branch.
                    if (!string.IsNullOrEmpty(token) && token.Contains(".") && !token.Contains('¬'))
                    {
                        // this must be control variable
                        string controlName = token.Split('.')[0];
                        FormControl control = formControls.Find(x => x.Name == controlName);
                        if (control != null && control.ControlType == FormControlType.CaptureComboBox)
                        {
                            newRule.RuleInputs.AddUnique(new RuleInput { Id = token, Scope = Enums.GetFormControlSourceType(control.ControlType), VariableType = VariableType.String });
                            tokens[i] = $"¬{token}¬";
                            upgradeForm = true;
                        }
                    }
                    else
                    {
                        // The four lookups run one after another on the same token, so a value
                        // produced by one dictionary is looked up again in the next.
                        tokens[i] = parser.Literals.ContainsKey(tokens[i]) ? parser.Literals[tokens[i]] : tokens[i];
                        tokens[i] = parser.ArithmeticOperator.ContainsKey(tokens[i]) ? parser.ArithmeticOperator[tokens[i]] : tokens[i];
                        tokens[i] = parser.ComparisonOperator.ContainsKey(tokens[i]) ? parser.ComparisonOperator[tokens[i]] : tokens[i];
                        tokens[i] = parser.LogicalOperator.ContainsKey(tokens[i]) ? parser.LogicalOperator[tokens[i]] : tokens[i];
                    }
                }

                // Tokens are joined with single spaces, so the original spacing of the script is
                // not kept.
                newRule.Script = string.Join(" ".ToString(CultureInfo.InvariantCulture), tokens);
            }

            return newRule;
        }

        /// <summary>
        /// Builds the rule XML for CMIS.
        /// </summary>
        /// <param name="ruleData">The rule data.</param>
        /// <returns>A parameter object for building XML.</returns>
        private Parameter BuildRuleXmlForCMIS(Rule ruleData)
        {
            // Builds the searchCriteria parameter with Script, RuleInputs and RuleType members.
            // Each input gets an Id, a Scope fixed at 0 and a RuleInputType that holds the numeric
            // VariableType. With no script, the parameter is returned with no members.
            Parameter tempParameter = new Parameter();
            tempParameter.Direction = "in";
            tempParameter.DataType = "Agility.Sdk.Model.Rules.Rule";
            tempParameter.Selection = false;
            tempParameter.Name = "searchCriteria";
            tempParameter.Source = string.Empty;
            tempParameter.Field = string.Empty;
            tempParameter.Value = string.Empty;
            tempParameter.Member = new MemberCollection();
            if (ruleData != null && !string.IsNullOrEmpty(ruleData.Script))
            {
                Member memberScript = new Member();
                memberScript.Name = "Script";
                memberScript.Source = "inline";
                memberScript.MemberType = "System.String";
                memberScript.Value = ruleData.Script;
                memberScript.Selection = false;
                memberScript.Index = 0;
                tempParameter.Member.Add(memberScript);

                Member memberRuleInputs = new Member();
                memberRuleInputs.MemberType = "Agility.Sdk.Model.Rules.RuleInput[]";
                memberRuleInputs.Name = "RuleInputs";
                memberRuleInputs.Selection = false;
                memberRuleInputs.Index = 0;
                MemberCollection subMembers = new MemberCollection();

                foreach (RuleInput currentRuleInput in ruleData.RuleInputs)
                {
                    Member subMember = new Member();
                    subMember.MemberType = "Agility.Sdk.Model.Rules.RuleInput";
                    subMember.Selection = false;
                    subMember.Index = 0;

                    Member memberId = new Member();
                    memberId.Name = "Id";
                    memberId.MemberType = "System.String";
                    memberId.Selection = false;
                    memberId.Index = 0;
                    memberId.Value = currentRuleInput.Id;
                    memberId.Source = "inline";
                    subMember.SubMember.Add(memberId);

                    Member memberScope = new Member();
                    memberScope.Name = "Scope";
                    memberScope.MemberType = "System.Int16";
                    memberScope.Selection = false;
                    memberScope.Index = 0;
                    memberScope.Value = "0";
                    memberScope.Source = "inline";
                    subMember.SubMember.Add(memberScope);

                    Member memberType = new Member();
                    memberType.Name = "RuleInputType";
                    memberType.MemberType = "System.Int16";
                    memberType.Selection = false;
                    memberType.Index = 0;
                    // The enum is written as its Int16 value in invariant culture, matching the
                    // System.Int16 member type.
                    memberType.Value = Convert.ToString((short)currentRuleInput.VariableType, CultureInfo.InvariantCulture);
                    memberType.Source = "inline";
                    subMember.SubMember.Add(memberType);

                    subMembers.Add(subMember);
                }

                memberRuleInputs.SubMember = subMembers;
                tempParameter.Member.Add(memberRuleInputs);

                Member memberRuleType = new Member();
                memberRuleType.Name = "RuleType";
                memberRuleType.Source = "inline";
                memberRuleType.MemberType = "System.Int16";
                memberRuleType.Value = "9"; // hard coded here, for a command, as this will always be cmis
                memberRuleType.Selection = false;
                memberRuleType.Index = 0;
                tempParameter.Member.Add(memberRuleType);
            }

            return tempParameter;
        }

        /// <summary>
        /// Builds the variable XML for CMIS.
        /// </summary>
        /// <param name="ruleData">The rule data.</param>
        /// <returns>A parameter object for building XML.</returns>
        private Parameter BuildVariableXmlForCMIS(Rule ruleData)
        {
            // Produces one VariableValue3 entry per rule input, in input order. The Value
            // sub-member gets the input id as both Source and Field and has no Value of its own.
            // ruleData must not be null.
            Parameter tempParameter = new Parameter();
            tempParameter.Direction = "in";
            tempParameter.DataType = "Agility.Sdk.Model.Variables.VariableValue3[]";
            tempParameter.Selection = false;
            tempParameter.Name = "variables";
            tempParameter.Source = string.Empty;
            tempParameter.Field = string.Empty;
            tempParameter.Value = string.Empty;
            tempParameter.Member = new MemberCollection();
            foreach (RuleInput input in ruleData.RuleInputs)
            {
                Member memberVariable = new Member();
                memberVariable.SubMember = new MemberCollection();
                memberVariable.MemberType = "Agility.Sdk.Model.Variables.VariableValue3";

                Member idSubMember = new Member();
                idSubMember.MemberType = "System.String";
                idSubMember.Name = "Id";
                idSubMember.Source = "inline";
                idSubMember.Value = input.Id;
                memberVariable.SubMember.Add(idSubMember);

                Member valueSubMember = new Member();
                valueSubMember.MemberType = "System.Object";
                valueSubMember.Name = "Value";
                valueSubMember.Source = valueSubMember.Field = input.Id;
                memberVariable.SubMember.Add(valueSubMember);
                tempParameter.Member.Add(memberVariable);
            }

            return tempParameter;
        }

        /// <summary>
        /// Determines whether [is variable found] [the specified condition id].
        /// </summary>
        /// <param name="conditionId">The condition id.</param>
        /// <param name="ruleInputs">The rule inputs.</param>
        /// <param name="preCondition">The pre condition.</param>
        /// <returns><c>true</c> if variable found, otherwise <c>false</c>.</returns>
        private bool VariableFound(string conditionId, RuleInputCollection ruleInputs, ActivityPrecondition preCondition)
        {
            // Find which variable was passed
            if (!string.IsNullOrEmpty(conditionId))
            {
                // Strips the ¬ markers, then checks the two fixed suffixes before the inputs. An
                // id ending with the suffix written for ¶C becomes an event with Scope 1, and one
                // ending with the ¶P suffix becomes an event with Scope 0, each with the suffix
                // removed. Otherwise the id must exactly match a rule input to become a variable.
                // Null or empty ids return false.
                string varId = conditionId.Replace("¬", string.Empty);
                if (varId.EndsWith("_1377275FC84A43309CA2D77814FE36C4", StringComparison.OrdinalIgnoreCase))
                {
                    varId = varId.Replace("_1377275FC84A43309CA2D77814FE36C4", string.Empty);
                    preCondition.Event = new Model.Events.EventIdentity() { Name = varId, DisplayName = varId, Scope = 1 };
                    return true;
                }
                else if (varId.EndsWith("_0F9DBFA9754D4A90A74E926D53924FFC", StringComparison.OrdinalIgnoreCase))
                {
                    varId = varId.Replace("_0F9DBFA9754D4A90A74E926D53924FFC", string.Empty);
                    preCondition.Event = new Model.Events.EventIdentity() { Name = varId, DisplayName = varId, Scope = 0 };
                    return true;
                }
                else
                {
                    RuleInput ruleInput = ruleInputs.FirstOrDefault(item => item.Id == varId);
                    if (ruleInput != null)
                    {
                        preCondition.Variable = new VariableIdentity() { Id = ruleInput.Id, Name = ruleInput.Id };
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the rule condition.
        /// </summary>
        /// <param name="tempRuleText">The temporary rule text.</param>
        /// <returns>New rule conditions.</returns>
        private ConditionCollection BuildRuleCondition(string tempRuleText)
        {
            // Normalizes the operators, then returns one literal condition for a bare True or
            // False in any case, or splits the text into conditions. Blank text gives an empty
            // collection.
            ConditionCollection newRuleConditions = new ConditionCollection();

            // If there are no conditions, Display Rule is always True
            if (!string.IsNullOrWhiteSpace(tempRuleText))
            {
                tempRuleText = this.ReplaceCharacters(tempRuleText);

                // Check if rule is only true/false if so, the condition row may be full
                if (tempRuleText.Trim().ToUpper(CultureInfo.InvariantCulture) == "True".ToUpper(CultureInfo.InvariantCulture) ||
                    tempRuleText.Trim().ToUpper(CultureInfo.InvariantCulture) == "False".ToUpper(CultureInfo.InvariantCulture))
                {
                    newRuleConditions.Add(this.BuildTrueFalseCondition(tempRuleText.Trim()));
                }
                else
                {
                    // Else build the display row
                    newRuleConditions = this.GetConditionsFromRuleText(tempRuleText);
                }
            }

            return newRuleConditions;
        }

        /// <summary>
        /// Replaces the characters.
        /// </summary>
        /// <param name="tempText">The temporary text.</param>
        /// <returns>Rule text.</returns>
        private string ReplaceCharacters(string tempText)
        {
            // Replaces symbol operators with word tokens. The order matters because longer symbols
            // must be replaced before their parts. Example: if = ran before >=, "a >= 1" would
            // become "a >EQUALS 1" and then "a GREATER_THANEQUALS 1". With this order, "A >= 5 &&
            // B <> 2" becomes "A GREATER_EQUALS 5 AND B NOT_EQUALS 2".
            tempText = tempText.Replace(">=", "GREATER_EQUALS");
            tempText = tempText.Replace("<=", "LESSER_EQUALS");
            tempText = tempText.Replace("!=", "NOT_EQUALS");
            tempText = tempText.Replace("==", "EQUALS");
            tempText = tempText.Replace("=", "EQUALS");
            tempText = tempText.Replace("<>", "NOT_EQUALS");
            tempText = tempText.Replace(">", "GREATER_THAN");
            tempText = tempText.Replace("<", "LESSER_THAN");
            tempText = tempText.Replace("&&", "AND");
            tempText = tempText.Replace("&", "AND");
            tempText = tempText.Replace("||", "OR");

            // Lowercase or mixed-case and/or surrounded by single spaces is uppercased, so the
            // splitter only has to look for " AND " and " OR ".
            Regex regexAnd = new Regex(@" [Aa][Nn][Dd] ", RegexOptions.IgnoreCase);
            tempText = regexAnd.Replace(tempText, " AND ");

            Regex regexOr = new Regex(@" [Oo][Rr] ", RegexOptions.IgnoreCase);
            tempText = regexOr.Replace(tempText, " OR ");

            return tempText;
        }

        /// <summary>
        /// Builds the true false condition.
        /// </summary>
        /// <param name="conditionText">The condition text.</param>
        /// <returns>New condition instance.</returns>
        private Condition BuildTrueFalseCondition(string conditionText)
        {
            // A bare True or False becomes a single inline condition with no Id or operator, and
            // the text is kept as Value.
            Condition rowData = new Condition
            {
                Source = ValueSource.NotSet,
                Id = string.Empty,
                Operator = string.Empty,
                Value = conditionText,
                ControlType = SourceControlType.Inline
            };

            return rowData;
        }

        /// <summary>
        /// Gets the conditions from rule text.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        /// <returns>New conditions.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        private ConditionCollection GetConditionsFromRuleText(string ruleText)
        {
            ConditionCollection conditions = new ConditionCollection();
            if (!string.IsNullOrEmpty(ruleText))
            {
                // Each connector is turned into a marker, and the text is split just after it, so
                // the piece before the split keeps a marker telling which connector followed.
                // Example: "A EQUALS 1 AND B EQUALS 2" becomes "A EQUALS 1~¬AND~¬B EQUALS 2" and
                // splits into "A EQUALS 1~¬" and "B EQUALS 2". The trailing ~¬ later sets
                // LogicalOperator to AND; OR uses ¬~ the same way.
                ruleText = ruleText.Replace(" AND ", "~¬AND~¬").Replace(" OR ", "¬~OR¬~");
                string[] delimiter = { "AND~¬", "OR¬~" };
                string[] arr = ruleText.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                if (arr.Length > 0)
                {
                    foreach (var cond in arr)
                    {
                        conditions.Add(this.PopulateConditionClass(cond));
                    }
                }
            }

            return conditions;
        }

        /// <summary>
        /// Populates the class structure.
        /// </summary>
        /// <param name="conditionstring">The conditionstring.</param>
        /// <returns>New condition.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        private Condition PopulateConditionClass(string conditionstring)
        {
            // Splits one condition into optional leading parentheses, Id, operator, Value and
            // trailing parentheses, and reads the connector marker left by
            // GetConditionsFromRuleText. Example: "((Age GREATER_THAN 18))~¬" gives
            // StartParenthesis ((, Id Age, Operator GREATER THAN, Value 18, EndParenthesis )) and
            // LogicalOperator AND. Null or empty input returns null.
            string[] condArray;
            Condition condition = null;
            string currentOperator = string.Empty;
            string remainingParenStr = string.Empty;
            if (!string.IsNullOrEmpty(conditionstring) && conditionstring.Length != 0)
            {
                conditionstring = conditionstring.Trim();
                currentOperator = this.GetCurrentOperator(conditionstring);
                condition = new Condition();
                // IndexOf of an empty operator is 0, so a piece with no recognized operator fails
                // this test and comes back as an empty Condition rather than null. A piece that
                // starts with its operator does the same.
                if (conditionstring.IndexOf(currentOperator, StringComparison.OrdinalIgnoreCase) > 0)
                {
                    // Regex.Split uses the operator as a pattern and ignores case. Only the first
                    // two pieces are read, so any text after a second occurrence of the operator
                    // is dropped.
                    condArray = Regex.Split(conditionstring, currentOperator, RegexOptions.IgnoreCase);
                    if (condArray[1].IndexOf("¬~") >= 0)
                    {
                        condition.LogicalOperator = "OR";
                    }
                    else if (condArray[1].IndexOf("~¬") >= 0)
                    {
                        condition.LogicalOperator = "AND";
                    }

                    // check any start parenthesis
                    remainingParenStr = string.Empty;
                    string id = condArray[0].Trim();
                    if (id.StartsWith("(", StringComparison.OrdinalIgnoreCase))
                    {
                        // Leading ( characters, with any spaces between them, are counted up to
                        // the first other character and then removed from the front of the Id.
                        for (int i = 0; i < condArray[0].Length; i++)
                        {
                            if (id[i] == '(')
                            {
                                remainingParenStr += "(";
                            }
                            else if (id[i] != ' ')
                            {
                                break;
                            }
                        }

                        condition.StartParenthesis = remainingParenStr;
                        condition.Id = id.Remove(0, remainingParenStr.Length).Trim();
                    }
                    else
                    {
                        condition.Id = id;
                    }

                    // Underscores become spaces, for example NOT_EQUALS becomes NOT EQUALS, which
                    // is the form GetOperatorString maps to symbols.
                    condition.Operator = currentOperator.Replace("_", " ");
                    remainingParenStr = string.Empty;
                    // Both connector markers are removed from the value before trailing )
                    // characters are counted back from the end.
                    string value = condArray[1].Replace("~¬", string.Empty).Replace("¬~", string.Empty).Trim();
                    if (value.EndsWith(")", StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = value.Length - 1; i >= 0; i--)
                        {
                            if (value[i] == ')')
                            {
                                remainingParenStr += ")";
                            }
                            else if (value[i] != ' ')
                            {
                                break;
                            }
                        }

                        condition.EndParenthesis = remainingParenStr;
                        string str3 = value.Remove(value.Length - remainingParenStr.Length);
                        condition.Value = str3.Trim();
                    }
                    else
                    {
                        condition.Value = value;
                    }
                }
            }

            return condition;
        }

        /// <summary>
        /// Gets the current operator.
        /// </summary>
        /// <param name="conditionString">The condition string.</param>
        /// <returns>Operator.</returns>
        private string GetCurrentOperator(string conditionString)
        {
            // Returns the first operator token found after position 0. Order matters: NOT_EQUALS,
            // GREATER_EQUALS and LESSER_EQUALS all contain EQUALS, so EQUALS is tested after them,
            // and NOT LIKE is tested before LIKE. Matching is case-sensitive except for
            // STARTSWITH, which is returned in lowercase. LIKE and NOT LIKE are recognized only in
            // all-upper or all-lower case. An empty string means no operator was found.
            if (conditionString.IndexOf("NOT_EQUALS", StringComparison.CurrentCulture) > 0)
            {
                return "NOT_EQUALS";
            }
            else if (conditionString.IndexOf("GREATER_EQUALS", StringComparison.CurrentCulture) > 0)
            {
                return "GREATER_EQUALS";
            }
            else if (conditionString.IndexOf("LESSER_THAN", StringComparison.CurrentCulture) > 0)
            {
                return "LESSER_THAN";
            }
            else if (conditionString.IndexOf("GREATER_THAN", StringComparison.CurrentCulture) > 0)
            {
                return "GREATER_THAN";
            }
            else if (conditionString.IndexOf("LESSER_EQUALS", StringComparison.CurrentCulture) > 0)
            {
                return "LESSER_EQUALS";
            }
            else if (conditionString.IndexOf("EQUALS", StringComparison.CurrentCulture) > 0)
            {
                return "EQUALS";
            }
            else if (conditionString.IndexOf("NOT LIKE", StringComparison.CurrentCulture) > 0)
            {
                return "NOT LIKE";
            }
            else if (conditionString.IndexOf("not like", StringComparison.CurrentCulture) > 0)
            {
                return "not like";
            }
            else if (conditionString.IndexOf("LIKE", StringComparison.CurrentCulture) > 0)
            {
                return "LIKE";
            }
            else if (conditionString.IndexOf("like", StringComparison.CurrentCulture) > 0)
            {
                return "like";
            }
            else if (conditionString.IndexOf("STARTSWITH", StringComparison.CurrentCultureIgnoreCase) > 0)
            {
                return "startswith";
            }

            return string.Empty;
        }

        /// <summary>
        /// Serializes the rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <returns>XML as string.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "This is ok")]
        private string SerializeRule(Rule rule)
        {
            // Serializes a Rule to an XML string in the same form UpgradeRule produces, so
            // TryParseRuleToNewFormat accepts the output. rule must not be null, since GetType is
            // called on it.
            string ruleXml = string.Empty;

            XmlSerializer ser = new XmlSerializer(rule.GetType());
            using (StringWriter textWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter))
                {
                    ser.Serialize(xmlWriter, rule);
                    ruleXml = textWriter.ToString();
                }
            }

            return ruleXml;
        }

        /// <summary>
        /// Gets the rule inputs.
        /// </summary>
        /// <param name="memberInputVariables">The member input variables.</param>
        /// <param name="variables">The variables.</param>
        /// <returns>Returns rule inputs.</returns>
        private RuleInputCollection GetRuleInputs(MemberCollection memberInputVariables, StringCollection variables)
        {
            // Keeps, in member order, each input-variable member whose id, taken from its first
            // sub-member, occurs among the extracted variable names. AddUnique drops repeats.
            RuleInputCollection resultRuleInputs = new RuleInputCollection();
            foreach (Member memberInput in memberInputVariables)
            {
                string ruleInputId = memberInput.SubMember[0].Value;
                if (!string.IsNullOrEmpty(variables.Find(x => x == ruleInputId)))
                {
                    RuleInput ruleInputPlaceHolder = new RuleInput();
                    ruleInputPlaceHolder.Id = ruleInputId;
                    resultRuleInputs.AddUnique(ruleInputPlaceHolder);
                }
            }

            return resultRuleInputs;
        }

        /// <summary>
        /// Extracts the variable from string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="startValue">The start value.</param>
        /// <param name="endValue">The end value.</param>
        /// <returns>New variables.</returns>
        private StringCollection ExtractVariableFromString(string text, string startValue, string endValue)
        {
            // Returns, in order, the text between each start marker and the next end marker,
            // matching the markers case-insensitively. Example:
            // "a/_%INPUT_PREFIX%_Id1_%INPUT_POSTFIX%_/b" gives Id1. After each hit the search
            // restarts past that end marker, and the loop ends when either marker is missing.
            StringCollection variables = new StringCollection();
            int foundPrefix = 0;
            int foundPostfix = 0;
            bool variableFound = false;
            while (!variableFound)
            {
                foundPrefix = text.IndexOf(startValue, StringComparison.OrdinalIgnoreCase);
                foundPostfix = text.IndexOf(endValue, StringComparison.OrdinalIgnoreCase);
                if (foundPrefix != -1 && foundPostfix != -1)
                {
                    variables.Add(text.Substring(foundPrefix + startValue.Length, foundPostfix - foundPrefix - startValue.Length));
                    text = text.Substring(foundPostfix + endValue.Length);
                }
                else
                {
                    variableFound = true;
                }
            }

            return variables;
        }

        /// <summary>
        /// Generate rule placeholders.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="formControls">The form controls.</param>
        /// <param name="conditionCollection">The condition collection.</param>
        private void GenerateRulePlaceholders(Form form, FormControlCollection formControls, ConditionCollection conditionCollection)
        {
            // Rebuilds rulePlaceholders from scratch for one condition list. Each condition's Id
            // is looked up under the source implied by its ControlType, and its Value under its
            // Source; only the lookup for that one source runs. Ids found neither way are not
            // added, and AddUnique keeps one entry per input.
            this.rulePlaceholders = new RuleInputCollection();
            foreach (Condition currentCondition in conditionCollection)
            {
                bool considerSource = true;

                // Id can be Control, FormVariable, or Site Variable
                RuleInput ruleInput = this.FindRuleVariable(currentCondition.Id, form, formControls, this.GetSourceTypeFromControlType(currentCondition.ControlType), considerSource);
                if (!string.IsNullOrEmpty(ruleInput.Id))
                {
                    this.rulePlaceholders.AddUnique(ruleInput);
                }

                // Value can be inline or a control on the form
                RuleInput ruleInput2 = this.FindRuleVariable(currentCondition.Value, form, formControls, currentCondition.Source, considerSource);
                if (!string.IsNullOrEmpty(ruleInput2.Id))
                {
                    this.rulePlaceholders.AddUnique(ruleInput2);
                }
            }
        }

        /// <summary>
        /// Converts the ValueSource to SourceControlType.
        /// </summary>
        /// <param name="sourceControlType">Type of the source control.</param>
        /// <returns>A ValueSource.</returns>
        private ValueSource GetSourceTypeFromControlType(SourceControlType sourceControlType)
        {
            // Only FormVariable, SiteVariable and Inline have a matching ValueSource. Every other
            // control type, including None, maps to Form, so its id is searched among the
            // controls.
            ValueSource type = ValueSource.Form;
            switch (sourceControlType)
            {
                case SourceControlType.FormVariable:
                    type = ValueSource.FormVariable;
                    break;
                case SourceControlType.SiteVariable:
                    type = ValueSource.SiteVariable;
                    break;
                case SourceControlType.Inline:
                    type = ValueSource.Inline;
                    break;
                default:
                    type = ValueSource.Form;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Generates the restful service rule placeholders.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="formControls">The form controls.</param>
        /// <param name="urlParams">The URL parameters.</param>
        /// <returns>New rule instance.</returns>
        private Rule GenerateRestfulServiceRulePlaceholders(Form form, FormControlCollection formControls, string urlParams)
        {
            // Turns a legacy REST URL or body into a RestServiceAction rule and replaces
            // rulePlaceholders. Marked ids are collected first. Then the markers and all spaces
            // are removed, and /?format=json, wherever it appears, is moved to the end. Example:
            // "api/ v1/_%INPUT_PREFIX%_Id_%INPUT_POSTFIX%_/?format=json", where Id is a control,
            // becomes "api/v1/¬Id¬/?format=json".
            Rule generatedRule = new Rule();
            this.rulePlaceholders = new RuleInputCollection();
            bool isJsonFormat = false;
            StringCollection prefix = this.ExtractVariableFromString(urlParams, "_%INPUT_PREFIX%_", "_%INPUT_POSTFIX%_");

            // clean the old values
            urlParams = urlParams.Replace("_%INPUT_PREFIX%_", string.Empty);
            urlParams = urlParams.Replace("_%INPUT_POSTFIX%_", string.Empty);

            // now trim empty spaces present.
            if (urlParams.Contains("/?format=json"))
            {
                isJsonFormat = true;
                urlParams = urlParams.Replace("/?format=json", string.Empty);
            }

            // Splitting on single spaces and joining the trimmed pieces deletes every space, and
            // also trims other whitespace at the edges of each piece.
            string[] lstToRemoveEmptySpaces = new string[] { " " };
            string[] storeResult;
            storeResult = urlParams.Split(lstToRemoveEmptySpaces, StringSplitOptions.None);
            if (storeResult != null && storeResult.Length > 0)
            {
                StringBuilder newUrlText = new StringBuilder();
                foreach (string item in storeResult)
                {
                    newUrlText.Append(item.Trim());
                }

                urlParams = newUrlText.ToString();
            }
            else
            {
                urlParams = urlParams.Trim();
            }

            if (isJsonFormat)
            {
                urlParams = urlParams + "/?format=json";
            }

            if (prefix.Count > 0)
            {
                foreach (string value in prefix)
                {
                    // Source is ignored here. Each id is looked up among session variables, form
                    // variables, control names and control properties, in that order, and the
                    // first hit wins.
                    bool considerSource = false;

                    // Id can be Control, FormVariable, or Site Variable
                    RuleInput ruleInput = this.FindRuleVariable(value, form, formControls, ValueSource.Form, considerSource);
                    if (!string.IsNullOrEmpty(ruleInput.Id))
                    {
                        // Uses Add, not AddUnique, so an id marked twice appears twice in
                        // RuleInputs.
                        this.rulePlaceholders.Add(ruleInput);
                    }
                }
            }

            if (this.rulePlaceholders != null && this.rulePlaceholders.Count > 0)
            {
                generatedRule.Script = this.ReplaceAnyVariablesFound(urlParams);
            }
            else
            {
                generatedRule.Script = urlParams;
            }

            // Setting the rule type so that the rule will know what type it is and how to handle it.
            generatedRule.RuleType = RuleEditorType.RestServiceAction;
            generatedRule.RuleInputs = this.rulePlaceholders;
            return generatedRule;
        }

        /// <summary>
        /// Finds the rule variable.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="form">The form.</param>
        /// <param name="formControls">The form controls.</param>
        /// <param name="source">The source.</param>
        /// <param name="considerSource">if set to <c>true</c> [consider source].</param>
        /// <returns>A rule input placeholder.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        private RuleInput FindRuleVariable(string id, Form form, FormControlCollection formControls, ValueSource source, bool considerSource)
        {
            // Searches in order: session variables, form variables by name, controls by name, then
            // control properties listed by GetProperties. With considerSource true, only the group
            // matching source is searched, so Inline finds nothing; with false, all groups are
            // searched. No match returns a RuleInput with no Id, which callers test for. id must
            // not be null, since it is trimmed.
            RuleInput ruleInputPlaceHolder = new RuleInput();

            if ((considerSource && source == ValueSource.SiteVariable) || !considerSource)
            {
                if (this.SessionVariables != null && this.SessionVariables.Count > 0)
                {
                    foreach (SessionVariable sessionVar in this.SessionVariables)
                    {
                        // Session variables match on either name or id, but the input id returned
                        // is the name.
                        if (id.Trim() == sessionVar.Identity.Name || id.Trim() == sessionVar.Identity.Id)
                        {
                            return new RuleInput { Id = sessionVar.Identity.Name, Scope = SourceControlType.SiteVariable };
                        }
                    }
                }
            }

            if (form != null)
            {
                if ((considerSource && source == ValueSource.FormVariable) || !considerSource)
                {
                    if (form.FormVariables != null)
                    {
                        foreach (Forms.FormVariable formVar in form.FormVariables)
                        {
                            if (id.Trim() == formVar.Identity.Name)
                            {
                                // Form variables get a VariableType converted from the form
                                // variable's own type; controls get theirs from
                                // Enums.GetFormControlFieldType.
                                return new RuleInput { Id = formVar.Identity.Name, Scope = SourceControlType.FormVariable, VariableType = Enums.GetVariableTypeFromFormVariableType(formVar.VariableType) };
                            }
                        }
                    }
                }

                if ((considerSource && source == ValueSource.Form) || !considerSource)
                {
                    if (formControls != null)
                    {
                        foreach (FormControl control in formControls)
                        {
                            if (id.Trim() == control.Name)
                            {
                                return new RuleInput { Id = control.Name, Scope = Enums.GetFormControlSourceType(control.ControlType), VariableType = Enums.GetFormControlFieldType(control) };
                            }
                        }

                        foreach (FormControl control in formControls)
                        {
                            List<string> listProperties = control.GetProperties();
                            foreach (string str in listProperties)
                            {
                                if (id.Trim() == str)
                                {
                                    // The part after the first dot is taken as a property name on
                                    // the control's runtime type. A bool property gives a Bool
                                    // input; anything else, including a missing property, gives a
                                    // String input.
                                    var para = control.GetType().GetProperty(str.Split('.')[1]);
                                    VariableType variableType = VariableType.String;
                                    if (para != null && para.PropertyType == typeof(bool))
                                    {
                                        variableType = VariableType.Bool;
                                    }

                                    return new RuleInput { Id = str, Scope = Enums.GetFormControlSourceType(control.ControlType), VariableType = variableType };
                                }
                            }
                        }
                    }
                }
            }

            return ruleInputPlaceHolder;
        }

        /// <summary>
        /// Gets the display rule text.
        /// </summary>
        /// <param name="ruleConditions">The rule conditions.</param>
        /// <returns>A display rule text.</returns>
        private string GetDisplayRuleText(ConditionCollection ruleConditions)
        {
            // Writes each condition as two parts: the left side with its opening parenthesis and
            // operator symbol, and the right side with its value, closing parenthesis and
            // connector. Placeholder ids are then wrapped. Example: StartParenthesis (, Id Age,
            // Operator GREATER THAN, Value 18 and LogicalOperator AND give "( Age > 18 AND ". Null
            // or empty conditions give an empty string.
            if (ruleConditions == null || ruleConditions.Count == 0)
            {
                return string.Empty;
            }

            List<RuleCriterion> ruleParts = new List<RuleCriterion>();
            foreach (Condition condition in ruleConditions)
            {
                RuleCriterion ruleCondition = new RuleCriterion()
                {
                    StartParenthesis = condition.StartParenthesis,
                    Operand = condition.Id,
                    Operator = this.GetOperatorString(condition.Operator)
                };

                ruleParts.Add(ruleCondition);

                RuleCriterion ruleValue = new RuleCriterion()
                {
                    Operand = condition.Value,
                    EndParenthesis = condition.EndParenthesis,
                    LogicalOperator = condition.LogicalOperator
                };

                ruleParts.Add(ruleValue);
            }

            string ruleText = this.ConstructRuleTextFromRuleParts(ruleParts);
            // Without any placeholder the text is left as written, since ReplaceAnyVariablesFound
            // needs at least one.
            if (this.rulePlaceholders != null && this.rulePlaceholders.Count > 0)
            {
                ruleText = this.ReplaceAnyVariablesFound(ruleText);
            }

            return ruleText;
        }

        /// <summary>
        /// Generate Placeholders and get calculation rule.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="formControls">The form controls.</param>
        /// <param name="calculationRules">The calculation rules.</param>
        /// <returns>Rule as string.</returns>
        private string GenerateRulePlaceholdersAndGetRuleText(Form form, FormControlCollection formControls, CalculationCollection calculationRules)
        {
            // Resets rulePlaceholders and resolves each calculation's id under its own Source.
            // Each calculation becomes one part: opening parenthesis, id, closing parenthesis,
            // then operator. Example: Id Price with Operator *, followed by Id Qty, gives "Price *
            // Qty", or "¬Price¬ * ¬Qty¬" when both resolve. Empty input returns an empty string
            // after the reset.
            this.rulePlaceholders = new RuleInputCollection();
            if (calculationRules == null || calculationRules.Count == 0)
            {
                return string.Empty;
            }

            List<RuleCriterion> ruleParts = new List<RuleCriterion>();
            foreach (Calculation currentCalculation in calculationRules)
            {
                bool considerSource = true;

                RuleInput ruleInput = this.FindRuleVariable(currentCalculation.Id, form, formControls, currentCalculation.Source, considerSource);
                if (!string.IsNullOrEmpty(ruleInput.Id))
                {
                    // Uses Add, not AddUnique, so an id used twice is listed twice.
                    this.rulePlaceholders.Add(ruleInput);
                }

                RuleCriterion ruleCriteria = new RuleCriterion()
                {
                    Operand = currentCalculation.Id,
                    Operator = currentCalculation.Operator,
                    StartParenthesis = currentCalculation.StartParenthesis,
                    EndParenthesis = currentCalculation.EndParenthesis,
                };

                ruleParts.Add(ruleCriteria);
            }

            string ruleText = this.ConstructRuleTextFromRuleParts(ruleParts);
            if (this.rulePlaceholders != null && this.rulePlaceholders.Count > 0)
            {
                ruleText = this.ReplaceAnyVariablesFound(ruleText);
            }

            return ruleText;
        }

        /// <summary>
        /// Constructs the rule text from rule parts.
        /// </summary>
        /// <param name="ruleParts">The rule parts.</param>
        /// <returns><see cref="string"/> value.</returns>
        private string ConstructRuleTextFromRuleParts(List<RuleCriterion> ruleParts)
        {
            // Each part is written as parenthesis plus space, operand, space plus closing
            // parenthesis, spaced operator and spaced connector. Blank pieces add nothing, and a
            // null operand counts as empty. Operators therefore come after the closing
            // parenthesis, and adjacent parts are separated only by the spaces these pieces carry.
            string newRuleText = string.Empty;
            foreach (RuleCriterion currentRulePart in ruleParts)
            {
                newRuleText += string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}{1}{2}{3}{4}",
                        string.IsNullOrWhiteSpace(currentRulePart.StartParenthesis) ? string.Empty : currentRulePart.StartParenthesis + " ",
                        currentRulePart.Operand ?? string.Empty,
                        string.IsNullOrWhiteSpace(currentRulePart.EndParenthesis) ? string.Empty : " " + currentRulePart.EndParenthesis,
                        string.IsNullOrWhiteSpace(currentRulePart.Operator) ? string.Empty : " " + currentRulePart.Operator + " ",
                        string.IsNullOrWhiteSpace(currentRulePart.LogicalOperator) ? string.Empty : " " + currentRulePart.LogicalOperator + " ");
            }

            return newRuleText;
        }

        /// <summary>
        /// Converts the parameters to XML.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>XML as string.</returns>
        private string ConvertParametersToXml(parameters parameters)
        {
            // create a new node from the new parameter object
            XmlDocument parametersXml = XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(parameters));
            // The serialized parameters are loaded into an XmlDocument so that the xmlns:xsd and
            // xmlns:xsi declarations can be removed from the root parameters element before its
            // outer XML is returned.
            XmlNode parameterNode = parametersXml.SelectSingleNode("//parameters");

            // remove old attributes
            XmlAttribute xmlAttribute1 = parameterNode.Attributes["xmlns:xsd"];
            XmlAttribute xmlAttribute2 = parameterNode.Attributes["xmlns:xsi"];

            parameterNode.Attributes.Remove(xmlAttribute1);
            parameterNode.Attributes.Remove(xmlAttribute2);
            return parameterNode.OuterXml.ToString();
        }

        /// <summary>
        /// Builds the parameter XML from email node.
        /// </summary>
        /// <param name="ruleData">The rule data.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="variablesMember">The variables member.</param>
        /// <param name="member">The member.</param>
        /// <param name="name">The name.</param>
        private void BuildParamXmlFormEmailNode(RuleData ruleData, Parameter parameter, Member variablesMember, Member member, string name)
        {
            // Builds a Rule member named by name that holds the script, one RuleInput per input
            // variable with Scope and RuleInputType written as 0, and the RuleType. It takes the
            // place of the variables member, and the old text member is removed. An empty script
            // leaves the parameter untouched.
            if (ruleData != null && !string.IsNullOrEmpty(ruleData.RuleScript))
            {
                // add rule node
                Member subjectRuleMember = new Member();
                subjectRuleMember.Name = name;
                subjectRuleMember.MemberType = "Agility.Sdk.Model.Rules.Rule";
                subjectRuleMember.Selection = false;
                subjectRuleMember.Index = 0;
                MemberCollection subjectSubMembers = new MemberCollection();

                Member memberScript = new Member();
                memberScript.Name = "Script";
                memberScript.Source = "inline";
                memberScript.MemberType = "System.String";
                memberScript.Value = ruleData.RuleScript;
                memberScript.Selection = false;
                memberScript.Index = 0;
                subjectSubMembers.Add(memberScript);

                Member memberRuleInputs = new Member();
                memberRuleInputs.MemberType = "Agility.Sdk.Model.Rules.RuleInput[]";
                memberRuleInputs.Name = "RuleInputs";
                memberRuleInputs.Selection = false;
                memberRuleInputs.Index = 0;
                MemberCollection subMembers = new MemberCollection();

                // Only the Id of each variable is carried over; its Name is not written into the
                // rule input.
                foreach (VariableIdentity currentRuleInput in ruleData.InputVariables)
                {
                    Member subMember = new Member();
                    subMember.MemberType = "Agility.Sdk.Model.Rules.RuleInput";
                    subMember.Selection = false;
                    subMember.Index = 0;

                    Member memberId = new Member();
                    memberId.Name = "Id";
                    memberId.MemberType = "System.String";
                    memberId.Selection = false;
                    memberId.Index = 0;
                    memberId.Value = currentRuleInput.Id;
                    memberId.Source = "inline";
                    subMember.SubMember.Add(memberId);

                    Member memberScope = new Member();
                    memberScope.Name = "Scope";
                    memberScope.MemberType = "System.Int16";
                    memberScope.Selection = false;
                    memberScope.Index = 0;
                    memberScope.Value = "0";
                    memberScope.Source = "inline";
                    subMember.SubMember.Add(memberScope);

                    Member memberType = new Member();
                    memberType.Name = "RuleInputType";
                    memberType.MemberType = "System.Int16";
                    memberType.Selection = false;
                    memberType.Index = 0;
                    memberType.Value = "0";
                    memberType.Source = "inline";
                    subMember.SubMember.Add(memberType);

                    subMembers.Add(subMember);
                }

                memberRuleInputs.SubMember = subMembers;
                subjectSubMembers.Add(memberRuleInputs);

                Member memberRuleType = new Member();
                memberRuleType.Name = "RuleType";
                memberRuleType.Source = "inline";
                memberRuleType.MemberType = "System.Int16";
                memberRuleType.Value = "7"; // hard coded here, for a email, as this will always be email data.
                memberRuleType.Selection = false;
                memberRuleType.Index = 0;
                subjectSubMembers.Add(memberRuleType);

                // Rule prepare the xml for the rule
                subjectRuleMember.SubMember = subjectSubMembers;
                // Replace puts the new member at the position of the old variables member.
                parameter.Member.Replace(variablesMember, subjectRuleMember);

                // Now remove old nodes...
                parameter.Member.Remove(member);
            }
        }

        /// <summary>
        /// Formats the skin rule criterian value.
        /// </summary>
        /// <param name="ruleValues">The rule values.</param>
        /// <param name="variableType">Type of the variable.</param>
        /// <returns>Rule string value.</returns>
        private StringBuilder FormatSkinRuleCriterianValue(StringCollection ruleValues, short? variableType)
        {
            // Joins the values with commas and no spaces, putting each in double quotes only for
            // String and StringCollection types. Example: values 1 and 2 with a numeric type give
            // 1,2, and with String they give "1","2". A null variableType leaves the values
            // unquoted.
            StringBuilder ruleValue = new StringBuilder();
            foreach (var value in ruleValues)
            {
                if (ruleValue.Length > 0)
                {
                    ruleValue.Append(',');
                }

                if (variableType == (short)VariableType.StringCollection ||
                    variableType == (short)VariableType.String)
                {
                    ruleValue.Append(string.Format(CultureInfo.InvariantCulture, "\"{0}\"", value));
                }
                else
                {
                    ruleValue.Append(value);
                }
            }

            return ruleValue;
        }

        /// <summary>
        /// Replaces any variables found.
        /// </summary>
        /// <param name="ruleTextValue">The rule text value.</param>
        /// <returns>Updated rule as text.</returns>
        private string ReplaceAnyVariablesFound(string ruleTextValue)
        {
            // Scans the text left to right. At each position it tries the longest placeholder
            // length first, down to the shortest, so the longest matching id wins. Example: ids
            // Amount and Amount2 with text Amount2>Amount give ¬Amount2¬>¬Amount¬. Ids match
            // anywhere, even inside a longer word, and the comparison is case-sensitive. Each
            // matched input is added once to actualRuleInputs.
            string updatedRule = string.Empty;

            // get max and min id length to aid in eliminating unnecessary checks in loop
            var maxIdLength = this.rulePlaceholders.OrderByDescending(item => item.Id.Length).First().Id.Length;
            var minIdLength = this.rulePlaceholders.OrderBy(item => item.Id.Length).First().Id.Length;

            // replace rules inputs known at design time.
            int indexStart = 0;

            // looping till the ruleText does not end
            while (indexStart < ruleTextValue.Length)
            {
                bool valueMatched = false;

                // Step 1: we need to extract the ruleInput Values  
                //// building the rule... but the id length will will vary..
                for (int idIndex = maxIdLength; idIndex >= minIdLength; idIndex--)
                {
                    RuleInput ruleVariable = null;

                    // protects a gain crashing if the index length exceeds the string length at the end
                    if (indexStart + idIndex <= ruleTextValue.Length)
                    {
                        string ruleItem = ruleTextValue.Substring(indexStart, idIndex);

                        // checking if the rule item includes in known rule Inputs.
                        ruleVariable = this.rulePlaceholders.FirstOrDefault(item => item.Id == ruleItem);
                    }

                    // if rule inputs include the current rule text substring, we skip to the other part
                    if (ruleVariable != null)
                    {
                        // get actual rule inputs for rule.
                        if (!this.actualRuleInputs.Any(i => i.Id == ruleVariable.Id))
                        {
                            this.actualRuleInputs.Add(ruleVariable);
                        }

                        // now build the rule
                        string ruleItemValue = "¬" + ruleVariable.Id + "¬";
                        updatedRule += ruleItemValue;

                        // we increase the loop by index withs substring
                        indexStart = indexStart + idIndex;

                        // short circuit it... because we need to avoid any part of the rule to be considered
                        valueMatched = true;
                        break;
                    }
                }

                // A position where no id starts is copied one character at a time, so text between
                // ids passes through unchanged.
                if (!valueMatched)
                {
                    // add characters like "<", ">", "%" that are not present in any known variables or literals and rule tokens
                    updatedRule = updatedRule + ruleTextValue[indexStart];

                    // we move the index to the next char
                    indexStart++;
                }
            }

            // finally if the rule has escape char # let us remove it
            updatedRule = updatedRule.Replace("#[", string.Empty).Replace("]#", string.Empty);

            return updatedRule;
        }

        /// <summary>
        /// Changes the operator to replace character.
        /// </summary>
        /// <param name="operatorText">The operator text.</param>
        /// <returns>Replaced text.</returns>
        private string GetOperatorString(string operatorText)
        {
            // Maps spaced operator names, in any case, to their symbols, for example NOT EQUALS to
            // != and LESSER EQUALS to <=. Any other text, such as LIKE or startswith, is returned
            // unchanged, and null or empty input gives an empty string.
            if (string.IsNullOrEmpty(operatorText))
            {
                return string.Empty;
            }

            switch (operatorText.ToUpperInvariant())
            {
                case "EQUALS":
                    return "=";
                case "NOT EQUALS":
                    return "!=";
                case "GREATER EQUALS":
                    return ">=";
                case "LESSER THAN":
                    return "<";
                case "GREATER THAN":
                    return ">";
                case "LESSER EQUALS":
                    return "<=";
                default:
                    return operatorText;
            }
        }
    }
}
