/*
 * Rewrites a rule expression string in stages into C#-style expression text. Operators, function
 * names, escape sequences and quoted literals are each swapped for 32-character hex keys, taken
 * from this class's tables or made from fresh GUIDs, so that splitting on spaces and scanning for
 * quotes are not thrown off by them. The Replace...Guids methods later swap the keys back, turning
 * AND/OR into &&/|| and = into ==. Every stage reads and overwrites the shared ruleText field, so
 * call order matters: a key can only be restored after it was written, and ReplaceFunctions must
 * see 'Name(' before PrepareRuleForParsing pads parentheses. Other methods split text on
 * operators, classify tokens as numbers, bools, null or variables, and expand '.In(' and
 * '.Between(' after a variable key into OR/AND chains of comparisons.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
namespace DalsaTix.Common.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Text.RegularExpressions;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Integration.Common;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Each instance works on one rule: RuleText is set, then successive methods rewrite the
    /// private ruleText in place, and Literals keeps every literal stripped so far because nothing
    /// in the class clears it.
    /// </summary>
    public class RuleParser
    {
        /// <summary>
        /// The keys are what ReplaceComparisonOperators writes into the text and what
        /// ReplaceOperatorGuids looks up to restore, so a key changed here must change there too;
        /// SplitTextForRelationalOperators and SplitTextWithOperator reuse the '!=' key as their
        /// split marker.
        /// </summary>
        private Dictionary<string, string> comparisonOperator = new Dictionary<string, string>
        {
            { "2A196C6A4D494940AE8F6415D2B210D0", "<>" },
            { "2A196C6A4D494940AE8F6415D2B210DA", "!=" },
            { "2A196C6A4D494940AE8F6415D2B210DB", ">=" },
            { "2A196C6A4D494940AE8F6415D2B210DC", "<=" },
            { "2A196C6A4D494940AE8F6415D2B210DD", "=" },
            { "2A196C6A4D494940AE8F6415D2B210DE", ">" },
            { "2A196C6A4D494940AE8F6415D2B210DF", "<" }
        };

        /// <summary>
        /// Keys written by ReplaceArithmeticOperators and restored by ReplaceOperatorGuids; all
        /// keys here have the same length and each table uses its own leading digit, so no key of
        /// one table equals or contains a key of another.
        /// </summary>
        private Dictionary<string, string> arithmeticOperator = new Dictionary<string, string>
        {
            { "3A196C6A4D494940AE8F6415D2B210DA", "+" },
            { "3A196C6A4D494940AE8F6415D2B210DB", "-" },
            { "3A196C6A4D494940AE8F6415D2B210DC", "*" },
            { "3A196C6A4D494940AE8F6415D2B210DD", "/" },
            { "3A196C6A4D494940AE8F6415D2B210DE", "%" },
            { "3A196C6A4D494940AE8F6415D2B210DF", "^" }
        };

        /// <summary>
        /// Keys written by ReplaceConditionalOperators and SplitTextForComparisonOperators;
        /// ReplaceOperatorGuids turns AND into &amp;&amp; and OR into ||.
        /// </summary>
        private Dictionary<string, string> logicalOperator = new Dictionary<string, string>
        {
            { "1A196C6A4D494940AE8F6415D2B210DA", "AND" },
            { "1A196C6A4D494940AE8F6415D2B210DB", "OR" }
        };

        /// <summary>
        /// The word must have whitespace on both sides, so 'a AND b' matches but 'aANDb' or an AND
        /// at the very start does not; the match consumes that whitespace and the replacements put
        /// single spaces back.
        /// </summary>
        private Regex regexAnd = new Regex(@"[\s\n][Aa][Na][Dd][\s\n]", RegexOptions.IgnoreCase);
        private Regex regexOr = new Regex(@"[\s\n][Oo][Rr][\s\n]", RegexOptions.IgnoreCase);
        private Regex regexLike = new Regex(@"[\s\n][Ll][Ii][Kk][Ee][\s\n]", RegexOptions.IgnoreCase);
        /// <summary>
        /// Used only by SplitTextWithLikeOperator; exactly one literal space is allowed between NOT
        /// and LIKE.
        /// </summary>
        private Regex regexNotLike = new Regex(@"[\s\n][Nn][Oo][Tt] [Ll][Ii][Kk][Ee][\s\n]", RegexOptions.IgnoreCase);

        /// <summary>
        /// These have no anchors, so they match the word anywhere in a string, for example inside
        /// 'untrue'; each character class covers both cases in place of RegexOptions.IgnoreCase.
        /// </summary>
        private Regex trueRegEx = new Regex("[Tt][Rr][Uu][Ee]");
        private Regex falseRegEx = new Regex("[Ff][Aa][Ll][Ss][Ee]");

        /// <summary>
        /// Filled by the strip methods: each key is a fresh uppercase 32-digit hex GUID, each value
        /// the full literal text with its delimiters, and ReplaceLiteralsGuids writes the values
        /// back.
        /// </summary>
        private Dictionary<string, string> literals = new Dictionary<string, string>();

        /// <summary>
        /// ReplaceFunctions writes these keys in place of 'Name('; ReplaceExpressionFunctions turns
        /// each key into 'Forms.FunctionHelper.' followed by the value, so the value carries the
        /// opening parenthesis, and the three zero-argument entries carry '()'.
        /// </summary>
        private Dictionary<string, string> expressionFunctions = new Dictionary<string, string>
        {
            { "9A196C6A4D494940AE8F6415D2B210DA", "Integer(" },
            { "9A196C6A4D494940AE8F6415D2B210DB", "RandomBetween(" },
            { "9A196C6A4D494940AE8F6415D2B210DC", "RoundDown(" },
            { "9A196C6A4D494940AE8F6415D2B210DD", "RoundUp(" },
            { "9A196C6A4D494940AE8F6415D2B210DE", "Abs(" },
            { "9A196C6A4D494940AE8F6415D2B210DF", "Round(" },
            { "9A196C6A4D494940AE8F6415D2B210DG", "Pow(" },
            { "9A196C6A4D494940AE8F6415D2B210DH", "Contains(" },
            { "9A196C6A4D494940AE8F6415D2B210DI", "Find(" },
            { "9A196C6A4D494940AE8F6415D2B210DJ", "Length(" },
            { "9A196C6A4D494940AE8F6415D2B210DK", "LeftTrim(" },
            { "9A196C6A4D494940AE8F6415D2B210DL", "PadLeft(" },
            { "9A196C6A4D494940AE8F6415D2B210DM", "Left(" },
            { "9A196C6A4D494940AE8F6415D2B210DN", "LowerCase(" },
            { "9A196C6A4D494940AE8F6415D2B210DO", "Mid(" },
            { "9A196C6A4D494940AE8F6415D2B210DP", "PadRight(" },
            { "9A196C6A4D494940AE8F6415D2B210DQ", "Replace(" },
            { "9A196C6A4D494940AE8F6415D2B210DR", "RightTrim(" },
            { "9A196C6A4D494940AE8F6415D2B210DS", "Right(" },
            { "9A196C6A4D494940AE8F6415D2B210DT", "ToString(" },
            { "9A196C6A4D494940AE8F6415D2B210DU", "Trim(" },
            { "9A196C6A4D494940AE8F6415D2B210DV", "UpperCase(" },
            { "9A196C6A4D494940AE8F6415D2B210DW", "UrlEncode(" },
            { "9A196C6A4D494940AE8F6415D2B210DX", "AddDays(" },
            { "9A196C6A4D494940AE8F6415D2B210DY", "AddHours(" },
            { "9A196C6A4D494940AE8F6415D2B210DZ", "AddMinutes(" },
            { "9A296C6A4D494940AE8F6415D2B210DA", "AddMonths(" },
            { "9A296C6A4D494940AE8F6415D2B210DB", "AddSeconds(" },
            { "9A296C6A4D494940AE8F6415D2B210DC", "AddYears(" },
            { "9A296C6A4D494940AE8F6415D2B210DD", "Day(" },
            { "9A296C6A4D494940AE8F6415D2B210DE", "DaysDifference(" },
            { "9A296C6A4D494940AE8F6415D2B210DF", "Hour(" },
            { "9A296C6A4D494940AE8F6415D2B210DG", "IsLeapYear(" },
            { "9A296C6A4D494940AE8F6415D2B210DH", "Minute(" },
            { "9A296C6A4D494940AE8F6415D2B210DI", "Month(" },
            { "9A296C6A4D494940AE8F6415D2B210DJ", "MonthName(" },
            { "9A296C6A4D494940AE8F6415D2B210DK", "Now()" },
            { "9A296C6A4D494940AE8F6415D2B210DL", "Second(" },
            { "9A296C6A4D494940AE8F6415D2B210DM", "SubtractDays(" },
            { "9A296C6A4D494940AE8F6415D2B210DN", "SubtractHours(" },
            { "9A296C6A4D494940AE8F6415D2B210DO", "SubtractMinutes(" },
            { "9A296C6A4D494940AE8F6415D2B210DP", "SubtractMonths(" },
            { "9A296C6A4D494940AE8F6415D2B210DQ", "SubtractSeconds(" },
            { "9A296C6A4D494940AE8F6415D2B210DR", "SubtractYears(" },
            { "9A296C6A4D494940AE8F6415D2B210DS", "Tomorrow()" },
            { "9A296C6A4D494940AE8F6415D2B210DT", "Weekday(" },
            { "9A296C6A4D494940AE8F6415D2B210DU", "WeekdayName(" },
            { "9A296C6A4D494940AE8F6415D2B210DV", "Year(" },
            { "9A296C6A4D494940AE8F6415D2B210DW", "Yesterday()" },
            { "9A296C6A4D494940AE8F6415D2B210DX", "MinutesDifference(" },
            { "9A296C6A4D494940AE8F6415D2B210DY", "ToISODateString (" },
            { "9A296C6A4D494940AE8F6415D2B210DZ", "FromDateString (" }
        };

        /// <summary>
        /// The key is the normalised text that ReplaceExtendedOperators leaves after a variable
        /// key; at use the regex gets that variable key put in front and matches the dot, the name
        /// in any case and the opening parenthesis, with whitespace allowed before it.
        /// </summary>
        private Dictionary<string, Regex> extendedOperators = new Dictionary<string, Regex>
        {
            { ".In(", new Regex(@"\.(?<=\s*\n*)[Ii][Nn](\s*\n*\()", RegexOptions.IgnoreCase) },
            { ".Between(", new Regex(@"\.(?<=\s*\n*)[Bb][Ee][Tt][We][Ee][Ee][Nn](\s*\n*\()", RegexOptions.IgnoreCase) }
        };

        /// <summary>
        /// Keys written by ReplaceEscapeSequence and ReplaceDoubleQuoteEscapeSequence for an
        /// escaped quote, and turned back into the escape text by ReplaceEscapeSequenceGuids.
        /// </summary>
        private Dictionary<string, string> escapeSequence = new Dictionary<string, string>
        {
            { "4A196C6A4D494940AE8F6415D2B210D0", "\\\"" },
            { "4A196C6A4D494940AE8F6415D2B210D1", "\\'" },
            { "4A196C6A4D494940AE8F6415D2B210D2", "@\"\\\"" }
        };

        /// <summary>
        /// These properties hand out the live tables, so a caller that edits one changes how this
        /// instance rewrites text.
        /// </summary>
        public Dictionary<string, string> ComparisonOperator
        {
            get { return this.comparisonOperator; }
        }

        public Dictionary<string, string> ArithmeticOperator
        {
            get { return this.arithmeticOperator; }
        }

        public Dictionary<string, string> LogicalOperator
        {
            get { return this.logicalOperator; }
        }

        public Regex RegexAnd
        {
            get { return this.regexAnd; }
        }

        public Regex RegexOr
        {
            get { return this.regexOr; }
        }

        public Regex RegexTrue
        {
            get { return this.trueRegEx; }
        }

        public Regex RegexFalse
        {
            get { return this.falseRegEx; }
        }

        /// <summary>
        /// Null until PrepareRuleForParsing splits the rewritten text.
        /// </summary>
        private string[] tokens;

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "ok to return string array from property")]
        public string[] Tokens
        {
            // Returns the internal array itself, so changes by a caller show up here.
            get { return this.tokens; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Ok")]
        public Dictionary<string, string> ExpressionFunctions
        {
            get { return this.expressionFunctions; }
        }

        /// <summary>
        /// Set to true at the start of each validation and to false when a literal has no closing
        /// delimiter.
        /// </summary>
        [DataMember]
        public bool IsValid { get; set; }

        private string ruleText;

        [DataMember]
        public string RuleText
        {
            get { return this.ruleText; }
            set { this.ruleText = value; }
        }

        /// <summary>
        /// Only the space character separates tokens, so a tab or newline left in the text stays
        /// inside a token.
        /// </summary>
        private string[] splitOptions = new string[] { " ".ToString(CultureInfo.InvariantCulture) };
        private bool caseSensitive = true;

        [DataMember]
        public bool CaseSensitive
        {
            get { return caseSensitive; }
            set { caseSensitive = value; }
        }

        public Dictionary<string, string> Literals
        {
            get { return this.literals; }
        }

        public Dictionary<string, string> EscapeSequences
        {
            get { return this.escapeSequence; }
        }

        /// <summary>
        /// Maps key strings found in the rule text to variable text; it must be set before any
        /// method that enumerates it, since those loops do not check for null.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Variables { get; set; }

        /// <summary>
        /// Cuts each span from the start symbol to the next end symbol out of the text, stores it,
        /// symbols included, in dictionary under a new GUID key and puts the key, padded with
        /// spaces, where it was; a null dictionary returns the text unchanged.
        /// </summary>
        public static string ReplaceTextWithGuid(int startIndex, string textNeedToBeChanged, string startCharacterSymbol, string endCharacterSymbol, Dictionary<string, string> dictionary)
        {
            if (dictionary == null)
            {
                return textNeedToBeChanged;
            }

            int literalStartIndex = textNeedToBeChanged.IndexOf(startCharacterSymbol, startIndex, StringComparison.OrdinalIgnoreCase);

            if (literalStartIndex > -1)
            {
                // The end symbol is searched only after the start symbol, and both searches ignore
                // case.
                int literalEndIndex = textNeedToBeChanged.IndexOf(endCharacterSymbol, literalStartIndex + startCharacterSymbol.Length, StringComparison.OrdinalIgnoreCase);

                if (literalEndIndex > -1)
                {
                    // Example: in 'a(b)c' the start is 1 and the end 3, giving length 3 and the
                    // literal '(b)'.
                    int literalLength = literalEndIndex - literalStartIndex + startCharacterSymbol.Length;
                    string literal = textNeedToBeChanged.Substring(literalStartIndex, literalLength);

                    textNeedToBeChanged = textNeedToBeChanged.Remove(literalStartIndex, literalLength);

                    // Keys use the 'N' format, uppercase, so they hold only hex digits and no
                    // parenthesis that a later search could pick up.
                    string id = Guid.NewGuid().ToString("N").ToUpperInvariant();
                    dictionary.Add(id, literal);
                    string newId = " " + id + " ";

                    textNeedToBeChanged = textNeedToBeChanged.Insert(literalStartIndex, newId);

                    // The scan restarts at 0; with symbols that are not hex digits or spaces, each
                    // round removes one pair, until no start symbol is left.
                    textNeedToBeChanged = ReplaceTextWithGuid(0, textNeedToBeChanged, startCharacterSymbol, endCharacterSymbol, dictionary);
                }
                else
                {
                    // An unclosed start symbol ends the work, leaving it and everything after it
                    // in place.
                    return textNeedToBeChanged;
                }
            }

            return textNeedToBeChanged;
        }

        public void PrepareRuleForParsing()
        {
            // Padding both parentheses makes each a separate token after the split below and
            // supplies the whitespace RegexAnd and RegexOr need beside a parenthesis, as in
            // '(a=1)AND(b=2)'.
            this.ruleText = this.ruleText.Replace("(", " ( ").Replace(")", " ) ");
            // Operators are rewritten before the split so that 'a>=1' still yields three tokens;
            // no key contains an operator character, so later passes leave earlier keys alone.
            ReplaceConditionalOperators();
            ReplaceArithmeticOperators();
            ReplaceComparisonOperators();
            // Example: 'a>=1 AND b<2' ends as the tokens a, the >= key, 1, the AND key, b, the <
            // key and 2.
            this.tokens = this.ruleText.Split(this.splitOptions, StringSplitOptions.RemoveEmptyEntries);
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        public bool ReplaceConditionalOperators()
        {
            string originalText = this.ruleText.Trim();
            // AND is rewritten before OR, each key padded with spaces and the result trimmed; the
            // return compares trimmed texts, so it is true only when at least one word was
            // replaced.
            this.ruleText = RegexOr.Replace(RegexAnd.Replace(this.ruleText, " 1A196C6A4D494940AE8F6415D2B210DA "), " 1A196C6A4D494940AE8F6415D2B210DB ").Trim();

            return (originalText != ruleText);
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        public bool ReplaceArithmeticOperators()
        {
            string originalText = this.ruleText.Trim();
            // Every occurrence is replaced, including a leading minus on a number, so '-5' becomes
            // the subtraction key followed by 5; the return is true only when something was
            // replaced.
            this.ruleText = this.ruleText.Replace("+", " 3A196C6A4D494940AE8F6415D2B210DA ")
                                         .Replace("-", " 3A196C6A4D494940AE8F6415D2B210DB ")
                                         .Replace("*", " 3A196C6A4D494940AE8F6415D2B210DC ")
                                         .Replace("/", " 3A196C6A4D494940AE8F6415D2B210DD ")
                                         .Replace("%", " 3A196C6A4D494940AE8F6415D2B210DE ")
                                         .Replace("^", " 3A196C6A4D494940AE8F6415D2B210DF ")
                                         .Trim();

            return (originalText != ruleText);
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        public bool ReplaceComparisonOperators()
        {
            string originalText = this.ruleText.Trim();
            // Two-character operators go first; otherwise '>=' would be cut into the '>' and '='
            // keys and '<>' into '<' and '>', and '!=' must precede '=' for the same reason.
            this.ruleText = this.ruleText.Replace("!=", " 2A196C6A4D494940AE8F6415D2B210DA ")
                                         .Replace("<>", " 2A196C6A4D494940AE8F6415D2B210D0 ")
                                         .Replace(">=", " 2A196C6A4D494940AE8F6415D2B210DB ")
                                         .Replace("<=", " 2A196C6A4D494940AE8F6415D2B210DC ")
                                         .Replace("=", " 2A196C6A4D494940AE8F6415D2B210DD ")
                                         .Replace(">", " 2A196C6A4D494940AE8F6415D2B210DE ")
                                         .Replace("<", " 2A196C6A4D494940AE8F6415D2B210DF ")
                                         .Trim();

            return (originalText != ruleText);
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        public void ReplaceFunctionParamsSeparator()
        {
            // The separator key is in no table here; IsExpressionParamsSeparator recognises it and
            // ReplaceExpressionParamsSeparator turns it back into a comma.
            this.ruleText = this.ruleText.Replace(",", " 9A1A040A6EDB4E268AA4A6B1A6F2ADB9 ");
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        public void ReplaceFunctions()
        {
            // Replacement is ordinal and case-sensitive, and order matters where one name ends
            // another: LeftTrim( and RightTrim( go before Trim(, PadLeft( before Left(, PadRight(
            // before Right(, IsLeapYear( before Year(. Every search text ends in an unpadded '(',
            // so this must run before PrepareRuleForParsing spaces parentheses out; the key takes
            // the place of the '(' and the matching ')' stays.
            this.ruleText = this.ruleText.Replace("Integer(", " 9A196C6A4D494940AE8F6415D2B210DA ")
                //Math Functions
                .Replace("RandomBetween(", " 9A196C6A4D494940AE8F6415D2B210DB ")
                .Replace("RoundDown(", " 9A196C6A4D494940AE8F6415D2B210DC ")
                .Replace("RoundUp(", " 9A196C6A4D494940AE8F6415D2B210DD ")
                .Replace("Abs(", " 9A196C6A4D494940AE8F6415D2B210DE ")
                .Replace("Round(", " 9A196C6A4D494940AE8F6415D2B210DF ")
                .Replace("Pow(", " 9A196C6A4D494940AE8F6415D2B210DG ")

                //String Functions
                .Replace("Contains(", " 9A196C6A4D494940AE8F6415D2B210DH ")
                .Replace("Find(", " 9A196C6A4D494940AE8F6415D2B210DI ")
                .Replace("Length(", " 9A196C6A4D494940AE8F6415D2B210DJ ")
                .Replace("LeftTrim(", " 9A196C6A4D494940AE8F6415D2B210DK ")
                .Replace("PadLeft(", " 9A196C6A4D494940AE8F6415D2B210DL ")
                .Replace("Left(", " 9A196C6A4D494940AE8F6415D2B210DM ")
                .Replace("LowerCase(", " 9A196C6A4D494940AE8F6415D2B210DN ")
                .Replace("Mid(", " 9A196C6A4D494940AE8F6415D2B210DO ")
                .Replace("PadRight(", " 9A196C6A4D494940AE8F6415D2B210DP ")
                .Replace("Replace(", " 9A196C6A4D494940AE8F6415D2B210DQ ")
                .Replace("RightTrim(", " 9A196C6A4D494940AE8F6415D2B210DR ")
                .Replace("Right(", " 9A196C6A4D494940AE8F6415D2B210DS ")
                .Replace("ToString(", " 9A196C6A4D494940AE8F6415D2B210DT ")
                .Replace("Trim(", " 9A196C6A4D494940AE8F6415D2B210DU ")
                .Replace("UpperCase(", " 9A196C6A4D494940AE8F6415D2B210DV ")
                .Replace("UrlEncode(", " 9A196C6A4D494940AE8F6415D2B210DW ")

                //Date Functions
                .Replace("AddDays(", " 9A196C6A4D494940AE8F6415D2B210DX ")
                .Replace("AddHours(", " 9A196C6A4D494940AE8F6415D2B210DY ")
                .Replace("AddMinutes(", " 9A196C6A4D494940AE8F6415D2B210DZ ")
                .Replace("AddMonths(", " 9A296C6A4D494940AE8F6415D2B210DA ")
                .Replace("AddSeconds(", " 9A296C6A4D494940AE8F6415D2B210DB ")
                .Replace("AddYears(", " 9A296C6A4D494940AE8F6415D2B210DC ")
                .Replace("Day(", " 9A296C6A4D494940AE8F6415D2B210DD ")
                .Replace("DaysDifference(", " 9A296C6A4D494940AE8F6415D2B210DE ")
                .Replace("Hour(", " 9A296C6A4D494940AE8F6415D2B210DF ")
                .Replace("IsLeapYear(", " 9A296C6A4D494940AE8F6415D2B210DG ")
                .Replace("Minute(", " 9A296C6A4D494940AE8F6415D2B210DH ")
                .Replace("Month(", " 9A296C6A4D494940AE8F6415D2B210DI ")
                .Replace("MonthName(", " 9A296C6A4D494940AE8F6415D2B210DJ ")

                .Replace("Second(", " 9A296C6A4D494940AE8F6415D2B210DL ")
                .Replace("SubtractDays(", " 9A296C6A4D494940AE8F6415D2B210DM ")
                .Replace("SubtractHours(", " 9A296C6A4D494940AE8F6415D2B210DN ")
                .Replace("SubtractMinutes(", " 9A296C6A4D494940AE8F6415D2B210DO ")
                .Replace("SubtractMonths(", " 9A296C6A4D494940AE8F6415D2B210DP ")
                .Replace("SubtractSeconds(", " 9A296C6A4D494940AE8F6415D2B210DQ ")
                .Replace("SubtractYears(", " 9A296C6A4D494940AE8F6415D2B210DR ")

                .Replace("Weekday(", " 9A296C6A4D494940AE8F6415D2B210DT ")
                .Replace("WeekdayName(", " 9A296C6A4D494940AE8F6415D2B210DU ")
                .Replace("Year(", " 9A296C6A4D494940AE8F6415D2B210DV ")

                .Replace("MinutesDifference(", " 9A296C6A4D494940AE8F6415D2B210DX ")
                .Replace("ToISODateString(", " 9A296C6A4D494940AE8F6415D2B210DY ")
                .Replace("FromDateString(", " 9A296C6A4D494940AE8F6415D2B210DZ ")

                .Trim();

            // Zero-argument calls may have whitespace inside their parentheses; these collapse
            // 'Now(  )' to 'Now()' so the exact replacement below finds it.
            this.ruleText = System.Text.RegularExpressions.Regex.Replace(this.ruleText, @"Now\(\s*\)", "Now()");
            this.ruleText = System.Text.RegularExpressions.Regex.Replace(this.ruleText, @"Tomorrow\(\s*\)", "Tomorrow()");
            this.ruleText = System.Text.RegularExpressions.Regex.Replace(this.ruleText, @"Yesterday\(\s*\)", "Yesterday()");

            this.ruleText = this.ruleText.Replace("Now()", " 9A296C6A4D494940AE8F6415D2B210DK ")
                .Replace("Tomorrow()", " 9A296C6A4D494940AE8F6415D2B210DS ")
                .Replace("Yesterday()", " 9A296C6A4D494940AE8F6415D2B210DW ")
                .Trim();
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        public bool IsExpressionFunction(string expressionText)
        {
            if (!string.IsNullOrEmpty(expressionText))
            {
                // Only an exact function key counts; a function name, or a key with spaces around
                // it, does not.
                return this.ExpressionFunctions.ContainsKey(expressionText) == true;
            }
            
            return false;
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        public bool IsExpressionParamsSeparator(string expressionText)
        {
            // The comparison is ordinal and ignores case, so a lower-case form of the key also
            // counts; null or empty gives false.
            return !string.IsNullOrEmpty(expressionText) && expressionText.Equals("9A1A040A6EDB4E268AA4A6B1A6F2ADB9", StringComparison.OrdinalIgnoreCase);
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Ok")]
        public string ReplaceExpressionParamsSeparator(string expressionText)
        {
            // The spaced form goes first so the padding added by ReplaceFunctionParamsSeparator
            // goes with it, turning 'a KEY b' back into 'a,b'; the second pass catches keys
            // without a space on each side, and null input throws.
            expressionText = expressionText.Replace(" 9A1A040A6EDB4E268AA4A6B1A6F2ADB9 ", ','.ToString()).Replace("9A1A040A6EDB4E268AA4A6B1A6F2ADB9", ','.ToString()).Trim();
            return expressionText;
        }

        // this method performs the task of a lexer/tokenizer except actual creating of tokens
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Ok")]
        public string ReplaceExpressionFunctions(string expressionText)
        {
            // Tabs are removed outright, so they never separate a function key from its arguments.
            expressionText = expressionText.Replace("\t", string.Empty).Trim();
            StringBuilder expressionTextBuilder = new StringBuilder(expressionText);

            // StringBuilder.Replace changes the builder and returns it, so every step acts on
            // expressionTextBuilder and the final ToString sees all of them.
            foreach (KeyValuePair<string, string> entry in this.ExpressionFunctions)
            {
                // Up to two spaces before and after each key are removed, double first then
                // single. Example with the Integer key: 'x + KEY 5 )' becomes 'x +KEY5 )' and then
                // 'x +Forms.FunctionHelper.Integer(5 )'.
                StringBuilder expressionTextWithSpace = expressionTextBuilder.Replace("  " + entry.Key, entry.Key);
                expressionTextWithSpace = expressionTextWithSpace.Replace(" " + entry.Key, entry.Key);

                expressionTextWithSpace = expressionTextWithSpace.Replace(entry.Key + "  ", entry.Key);
                expressionTextWithSpace = expressionTextWithSpace.Replace(entry.Key + " ", entry.Key);

                expressionTextWithSpace = expressionTextWithSpace.Replace(entry.Key, "Forms.FunctionHelper." + entry.Value);
            }

            return expressionTextBuilder.ToString();
        }

        public string ReplaceEscapeSequence()
        {
            // A doubled backslash is parked under a temporary key first, so that two backslashes
            // followed by a quote stay an escaped backslash plus a real quote; it is restored once
            // the escaped quotes are keyed.
            this.ruleText = this.ruleText.Replace(@"\\", "1F606099E7CB436E85504BE8D10C70D6");
            // After this, the quote characters left are the unescaped ones, which are what the
            // delimiter scans in InternalValidateAndStripSymbols look for;
            // ReplaceEscapeSequenceGuids puts the sequences back.
            this.ruleText = this.ruleText.Replace("\\\"", "4A196C6A4D494940AE8F6415D2B210D0").Replace("\\'", "4A196C6A4D494940AE8F6415D2B210D1").Trim(); 
            this.ruleText = this.ruleText.Replace("1F606099E7CB436E85504BE8D10C70D6", @"\\");

            return this.ruleText;
        }

        public string ReplaceDoubleQuoteEscapeSequence()
        {
            this.ruleText = this.ruleText.Replace(@"\\", "1F606099E7CB436E85504BE8D10C70D6");
            // The at-sign, quote, backslash, quote sequence contains backslash-quote, so it is
            // keyed before the plain escaped-quote pass, which would otherwise split it;
            // single-quote escapes are left alone here.
            this.ruleText = this.ruleText.Replace("@\"\\\"", "4A196C6A4D494940AE8F6415D2B210D2").Trim();
            this.ruleText = this.ruleText.Replace("\\\"", "4A196C6A4D494940AE8F6415D2B210D0").Trim();
            this.ruleText = this.ruleText.Replace("1F606099E7CB436E85504BE8D10C70D6", @"\\");

            return this.ruleText;
        }

        public List<string> SplitTextForRelationalOperators(string text)
        {
            // The text is checked with ArgumentValidator before any replacement.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("text", text);

            // Every comparison operator maps to the same key, so the split shows the operands but
            // not which operator stood there; two-character operators go first. Example: 'a>=5'
            // becomes 'a KEY 5' and splits into 'a ' and ' 5', spaces kept.
            string textWithOperator = text.Replace("!=", " 2A196C6A4D494940AE8F6415D2B210DA ")
                .Replace("<>", " 2A196C6A4D494940AE8F6415D2B210DA ")
                .Replace(">=", " 2A196C6A4D494940AE8F6415D2B210DA ")
                .Replace("<=", " 2A196C6A4D494940AE8F6415D2B210DA ")
                .Replace("=", " 2A196C6A4D494940AE8F6415D2B210DA ")
                .Replace(">", " 2A196C6A4D494940AE8F6415D2B210DA ")
                .Replace("<", " 2A196C6A4D494940AE8F6415D2B210DA ");

            return SplitText(textWithOperator, "2A196C6A4D494940AE8F6415D2B210DA");
        }

        public List<string> SplitTextWithLikeOperator(string text)
        {
            // NOT LIKE is replaced before LIKE because ' NOT LIKE ' contains ' LIKE '; both map to
            // one key, so the parts do not show which was used.
            text = regexNotLike.Replace(text, " 4A196C6A4D494940AE8F6415D2B210DA ");
            text = regexLike.Replace(text, " 4A196C6A4D494940AE8F6415D2B210DA ");
            return SplitText(text, "4A196C6A4D494940AE8F6415D2B210DA");
        }

        public List<string> SplitTextWithOperator(string text)
        {
            // Only operators preceded by a space match, so 'a >= 5' splits while 'a>=5' stays
            // whole.
            string textWithOperator = text.Replace(" !=", " 2A196C6A4D494940AE8F6415D2B210DA ")
          .Replace(" <>", " 2A196C6A4D494940AE8F6415D2B210DA ")
          .Replace(" >=", " 2A196C6A4D494940AE8F6415D2B210DA ")
          .Replace(" <=", " 2A196C6A4D494940AE8F6415D2B210DA ")
          .Replace(" =", " 2A196C6A4D494940AE8F6415D2B210DA ")
          .Replace(" >", " 2A196C6A4D494940AE8F6415D2B210DA ")
          .Replace(" <", " 2A196C6A4D494940AE8F6415D2B210DA ");

            return SplitText(textWithOperator, "2A196C6A4D494940AE8F6415D2B210DA");
        }

        public List<string> SplitText(string textData, string delimiter)
        {
            // The single text is wrapped in a list so SplitTextParts does the work, reading the
            // delimiter as a regular expression.
            List<string> newTextParts = new List<string> { textData };
            return SplitTextParts(newTextParts, delimiter);
        }

        public List<string> SplitTextForComparisonOperators()
        {
            // This rewrites the stored rule text itself, leaving the AND and OR keys in it,
            // without trimming.
            this.ruleText = RegexOr.Replace(RegexAnd.Replace(this.ruleText, " 1A196C6A4D494940AE8F6415D2B210DA "), " 1A196C6A4D494940AE8F6415D2B210DB ");
            List<string> newTextParts = new List<string> { this.ruleText };
            List<string> logicalOperators = new List<string>
            {
                "1A196C6A4D494940AE8F6415D2B210DA",
                "1A196C6A4D494940AE8F6415D2B210DB"
            };

            // Splitting on the AND key and then the OR key gives the conditions between logical
            // operators in order: 'a=1 AND b=2 OR c=3' yields 'a=1 ', ' b=2 ' and ' c=3'.
            foreach (string logicalOperator in logicalOperators)
            {
                newTextParts = SplitTextParts(newTextParts, logicalOperator);
            }

            return newTextParts;
        }

        public void ValidateAndStripLiterals(bool ignoreException)
        {
            // IsValid is reset here, so the outcome reflects only this call.
            this.IsValid = true;
            // Double quotes are stripped first, so a single quote inside a double-quoted string is
            // already hidden in Literals when the single-quote pass runs.
            ValidateAndStripSymbols(0, '\"', '\"', this.Literals);
            ValidateAndStripSymbols(0, '\'', '\'', this.Literals);

            // With ignoreException set, an unterminated literal only leaves IsValid false;
            // literals found before it stay stripped.
            if (!this.IsValid && !ignoreException)
            {
                throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.CurrentCulture, ErrorStringResources.InvalidRuleUnterminatedText, new object[0]));
            }
        }

        /// <summary>
        /// Hides at-sign strings by turning their opening '@"' into '⇤' and stripping from '⇤' to
        /// the next double quote into Literals; ReplaceAtSymbolPlaceHolder turns any '⇤' left in
        /// the text back into '@"'.
        /// </summary>
        public void ReplaceAtSymbolLiterals()
        {
            int ruleTextIndex = 0;
            int atSymbolIndex = this.ruleText.IndexOf("@\"", StringComparison.OrdinalIgnoreCase);
            string replacementString = string.Empty;
            bool ignore = true;
            int length = 0;

            while (atSymbolIndex > -1)
            {
                ignore = true;
                // The segment runs from just after the previous '@"' through this one, both of its
                // characters included.
                length = atSymbolIndex + 2 - ruleTextIndex;
                replacementString = this.ruleText.Substring(ruleTextIndex, length);
                replacementString = replacementString.Replace("@\"", '⇤'.ToString());

                // Once the '@"' becomes '⇤' its own quote is gone, so an odd count of double
                // quotes in the segment means an earlier quote there is still open, and this '@"'
                // is left untouched; at index 0 it is always handled.
                if (atSymbolIndex > 0 && ((replacementString.Length - replacementString.Replace("\"", string.Empty).Length) % 2) != 0)
                {
                    ignore = false;
                }

                if (ignore)
                {
                    this.ruleText = this.ruleText.Remove(ruleTextIndex, length).Insert(ruleTextIndex, replacementString);
                    
                    // The scan restarts at 0 and strips every literal from a '⇤' to the next
                    // double quote, swapping each for a GUID key; an unclosed one sets IsValid to
                    // false.
                    ValidateAndStripSymbols(0, '⇤', '"', this.Literals);
                }

                // The search resumes after the position of the '@"' just handled, as measured
                // before stripping changed the text.
                ruleTextIndex = atSymbolIndex + 2;
                atSymbolIndex = this.ruleText.IndexOf("@\"", ruleTextIndex, StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool ValidateSymbol(char startCharacterSymbol, char endCharacterSymbol)
        {
            // Resets IsValid, strips every literal with the given delimiters into Literals and
            // reports whether each start symbol had a closing one.
            this.IsValid = true;
            ValidateAndStripSymbols(0, startCharacterSymbol, endCharacterSymbol, this.Literals);
            return IsValid;
        }

        public void InternalValidateAndStripSymbols(int startIndex, char startCharacterSymbol, char endCharacterSymbol, Dictionary<string, string> dictionary)
        {
            // A null dictionary leaves the text and IsValid untouched.
            if (dictionary == null)
            {
                return;
            }

            int literalStartIndex = this.ruleText.IndexOf(startCharacterSymbol, startIndex);

            if (literalStartIndex > -1)
            {
                // The end search starts one past the start symbol, so with equal symbols such as
                // '"' the opening character is not taken as its own close.
                int literalEndIndex = this.ruleText.IndexOf(endCharacterSymbol, literalStartIndex + 1);

                if (literalEndIndex > -1)
                {
                    // Example: in 'x = "ab" y' the quotes sit at 4 and 7, giving length 4 and the
                    // literal '"ab"', delimiters included.
                    int literalLength = literalEndIndex - literalStartIndex + 1;
                    string literal = this.ruleText.Substring(literalStartIndex, literalLength);

                    this.ruleText = this.ruleText.Remove(literalStartIndex, literalLength);

                    string id = Guid.NewGuid().ToString("N").ToUpperInvariant();
                    dictionary.Add(id, literal);
                    string newId = " " + id + " ";

                    // The key goes in padded with spaces so it becomes its own token; the example
                    // text becomes 'x =  KEY  y'.
                    this.ruleText = this.ruleText.Insert(literalStartIndex, newId);

                    // The scan restarts at 0 through ValidateAndStripSymbols; keys are only hex
                    // digits and spaces, so each round finds the next remaining literal and the
                    // recursion stops when none is left or one is unclosed.
                    ValidateAndStripSymbols(0, startCharacterSymbol, endCharacterSymbol, dictionary);
                }
                else
                {
                    // An unclosed start symbol stops the scan and leaves that symbol and the rest
                    // of the text as they are.
                    this.IsValid = false;
                    return;
                }
            }
        }

        public void ReplaceOperatorGuids()
        {
            // Logical keys become C# operators: AND gives && and OR gives ||.
            foreach (string key in this.logicalOperator.Keys)
            {
                string logicalOperatorValue = this.logicalOperator[key];

                switch (logicalOperatorValue)
                {
                    case "AND":
                        logicalOperatorValue = "&&";
                        break;
                    case "OR":
                        logicalOperatorValue = "||";
                        break;
                }

                this.ruleText = this.ruleText.Replace(key, logicalOperatorValue);
            }

            // Arithmetic keys go back to the symbols stored in the table.
            foreach (string key in this.arithmeticOperator.Keys)
            {
                this.ruleText = this.ruleText.Replace(key, this.arithmeticOperator[key]);
            }

            // Comparison keys become C# operators: '<>' is written as '!=' and '=' as '==', the
            // rest as stored.
            foreach (string key in this.ComparisonOperator.Keys)
            {
                string comparisionOperatorValue = this.ComparisonOperator[key];

                if (this.ComparisonOperator[key] == "<>")
                {
                    comparisionOperatorValue = "!=";
                }
                else if (this.ComparisonOperator[key] == "=")
                {
                    comparisionOperatorValue = "==";
                }

                this.ruleText = this.ruleText.Replace(key, comparisionOperatorValue);
            }
        }

        public void ReplaceLiteralsGuids()
        {
            foreach (string key in this.literals.Keys)
            {
                // The spaced parentheses that PrepareRuleForParsing produces are collapsed inside
                // the literal before it goes back.
                string literalValue = this.literals[key].Replace(" ( ", "(").Replace(" ) ", ")");

                // The branches drop the spaces the strip step put around the key: none when the
                // whole text is the key, the trailing one when the text starts with it, the
                // leading one when it ends with it, both otherwise; 'x =  KEY  y' becomes 'x =
                // "ab" y'.
                if (this.ruleText.Trim() == key.Trim())
                {
                    this.ruleText = this.ruleText.Replace(key, literalValue);
                }
                else if (this.ruleText.StartsWith(key, StringComparison.OrdinalIgnoreCase))
                {
                    this.ruleText = this.ruleText.Replace(key + " ", literalValue);
                }
                else if (this.ruleText.EndsWith(key, StringComparison.OrdinalIgnoreCase))
                {
                    this.ruleText = this.ruleText.Replace(" " + key, literalValue);
                }
                else
                {
                    this.ruleText = this.ruleText.Replace(" " + key + " ", literalValue);
                }
            }
        }

        public void ReplaceVariableGuids(string variableConverterMethodName)
        {
            // Each key in the text becomes the variable text, passed through AddVariableConverter
            // when a format is given, with a space on each side.
            foreach (string key in this.Variables.Keys)
            {
                string variableValue = AddVariableConverter(this.Variables[key], variableConverterMethodName);
                string newKey = " " + variableValue + " ";
                this.ruleText = this.ruleText.Replace(key, newKey);
            }
        }

        public void ReplaceVariableGuidsWithQuotes()
        {
            foreach (string key in this.Variables.Keys)
            {
                // The marker string is dropped from the variable text and the result trimmed; no
                // converter and no padding spaces are added.
                string variableValue = this.Variables[key].Replace("3A1A040A6EDB4E268AA4A6B1A6F2ADB5", string.Empty).Trim();
                this.ruleText = this.ruleText.Replace(key, variableValue);
            }
        }

        public void ReplaceEscapeSequenceGuids()
        {
            // Keys that sit inside literals can only be reached once ReplaceLiteralsGuids has
            // written the literals back.
            foreach (string key in this.escapeSequence.Keys)
            {
                this.ruleText = this.ruleText.Replace(key, this.escapeSequence[key]);
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PlaceHolder", Justification = "ok")]
        public void ReplaceAtSymbolPlaceHolder()
        {
            // Every '⇤' in the text becomes '@"' again, including any whose literal was never
            // stripped.
            this.ruleText = this.ruleText.Replace('⇤'.ToString(), "@\"");
        }

        // this method performs the task of a parser/syntax analysis except actual creating of AST
        public bool IsNumber(string token)
        {
            // Uses double.TryParse with the current culture, so the accepted decimal and group
            // separators depend on it.
            return double.TryParse(token, out _);
        }

        // this method performs the task of a parser/syntax analysis except actual creating of AST
        public bool IsNull(string token)
        {
            // Ordinal and case-insensitive, so 'NULL' and 'Null' count; a null token does not.
            if (string.Compare(token, "null", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }

        // this method performs the task of a parser/syntax analysis except actual creating of AST
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "This is Ok")]
        public bool IsBool(string token)
        {
            // bool.TryParse accepts 'true' or 'false' in any case; the parsed value is discarded.
            bool success = false;
            return bool.TryParse(token, out success);
        }

        public bool IsVariable(string token)
        {
            // Matches on the variable text, not the key; when nothing matches, FirstOrDefault
            // returns the default pair whose Value is null, which is what the test checks.
            return (from v in this.Variables where v.Value.ToString() == token select v).FirstOrDefault().Value != null;
        }

        public void ReplaceExtendedOperators()
        {
            // Each extended operator is tried against each variable key, so the work grows with
            // both counts.
            foreach (string extndedOperatorKey in this.extendedOperators.Keys)
            {
                foreach (string keyForVariable in Variables.Keys)
                {
                    // The variable key goes in front of the operator pattern as regex text,
                    // unescaped, with optional whitespace between; replacing with key plus
                    // operator key collapses spaced forms such as 'K .In (' into 'K.In('.
                    Regex extendedReg = new Regex(extendedOperators[extndedOperatorKey].ToString().Insert(0, keyForVariable + @"\s*\n*"), RegexOptions.IgnoreCase);
                    string extndedExpressionFunction = keyForVariable + extndedOperatorKey;

                    this.RuleText = extendedReg.Replace(this.RuleText, extndedExpressionFunction).Trim();
                    int inIndex = this.RuleText.IndexOf(extndedExpressionFunction, StringComparison.OrdinalIgnoreCase);

                    // Each pass rewrites the first occurrence and searches again from the start;
                    // the rewritten form holds no key followed by '.In(' or '.Between(', so the
                    // loop ends once all are gone.
                    while (inIndex >= 0)
                    {
                        int tempIndex = inIndex;
                        int closingParenthesisIndex = inIndex;
                        int openingBracketTotalCount = 0;
                        int closingBracketTotalCount = 0;
                        string stringBetweenParenthesis = string.Empty;
                        inIndex += extndedExpressionFunction.Length;

                        // The search steps from one ')' to the next until the text between the
                        // operator's '(' and that ')' has as many '(' as ')'. Example: for
                        // 'K.In(1,(2),3)' the first ')' leaves '1,(2', one open and no close, so
                        // the next is taken, giving '1,(2),3'.
                        do
                        {
                            closingParenthesisIndex = this.RuleText.IndexOf(")", closingParenthesisIndex, StringComparison.OrdinalIgnoreCase);
                            // No matching ')' throws the ValueMissingInFunction user exception.
                            if (closingParenthesisIndex < 0)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ValueMissingInFunction, new UserException());
                            }

                            stringBetweenParenthesis = this.RuleText.Substring(inIndex, closingParenthesisIndex - inIndex);
                            openingBracketTotalCount = stringBetweenParenthesis.Count(f => f == '(');
                            closingBracketTotalCount = stringBetweenParenthesis.Count(f => f == ')');

                            if (openingBracketTotalCount != closingBracketTotalCount)
                            {
                                closingParenthesisIndex++;
                            }
                        }
                        while (openingBracketTotalCount != closingBracketTotalCount);

                        // The whole 'K.In(...)' span, closing parenthesis included, is cut out,
                        // and the rewritten form goes back at the same index.
                        this.RuleText = this.RuleText.Remove(tempIndex, closingParenthesisIndex - tempIndex + 1);
                        // All whitespace inside the arguments is removed before splitting.
                        stringBetweenParenthesis = Regex.Replace(stringBetweenParenthesis, @"\s+", string.Empty);
                        
                        Dictionary<string, string> textBetweenParenthesis = new Dictionary<string, string>();
                        // Nested parenthesised groups are hidden under GUID keys first, so their
                        // commas do not split the argument list; they are restored after the parts
                        // are rewritten.
                        stringBetweenParenthesis = ReplaceTextWithGuid(0, stringBetweenParenthesis, "(", ")", textBetweenParenthesis);

                        // With 'K.In()' the text is empty and Split yields one empty part, which
                        // ConvertExtendedOperators rejects.
                        string[] parts = stringBetweenParenthesis.Split(',');
                        ConvertExtendedOperators(extndedOperatorKey, keyForVariable, parts);
                        stringBetweenParenthesis = String.Empty + string.Join(" ", parts);

                        foreach (string key in textBetweenParenthesis.Keys)
                        {
                            stringBetweenParenthesis = stringBetweenParenthesis.Replace(key, textBetweenParenthesis[key]);
                        }

                        // The chain is wrapped in its own parentheses so it binds as one
                        // condition. Example: 'K.In(1,2)' becomes ' ( K=1  OR K=2 )' and
                        // 'K.Between(1,5)' becomes ' ( K>= 1  AND K<= 5 )'; the spaced OR and AND
                        // let RegexOr and RegexAnd match them.
                        this.RuleText = this.RuleText.Insert(tempIndex, " (" + stringBetweenParenthesis + ")");
                        inIndex = this.RuleText.IndexOf(extndedExpressionFunction, 0, StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
        }

        public void AppendAtSymbolForExecution()
        {
            // Walks the double-quoted literals from left to right, copying the text between them,
            // and puts '@' before any literal that holds a backslash and is not already preceded
            // by '@'; ignore keeps the loop going until the tail is copied.
            bool ignore = true;
            int literalStartIndex = 0;
            int ruleTextIndex = 0;

            string ruleTextTillNow = string.Empty;

            while (ignore)
            {
                // ruleTextIndex marks the first character not yet copied.
                literalStartIndex = this.ruleText.IndexOf('"', ruleTextIndex);

                // If there is still a literal remaining
                if (literalStartIndex != -1)
                {
                    int literalEndIndex = -1;

                    // To get the end of the literal, loop through the string after the literal start

                    for (int j = literalStartIndex + 1; j < this.ruleText.Length; j++)
                    {
                        // Break out when " is encountered. But ignore " encountered with the escape character.
                        if (this.ruleText[j] == '"' && this.ruleText[j - 1] != char.Parse(@"\"))
                        {
                            literalEndIndex = j;
                            break;
                        }
                    }

                    // Now that start and end indexes are calculated, get the string.
                    if (literalEndIndex != -1)
                    {
                        int length = literalEndIndex - literalStartIndex + 1;
                        string text = this.ruleText.Substring(literalStartIndex, length);

                        // if it has escape character i.e backslash, replace the text with @ apended
                        if (text.Contains(@"\"))
                        {
                            // Doubled backslashes collapse to one because a verbatim string reads
                            // each backslash as itself: a literal holding a, two backslashes and b
                            // becomes '@' plus the literal with one backslash.
                            if (literalStartIndex == 0)
                            {
                                ruleTextTillNow = "@" + text;
                                // Doubled backslashes are collapsed within this literal.
                                ruleTextTillNow = ruleTextTillNow.Replace(@"\\", @"\");
                            }
                            else
                            {
                                if (this.ruleText.ElementAt(literalStartIndex - 1) != '@')
                                {
                                    text = text.Replace(@"\\", @"\");
                                    ruleTextTillNow = ruleTextTillNow + this.ruleText.Substring(ruleTextIndex, literalStartIndex - ruleTextIndex) + "@" + text;
                                }
                                else
                                {
                                    ruleTextTillNow = ruleTextTillNow + this.ruleText.Substring(ruleTextIndex, literalStartIndex - ruleTextIndex) + text;
                                }
                            }
                        }
                        else
                        {
                            ruleTextTillNow = ruleTextTillNow + this.ruleText.Substring(ruleTextIndex, literalStartIndex - ruleTextIndex) + text;
                        }

                        // Copying resumes just after the closing quote.
                        ruleTextIndex = literalEndIndex + 1;
                    }
                    else
                    {
                        // An unclosed quote ends the walk, and the rest of the text is copied
                        // unchanged.
                        ruleTextTillNow += this.ruleText.Substring(ruleTextIndex);
                        ignore = false;
                    }
                }
                else
                { // if there is no more literals, append the ruletext with remaining ruletext.
                   
                    if (this.ruleText.Length > ruleTextIndex)
                    {
                        ruleTextTillNow += this.ruleText.Substring(ruleTextIndex);
                        ignore = false;
                    }
                    else
                    {
                        ignore = false;
                    }
                }
            }

            // The text is replaced only when something was built, so an empty rule text stays as
            // it was.
            if (!string.IsNullOrEmpty(ruleTextTillNow))
            {
                this.ruleText = ruleTextTillNow;
            }
        }

        protected void ValidateAndStripSymbols(int startIndex, char startCharacterSymbol, char endCharacterSymbol, Dictionary<string, string> dictionary)
        {
            // InternalValidateAndStripSymbols recurses through this wrapper.
            InternalValidateAndStripSymbols(startIndex, startCharacterSymbol, endCharacterSymbol, dictionary);
        }

        protected List<string> SplitTextParts(List<string> textParts, string delimiter)
        {
            // A null list gives an empty list and empty input texts are skipped; pieces are not
            // trimmed and can be empty when a text starts or ends with the delimiter. Example: 'a
            // K b K c' split on K gives 'a ', ' b ' and ' c'.
            List<string> newTextParts = new List<string>();

            if (textParts != null)
            {
                foreach (string text in textParts)
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        // The delimiter is read as a regular expression pattern; the hex keys
                        // passed in this class have no special characters.
                        string[] parts = System.Text.RegularExpressions.Regex.Split(text, delimiter);
                        newTextParts.AddRange(parts);
                    }
                }
            }

            return newTextParts;
        }

        /// <summary>
        /// Gets the variable that is replaced with converter name.
        /// </summary>
        /// <param name="varName">Name of the var.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>The variable with the converter name.</returns>
        private string AddVariableConverter(string varName, string methodName)
        {
            if (!string.IsNullOrEmpty(methodName))
            {
                // methodName is a composite format string: {0} gets the variable text with the
                // marker string removed and trimmed, {1} the text as stored. Example: format
                // 'Convert({0})' with text 'Age' gives 'Convert(Age)'; a format with a higher
                // placeholder makes string.Format throw.
                string name = varName.Replace("3A1A040A6EDB4E268AA4A6B1A6F2ADB5", string.Empty).Trim();
                varName = string.Format(CultureInfo.InvariantCulture, methodName, name, varName);
            }

            return varName;
        }

        private void ConvertExtendedOperators(string key, string variableKey, string[] textParts)
        {
            // Each part must hold text: an empty one, as in 'K.In(1,,2)', throws
            // ValueMissingInFunction.
            for (int index = 0; index < textParts.Length; index++)
            {
                if (string.IsNullOrWhiteSpace(textParts[index]))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ValueMissingInFunction, new UserException());
                }

                switch (key)
                {
                    case ".In(":
                        ReplaceInOperator(variableKey, textParts, index);
                        break;

                    case ".Between(":
                        ReplaceBetweenOperator(variableKey, textParts, index);
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the In operator.
        /// </summary>
        /// <param name="variableKey">The variable key.</param>
        /// <param name="textParts">The text parts.</param>
        /// <param name="index">The index.</param>
        private void ReplaceInOperator(string variableKey, string[] textParts, int index)
        {
            string orOperator = string.Empty;

            // Every part after the first is prefixed with OR, so the parts form one chain of
            // equality tests on the same variable key, each padded so the joined words stay
            // separated.
            if (index > 0)
            {
                orOperator += "OR";
            }
            
            textParts[index] = orOperator + " " + variableKey + "=" + textParts[index] + " ";
        }

        /// <summary>
        /// Replaces the Between operator.
        /// </summary>
        /// <param name="variableKey">The variable key.</param>
        /// <param name="textParts">The text parts.</param>
        /// <param name="index">The index.</param>
        /// <exception cref="System.Exception">There is an error in the function..</exception>
        private void ReplaceBetweenOperator(string variableKey, string[] textParts, int index)
        {
            // Only parts 0 and 1 are allowed: a third throws ArgsCountExceedsInFunction, the first
            // becomes the >= test and the second the <= test joined by AND; a single part gives
            // only the >= test.
            if (index > 1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ArgsCountExceedsInFunction, new UserException());
            }

            if (index == 0)
            {
                textParts[index] = " " + variableKey + ">= " + textParts[index] + " ";
            }

            if (index == 1)
            {
                textParts[index] = "AND " + variableKey + "<= " + textParts[index] + " ";
            }
        }
    }
}
#pragma warning restore 1591
