/*
 * Two predicates decide whether enough distinct items qualify, each comparing a count against a
 * required number of documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static bool IsArrayItemsAreUniqueForLessThanOrEqualTo(dynamic field, dynamic value, int numberOfDocuments)
        {
            // Duplicates count once, so [1,3,3,5] with value 3 yields {1,3}, a count of 2.
            var result = new HashSet<dynamic>();
            for (int i = 0; i < field.Length; i++)
            {
                if (field[i] <= value)
                {
                    if (!result.Contains(field[i]))
                    {
                        result.Add(field[i]);
                    }
                }
            }
            // A numberOfDocuments of zero or less always passes, even for an empty array.
            return result.Count >= numberOfDocuments;
        }

        private static bool IsListUniqueBasedOnNumberOfDocuments(Dictionary<dynamic, bool> uniqueCollection, int numberOfDocuments)
        {
            var result = 0;
            // Only the size of the group of true entries is kept; it stays 0 when no entry is
            // true.
            var groupKeys = uniqueCollection.GroupBy(x => x.Value);
            for (int i = 0; i < groupKeys.Count(); i++)
            {
                var value = groupKeys.ElementAt(i).Key;
                if (value == true)
                {
                    result = groupKeys.ElementAt(i).Count();
                }
            }
            return result >= numberOfDocuments;
        }
    }
}
