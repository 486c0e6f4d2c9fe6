/*
 * Validates rule scripts of several editor types, reporting invalid content through a
 * ConditionValidationResult and throwing only for missing arguments. ValidateRule dispatches by
 * rule type: CMIS rules go to the rule model's own check, form action and approval scripts get a
 * token-level grammar check in ValidateFormActionRule, and every other type first passes
 * type-specific checks and is then turned into code by a ProcessAssemblyGenerator and compiled in
 * memory, with compiler errors becoming the message. The generator is an instance field replaced
 * on each compiling call and read later by CompileCodeInMemory, so one instance must not validate
 * two rules at the same time. Operator and literal checks go through RuleFormatter and its parser.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.Rules;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;

namespace DalsaTix.Core.Rules
{
    /// <summary> A rule validator. </summary>
    public partial class RuleValidator
    {
        /// <summary> Validates the rule described by ruleMetaData. </summary>
        /// <exception cref="ArgumentException">
        /// Thrown when one or more arguments have unsupported or illegal values.
        /// </exception>
        /// <param name="ruleMetaData"> Information describing the rule. </param>
        /// <returns> The validation result. </returns>
        public ConditionValidationResult ValidateRule(RuleMetaData ruleMetaData)
        {
            // A null metadata object or rule throws; all other problems come back as IsValid false
            // with a message.
            ArgumentValidator.ValidateForNotNull("rulemetadata", ruleMetaData);
            ArgumentValidator.ValidateForNotNull("rule", ruleMetaData.Rule);

            // CMIS rules are checked by a new Rule model object and are never compiled here.
            if (ruleMetaData.RuleType == RuleEditorType.Cmis)
            {
                return new Model.Rules.Rule().ValidateCmisRule(ruleMetaData);
            }

            // These four types never reach compilation; for DependentAction the form action check
            // only requires a non-empty script.
            if ((ruleMetaData.RuleType == RuleEditorType.JobLockApprovalScript) || (ruleMetaData.RuleType == RuleEditorType.OnDependentAction) || (ruleMetaData.RuleType == RuleEditorType.JobLockCategorizationApprovalScript) || (ruleMetaData.RuleType == RuleEditorType.DependentAction))
            {
                return ValidateFormActionRule(ruleMetaData);
            }

            // Types without a case in ApplyValidationSpecificToRule get a valid result and go
            // straight on to compilation.
            ConditionValidationResult condValidationResult = ApplyValidationSpecificToRule(ruleMetaData);

            if (!condValidationResult.IsValid)
            {
                return condValidationResult;
            }

            // Each call starts from a fresh generator so no code from earlier calls is kept; the
            // order of begin, body and end namespaces must be kept for the emitted
            // code to compile.
            processAssemblyGenerator = new ProcessAssemblyGenerator();
            processAssemblyGenerator.BeginNamespaces();
            processAssemblyGenerator.CodeGenerator.AddNewLine();
            // The rule inputs are given to the generator before the common rule code is generated
            // from them.
            processAssemblyGenerator.PopulateRuleVariables(ruleMetaData.Rule.RuleInputs);

            // Deep Get the rule.ruleinputs (ProcessJobVariable) Additional Properties
            AssemblyInputVariableCollection assemblyInputVariableCollection = new AssemblyInputVariableCollection();
            assemblyInputVariableCollection.SetupFromJobVariables(ruleMetaData.Rule.RuleInputs);

            // A missing target variable gets an id of "v_" plus the 32 hex digits of a new GUID;
            // this is written into the caller's metadata, so a later call on the same object
            // reuses that id.
            if (ruleMetaData.TargetVariableIdentity == null)
            {
                ruleMetaData.TargetVariableIdentity = new VariableIdentity { Id = $"v_{Guid.NewGuid():N}" };
            }
            // The generator takes a collection, so the single rule is wrapped in a one-element
            // collection.
            RuleMetaDataCollection rmdc = new RuleMetaDataCollection { ruleMetaData };

            processAssemblyGenerator.GenerateCommonCodeForRules(ruleMetaData.ProcessIdentity, ruleMetaData.RuleType, rmdc);

            processAssemblyGenerator.EndNamespaces();

            // Compiles the generated code; with no errors the valid result from the type-specific
            // checks is returned unchanged.
            CompilationResults compileCodeResult = CompileCodeInMemory();

            if (compileCodeResult.Errors.Count > 0)
            {
                condValidationResult.ErrorMessage = compileCodeResult.Errors.ErrorsAsText;

                condValidationResult.IsValid = false;
            }

            return condValidationResult;
        }

        /// <summary>
        /// Checks the script as a flat token stream: values counts operands still waiting for an
        /// operator and must never exceed one, each operator consumes one, parentheses tracks
        /// nesting, and variable counts operators and true/false tokens. Example, with x a variable
        /// token and &gt; a comparison operator: "( x &gt; 5 )" gives ( with values 0 and
        /// parentheses 1, x values 1, &gt; values 0 and variable 1, 5 values 1, ) with values 1 and
        /// parentheses 0, so it ends valid. "5 5" fails when values reaches 2 and "&gt; 5" fails
        /// when values drops to -1.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private ConditionValidationResult ValidateFormActionRule(RuleMetaData ruleMetaData)
        {
            var formActionRuleValidationResult = new ConditionValidationResult { IsValid = true, ErrorMessage = string.Empty };
            // An empty or whitespace-only script fails for all four form action types,
            // DependentAction included.
            if (string.IsNullOrWhiteSpace(ruleMetaData.Rule.Script))
            {
                formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptRequired);
                formActionRuleValidationResult.IsValid = false;
                return formActionRuleValidationResult;
            }

            // DependentAction accepts any non-empty script without parsing it.
            if (ruleMetaData.RuleType == RuleEditorType.DependentAction	)
            {
                return formActionRuleValidationResult;
            }

            int variable = 0;

            // The loop below reads Tokens, Literals and the operator dictionaries from this
            // parser, so these steps run first and in this order; '¬' is passed as both the
            // opening and closing symbol wrapper, and Variables is given a fresh dictionary just
            // before it is used.
            var literalsParser = new RuleFormatter().RuleParser;
            literalsParser.RuleText = ruleMetaData.Rule.Script.Trim();
            literalsParser.ValidateAndStripLiterals(false);
            literalsParser.PrepareRuleForParsing();
            literalsParser.Variables = new Dictionary<string, string>();
            literalsParser.InternalValidateAndStripSymbols(0, '¬', '¬', literalsParser.Variables); // Break pieces of rule and wrap them to symbols

            int values = 0;
            int parentheses = 0;
            foreach (string token in literalsParser.Tokens)
            {
                // A token found among the stripped literals counts as one operand.
                if (literalsParser.Literals.ContainsKey(token)) // "nope" 'nope'
                {
                    // Literal string
                    values++;
                    if (values > 1)
                    {
                        formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptInvalid);
                        formActionRuleValidationResult.IsValid = false;
                        return formActionRuleValidationResult;
                    }
                }
                else if (token == "(")
                {
                    // An opening parenthesis straight after an operand, as in "5 (", is rejected.
                    if (values > 0)
                    {
                        formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptOpenParentheses);
                        formActionRuleValidationResult.IsValid = false;
                        return formActionRuleValidationResult;
                    }

                    parentheses++;
                }
                else if (token == ")")
                {
                    // A closing parenthesis needs exactly one pending operand, so "( )" or "( x >
                    // )" fails; the group's result then stays as that one operand.
                    if (values != 1)
                    {
                        formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptCloseParentheses);
                        formActionRuleValidationResult.IsValid = false;
                        return formActionRuleValidationResult;
                    }

                    parentheses--;

                    // More closing than opening parentheses so far.
                    if (parentheses < 0)
                    {
                        formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorInvalidParenthesesMissingOpen);
                        formActionRuleValidationResult.IsValid = false;
                        return formActionRuleValidationResult;
                    }
                }
                else if (literalsParser.ArithmeticOperator.ContainsKey(token) ||
                         literalsParser.ComparisonOperator.ContainsKey(token) ||
                         literalsParser.LogicalOperator.ContainsKey(token))
                {
                    // Operation symbol
                    variable++;
                    // The operator consumes the operand to its left; an operator with no left
                    // operand drives values below zero.
                    values--;
                    if (values < 0)
                    {
                        formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptInvalidOperator);
                        formActionRuleValidationResult.IsValid = false;
                        return formActionRuleValidationResult;
                    }

                    // Categorization approval scripts accept only comparison and logical
                    // operators; an operator found only in ArithmeticOperator is rejected.
                    if (ruleMetaData.RuleType == RuleEditorType.JobLockCategorizationApprovalScript)
                    {
                        if (!literalsParser.ComparisonOperator.ContainsKey(token) && !literalsParser.LogicalOperator.ContainsKey(token))
                        {
                            formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptComparisonOperator);
                            formActionRuleValidationResult.IsValid = false;
                            return formActionRuleValidationResult;
                        }
                    }
                }
                else if (literalsParser.IsNumber(token) || literalsParser.IsBool(token) || literalsParser.IsVariable(token) || literalsParser.IsNull(token))
                {
                    values++;
                    if (values > 1)
                    {
                        formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptInvalid);
                        formActionRuleValidationResult.IsValid = false;
                        return formActionRuleValidationResult;
                    }
                }
                else
                {
                    // A token that is neither literal, parenthesis, operator nor operand fails the
                    // whole script.
                    formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.RuleValidatorCrntValidateOperations);
                    formActionRuleValidationResult.IsValid = false;
                    return formActionRuleValidationResult;
                }

                // For approval scripts, a token matching either pattern also counts toward
                // variable; the patterns are unanchored, so any token containing true or false in
                // any case counts.
                if (ruleMetaData.RuleType == RuleEditorType.JobLockCategorizationApprovalScript || ruleMetaData.RuleType == RuleEditorType.JobLockApprovalScript)
                {
                    if (trueRegEx.IsMatch(token) || falseRegEx.IsMatch(token))
                    {
                        variable++;
                    }
                }
            }

            // The whole expression must reduce to exactly one operand; a script with no tokens
            // leaves values at 0 and fails here.
            if (values != 1)
            {
                formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorBooleanExpression);
                formActionRuleValidationResult.IsValid = false;
                return formActionRuleValidationResult;
            }

            if (parentheses != 0)
            {
                formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.PrecondEditorMismatchingParentheses);
                formActionRuleValidationResult.IsValid = false;
                return formActionRuleValidationResult;
            }
            // Approval scripts also need at least one operator or true/false token, so a lone
            // variable or number such as "x" fails although values is 1.
            if (ruleMetaData.RuleType == RuleEditorType.JobLockCategorizationApprovalScript || ruleMetaData.RuleType == RuleEditorType.JobLockApprovalScript)
            {
                if (variable == 0)
                {
                    formActionRuleValidationResult.ErrorMessage = Strings.GetString(StringName.RuleValidatorCrntValidateOperations);
                    formActionRuleValidationResult.IsValid = false;
                    return formActionRuleValidationResult;
                }
            }
            return formActionRuleValidationResult;
        }

        /// <summary>
        /// Only the listed rule types get extra checks; for any other type the initial valid result
        /// is returned.
        /// </summary>
        private ConditionValidationResult ApplyValidationSpecificToRule(RuleMetaData ruleMetaData)
        {
            ConditionValidationResult result = new ConditionValidationResult { IsValid = true, ErrorMessage = string.Empty };

            switch (ruleMetaData.RuleType)
            {
                case RuleEditorType.PrecondEventActionCondition:
                    result = ValidatePreconditionEvent(ruleMetaData);
                    if (!result.IsValid)
                    {
                        return result;
                    }
                    break;
                case RuleEditorType.ScoreAction:
                    result = ValidateScoreRule(ruleMetaData);
                    if (!result.IsValid)
                    {
                        return result;
                    }
                    break;
                case RuleEditorType.Case:
                case RuleEditorType.If:
                case RuleEditorType.QueueDocProcessorCase:
                case RuleEditorType.QueueDocProcessorIf:
                    result = ValidateConditionText(ruleMetaData);
                    if (!result.IsValid)
                    {
                        return result;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Boolean values are checked with Convert.ToBoolean and all other types with
        /// VariableConverter; only a FormatException marks the value invalid, any other exception
        /// reaches the caller.
        /// </summary>
        private bool ValidateValueType(string value, short variableType)
        {
            bool isValid;
            try
            {
                if(variableType == (short)Model.Enumerations.VariableType.Boolean)
                    Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                else
                     VariableConverter.ConvertVariableValue(value, (VariableType)variableType, string.Empty, string.Empty, false, false, false, false, false, false, false);
                isValid = true;
            }
            catch (FormatException)
            {
                isValid = false;
            }

            return isValid;
        }

        private ConditionValidationResult ValidatePreconditionEvent(RuleMetaData ruleMetaData)
        {
            ConditionValidationResult result = new ConditionValidationResult { IsValid = true, ErrorMessage = string.Empty };
            // A script of only TRUE or FALSE, in any case and with surrounding spaces, is accepted
            // without further checks.
            if (ruleMetaData.Rule.Script.Trim().ToUpper(CultureInfo.InvariantCulture) == "TRUE" || ruleMetaData.Rule.Script.Trim().ToUpper(CultureInfo.InvariantCulture) == "FALSE")
            {
                result.IsValid = true;
                return result;//This is just a simple condition. So, don't need any further validation here.
            }

            string[] stringSeparators = new[] { "=", "!=", "<>", ">=", "<=", ">", "<" };
            // A script with none of these operators splits into a single piece and fails as having
            // no operator context.
            string[] outpuText = ruleMetaData.Rule.Script.Trim().Split(stringSeparators, StringSplitOptions.None);

            if (outpuText.Count() == 1) //number of items is 1, then explicitly validate
            {
                result.ErrorMessage = Strings.GetString(StringName.PrecondEditorOpertatorContextInvalid);
                result.IsValid = false;
                return result;
            }

            // Validate rule for production documents
            if (ruleMetaData.Rule.RuleInputs == null || ruleMetaData.Rule.RuleInputs.Count == 0)
            {
                result.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptRequired);
                result.IsValid = false;
                return result;
            }

            foreach (RuleInput itemRI in ruleMetaData.Rule.RuleInputs)
            {
                // Only inputs whose Id contains "_DOC_TYPE_" and is longer than 44 characters are
                // examined; the others are skipped.
                if (itemRI.Id.Contains("_DOC_TYPE_"))
                {
                    if (itemRI.Id.Length > 44)
                    {
                        string replacedValue = itemRI.Id.Replace("0F9DBFA9754D4A90A74E926D53924FFC", "P").Replace("1377275FC84A43309CA2D77814FE36C4", "C");
                        string strDocumentJobAttributeVariableId = string.Empty;
                        string strDocumentJobAttributeIndex = string.Empty;

                        // Inputs carrying this fixed marker are split into variable id and index
                        // and fail when both come back empty; a long doc-type input without it
                        // ends validation as valid at once, skipping the remaining inputs and the
                        // literal check.
                        if (itemRI.Id.Contains("CC89A4D7034642B194DAE4B2DEF0579E"))
                        {
                            JobDocumentsProcessor.SplitVariableIdAttributes(ref replacedValue, ref strDocumentJobAttributeVariableId,
                                ref strDocumentJobAttributeIndex);

                            if (string.IsNullOrEmpty(strDocumentJobAttributeVariableId) && string.IsNullOrEmpty(strDocumentJobAttributeIndex))
                            {
                                result.ErrorMessage = Strings.GetString(StringName.PrecondEditorDocAttrIndexRequired);
                                result.IsValid = false;
                                return result;
                            }
                        }
                        else
                        {
                            result.IsValid = true;
                            return result;
                        }
                    }
                }
            }

            // The message depends on whether the script itself mentions "_DOC_TYPE_".
            if (!ValidateRuleNumericLiterals(ruleMetaData.Rule.Script))
            {
                if (ruleMetaData.Rule.Script.Contains("_DOC_TYPE_"))
                {
                    result.ErrorMessage = Strings.GetString(StringName.RuleSchedulerRuleEditorDocLocValuesInvalid);
                }
                else
                {
                    result.ErrorMessage = Strings.GetString(StringName.PrecondEditorOpertatorContextInvalid);
                }
                result.IsValid = false;
            }

            return result;
        }

        // Validate the condition of an If or Case rule: it must be given and must be a boolean
        // expression, i.e. TRUE, FALSE, or text holding a comparison or conditional operator.
        private ConditionValidationResult ValidateConditionText(RuleMetaData ruleMetaData)
        {
            ConditionValidationResult result = new ConditionValidationResult { IsValid = true, ErrorMessage = string.Empty };
            if (string.IsNullOrWhiteSpace(ruleMetaData.Rule.Script))
            {
                result.ErrorMessage = Strings.GetString(StringName.PrecondEditorScriptRequired);
                result.IsValid = false;
                return result;
            }

            string conditionText = ruleMetaData.Rule.Script.Trim();
            if (conditionText.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || conditionText.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
            {
                return result;
            }

            bool conditionalOperatorsFound = false;
            bool arithmeticOperatorsFound = false;
            bool comparisonOperatorsFound = false;
            // Only a conditional or comparison operator makes a boolean expression; text with
            // arithmetic operators alone fails.
            ValidateOperators(conditionText, ref conditionalOperatorsFound, ref arithmeticOperatorsFound, ref comparisonOperatorsFound);

            if (!conditionalOperatorsFound && !comparisonOperatorsFound)
            {
                result.ErrorMessage = Strings.GetString(StringName.PrecondEditorBooleanExpression);
                result.IsValid = false;
            }

            return result;
        }

        // Validate score rule
        private ConditionValidationResult ValidateScoreRule(RuleMetaData ruleMetaData)
        {
            ConditionValidationResult result = new ConditionValidationResult { IsValid = true, ErrorMessage = string.Empty };
            bool conditionalOperatorsFound = false;
            bool arithmeticOperatorsFound = false;
            bool comparisonOperatorsFound = false;

            // A score rule must be a pure value: conditional operators are reported first, then
            // comparison operators, then bad literals; an empty script throws inside
            // ValidateOperators instead of returning a result.
            ValidateOperators(ruleMetaData.Rule.Script, ref conditionalOperatorsFound, ref arithmeticOperatorsFound, ref comparisonOperatorsFound);

            if (conditionalOperatorsFound)
            {
                result.ErrorMessage = Strings.GetString(StringName.RuleValidatorContainsConditionalOperators);
                result.IsValid = false;
            }
            else if (comparisonOperatorsFound)
            {
                result.ErrorMessage = Strings.GetString(StringName.RuleValidatorContainsComparisonOperators);
                result.IsValid = false;
            }
            else if (!ValidateRuleNumericLiterals(ruleMetaData.Rule.Script))
            {
                result.ErrorMessage = Strings.GetString(StringName.RuleValidatorInvalidNumericLiteral);
                result.IsValid = false;
            }
            return result;
        }

        /// <summary>
        /// Compiles the generator's current code in memory, passing the generator's references both
        /// as AdditionalReferencedAssemblies and as a CompileWithRetries argument, with an empty
        /// referenced assembly directory.
        /// </summary>
        private CompilationResults CompileCodeInMemory()
        {
            AssemblyCompiler ac = new AssemblyCompiler();
            string originalReferencedAssemblyDir = string.Empty;
            ac.AdditionalReferencedAssemblies = processAssemblyGenerator.GetReferences();
            return ac.CompileWithRetries(processAssemblyGenerator.CodeGenerator.Code, originalReferencedAssemblyDir, false, string.Empty, processAssemblyGenerator.GetReferences(), false, null, null, true, true);
        }

        private bool ValidateRuleNumericLiterals(string conditionText)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("conditionText", conditionText);

            // Any quote character in the text fails the check before parsing.
            if (conditionText.Contains("\"") || conditionText.Contains("'"))
            {
                return false;
            }

            RuleFormatter ruleFormatter = new RuleFormatter { RuleParser = { RuleText = conditionText } };
            ruleFormatter.ReplaceVariables();
            ruleFormatter.RuleParser.PrepareRuleForParsing();

            // The prepared text is split on single spaces; empty tokens, GUID tokens and bare
            // parentheses are skipped, and every other token must parse as shown below.
            foreach (string token in ruleFormatter.RuleParser.RuleText.Split(' ').ToList())
            {
                bool parsed;
                if (!string.IsNullOrEmpty(token.Trim()) && !ValidationHelper.IsGuid(token))
                {
                    if (!(token.Trim() == "(") && !(token.Trim() == ")"))
                    {
                        // The branch is chosen from the original text: with "_DOC_TYPE_" each
                        // token must be a boolean, with "DOCSET_" an integer or a boolean,
                        // otherwise an integer.
                        if (conditionText.Contains("_DOC_TYPE_"))
                        {
                            if (!bool.TryParse(token, out parsed))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (conditionText.Contains("DOCSET_"))
                            {
                                int parsedInt;
                                if (int.TryParse(token, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt))
                                {
                                    continue;
                                }
                                if (!bool.TryParse(token, out parsed))
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                int parsedInt;
                                // NumberStyles.Any with the invariant culture lets "1,000" and
                                // "1.0" pass, while "1.5" fails because int.TryParse cannot keep a
                                // fraction.
                                if (!int.TryParse(token, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary> Validate operators </summary>
        private void ValidateOperators(string conditionText, ref bool conditionalOperatorsFound, ref bool arithmeticOperatorsFound, ref bool comparisonOperatorsFound)
        {
            // Null or empty text throws here rather than giving an invalid result.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("conditionText", conditionText);
            RuleFormatter ruleFormatter = new RuleFormatter();
            ruleFormatter.RuleParser.RuleText = conditionText;
            ruleFormatter.ReplaceVariables();

            // Each call reports whether its class of operator was found; all three run on the same
            // parser after ReplaceVariables, in this order.
            conditionalOperatorsFound = ruleFormatter.RuleParser.ReplaceConditionalOperators();
            arithmeticOperatorsFound = ruleFormatter.RuleParser.ReplaceArithmeticOperators();
            comparisonOperatorsFound = ruleFormatter.RuleParser.ReplaceComparisonOperators();
        }
        /// <summary>
        /// Replaced by each compiling ValidateRule call and read by CompileCodeInMemory, so its
        /// content always belongs to the most recent such call.
        /// </summary>
        ProcessAssemblyGenerator processAssemblyGenerator = new ProcessAssemblyGenerator();

        /// <summary>
        /// Character classes make the match case-insensitive; with no anchors, a token like
        /// "isTrue" matches too.
        /// </summary>
        Regex trueRegEx = new Regex("[Tt][Rr][Uu][Ee]");
        Regex falseRegEx = new Regex("[Ff][Aa][Ll][Ss][Ee]");
    }
}
