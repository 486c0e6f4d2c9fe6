/*
 * Checks one rule value against an array of document set values, with dynamic binding choosing the
 * comparison at run time. The equality rules test membership and the greater rules test whether
 * any element exceeds or meets the value.
 */
using System;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static bool ExecuteRuleForEqualTo(dynamic documentSetVariable, dynamic variableValue)
        {
            // The value is passed by ref, so any change this call makes is what the lookup
            // compares.
            UpdateToUpperCaseForStringFieldType(ref variableValue);
            // Array.IndexOf matches with Equals and returns -1 when nothing matches, including for
            // an empty array.
            return Array.IndexOf(documentSetVariable, variableValue) > -1;
        }

        private static bool ExecuteRuleForNotEqualTo(dynamic documentSetVariable, dynamic variableValue)
        {
            bool result = false;
            // True only when no element equals the value.
            result = !ExecuteRuleForEqualTo(documentSetVariable, variableValue);
            return result;
        }
        // Execute rule for greater than using the function parameter values
        private static bool ExecuteRuleForGreaterThan(dynamic documentSetVariable, dynamic variableValue)
        {
            bool result = false;
            // Stops at the first element above the value, so an empty array yields false.
            for (int i = 0; i < documentSetVariable.Length; i++)
            {
                if (variableValue < documentSetVariable[i])
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        private static bool ExecuteRuleForGreaterThanOrEqualTo(dynamic documentSetVariable, dynamic variableValue)
        {
            bool result = false;
            for (int i = 0; i < documentSetVariable.Length; i++)
            {
                // For example, value 5 against elements 3 and 5 returns true at 5.
                if (variableValue <= documentSetVariable[i])
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
