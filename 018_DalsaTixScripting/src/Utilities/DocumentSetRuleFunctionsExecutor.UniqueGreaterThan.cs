/*
 * Checks whether an array holds at least a required count of distinct items above a threshold,
 * with comparisons resolved at run time.
 */
using System.Collections.Generic;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static bool IsArrayItemsAreUniqueForGreaterThan(dynamic field, dynamic value, int numberOfDocuments)
        {
            var set = new HashSet<dynamic>();

            for (var i = 0; i < field.Length; i++)
            {
                var itemValue = field[i];
                if (itemValue > value)
                {
                    if (set.Contains(itemValue) == false)
                    {
                        set.Add(itemValue);
                    }
                }
            }

            // For field {5,7,7,9} and value 6, the set is {7,9}, so the result is true when
            // numberOfDocuments is 2 or less; zero passes even an empty array.
            return set.Count >= numberOfDocuments;
        }
    }
}
