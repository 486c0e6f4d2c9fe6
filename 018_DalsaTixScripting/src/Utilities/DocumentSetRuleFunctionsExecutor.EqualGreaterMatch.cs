/*
 * Three helpers count how many elements of a dynamically typed array pass one comparison against a
 * value (not equal, greater than, or greater than or equal) and report whether that count reaches
 * a required minimum; each comparison is bound at runtime.
 */
using System.Dynamic;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using DalsaTix.Common.Logging;


namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {

        private static bool IsArrayItemsMatchCriteriaForNotEqualTo(dynamic field, dynamic value, int numberOfDocuments)
        {
            int recordsCountFound = 0;
            for (int i = 0; i < field.Length; i++)
            {
                // The operator is resolved at runtime from the element's and value's actual types,
                // so a pair with no defined comparison throws instead of counting as a non-match.
                if (field[i] != value)
                {
                    recordsCountFound++;
                }

            }
            // A minimum of zero or less returns true even for an empty array.
            return recordsCountFound >= numberOfDocuments;
        }

        private static bool IsArrayItemsMatchCriteriaForGreaterThan(dynamic field, dynamic value, int numberOfDocuments)
        {
            int recordsCountFound = 0;
            for (int i = 0; i < field.Length; i++)
            {
                // Example: elements 3, 7, 9 with value 5 and minimum 2 count 7 and 9, giving 2, so
                // the result is true.
                if (field[i] > value)
                {
                    recordsCountFound++;
                }

            }
            return recordsCountFound >= numberOfDocuments;
        }

        private static bool IsArrayItemsMatchCriteriaForGreaterThanOrEqualTo(dynamic field, dynamic value, int numberOfDocuments)
        {
            int recordsCountFound = 0;
            for (int i = 0; i < field.Length; i++)
            {
                if (field[i] >= value)
                {
                    recordsCountFound++;
                }

            }
            return recordsCountFound >= numberOfDocuments;
        }
    }
}
