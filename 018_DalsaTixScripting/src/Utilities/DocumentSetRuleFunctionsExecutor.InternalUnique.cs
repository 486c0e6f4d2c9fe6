/*
 * Evaluates a uniqueness rule on a field by choosing a helper from the comparison operator; the
 * value is normalised once, then passed with the field and document count to that helper, whose
 * result is returned.
 */
using System.Dynamic;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static bool InternalUnique(dynamic field, string fieldOperator, dynamic value, int numberOfDocuments)
        {
            // Stays false for any operator the switch doesn't match, including null, so an unknown
            // operator fails the rule.
            bool rule = false;

            // Passed by ref, so every helper receives the value as this call leaves it.
            UpdateToUpperCaseForStringFieldType(ref value);

            switch (fieldOperator)
            {
                case "=":
                    // Only "=" handles a zero count separately: zero checks the field's items
                    // without a count, while any other number is passed on.
                    if (numberOfDocuments == 0)
                    {
                        rule = IsArrayItemsAreUnique(field, value);
                    }
                    else
                    {
                        rule = IsSpecifiedItemIsUniqueInArray(field, value, numberOfDocuments);
                    }
                    break;
                case "!=":
                    rule = IsArrayItemsAreUniqueOtherThanSpecifiedValue(field, value, numberOfDocuments);
                    break;
                case ">":
                    rule = IsArrayItemsAreUniqueForGreaterThan(field, value, numberOfDocuments);
                    break;
                case ">=":
                    rule = IsArrayItemsAreUniqueForGreaterThanOrEqualTo(field, value, numberOfDocuments);
                    break;
                case "<":
                    rule = IsArrayItemsAreUniqueForLessThan(field, value, numberOfDocuments);
                    break;
                case "<=":
                    rule = IsArrayItemsAreUniqueForLessThanOrEqualTo(field, value, numberOfDocuments);
                    break;
            }
            return rule;
        }
    }
}
