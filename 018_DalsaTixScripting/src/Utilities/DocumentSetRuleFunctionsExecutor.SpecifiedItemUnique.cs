/*
 * Reports whether the distinct array entries equal to a given value number at least a given
 * document count.
 */
using DalsaTix.Common.Constants;
using System;
using System.Collections.Generic;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static bool IsSpecifiedItemIsUniqueInArray(dynamic field, dynamic value, int numberOfDocuments)
        {
            HashSet<dynamic> distinctItems = new HashSet<dynamic>();

            for (int i = 0; i < field.Length; i++)
            {
                if (field[i] == value)
                    if (!distinctItems.Contains(field[i]))
                        distinctItems.Add(field[i]);
            }

            // With no matches the count is 0, so only a zero or negative document count returns
            // true.
            return distinctItems.Count >= numberOfDocuments;
        }
    }
}
