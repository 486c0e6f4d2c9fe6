/*
 * Checks whether an array holds at least a given number of distinct items below a threshold, using
 * a hash set to discard repeats.
 */
using System;
using System.Linq;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static bool IsArrayItemsAreUniqueForLessThan(dynamic field, dynamic value, int numberOfDocuments)
        {
            var temp_list = new System.Collections.Generic.HashSet<dynamic>();
            for (int i = 0; i < field.Length; i++)
            {
                if (field[i] < value)
                {
                    if (!temp_list.Contains(field[i]))
                    {
                        temp_list.Add(field[i]);
                    }
                }

            }
            // Example: field [1, 1, 2, 5] with value 3 keeps {1, 2}, so a count of 2 documents
            // passes and 3 fails.
            return temp_list.Count >= numberOfDocuments;
        }
    }
}
