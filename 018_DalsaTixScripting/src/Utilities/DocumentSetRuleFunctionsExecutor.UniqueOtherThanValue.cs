using System.Collections.Generic;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        /// <summary>
        /// Returns true only when at least numberOfDocuments distinct items differ from value; e.g.
        /// [5, 7, 7, 9] other than 7 gives {5, 9}, so numberOfDocuments 2 passes.
        /// </summary>
        private static bool IsArrayItemsAreUniqueOtherThanSpecifiedValue(dynamic field, dynamic value, int numberOfDocuments)
        {
            var set = new HashSet<dynamic>();

            for (var i = 0; i < field.Length; i++)
            {
                var itemValue = field[i];
                if (itemValue != value)
                {
                    if (set.Contains(itemValue) == false)
                    {
                        set.Add(itemValue);
                    }
                }
            }

            return set.Count >= numberOfDocuments;
        }
    }
}
