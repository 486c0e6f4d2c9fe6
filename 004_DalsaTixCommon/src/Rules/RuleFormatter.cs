/*
 * Turns a user-written rule condition into expression text that can be compiled and run, and
 * offers static helpers that tag and untag event names and error-code ids with fixed marker
 * strings. FormatRuleText drives one reused RuleParser through a fixed sequence: it pads brackets,
 * rewrites document-set comparisons into DocumentSetRuleFunctionsExecutor.ExecuteDocumentSetRule
 * calls, strips '¬'-delimited variables and quoted literals into placeholder dictionaries, exposes
 * operators, normalises literals, restores placeholders, marks decimals and wraps date values. The
 * parser's RuleText, Variables and Literals are the state that every step reads and rewrites, and
 * VariableFormatter supplies per-variable flags for the document-set and date steps. Invalid
 * document-set usage stops the run with a user exception.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DalsaTix.Common.Rules
{
    /// <summary>
    /// Each instance holds a single RuleParser whose text and collections the formatting members
    /// read and rewrite; FormatRuleText resets the parser's text and case setting at the start of
    /// each call.
    /// </summary>
    public class RuleFormatter
    {
        /// <summary>
        /// Keyed by the variable name exactly as it appears in the rule text. The document-set step
        /// reads ApplyDocumentSetFormat from each entry, and the date step reads ApplyDateFormat
        /// and Nullable. When this is null or empty, both of those steps leave the rule text
        /// unchanged.
        /// </summary>
        public Dictionary<string, RuleInputInfo> VariableFormatter { get; set; }
        /// <summary>
        /// Passed to RuleParser.ReplaceVariableGuids when ReplaceGuids restores variable
        /// placeholders.
        /// </summary>
        public string VariableConverterMethodName { get; set; }
        /// <summary>
        /// Exposes the same parser instance that the formatter mutates, so after FormatRuleText it
        /// holds the Variables and Literals of that call.
        /// </summary>
        public RuleParser RuleParser => this.ruleParser;

        /// <summary>
        /// Appends an underscore and one of two fixed marker strings. ObjectScope.Instance gets the
        /// first marker; every other scope value, Package included, gets the second. IsEventName,
        /// GetEventScope and GetEventName recognise or remove exactly these two suffixes, so the
        /// markers here and in those methods must stay in step. Example: "Saved" with Instance
        /// scope becomes "Saved_" followed by the instance marker.
        /// </summary>
        public static string FormatEventName(string eventName, short scope)
        {
            if (scope == (short)ObjectScope.Instance) eventName = eventName + "_1377275FC84A43309CA2D77814FE36C4";
            else eventName = eventName + "_0F9DBFA9754D4A90A74E926D53924FFC";

            return eventName;
        }

        /// <summary>
        /// Dots become underscores, and '¬' is trimmed from both ends only, so "¬Order.Total¬"
        /// becomes "Order_Total" while a '¬' inside the id is kept. ArgumentValidator rejects null
        /// input before any change is made.
        /// </summary>
        public static string FormatBackboneVariableId(string variableId)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableId), variableId);

            return variableId.Replace(".", "_").Trim('¬');
        }

        /// <summary>
        /// Matches either scope marker anywhere in the name, with or without the leading underscore
        /// that FormatEventName adds; null or empty input yields false.
        /// </summary>
        public static bool IsEventName(string eventName)
        {
            if (!string.IsNullOrEmpty(eventName))
            {
                if (eventName.Contains("1377275FC84A43309CA2D77814FE36C4") || eventName.Contains("0F9DBFA9754D4A90A74E926D53924FFC"))
                    return true;

            }

            return false;
        }

        /// <summary>
        /// The instance marker is tested first, so a name that carries both markers reports
        /// Instance; -1 signals a null, empty or untagged name.
        /// </summary>
        public static short GetEventScope(string eventName)
        {
            if (!string.IsNullOrEmpty(eventName))
            {
                if (eventName.Contains("1377275FC84A43309CA2D77814FE36C4"))
                    return (short)ObjectScope.Instance;
                else if (eventName.Contains("0F9DBFA9754D4A90A74E926D53924FFC"))
                    return (short)ObjectScope.Package;
            }
            return -1;
        }

        /// <summary>
        /// Removes only the underscore-prefixed suffixes, so a marker without the underscore
        /// survives, and then trims surrounding whitespace; an untagged name comes back only
        /// trimmed.
        /// </summary>
        public static string GetEventName(string eventName)
        {
            ArgumentValidator.ValidateForNotNull(nameof(eventName), eventName);

            return eventName.Replace("_1377275FC84A43309CA2D77814FE36C4", string.Empty).Replace("_0F9DBFA9754D4A90A74E926D53924FFC", string.Empty).Trim();
        }

        /// <summary>
        /// Error-code ids are recognised by a third marker string found anywhere in the name;
        /// GetErrorCodeId removes that marker together with its leading underscore.
        /// </summary>
        public static bool IsErrorCode(string varName)
        {
            if (!string.IsNullOrEmpty(varName) && varName.Contains("04078DFDC16D448F863455B971D29EB7"))
                return true;

            return false;
        }

        public static string GetErrorCodeId(string varId)
        {
            ArgumentValidator.ValidateForNotNull(nameof(varId), varId);

            return varId.Replace("_04078DFDC16D448F863455B971D29EB7", string.Empty);
        }

        /// <summary>
        /// '¬' is the delimiter that ReplaceVariables strips from around variables, so any text
        /// containing one counts as the delimited format; null or empty text does not.
        /// </summary>
        public static bool IsRuleInNewFormat(string ruleText)
        {
            if (!string.IsNullOrEmpty(ruleText) && ruleText.Contains("¬"))
                return true;

            return false;
        }

        /// <summary>
        /// A single parser reused by every formatting call; its Variables, Literals and RuleText
        /// carry data from one step of the pipeline to the next.
        /// </summary>
        private RuleParser ruleParser = new RuleParser();
        /// <summary>
        /// The order of the steps matters. Document-set rewriting runs first, while variables still
        /// sit between '¬' delimiters. Literals are stripped into placeholders before operators are
        /// exposed, so operator replacement sees placeholders instead of quoted text.
        /// FormatLiterals edits the stored literal values before ReplaceGuids writes them back. The
        /// decimal and date passes run last, on text whose placeholders are already restored.
        /// </summary>
        public string FormatRuleText(string conditionText, bool caseSensitiveComparison)
        {
            // Format the text
            this.ruleParser.RuleText = conditionText;
            // Read later by FixLiteralFormat, which lowercases stored literal values when this is
            // false.
            this.ruleParser.CaseSensitive = caseSensitiveComparison;

            // To parese properly add a space after '(' and before ')'
            ruleParser.RuleText = ruleParser.RuleText.Replace(RuleConstants.LeftBracket.ToString(), " " + RuleConstants.LeftBracket + " ").Replace(RuleConstants.RightBracket.ToString(), " " + RuleConstants.RightBracket + " ");

            // Formate Document Set Function variable and other rule related with Function Name
            this.FormatDocumentSetVariableRulesWithFunctionName();

            //  Replace Rule variables with guids
            this.ReplaceVariables();

            // Replace Literals (consists Amp)
            this.ReplaceLiterals();

            // Expose Extended Operators
            this.ruleParser.ReplaceExtendedOperators();

            // Expose Conditional Operators
            this.ruleParser.ReplaceConditionalOperators();

            // Expose Arithmetic Operators
            this.ruleParser.ReplaceArithmeticOperators();

            // Expose Comparison Operators
            this.ruleParser.ReplaceComparisonOperators();

            // Format Literals for code compilability
            this.FormatLiterals();

            // Replace Variables, Operators and Literal place holders with Guids queried from RuleFormatter collections
            this.ReplaceGuids();

            // Find inline numerical values and append 'M' at appropriate location so that code gets compiled
            this.FormatInlineNumericsAsDecimals();

            // Format dates for executable script
            this.FormatDateLiterals();

            // Replace guids with enclosed in double quotes (only used in case of validation)
            this.ruleParser.ReplaceVariableGuidsWithQuotes();

            return ruleParser.RuleText;
        }

        /// <summary>
        /// Builds the id used in the generated code: FormatBackboneVariableId runs first, then a
        /// fixed suffix is added when the variable is declared in the assembly. Example:
        /// "¬Order.Total¬" with true gives "Order_Total" followed by the suffix. FormatVariableIds
        /// always passes true.
        /// </summary>
        public string FormatVariableId(string variableId, bool declareVariableInAssembly)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableId), variableId);

            variableId = FormatBackboneVariableId(variableId);

            if (declareVariableInAssembly)
                variableId += "3A1A040A6EDB4E268AA4A6B1A6F2ADB5";

            return variableId;
        }

        /// <summary>
        /// Fetches variable Guids from RuleParser.rulevariables and replaces them with place holder token (GuidWithDelemeter). Place holders are kept in RuleParser.variables collection
        /// </summary>
        public void ReplaceVariables()
        {
            // A new dictionary is created on each call, so placeholders from an earlier rule are
            // not carried over. InternalValidateAndStripSymbols fills it with placeholder-to-id
            // pairs, and FormatVariableIds then rewrites each id in place.
            ruleParser.Variables = new Dictionary<string, string>();

            // Validate variables and format them (feth GUIDs)
            ruleParser.InternalValidateAndStripSymbols(0, '¬', '¬', ruleParser.Variables);

            this.FormatVariableIds();
        }

        /// <summary>
        /// Replace each literal with place holder and add this place holder with orginal vlaues to RuleParser.Literals dictionary
        /// </summary>
        public void ReplaceLiterals()
        {
            // Duble Quote before replacing escape sequence otherwise validations will get wrong
            ruleParser.ReplaceDoubleQuoteEscapeSequence();

            // Replace escape sequences before making amp literals :)
            ruleParser.ReplaceEscapeSequence();


            // In C# source, "\\n" is the two characters backslash and n, so the @-symbol step is
            // skipped whenever the rule text contains that escape written out literally.
            if ( !ruleParser.RuleText.Contains("\\n") )
            { 
                // Convert Lines with special escape sequences such as new lines before Validation
                ruleParser.AppendAtSymbolForExecution();
            }

            // Replace @ symbols before Validation
            ruleParser.ReplaceAtSymbolLiterals();

            // Validate and strip literals from string (fetch orginal literal values and repalce with literal token indexes on string)
            ruleParser.ValidateAndStripLiterals(false);
        }

        /// <summary>
        /// Replaces inline date values in RuleText with placeholders and returns the mapping from
        /// placeholder to date text. The text is split on single spaces. Each word is trimmed,
        /// lowercased with the current culture and stripped of surrounding quotes, and it is a
        /// candidate only if it holds exactly two hyphens, two forward slashes or two backslashes.
        /// A candidate that DateTime.TryParse accepts is stored under a new uppercase 32-digit guid
        /// and replaced in the text by that guid between '¬' delimiters.
        /// </summary>
        public Dictionary<string, string> FindDateLiterals()
        {
            string[] formattedText = ruleParser.RuleText.Split(' ');

            Dictionary<string, string> dateFormatedValue = new Dictionary<string, string>();

            for (int i = 0; i < formattedText.Length; i++)
            {
                string word = formattedText[i];

                DateTime tempDate = DateTime.Now;

                // This handles the inline values
                string textToCheck = word.Trim().ToLower(CultureInfo.CurrentCulture).Trim(Convert.ToChar("'", CultureInfo.InvariantCulture)).Trim(Convert.ToChar("\"", CultureInfo.InvariantCulture));

                // Candidate examples: "x-y" has one hyphen and "1-2/3" has one of each separator,
                // so neither is parsed; a word with three hyphens is skipped as well.
                int countNegitiveHyphen = textToCheck.ToCharArray().Count(c => c == '-');
                int countForwardSlash = textToCheck.ToCharArray().Count(c => c == '/');
                int countBackSlash = textToCheck.ToCharArray().Count(c => c == '\\');

                if (countNegitiveHyphen == 2 || countForwardSlash == 2 || countBackSlash == 2)
                {
                    // TryParse uses the current culture, so whether the same text counts as a date
                    // depends on the culture settings at run time.
                    if (DateTime.TryParse(textToCheck, out tempDate))
                    {
                        // Each date gets a fresh guid, so two identical dates in one rule become
                        // two separate entries.
                        string guid = System.Guid.NewGuid().ToString("N").ToUpperInvariant();
                        dateFormatedValue.Add(guid, textToCheck);
                        formattedText[i] = "¬" + guid + "¬";
                    }
                }
            }

            // Rejoining with single spaces preserves runs of spaces, because splitting on ' '
            // produced an empty word for each extra space.
            ruleParser.RuleText = string.Join(" ", formattedText);

            return dateFormatedValue;
        }

        /// <summary>
        /// Rebuilds RuleText token by token with normalised spacing. Literal placeholders turn back
        /// into their stored values, and brackets are appended with no space. Arithmetic and
        /// comparison tokens become the parser's mapped operator text with one leading space,
        /// logical tokens get a space on both sides, and any other token gets one leading space.
        /// Example: tokens (, x, &gt;, 1, ) give "( x &gt; 1)" when &gt; maps to itself.
        /// </summary>
        public void AddSpacesAroundOperators()
        {

            string formattedRuleText = string.Empty;

            // Validation is failing by passing 'at' symbols due to strings ending with escape sequence surrounded with double quotes
            // ex: "abc \"  => will get broken
            ruleParser.AppendAtSymbolForExecution();

            // Replace the escape characters cause they cause an error in the JS grammar.
            ruleParser.RuleText = ruleParser.ReplaceEscapeSequence();

            //Strip Literals
            ruleParser.ValidateAndStripLiterals(false);

            // PrepareRuleForParsing fills Tokens, which the loop below reads; it runs after
            // literal stripping, so each stripped literal arrives as one placeholder token.
            ruleParser.PrepareRuleForParsing();

            foreach (string token in ruleParser.Tokens)
            {
                // Literal values are appended as stored, so their inner spacing is kept; only the
                // spacing between tokens changes.
                if (ruleParser.Literals.ContainsKey(token))   // Literal
                {
                    string tokenValue = ruleParser.Literals[token];

                    formattedRuleText = formattedRuleText + " " + tokenValue;
                }
                else if (token == RuleConstants.LeftBracket.ToString())
                    formattedRuleText = formattedRuleText + token;
                else if (token == RuleConstants.RightBracket.ToString())
                    formattedRuleText = formattedRuleText + token;
                else if (ruleParser.ArithmeticOperator.ContainsKey(token))
                    formattedRuleText = formattedRuleText + " " + ruleParser.ArithmeticOperator[token];
                else if (ruleParser.ComparisonOperator.ContainsKey(token))
                    formattedRuleText = formattedRuleText + " " + ruleParser.ComparisonOperator[token];
                else if (ruleParser.LogicalOperator.ContainsKey(token))
                    formattedRuleText = formattedRuleText + " " + ruleParser.LogicalOperator[token] + " ";
                else
                    formattedRuleText = formattedRuleText + " " + token;
            }

            ruleParser.RuleText = formattedRuleText;

            // Escape-sequence placeholders are restored last, once the rebuilt text is in place.
            ruleParser.ReplaceEscapeSequenceGuids();
        }

        /// <summary>
        /// A document-set variable id holds "DOCSET_" in any case, followed by a guid and then
        /// "_P_", "_C_", "_P" or "_C". The text between the prefix and the marker that is found
        /// must parse as a Guid. Example: "DOCSET_abc_P_Amt" finds "_P_" at index 10, so "abc" is
        /// tested and the result is false; with a real guid in place of "abc" the result is true.
        /// Null input is rejected, and an id without the prefix returns false.
        /// </summary>
        public bool IsDocumentSetVariable(string variableId)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableId), variableId);

            bool isDocumentSetVariable = false;
            string docSetPrefix = "DOCSET_";
            int docSetIndex = variableId.IndexOf(docSetPrefix, StringComparison.OrdinalIgnoreCase);
            if (docSetIndex > -1)
            {
                string caseDocsetString = "_P_";
                string processDocsetString = "_P";
                int docSetEndIndex = docSetIndex + docSetPrefix.Length;
                int caseDocumentSetIndex1 = variableId.IndexOf(caseDocsetString, docSetEndIndex, StringComparison.OrdinalIgnoreCase);
                int processDocumentSetIndex1 = variableId.IndexOf(processDocsetString, docSetEndIndex, StringComparison.OrdinalIgnoreCase);
                // "_C_" is searched for only when no "_P_" follows the prefix, so in an id that
                // holds both, "_P_" decides where the guid ends.
                if (caseDocumentSetIndex1 == -1)
                {
                    caseDocsetString = "_C_";
                    caseDocumentSetIndex1 = variableId.IndexOf(caseDocsetString, docSetEndIndex, StringComparison.OrdinalIgnoreCase);
                }

                if (processDocumentSetIndex1 == -1)
                {
                    processDocsetString = "_C";
                    processDocumentSetIndex1 = variableId.IndexOf(processDocsetString, docSetEndIndex, StringComparison.OrdinalIgnoreCase);
                }

                // The three-character markers take precedence; the two-character ones are used
                // only when neither "_P_" nor "_C_" follows the prefix.
                if (caseDocumentSetIndex1 > -1)
                {
                    int lengthBetweenIndex = (caseDocumentSetIndex1 - docSetEndIndex);
                    Guid docGuid;
                    isDocumentSetVariable = Guid.TryParse(variableId.Substring(docSetIndex + docSetPrefix.Length, lengthBetweenIndex), out docGuid);
                }
                else if (processDocumentSetIndex1 > -1)
                {
                    int lengthBetweenIndex = (processDocumentSetIndex1 - docSetEndIndex);
                    Guid docGuid;
                    isDocumentSetVariable = Guid.TryParse(variableId.Substring(docSetIndex + docSetPrefix.Length, lengthBetweenIndex), out docGuid);
                }
            }

            return isDocumentSetVariable;
        }

        /// <summary>
        /// Restores everything that earlier steps replaced with placeholders, in a fixed order:
        /// variables, operators, literals, escape sequences, then @ symbols. FormatRuleText calls
        /// this after FormatLiterals, so Literals already holds the rewritten values when
        /// ReplaceLiteralsGuids runs.
        /// </summary>
        public void ReplaceGuids()
        {
            // Replace Variable guids with place holders
            ruleParser.ReplaceVariableGuids(VariableConverterMethodName);

            // Replace Operator guids (including SimpleStandardFunctions i.e. used with IBPs and UISTandardFunctions)
            ruleParser.ReplaceOperatorGuids();

            // Replace Literal guids with place holders
            ruleParser.ReplaceLiteralsGuids();

            // Replace Escape Sequence guids with thier formatted format
            ruleParser.ReplaceEscapeSequenceGuids();

            // Replace @ symbols with thier guids
            ruleParser.ReplaceAtSymbolPlaceHolder();
        }

        /// <summary>
        /// Appends "M", the C# decimal-literal suffix, to inline decimal numbers. The text is
        /// scanned character by character. Digits outside a string are collected, and a '.' marks a
        /// possible fraction that needs digits after it. At the next other character that is not a
        /// letter and passes StringHelper.ValidOperatorOrSpace, an "M" is inserted. Example: "x
        /// &gt; 1.5" becomes "x &gt; 1.5M ", while "x &gt; 15" and "x &gt; 1." stay unchanged.
        /// </summary>
        protected internal void FormatInlineNumericsAsDecimals()
        {
            // The extra trailing space gives a number at the very end of the text a following
            // character, so "1.5" at the end still gets its "M".
            this.ruleParser.RuleText = this.ruleParser.RuleText.PadRight(this.ruleParser.RuleText.Length + 1, ' ');

            // Kept in step with the text. Each insertion lengthens the text by one and increments
            // this value, so the loop still reaches the end. The character pushed right by the
            // insertion is seen again, but the flags were already reset, so nothing is inserted
            // twice.
            int length = this.ruleParser.RuleText.ToCharArray().Length;

            StringBuilder possibleDecimal = new StringBuilder();
            bool possibleDecimalFound = false, isStringLiteral = false, isDot = false;

            for (int i = 0; i < length; i++)
            {
                if (Char.IsNumber(ruleParser.RuleText[i]) && !isStringLiteral)
                {
                    possibleDecimalFound = true;
                    possibleDecimal.Append(this.ruleParser.RuleText[i].ToString());
                }
                else if (this.ruleParser.RuleText[i].CompareTo('.') == 0)
                {
                    isDot = true;
                    possibleDecimalFound = false;
                    possibleDecimal.Append(this.ruleParser.RuleText[i].ToString());
                }
                else if (this.ruleParser.RuleText[i].CompareTo('"') == 0)
                {
                    // Each double quote or backslash flips the inside-string flag, so digits
                    // between such a pair are not collected.
                    isStringLiteral = !isStringLiteral;
                }
                else if (this.ruleParser.RuleText[i].CompareTo('\\') == 0)
                {
                    isStringLiteral = !isStringLiteral;
                }
                else
                {
                    if ((possibleDecimalFound & isDot) && !StringHelper.ValidAlpha(this.ruleParser.RuleText[i]) && possibleDecimal.ToString() != "null")
                    {
                        if (StringHelper.ValidOperatorOrSpace(this.ruleParser.RuleText[i]) || i == length)
                        {
                            this.ruleParser.RuleText = this.ruleParser.RuleText.Insert(i, "M");
                            length++;
                        }
                    }

                    // Any other character ends the current number, whether or not an M was added,
                    // so the next number starts fresh.
                    possibleDecimal.Remove(0, possibleDecimal.Length);
                    isDot = false;
                    possibleDecimalFound = false;
                }
            }
        }

        /// <summary>
        /// The keys are copied to a list before any values are reassigned, so the loop does not
        /// enumerate the dictionary it writes to. Each value becomes FormatVariableId(value, true).
        /// </summary>
        protected internal void FormatVariableIds()
        {
            foreach (string token in this.ruleParser.Variables.Keys.ToList())
            {
                string variableId = this.FormatVariableId(this.ruleParser.Variables[token], true);

                this.ruleParser.Variables[token] = variableId;
            }
        }

        /// <summary>
        /// Normalises literals in two passes. First, each space-separated word of RuleText goes
        /// through FixLiteralFormat with false, which turns inline dates into new literal
        /// placeholders and writes boolean words in lowercase. Then every stored literal goes
        /// through it with true, which lowercases the literal when comparison is not case
        /// sensitive. Date entries are added during the first pass, so the ToList snapshot in the
        /// second pass includes them.
        /// </summary>
        protected void FormatLiterals()
        {
            // Format RuleText
            var ruleTextArray = this.ruleParser.RuleText.Split(' ');

            for (int i = 0; i < ruleTextArray.Length; i++)
            {
                ruleTextArray[i] = this.FixLiteralFormat(ruleTextArray[i], false);
            }

            this.ruleParser.RuleText = string.Join(" ".ToString(CultureInfo.InvariantCulture), ruleTextArray);

            // Format Literals
            foreach (string literalKey in this.ruleParser.Literals.Keys.ToList())
            {
                this.ruleParser.Literals[literalKey] = this.FixLiteralFormat(this.ruleParser.Literals[literalKey], true);
            }
        }

        /// <summary>
        /// Wraps date values that are compared against date-formatted variables in DateTime.Parse
        /// calls. RuleText is split on spaces and on the characters &gt; &lt; = !, and the capture
        /// group in the pattern keeps those delimiters in the result so the text can be rebuilt. A
        /// word that is a VariableFormatter key arms the check, and the next non-delimiter word is
        /// passed to ApplyDateFormatting if that key has ApplyDateFormat set. Example: for a
        /// date-formatted key Due, "Due &gt; a/b/c" becomes "Due &gt; DateTime.Parse(a/b/c,
        /// CultureInfo.CurrentCulture) ".
        /// </summary>
        private void FormatDateLiterals()
        {
            // Apply Date format if it is dirty set operator
            if (this.VariableFormatter != null && this.VariableFormatter.Count > 0)
            {
                var pattern = @"( |>|<|=|!)";

                var wordsDelimiters = new string[] { " ", ">", "<", "=", "!" };

                string[] wordsInRule = Regex.Split(this.ruleParser.RuleText, pattern);

                bool applyDateFormat = false;
                StringBuilder formattedText = new StringBuilder();
                bool nullableDate = false;
                bool formatFoundForDate = false;

                // Handle Date literals
                foreach (var word in wordsInRule)
                {
                    // Regex.Split yields empty strings between adjacent delimiters, such as
                    // between '>' and '=' in ">="; skipping them leaves the rebuilt text unchanged
                    // apart from the replacements.
                    if (!string.IsNullOrEmpty(word))
                    {
                        if (this.VariableFormatter.ContainsKey(word))
                        {
                            // The flags are reset on every key match, so a key without
                            // ApplyDateFormat cancels formatting for the word after it, even when
                            // an earlier key had the flag set.
                            nullableDate = false;
                            formatFoundForDate = false;
                            if (VariableFormatter[word].ApplyDateFormat)
                            {
                                nullableDate = VariableFormatter[word].Nullable;
                                formatFoundForDate = true;
                            }

                            applyDateFormat = true;
                            formattedText.Append(word);
                        }
                        else
                        {
                            string delimiter = string.Empty;

                            // Array.Find returns null when the word is not a delimiter, and
                            // IsNullOrEmpty treats that the same as empty.
                            delimiter = Array.Find(wordsDelimiters, s => s.Equals(word, StringComparison.OrdinalIgnoreCase));

                            if (string.IsNullOrEmpty(delimiter))
                            {
                                // Word is Not a Delimiter
                                delimiter = word;
                            }
                            else
                            {
                                // only space or Operator
                                formattedText.Append(word);
                                continue;
                            }

                            if (applyDateFormat)
                            {
                                if (formatFoundForDate)
                                {
                                    this.ApplyDateFormatting(nullableDate, word, ref delimiter);
                                }

                                // Only the first non-delimiter word after a key is examined; later
                                // words pass through unchanged until another key appears.
                                applyDateFormat = false;
                            }

                            formattedText.Append(delimiter);

                        }

                    }
                }

                this.ruleParser.RuleText = formattedText.ToString();
            }
        }

        /// <summary>
        /// Rewrites each comparison that involves a document-set field into a
        /// DocumentSetRuleFunctionsExecutor.ExecuteDocumentSetRule call, and rejects unsupported
        /// placements with user exceptions. For every VariableFormatter key with
        /// ApplyDocumentSetFormat, the unprocessed tail of the text is split on '¬', so variable
        /// names and the text between them become separate pieces. The first piece with an unquoted
        /// comparison operator decides the operands. Example, with g a guid and 5 containing no
        /// expression-function name: "¬DOCSET_g_P_Amt¬ &gt; 5 " becomes "
        /// DocumentSetRuleFunctionsExecutor.ExecuteDocumentSetRule(¬DOCSET_g_P_Amt¬,5,"&gt;")  ".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Many validations needs to be added to the method.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Many validations needs to be added to the method.")]
        private void FormatDocumentSetVariableRulesWithFunctionName()
        {
            // Create one context for actual text and one for continous searching in loop.
            var ruleText = this.ruleParser.RuleText;
            // ruleText collects the rewrites and is written back at the end, while
            // ruleTextContinous is cut after each rewritten span so that the next search starts
            // past it; both start as the full text.
            var ruleTextContinous = this.ruleParser.RuleText;

            if (this.VariableFormatter != null && this.VariableFormatter.Count > 0)
            {
                // Find Doc set variables

                // Ordering of items in the below array is important. '=' should be at the end to find index of any operator properly
                var wordsDelimiters = new string[] { ">=", "<=", "!=", ">", "<", "=" };

                // These match a piece that ends with whitespace followed by AND or OR in any
                // letter case. They are used below to tell a function expression that ends in a
                // logical operator from one that still encloses the field.
                var andRegx = new Regex(@"[\s\n][Aa][Na][Dd]$", RegexOptions.IgnoreCase);

                var orRegx = new Regex(@"[\s\n][Oo][Rr]$", RegexOptions.IgnoreCase);

                // The do-while for a key repeats only while this is true after the piece loop
                // ends. It is true after a rewrite, and false when the key is absent from the
                // remaining text or when the last piece is passed without a rewrite.
                bool loopContinue = true;
                foreach (var docsetKey in this.VariableFormatter.Keys)
                {
                    if (this.VariableFormatter[docsetKey].ApplyDocumentSetFormat)
                    {
                        // In case of Gridview: there may be multple instances of document set fields so we have to use this while loop to cover the instances
                        string docsetVarName = docsetKey;

                        do
                        {
                            string temp = ruleTextContinous;
                            if (temp.Contains(docsetVarName))
                            {
                                // Splitting on '¬' with empty entries removed makes variable names
                                // and the text between them alternate, so for an operator piece at
                                // i the operand names sit at i-1 and i+1. Example: "¬a¬ > ¬b¬"
                                // gives "a", " > ", "b".
                                var words = temp.Split(new string[] { "¬" }, StringSplitOptions.RemoveEmptyEntries);

                                for (int i = 0; i < words.Length; i++)
                                {
                                    var foundWord = Array.Find(wordsDelimiters, s => words[i].Contains(s));

                                    if (foundWord != null && this.IsValidOperator(words[i], foundWord))
                                    {
                                        // With newly added functionality in rules, such as "Contains", "DoesnotContain", etc. 
                                        // And some new behind the scene functions for "UNIQUE" and "MATCH", below code needs to be modified to add extra checks around the functions which are being used. 
                                        // Currently, the below code will break on "Contais", "DoesnotContain" because it has both upper and lower cases of "it" in the name.

                                        bool isDocSetFound = true;
                                        var expContainsFunction = false;
                                        var fieldToken = string.Empty;
                                        // Cleared here and set back only when the piece before the
                                        // operator is the current key's field; otherwise the piece
                                        // is skipped without a rewrite.
                                        loopContinue = false;
                                        // The out flag is true when text stands before the
                                        // operator in this piece, meaning a value sits on the left
                                        // of the operator.
                                        string rhsCondition = this.GetVariableName(foundWord, words[i].Trim(), out expContainsFunction).Trim();
                                        // If nothing usable follows the operator, the next piece,
                                        // usually a variable name, becomes the right operand. An
                                        // operator piece at the end of the text has no next piece
                                        // and raises InvalidCondition.
                                        if (string.IsNullOrEmpty(rhsCondition))
                                        {
                                            if (i == (words.Length - 1))
                                            {
                                                this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidCondition);
                                            }
                                            else
                                            {
                                                rhsCondition = words[i + 1];
                                            }
                                        }

                                        // The right operand is the current field, so the left
                                        // operand is the piece before the operator. If that piece
                                        // is a variable, the rule always ends in an exception:
                                        // DocumentSetField when it is also a document-set
                                        // variable, and DocumentSetFieldOnRHS otherwise. If it is
                                        // not a variable, the piece is skipped because
                                        // loopContinue stays false.
                                        if (rhsCondition.Contains(docsetVarName))
                                        {
                                            fieldToken = "¬" + rhsCondition + "¬";
                                            // A preceding piece must exist, with i at least 1.
                                            if (i == 0)
                                            {
                                                this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidFormat);
                                            }

                                            rhsCondition = words[i - 1];
                                            if (this.IsVariable(ruleTextContinous, rhsCondition))
                                            {
                                                if (this.IsDocumentSetVariable(rhsCondition))
                                                {
                                                    // we do not want to support this scenario as if one of the document set is separated perisit: rest all they have to be added.
                                                    this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.DocumentSetField);
                                                }
                                                else
                                                {
                                                    // The plus check runs first, so a "+" at the start
                                                    // of the piece two after the operator reports
                                                    // InvalidFormat instead of DocumentSetFieldOnRHS.
                                                    this.ThrowInvalidFormatErrorForStartingPlusSign(i, words);
                                                    this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.DocumentSetFieldOnRHS);
                                                }

                                                isDocSetFound = false;
                                            }
                                        }
                                        else
                                        {
                                            // A value written before the operator always ends here
                                            // in an exception: InvalidFormat when the value starts
                                            // or ends with "+", and otherwise
                                            // DocumentSetFieldOnRHS, after the same plus check as
                                            // above.
                                            if (expContainsFunction)
                                            {
                                                if (rhsCondition.StartsWith("+", StringComparison.OrdinalIgnoreCase) || rhsCondition.EndsWith("+", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    // throw error
                                                    this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidFormat);
                                                }
                                                else
                                                {
                                                    this.ThrowInvalidFormatErrorForStartingPlusSign(i, words); this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.DocumentSetFieldOnRHS);
                                                }
                                            }

                                            bool isFound = false;
                                            // When the right operand is itself a '¬'-delimited
                                            // variable, it is wrapped in '¬' again, so the
                                            // rewritten call receives it as a variable token and
                                            // the span search below finds it with its delimiters.
                                            if (this.IsVariable(ruleTextContinous, rhsCondition))
                                            {
                                                rhsCondition = "¬" + rhsCondition + "¬";
                                                isFound = true;
                                            }

                                            if (i == 0)
                                            {
                                                this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidFormat);
                                            }

                                            // The left operand. secondryDocSet records whether it
                                            // is any document-set variable, not only the current
                                            // key, which later exempts the comparison from the
                                            // InvalidFormat check.
                                            fieldToken = words[i - 1];
                                            bool secondryDocSet = this.IsDocumentSetVariable(fieldToken);

                                            // Only a left operand that contains the current key
                                            // leads to a rewrite in this pass; a different
                                            // document-set field is left for its own key's pass.
                                            if (fieldToken.Contains(docsetVarName))
                                            {
                                                fieldToken = "¬" + fieldToken + "¬";

                                                // Two document-set fields compared with each other
                                                // raise DocumentSetField.
                                                if (isFound)
                                                {
                                                    if (this.IsDocumentSetVariable(rhsCondition))
                                                    {
                                                        // we do not want to support this scenario as if one of the document set is separated perisit: rest all they have to be added.
                                                        this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.DocumentSetField);
                                                    }
                                                }
                                                else if (rhsCondition.EndsWith("+", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    for (int j = i + 1; j <= words.Length - 1; j++)
                                                    {
                                                        if (this.IsDocumentSetVariable(words[j].Trim()))
                                                        {
                                                            // Invalid scenario
                                                            this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidFormat);
                                                        }
                                                    }
                                                }

                                                // The field cannot take part in "+" concatenation: a
                                                // "+" that starts the piece two after the operator,
                                                // or ends the piece two before it, raises
                                                // InvalidFormat.
                                                this.ThrowInvalidFormatErrorForStartingPlusSign(i, words);
                                                if (((i - 2) > -1) && words[i - 2].Trim().EndsWith("+", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    //Invalid Scenario
                                                    this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidFormat);
                                                }

                                                loopContinue = true;
                                            }

                                            // When there is no value before the operator, the
                                            // right operand is not a variable and the left operand
                                            // is not a document-set variable, the comparison is
                                            // rejected as InvalidFormat.
                                            if (!expContainsFunction && !isFound && !secondryDocSet)
                                            {
                                                // Doc set field found in wrong operation
                                                this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidFormat);
                                            }
                                        }

                                        // Moves on to the next piece; the rewrite below runs only
                                        // once a left operand has matched the current key.
                                        if (!loopContinue)
                                        {
                                            continue;
                                        }

                                        int startIndex = 0, endIndex = 0, substringEndIndex = 0;

                                        // The span to replace runs from the field token to the end
                                        // of the right operand. When the operand contains an
                                        // expression-function name, the span is widened to the
                                        // whole call up to its matching ')'. That call must not
                                        // itself contain a document-set variable or be followed by
                                        // "+".
                                        if (isDocSetFound)
                                        {
                                            startIndex = ruleTextContinous.IndexOf(fieldToken, StringComparison.OrdinalIgnoreCase);
                                            endIndex = startIndex + fieldToken.Length;

                                            if (GetFunctionName(rhsCondition) != null)
                                            {
                                                // FindfunctionEndIndex works on the tail that starts
                                                // at the operand, so its result is offset by
                                                // startIndex to index into the remaining text.
                                                startIndex = ruleTextContinous.IndexOf(rhsCondition, endIndex, StringComparison.OrdinalIgnoreCase);
                                                string tempRhsCondition = ruleTextContinous.Substring(startIndex);
                                                int functionLastIndex = this.FindfunctionEndIndex(tempRhsCondition) + startIndex;
                                                rhsCondition = ruleTextContinous.Substring(startIndex, functionLastIndex - startIndex);

                                                if (IsfunctionContainsDocSetVariable(rhsCondition))
                                                {
                                                    this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.WithinFunction);
                                                }

                                                string remaningString = ruleTextContinous.Substring(functionLastIndex).Trim();
                                                if (ruleTextContinous.Length > remaningString.Length && remaningString.StartsWith("+", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    //Invalid Scenario
                                                    this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidFormat);
                                                }
                                            }

                                            substringEndIndex = ruleTextContinous.IndexOf(rhsCondition, endIndex, StringComparison.OrdinalIgnoreCase) + rhsCondition.Length;
                                        }
                                        else
                                        {
                                            // Otherwise the span runs from the other operand to
                                            // the field token that follows it.
                                            startIndex = ruleTextContinous.IndexOf(rhsCondition, StringComparison.OrdinalIgnoreCase);
                                            endIndex = startIndex + rhsCondition.Length;
                                            substringEndIndex = ruleTextContinous.IndexOf(fieldToken, endIndex, StringComparison.OrdinalIgnoreCase) + fieldToken.Length;
                                        }

                                        // Example: with the field token at 0 and "5" found just
                                        // after it, the span covers "¬field¬ > 5".
                                        string textToReplace = ruleTextContinous.Substring(startIndex, (substringEndIndex - startIndex));

                                        // The operator is passed as a quoted string, and the
                                        // surrounding spaces keep the call apart from neighbouring
                                        // tokens. The field token keeps its '¬' delimiters, so
                                        // ReplaceVariables still finds it as a variable later.
                                        string replacementText = string.Format(CultureInfo.InvariantCulture, " DocumentSetRuleFunctionsExecutor.ExecuteDocumentSetRule({0},{1},\"{2}\") ", fieldToken, rhsCondition, foundWord);

                                        // string.Replace rewrites every identical span in
                                        // ruleText, not only the one found at startIndex.
                                        ruleText = ruleText.Replace(textToReplace, replacementText);

                                        // Remove already replaced text from ruleTextContinous to get other indexes which may exist because docsetvariable names are not unique.
                                        ruleTextContinous = ruleTextContinous.Substring(substringEndIndex);

                                        // Leaves the piece loop with loopContinue still true, so
                                        // the do-while searches the shortened text for the next
                                        // occurrence of the same key.
                                        break;
                                    }
                                    else if (i > 0)
                                    {
                                        if (this.IsDocumentSetVariable(words[i].Trim()))
                                        {
                                            // Spaces are removed before the substring match, so
                                            // spacing in the rule does not affect whether a
                                            // function name is found.
                                            string functionExpressionText = words[i - 1].Trim().Replace(" ", string.Empty);

                                            // Find functions
                                            if (ruleParser.ExpressionFunctions.Values.FirstOrDefault(s => functionExpressionText.Contains(s)) != null)
                                            {
                                                // Function Name found, Now check if any operators exists
                                                if (!(andRegx.Match(words[i - 1].TrimEnd()).Success || orRegx.Match(words[i - 1].TrimEnd()).Success))
                                                {
                                                    // Case Expression found
                                                    this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.WithinFunction);
                                                }
                                            }
                                            else if (!(functionExpressionText.ToUpperInvariant().Contains(RuleConstants.FunctionNameUnique)) && !(functionExpressionText.ToUpperInvariant().Contains(RuleConstants.FunctionNameMatch)))
                                            {
                                                // Function not found, check for braackets if exists, Throw error otherwise - means docset field is inside brackets with out function, which should not be allowed
                                                // Go back from current index to 0 to check if any function exists
                                                // Other functionalities will be behave behave in usual way.
                                                for (int j = (i - 1); j >= 0; j--)
                                                {
                                                    // Any earlier piece that contains a function name
                                                    // counts, even when that call was closed before the
                                                    // field.
                                                    functionExpressionText = words[j].Trim().Replace(" ", string.Empty);

                                                    if (ruleParser.ExpressionFunctions.Values.FirstOrDefault(s => functionExpressionText.Contains(s)) != null)
                                                    {
                                                        // Error: Within Function
                                                        this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.WithinFunction);
                                                    }
                                                }
                                            }
                                        }

                                        // A non-null operator here was found only inside double
                                        // quotes; CheckDocumentSetFunctionIsBrforeExpression then
                                        // examines the text after that quoted operator.
                                        if (foundWord != null)
                                        {
                                            this.CheckDocumentSetFunctionIsBrforeExpression(words[i], foundWord);
                                        }
                                    }

                                    // Passing the last piece without a rewrite ends the do-while
                                    // for this key.
                                    if (i == words.Length - 1)
                                    {
                                        loopContinue = false;
                                    }
                                }
                            }
                            else
                            {
                                // The key no longer occurs in the remaining text, so this key is
                                // done.
                                loopContinue = false;
                            }

                        } while (loopContinue);
                    }
                }

                // ruleText is written back only when VariableFormatter has entries; otherwise
                // RuleText is left untouched.
                this.ruleParser.RuleText = ruleText;
            }
        }

        /// <summary>
        /// Raises InvalidFormat when the piece two places after the operator piece exists and
        /// starts with "+". Example: "¬F¬ = ¬v¬ + 1" splits into "F", " = ", "v", " + 1"; with the
        /// operator at index 1, the piece at index 3 starts with "+", so the call throws.
        /// </summary>
        private void ThrowInvalidFormatErrorForStartingPlusSign(int index, string[] words)
        {
            if (((index + 2) <= words.Length - 1) && words[index + 2].Trim().StartsWith("+", StringComparison.OrdinalIgnoreCase))
            {
                this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.InvalidFormat);
            }
        }

        /// <summary>
        /// Maps each error type to its BusinessRuleErrorCode and throws the exception built by
        /// ExceptionHandler.CreateUserException. Each of the five enum values throws, so a call
        /// with any of them never returns to the caller.
        /// </summary>
        private void ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType documentSetFieldErrorType)
        {
            switch (documentSetFieldErrorType)
            {
                case DoccumentSetFieldErrorType.WithinFunction:
                    UserException exception = new UserException();
                    throw ExceptionHandler.CreateUserException(BusinessRuleErrorCode.DocumentSetFromWithinFunction, exception);

                case DoccumentSetFieldErrorType.DocumentSetField:
                    UserException docSetException = new UserException();
                    throw ExceptionHandler.CreateUserException(BusinessRuleErrorCode.DocumentSetField, docSetException);

                case DoccumentSetFieldErrorType.DocumentSetFieldOnRHS:
                    UserException docSetLhsException = new UserException();
                    throw ExceptionHandler.CreateUserException(BusinessRuleErrorCode.DocumentSetFieldOnRHS, docSetLhsException);

                case DoccumentSetFieldErrorType.InvalidFormat:
                    UserException docSetInvalidException = new UserException();
                    throw ExceptionHandler.CreateUserException(BusinessRuleErrorCode.DocumentSetInvalidFormat, docSetInvalidException);

                case DoccumentSetFieldErrorType.InvalidCondition:
                    UserException docSetFullStopException = new UserException();
                    throw ExceptionHandler.CreateUserException(BusinessRuleErrorCode.FullStopFollowedByDocumentSetField, docSetFullStopException);
            }
        }

        /// <summary>
        /// Wraps the name in '¬' delimiters and searches case-insensitively, so "x" matches "¬X¬"
        /// but not a bare x elsewhere in the script.
        /// </summary>
        private bool IsVariable(string script, string searchString)
        {
            searchString = "¬" + searchString + "¬";
            if (script.Trim().IndexOf((searchString), StringComparison.OrdinalIgnoreCase) > -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false whenever the operator appears enclosed in double quotes anywhere in the
        /// piece, such as "\"&gt;\"", even if it also appears unquoted; such a piece is then not
        /// treated as holding a comparison.
        /// </summary>
        private bool IsValidOperator(string variableString, string fieldOperator)
        {
            fieldOperator = "\"" + fieldOperator + "\"";
            if (variableString.Trim().IndexOf(fieldOperator, StringComparison.OrdinalIgnoreCase) > -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the operator in its quoted form and takes the text after it. It then asks
        /// GetVariableName whether that text has something before an unquoted copy of the operator,
        /// and if so raises DocumentSetFieldOnRHS. Without a quoted operator, no check is made.
        /// </summary>
        private void CheckDocumentSetFunctionIsBrforeExpression(string variableString, string comparisonOperator)
        {
            string fieldOperator = "\"" + comparisonOperator + "\"";
            int operatorIndex = variableString.Trim().IndexOf(fieldOperator, StringComparison.OrdinalIgnoreCase);
            if (operatorIndex > -1)
            {
                string rhsConditionString = variableString.Trim().Substring(operatorIndex + fieldOperator.Length);
                bool cantainsExpression = false;
                GetVariableName(comparisonOperator, rhsConditionString.Trim(), out cantainsExpression);

                if (cantainsExpression)
                {
                    this.ThrowInvalidScriptFormatErrors(DoccumentSetFieldErrorType.DocumentSetFieldOnRHS);
                }
            }
        }

        /// <summary>
        /// Removes all spaces and returns the first ExpressionFunctions value contained anywhere in
        /// the text, or null when none is. When several values match, the dictionary's value order
        /// decides which one is returned.
        /// </summary>
        private string GetFunctionName(string inlineValue)
        {
            string functionExpressionText = inlineValue.Trim().Replace(" ", string.Empty);

            return ruleParser.ExpressionFunctions.Values.FirstOrDefault(s => functionExpressionText.Contains(s));
        }

        /// <summary>
        /// Returns the index just past the ')' that closes the first '(' in the text, counting
        /// nested pairs. Example: in "FN(a(b)) + 1", brackets open at 2 and 4, the ')' at 6 lowers
        /// the count to 1, and the ')' at 7 closes the call, giving 8. A ')' before any '(' is
        /// ignored, and 0 is returned when the first '(' is never closed.
        /// </summary>
        private int FindfunctionEndIndex(string inlineValue)
        {
            int openedBracketsCount = 0;
            int index = 0;
            for (int i = 0; i < inlineValue.Length; i++)
            {
                if (inlineValue[i] == RuleConstants.LeftBracket)
                {
                    openedBracketsCount++;
                }
                else if (inlineValue[i] == RuleConstants.RightBracket)
                {
                    if (openedBracketsCount == 1)
                    {
                        index = i + 1;
                        break;
                    }
                    else if (openedBracketsCount > 1)
                    {
                        openedBracketsCount--;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Splits on '¬' and stops at the first piece that IsDocumentSetVariable accepts; empty
        /// input gives false.
        /// </summary>
        private bool IsfunctionContainsDocSetVariable(string functionScript)
        {
            bool isDocSetFound = false;
            string[] words = functionScript.Split(new string[] { "¬" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var word in words)
            {
                isDocSetFound = this.IsDocumentSetVariable(word);
                if (isDocSetFound)
                {
                    break;
                }
            }

            return isDocSetFound;
        }

        /// <summary>
        /// Returns the operand next to fieldOperator in one piece, and reports through the out flag
        /// whether text stands before the operator. If the operator comes first, the result is the
        /// text after it, cut at the first logical operator; for example, "&gt; 5" gives "5". If
        /// the operator comes last, the result is the text before it, and the flag is set unless
        /// that text contains the operator again; for example, "5 &lt;" gives "5". If the operator
        /// is in the middle, the flag is set and text is returned only when the piece starts with
        /// "+". If the operator is absent, the result is empty.
        /// </summary>
        private string GetVariableName(string fieldOperator, string variableString, out bool isInlineBeforeOpertor)
        {
            int index = variableString.IndexOf(fieldOperator, StringComparison.OrdinalIgnoreCase);
            string subString = string.Empty;

            isInlineBeforeOpertor = false;

            // Matches of the parser's RegexAnd and RegexOr are replaced by the RuleConstants
            // logical operators, so the split and the stripping below see a single spelling.
            variableString = this.ruleParser.RegexOr.Replace(this.ruleParser.RegexAnd.Replace(variableString, RuleConstants.LogicalOperatorAnd), RuleConstants.LogicalOperatorOr).Trim();
            if (index == 0)
            {
                subString = variableString.Substring(index + fieldOperator.Length);
                isInlineBeforeOpertor = false;
                if (!string.IsNullOrEmpty(subString))
                {
                    subString = subString.Split(new string[] { RuleConstants.LogicalOperatorAnd, RuleConstants.LogicalOperatorOr }, StringSplitOptions.RemoveEmptyEntries)[0];
                }
            }
            else if (index > 0)
            {
                int otherIndex = variableString.Length - fieldOperator.Length;
                if (index == otherIndex)
                {
                    // The operator is last
                    subString = variableString.Substring(0, variableString.Length - fieldOperator.Length);
                    isInlineBeforeOpertor = subString.IndexOf(fieldOperator, StringComparison.OrdinalIgnoreCase) == -1;
                }
                else if (index < otherIndex)
                {
                    // The operator is in middle
                    isInlineBeforeOpertor = true;
                    if (variableString.StartsWith("+", StringComparison.OrdinalIgnoreCase))
                    {
                        subString = variableString.Substring(0, index);
                    }
                }
            }

            // An index of 0 means the operand follows the operator, so trailing symbols are
            // stripped; otherwise leading AND/OR are stripped first.
            return this.RemoveInvalidSymbolsFromInlineValue(subString, index == 0).Trim();
        }

        /// <summary>
        /// Cleans an operand. Stray brackets are removed first. Then, depending on which side of
        /// the operator the operand came from, trailing or leading AND/OR constants are removed,
        /// and a trailing '(' is removed unless the text names an expression function. Empty or
        /// whitespace-only input is returned as is.
        /// </summary>
        private string RemoveInvalidSymbolsFromInlineValue(string inlineValue, bool isEnd)
        {
            if (!string.IsNullOrWhiteSpace(inlineValue))
            {
                inlineValue = this.RemoveExtraBracketsFromInlineValue(inlineValue);
                if (isEnd)
                {
                    if (this.GetFunctionName(inlineValue) == null)
                    {
                        inlineValue = this.StripSymbolsAtEnd(inlineValue, RuleConstants.LeftBracket.ToString());
                    }

                    inlineValue = this.StripSymbolsAtEnd(inlineValue, RuleConstants.LogicalOperatorAnd);
                    inlineValue = this.StripSymbolsAtEnd(inlineValue, RuleConstants.LogicalOperatorOr);
                }
                else
                {
                    inlineValue = this.StripSymbolsAtStart(inlineValue, RuleConstants.LogicalOperatorAnd);
                    inlineValue = this.StripSymbolsAtStart(inlineValue, RuleConstants.LogicalOperatorOr);

                    if (this.GetFunctionName(inlineValue) == null)
                    {
                        inlineValue = this.StripSymbolsAtEnd(inlineValue, RuleConstants.LeftBracket.ToString());
                    }
                }
            }

            return inlineValue;
        }

        /// <summary>
        /// Removes the symbol from the end, case-insensitively, as many times as it repeats,
        /// trimming as it goes. Example: with "(", "x ( (" becomes "x ( ", then "x ", and is
        /// returned as "x", with each step made by a recursive call.
        /// </summary>
        private string StripSymbolsAtEnd(string inlineValue, string symbol)
        {
            bool symbolEndsFound = false;
            if (inlineValue.Trim().EndsWith(symbol, StringComparison.OrdinalIgnoreCase))
            {
                int index = inlineValue.LastIndexOf((symbol), StringComparison.OrdinalIgnoreCase);

                if (index >= 0)
                {
                    symbolEndsFound = true;
                    inlineValue = inlineValue.Substring(0, index);
                }
            }

            if (symbolEndsFound)
            {
                inlineValue = this.StripSymbolsAtEnd(inlineValue, symbol);
            }

            return inlineValue.Trim();
        }

        /// <summary>
        /// Works like StripSymbolsAtEnd but at the start: because the trimmed text begins with the
        /// symbol, IndexOf finds that leading copy, and repeats are removed by recursion.
        /// </summary>
        private string StripSymbolsAtStart(string inlineValue, string symbol)
        {
            bool symbolStartFound = false;
            if (inlineValue.Trim().StartsWith(symbol, StringComparison.OrdinalIgnoreCase))
            {
                int index = inlineValue.IndexOf((symbol), StringComparison.OrdinalIgnoreCase);

                if (index >= 0)
                {
                    symbolStartFound = true;
                    inlineValue = inlineValue.Substring(index + symbol.Length);
                }
            }

            if (symbolStartFound)
            {
                inlineValue = this.StripSymbolsAtStart(inlineValue, symbol);
            }

            return inlineValue.Trim();
        }

        /// <summary>
        /// Keeps every '('. A ')' is kept only when it closes an open '(' and no stray ')' has been
        /// seen before it; a single flag tracks openness, not a count. Examples: "5)" becomes "5",
        /// "(a)" stays the same, and "((a))" becomes "((a)" because the first ')' clears the flag
        /// and the second is dropped.
        /// </summary>
        private string RemoveExtraBracketsFromInlineValue(string inlineValue)
        {
            bool onceOpen = false, onceClosed = false;
            var reault = new StringBuilder();

            for (int i = 0; i < inlineValue.Length; i++)
            {
                if (inlineValue[i] == RuleConstants.LeftBracket)
                {
                    if (!onceOpen)
                    {
                        onceOpen = true;
                    }

                    reault.Append(inlineValue[i]);
                }
                else if (inlineValue[i] == RuleConstants.RightBracket)
                {
                    if (!onceOpen && !onceClosed)
                    {
                        onceClosed = true;
                    }

                    if (onceOpen && !onceClosed)
                    {
                        reault.Append(inlineValue[i]);
                        onceOpen = false;
                    }
                }
                else
                {
                    if (inlineValue[i] != RuleConstants.RightBracket)
                    {
                        reault.Append(inlineValue[i]);
                    }
                }
            }

            return reault.ToString();
        }

        /// <summary>
        /// Normalises one word or one stored literal. For rule-text words (literalsWinQoutes
        /// false), the word is trimmed, lowercased and stripped of surrounding quotes. If it then
        /// has exactly two hyphens, slashes or backslashes and DateTime.TryParse accepts it, it is
        /// stored in Literals under a new uppercase guid and replaced by that guid. Otherwise, a
        /// boolean word becomes true or false. Stored literals (true) are only lowercased, and only
        /// when comparison is not case sensitive.
        /// </summary>
        private string FixLiteralFormat(string text, bool literalsWinQoutes)
        {
            bool literalBoolValue = false;

            // Get inline bool and date values and format them
            DateTime orginalDate = DateTime.Now;

            // This handles the inline values
            bool isInlineValueFound = false;

            // Quotes are trimmed after lowercasing, so "'TRUE'" is checked as "true".
            string textToCheck = text.Trim().ToLower(CultureInfo.CurrentCulture).Trim(Convert.ToChar("'", CultureInfo.InvariantCulture)).Trim(Convert.ToChar("\"", CultureInfo.InvariantCulture));

            int countNegitiveHyphen = textToCheck.ToCharArray().Count(c => c == '-');
            int countForwardSlash = textToCheck.ToCharArray().Count(c => c == '/');
            int countBackSlash = textToCheck.ToCharArray().Count(c => c == '\\');

            if (!literalsWinQoutes)
            {
                if (countNegitiveHyphen == 2 || countForwardSlash == 2 || countBackSlash == 2)
                {
                    isInlineValueFound = DateTime.TryParse(textToCheck, out orginalDate);

                    if (isInlineValueFound)
                    {
                        string guid = System.Guid.NewGuid().ToString("N").ToUpperInvariant();
                        // The stored value carries its own double quotes, so wherever the literal
                        // is put back it reads as a string.
                        this.ruleParser.Literals.Add(guid, "\"" + textToCheck + "\"");
                        text = guid;
                    }
                }

                if (!isInlineValueFound)
                {
                    // bool.TryParse ignores letter case and surrounding whitespace, so "TRUE" is
                    // written back as "true".
                    isInlineValueFound = bool.TryParse(textToCheck, out literalBoolValue);
                    if (isInlineValueFound)
                    {
                        if (literalBoolValue)
                        {
                            text = "true";
                        }
                        else
                        {
                            text = "false";
                        }
                    }
                }
            }

            if (!isInlineValueFound & literalsWinQoutes)
            {
                if (!this.ruleParser.CaseSensitive)
                {
                    text = text.ToLower(CultureInfo.CurrentCulture);
                }
            }

            return text;
        }

        /// <summary>
        /// Rewrites the value that follows a date-formatted variable. Only the exact lowercase word
        /// "null" takes the null path: it is left as is for a nullable variable and raises
        /// NullValueIncompatibleWithDataType otherwise. A word with exactly two hyphens, slashes or
        /// backslashes becomes a DateTime.Parse call under the current culture, followed by a
        /// space. Any other word is returned unchanged.
        /// </summary>
        private void ApplyDateFormatting(bool isNullableDate, string word, ref string textToReplace)
        {
            if (word != "null")
            {
                int countNegitiveHyphen = word.ToCharArray().Count(c => c == '-');
                int countForwardSlash = word.ToCharArray().Count(c => c == '/');
                int countBackSlash = word.ToCharArray().Count(c => c == '\\');

                if (countNegitiveHyphen == 2 || countForwardSlash == 2 || countBackSlash == 2)
                {
                    textToReplace = "DateTime.Parse(" + word + ", CultureInfo.CurrentCulture) ";
                }
                else
                {
                    textToReplace = word;
                }
            }
            else
            {
                if (!isNullableDate)
                {
                    throw ExceptionHandler.CreateUserException(DataSourceErrorCode.NullValueIncompatibleWithDataType, new UserException());
                }
            }
        }

        /// <summary>
        /// Each value selects a BusinessRuleErrorCode in ThrowInvalidScriptFormatErrors;
        /// InvalidCondition maps to FullStopFollowedByDocumentSetField.
        /// </summary>
        private enum DoccumentSetFieldErrorType
        {
            WithinFunction,
            DocumentSetField,
            DocumentSetFieldOnRHS,
            InvalidFormat,
            InvalidCondition
        }
    }
}
