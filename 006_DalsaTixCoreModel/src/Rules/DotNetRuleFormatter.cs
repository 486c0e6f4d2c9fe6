using System;
using System.Collections.Generic;
using System.Globalization;

namespace DalsaTix.Core.Model.Rules
{
    /// <summary>
    /// This class is used in order to replace the rule substitution Ids  with their values
    /// </summary>
    public static class DotNetRuleFormatter
    {
        /// <summary>
        /// Writes the substituted text back into dotNetRule.Script, so the rule passed in is
        /// changed and a second call works on text that has already been replaced. Returns an empty
        /// string when the rule is null.
        /// </summary>
        public static string ReplaceIdWithValueInDotNetRuleText(Rule dotNetRule, bool allowMultiline)
        {
            if (dotNetRule != null)
            {
                if (dotNetRule.RuleInputs != null)
                {
                    bool newFormat = dotNetRule.IsRuleInNewFormat();
                    var variableValues = new List<string>();
                    dotNetRule.RuleInputs.ForEach(x =>
                    {
                        // A null input value becomes an empty string in either format.
                        string variableValue = x.Value == null ? string.Empty : Convert.ToString(x.Value, CultureInfo.CurrentCulture);
                        if (!newFormat)
                        {
                            variableValues.Add(variableValue);
                        }
                        else
                        {
                            // New format replaces each input id wrapped in ¬ marks wherever it
                            // appears, e.g. ¬5¬ with value 10 gives 10.
                            dotNetRule.Script = dotNetRule.Script.Replace("¬" + x.Id + "¬", variableValue);
                        }
                    });

                    if (!newFormat)
                    {
                        // Old format uses positional placeholders filled in input order, so {0}
                        // takes the first input. Unescaped braces or too few inputs make
                        // string.Format throw FormatException.
                        dotNetRule.Script = string.Format(CultureInfo.CurrentCulture, dotNetRule.Script, variableValues.ToArray());
                    }
                }

                // By default multiline is not allowed
                if (!allowMultiline)
                {
                    // A CRLF pair becomes one dot, then each remaining \n and \r is turned into a
                    // dot on its own. The NewLine replace after these finds nothing left to change.
                    dotNetRule.Script = dotNetRule.Script.Replace("\r\n", ".");
                    dotNetRule.Script = dotNetRule.Script.Replace("\n", ".");
                    dotNetRule.Script = dotNetRule.Script.Replace("\r", ".");
                    dotNetRule.Script = dotNetRule.Script.Replace(Environment.NewLine, ".");
                }

                return dotNetRule.Script;
            }

            return string.Empty;
        }
    }
}
