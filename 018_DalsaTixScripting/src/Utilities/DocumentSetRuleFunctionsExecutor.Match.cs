/*
 * Checks a document-set field against a value with a comparison operator, returning false when
 * either side is null, and maps each supported operator string to its own rule method. Match
 * checks the operator and parameters before matching and treats a document count of zero as the
 * field's whole length.
 */
namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        public static bool Match(dynamic field, string fieldOperator, dynamic value, int numberOfDocuments)
        {
            bool success = false;
            IsValidComparisonOperator(fieldOperator);

            // A null field or value skips validation and matching, so the result stays false.
            if (field != null && value != null)
            {
                ValidateMethodParameters(field, fieldOperator, value, numberOfDocuments, true);
                // Zero means every document, e.g. a five-element field with zero becomes five.
                numberOfDocuments = numberOfDocuments == 0 ? field.Length : numberOfDocuments;

                success = InternalMatch(field, fieldOperator, value, numberOfDocuments);
            }

            return success;
        }

        private static bool InternalExecuteDocumentSetRule(dynamic documentSetVariable, dynamic variableValue, string comparisonOperator)
        {
            bool success = false;

            // Any operator outside these six cases matches nothing and leaves the result false.
            switch (comparisonOperator)
            {
                case "=":
                    success = ExecuteRuleForEqualTo(documentSetVariable, variableValue);
                    break;

                case "!=":
                    success = ExecuteRuleForNotEqualTo(documentSetVariable, variableValue);
                    break;

                case ">":
                    success = ExecuteRuleForGreaterThan(documentSetVariable, variableValue);
                    break;

                case ">=":
                    success = ExecuteRuleForGreaterThanOrEqualTo(documentSetVariable, variableValue);
                    break;

                case "<":
                    success = ExecuteRuleForLessThan(documentSetVariable, variableValue);
                    break;

                case "<=":
                    success = ExecuteRuleForLessThanOrEqualTo(documentSetVariable, variableValue);
                    break;
            }

            return success;
        }
    }
}
