namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        /// <summary>
        /// Executes the rule for the less than condition.
        /// </summary>
        /// <param name="documentSetVariable">The document set variable.</param>
        /// <param name="variableValue">The variable value.</param>
        /// <returns></returns>
        private static bool ExecuteRuleForLessThan(dynamic documentSetVariable, dynamic variableValue)
        {
            // True when some element is strictly below variableValue (any-match, not all-match).
            // An empty set yields false; e.g. values {5, 9} against 7 is true because 5 < 7.
            bool returnValue = false;

            int i = 0;

            while (i < documentSetVariable.Length)
            {
                // Operands are dynamic, so the comparison operator is resolved at run time from
                // the element and value types.
                if (variableValue > documentSetVariable[i])
                {
                    returnValue = true;
                    // Stops at the first match; later elements are never evaluated.
                    break;
                }

                i++;
            }

            return returnValue;
        }

        /// <summary>
        /// Executes the rule for the less than OR equal to condition.
        /// </summary>
        /// <param name="documentSetVariable">The document set variable.</param>
        /// <param name="variableValue">The variable value.</param>
        /// <returns></returns>
        private static bool ExecuteRuleForLessThanOrEqualTo(dynamic documentSetVariable, dynamic variableValue)
        {
            bool returnValue = false;

            int i = 0;

            while (i < documentSetVariable.Length)
            {
                // Same any-match scan as the strict variant, but an element equal to variableValue
                // also satisfies it.
                if (variableValue >= documentSetVariable[i])
                {
                    returnValue = true;
                    break;
                }

                i++;
            }

            return returnValue;
        }
    }
}
