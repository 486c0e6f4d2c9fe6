/*
 * Computes the count result for collect-style decision-table output. GetCollectPolicyCount asks
 * hasMultipleOutputColumns whether the elements of the given array are themselves arrays. It then
 * returns the outer length as doubles, one copy per inner column or else a single value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

#pragma warning disable CS0618
namespace DalsaTix.Scripting.Utilities
{
    /// <summary>
    /// A static toolbox of methods that simplifies the use of decision tables.
    /// </summary>
    public static partial class DecisionTableHelper
    {
        #region Collect Mutli-Output Helper Method

        /// <summary>
        /// Null input gives an empty object[]. For example, three elements each holding two values
        /// yield {3.0, 3.0}, while three plain values yield {3.0}.
        /// </summary>
        private static object GetCollectPolicyCount(dynamic hitPolicyOutputColumnsArray)
        {
            List<object> list = new List<object>();
            if (hitPolicyOutputColumnsArray != null)
            {
                int count = hitPolicyOutputColumnsArray.Length;

                if (hasMultipleOutputColumns(hitPolicyOutputColumnsArray))
                {
                    if (hitPolicyOutputColumnsArray != null && hitPolicyOutputColumnsArray.Length > 0)
                    {
                        // Only the first inner array's length sets how many copies of the count
                        // are added.
                        int hitCount = hitPolicyOutputColumnsArray[0].Length;

                        for (int i = 0; i < hitCount; i++)
                        {
                            list.Add(Convert.ToDouble((object)count, CultureInfo.InvariantCulture));
                        }
                    }
                }
                else
                {
                    list.Add(Convert.ToDouble((object)count, CultureInfo.InvariantCulture));
                }
            }
            return list.ToArray();
        }

        private static bool hasMultipleOutputColumns(dynamic hitPolicyOutputColumnsArray)
        {
            // Only element 0 is inspected; the shape of later elements is not checked.
            if (hitPolicyOutputColumnsArray != null && hitPolicyOutputColumnsArray.Length > 0 && hitPolicyOutputColumnsArray.GetValue(0) is Array)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
