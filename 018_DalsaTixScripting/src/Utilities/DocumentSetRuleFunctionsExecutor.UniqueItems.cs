/*
 * Records which array items occur once and which repeat, then hands that record and the array
 * length on for the verdict, returning false at once when the given value is not in the array.
 */
using System.Collections.Generic;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static bool IsArrayItemsAreUnique(dynamic field, dynamic value)
        {
            var seen = new Dictionary<dynamic, bool>();

            for (var i = 0; i < field.Length; i++)
            {
                if (seen.ContainsKey(field[i]))
                {
                    // A repeat flips the item to false while single items stay true, so {a, b, a}
                    // ends as a:false, b:true.
                    seen[field[i]] = false;
                }
                else
                {
                    seen.Add(field[i], true);
                }
            }

            if (seen.ContainsKey(value))
            {
                return IsListUniqueBasedOnNumberOfDocuments(seen, field.Length);
            }
            return false;
        }
    }
}
