namespace DalsaTix.Scripting.Utilities
{
    /// <summary>
    /// Represents DocumentSetRule functions executor.
    /// </summary>
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        /// <summary>
        /// Checks whether the item(s) in the field(array or string) matches with the conditions specified by  fieldOperator
        /// and value.
        /// </summary>
        /// <param name="field">Field.</param>
        /// <param name="fieldOperator">FieldOperator.</param>
        /// <param name="value">Value.</param>"
        /// <param name="numberOfDocuments">NumberOfDocuments.</param>"
        /// <returns>True if item found mathing with conditionals else false.</returns>
        private static bool InternalMatch(dynamic field, string fieldOperator, dynamic value, int numberOfDocuments)
        {
            // Declared dynamic so each helper's return binds at run time; its initial value false
            // is the result for an unknown operator.
            dynamic isMatched = default(bool);

            // The comparison value is upper-cased before dispatch, which only gives
            // case-insensitive equality if the field values were upper-cased too; with mixed-case
            // field strings, "=" would miss them.
            UpdateToUpperCaseForStringFieldType(ref value);
            // An operator outside the six listed matches no case, so the result stays false.
            switch (fieldOperator)
            {
                case "=":
                    isMatched = IsArrayItemsMatchCriteriaForEqualTo(field, value, numberOfDocuments);
                    break;
                case "!=":
                    isMatched = IsArrayItemsMatchCriteriaForNotEqualTo(field, value, numberOfDocuments);
                    break;
                case ">":
                    isMatched = IsArrayItemsMatchCriteriaForGreaterThan(field, value, numberOfDocuments);
                    break;
                case ">=":
                    isMatched = IsArrayItemsMatchCriteriaForGreaterThanOrEqualTo(field, value, numberOfDocuments);
                    break;
                case "<":
                    isMatched = IsArrayItemsMatchCriteriaForLessThan(field, value, numberOfDocuments);
                    break;
                case "<=":
                    isMatched = IsArrayItemsMatchCriteriaForLessThanOrEqualTo(field, value, numberOfDocuments);
                    break;
            }

            return isMatched;
        }

        /// <summary>
        /// Checks if at least the given number of items in the collection are equal to specified value using a loop. 
        /// </summary>
        /// <param name="field">Field.</param>
        /// <param name="value">Value.</param>"
        /// <param name="numberOfDocuments">NumberOfDocuments.</param>
        /// <returns>True if item found mathing with conditionals else false.</returns>
        private static bool IsArrayItemsMatchCriteriaForEqualTo(dynamic field, dynamic value, int numberOfDocuments)
        {
            int matchCount = 0;

            // The field must expose Length and an indexer at run time; a null field throws here
            // rather than returning false.
            for (int i = 0; i < field.Length; i++)
            {
                if (field[i] == value)
                {
                    matchCount++;
                }
            }

            // A numberOfDocuments of zero or less holds even for an empty field, since matchCount
            // starts at 0. Example: three items equal to the value with numberOfDocuments 2 gives
            // true.
            return matchCount >= numberOfDocuments;
        }
    }
}
