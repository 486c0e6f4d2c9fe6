/*
 * Counts the distinct entries of an array that are greater than or equal to a threshold and
 * reports whether there are at least a required number of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Scripting.Utilities;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static bool IsArrayItemsAreUniqueForGreaterThanOrEqualTo(dynamic field, dynamic value, int numberOfDocuments)
        {
            HashSet<dynamic> itemsHash = new HashSet<dynamic>();

            for (int i = 0; i < field.Length; i++)
            {
                if (field[i] >= value)
                {
                    if (!itemsHash.Contains(field[i]))
                    {
                        itemsHash.Add(field[i]);
                    }
                }
            }

            // For example, field {5,5,7,2}, value 5 and numberOfDocuments 2 keep {5,7}, giving 2
            // and true; a numberOfDocuments of zero or less is always met.
            return itemsHash.Count >= numberOfDocuments;
        }

    }
}
