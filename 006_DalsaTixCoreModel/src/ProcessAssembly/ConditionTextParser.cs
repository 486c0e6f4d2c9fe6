/*
 * Pulls the variable names out of a condition expression. FixUpExpressionVariables first unwraps
 * each #[ ]# pair and swaps the dots inside it for a marker token, and any stray delimiters are
 * then deleted. The text is then scanned one character at a time, and names are kept unless they
 * are keywords, AND, OR, NOT, True or False. Text between double quotes is passed over. Last, the
 * marker is turned back into dots in every collected id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.ProcessAssembly
{
    [DataContract]
    public static class ConditionTextParser
    {
        #region Methods

        /// <summary>
        /// Same as the two-argument overload with no collection, so a new collection is created,
        /// filled and returned.
        /// </summary>
        public static VariableIdentityCollection GetVariablesFromCondition(string conditionText)
        {
            return GetVariablesFromCondition(conditionText, null);
        }

        /// <summary>
        /// Adds found ids to variableIdentities when given, or to a new collection, and returns
        /// that same collection; null or empty text adds nothing. Example, if StringHelper treats
        /// letters as alpha and space, '&gt;' and '=' as separators: Speed &gt; 10 AND Mode = "On"
        /// yields Speed and Mode, since 10 never starts a name, AND is excluded and On lies in
        /// quotes.
        /// </summary>
        public static VariableIdentityCollection GetVariablesFromCondition(string conditionText, VariableIdentityCollection variableIdentities)
        {
            VariableIdentityCollection foundVariableIdentities = variableIdentities;
            if (foundVariableIdentities == null)
                foundVariableIdentities = new VariableIdentityCollection();

            if (!String.IsNullOrEmpty(conditionText))
            {
                // Must run before the delimiter removal below, because it finds names by their #[
                // and ]# marks; anything it leaves unpaired is then simply deleted.
                conditionText = FixUpExpressionVariables(conditionText);
                //find any #[ ]# and remove them
                conditionText = conditionText.Replace("#[", string.Empty);
                conditionText = conditionText.Replace("]#", string.Empty);

                // The trailing space gives the last name a following character, so the loop
                // reaches the else branch for it and can record it.
                conditionText = conditionText.PadRight(conditionText.Length + 1, ' ');
                char[] charArray = conditionText.ToCharArray();
                StringBuilder sb = new StringBuilder();
                bool isValidVariable = false;
                bool isInString = false;
                //find the mappings
                for (int i = 0; i < charArray.Length; i++)
                {
                    // A name must begin with a letter; a dot counts only once a name has started,
                    // and nothing is collected inside quotes.
                    if ((StringHelper.ValidAlpha(conditionText[i]) || ((conditionText[i] == '.') && isValidVariable)) && !isInString)
                    {
                        isValidVariable = true;
                        sb.Append(conditionText[i].ToString());
                    }
                    else if (char.IsNumber(conditionText[i]) && !isInString)
                    {
                        // Digits extend a started name, as in x1, but do not set isValidVariable,
                        // so a run of digits alone is dropped when it ends.
                        sb.Append(conditionText[i].ToString());
                    }
                    else if (conditionText[i].CompareTo('\"') == 0)
                    {
                        isInString = !isInString;
                    }
                    else
                    {
                        // Any other character ends the token, which is kept only if it began with
                        // a letter, is no keyword, and the ending character is an operator or
                        // space.
                        if (isValidVariable && !Enums.IsKeyword(sb.ToString()))
                        {
                            if (StringHelper.ValidOperatorOrSpace(conditionText[i]) || (i == charArray.Length))
                            {
                                if ((String.Compare(sb.ToString(), "AND", StringComparison.OrdinalIgnoreCase) != 0) &&
                                    (String.Compare(sb.ToString(), "OR", StringComparison.OrdinalIgnoreCase) != 0) &&
                                    (String.Compare(sb.ToString(), "NOT", StringComparison.OrdinalIgnoreCase) != 0) &&
                                    (String.Compare(sb.ToString(), bool.TrueString, StringComparison.OrdinalIgnoreCase) != 0) &&
                                    (String.Compare(sb.ToString(), bool.FalseString, StringComparison.OrdinalIgnoreCase) != 0))
                                {
                                    VariableIdentity variableIdentity = new VariableIdentity();
                                    variableIdentity.Id = sb.ToString();

                                    // Duplicates are skipped as far as VariableIdentity's equality
                                    // judges two ids the same.
                                    if (!foundVariableIdentities.Contains(variableIdentity))
                                    {
                                        foundVariableIdentities.Add(variableIdentity);
                                    }
                                }
                            }
                        }
                        // Reset whether or not the token was kept, so each ending character starts
                        // a fresh token.
                        sb.Remove(0, sb.Length);
                        isValidVariable = false;
                    }
                }
            }

            // Covers the whole collection, including ids the caller passed in, turning any marker
            // back into dots.
            foreach(VariableIdentity variableIdentity in foundVariableIdentities)
            {
                if(variableIdentity != null && variableIdentity.Id != null && variableIdentity.Id.Contains("_3056B503785B4162AB112D9C72F58E08_"))
                {
                    variableIdentity.Id = variableIdentity.Id.Replace("_3056B503785B4162AB112D9C72F58E08_", ".");
                }
            }

            return foundVariableIdentities;
        }

        #endregion Methods

        #region Helpers
        /// <summary>
        /// Rebuilds value pair by pair as the text before the first #[, the text up to the first ]#
        /// with each dot replaced by the marker, then the rest. For example #[a.b]# &gt; 1 becomes
        /// a, the marker, b, then " &gt; 1". Null value is rejected by ArgumentValidator.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Bools", Justification = "ported class")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "FixUp", Justification = "ported class")]
        private static string FixUpExpressionVariables(string value)
        {
            ArgumentValidator.ValidateForNotNull("value", value);

            var myBuffer = new StringBuilder();
            myBuffer.Append(value);
            // Both searches take the first occurrence in the current buffer, so a ]# lying before
            // the first #[ ends the work at once.
            int indexStart = myBuffer.ToString().IndexOf("#[", StringComparison.OrdinalIgnoreCase);
            if (indexStart >= 0)
            {
                bool lookingForExpressionVariables = true;
                int indexEnd = -1;
                indexEnd = myBuffer.ToString().IndexOf("]#", StringComparison.OrdinalIgnoreCase);
                while (lookingForExpressionVariables)
                {
                    if (indexStart >= 0 && indexEnd > 0 && indexEnd > indexStart)
                    {
                        string FixedUpExpression = string.Empty;
                        if (indexStart > 0)
                        {
                            FixedUpExpression = myBuffer.ToString().Substring(0, indexStart);
                        }
                        FixedUpExpression += myBuffer.ToString().Substring(indexStart + "#[".Length, indexEnd - (indexStart + "#[".Length)).Replace(".", "_3056B503785B4162AB112D9C72F58E08_");
                        if (indexEnd == (myBuffer.ToString().Length - "]#".Length))
                        {
                            //last thing in the buffer
                            myBuffer.Clear();
                            myBuffer.Append(FixedUpExpression);
                            return myBuffer.ToString();
                        }
                        else
                        {
                            string remainder = myBuffer.ToString().Substring(indexEnd + "]#".Length);
                            myBuffer.Clear();
                            myBuffer.Append(FixedUpExpression);
                            myBuffer.Append(remainder);
                            indexStart = myBuffer.ToString().IndexOf("#[", StringComparison.OrdinalIgnoreCase);
                            indexEnd = myBuffer.ToString().IndexOf("]#", StringComparison.OrdinalIgnoreCase);
                            if (indexStart >= 0 && indexEnd > 0 && indexEnd > indexStart)
                            {
                                lookingForExpressionVariables = true;
                            }
                            else
                            {
                                lookingForExpressionVariables = false;
                            }
                        }
                    }
                    else
                    {
                        lookingForExpressionVariables = false;
                    }
                }
            }
            return myBuffer.ToString();
        }
        #endregion Helpers
    }
}
