#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DecisionTableHelper
    {
        #region Helpers

        #region HitPolicy code (mostly unused in server)

        #region Collect

        #region Policy: Sum

        /// <summary>
        /// Returns an object[] of doubles: one total per output column when rows hold several
        /// columns, otherwise a single total over all rows. Null cells are skipped and do not count
        /// toward the average's divider.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Need to have a lot of conditions in loops")]
        private static object GetCollectPolicySumAverage(dynamic hitPolicyOutputColumnsArray, bool isAverage)
        {
            // "values" output column contains single double or array of doubles
            List<dynamic> values = new List<dynamic>();
            // Length is read before the null check below, so a null array fails here through
            // dynamic binding rather than producing an empty result.
            int hitLength = hitPolicyOutputColumnsArray.Length;

            // If hit policy has multiple output columns, sum up each column separately, otherwise sum up all elements inside array
            if (hasMultipleOutputColumns(hitPolicyOutputColumnsArray))
            {
                // If there can be more than one out column (multiple hits)
                if (hitPolicyOutputColumnsArray != null && hitPolicyOutputColumnsArray.Length > 0)
                {
                    // Create as many double variables as there is hits in outColumns to hold the sum
                    // For each one of the variables do the sum separatly
                    for (int columnCount = hitPolicyOutputColumnsArray[0].Length, hitCount = 0; hitCount < columnCount; hitCount++)
                    {
                        // Column width is taken from the first row; every row must have at least
                        // that many cells or indexing fails.
                        double divider = 0;
                        double sum = 0;
                        double average = 0;

                        // Calculate sum for each hit
                        for (int valCount = 0; valCount < hitLength; valCount++)
                        {
                            if (hitPolicyOutputColumnsArray[valCount][hitCount] != null)
                            {
                                divider++;
                                // Invariant culture means a string cell such as "1.5" parses the
                                // same under any server locale.
                                sum += Convert.ToDouble(hitPolicyOutputColumnsArray[valCount][hitCount], CultureInfo.InvariantCulture);
                            }
                        }

                        // Calculate average
                        if (isAverage)
                        {
                            // When every cell is null or the sum is zero, the average stays 0
                            // instead of dividing by zero.
                            if (sum != 0 && divider != 0)
                            {
                                // Example: cells 2, null, 4 give sum 6 and divider 2, so the
                                // average is 3, not 2.
                                average = sum / divider;
                            }
                            values.Add(average);
                        }
                        else
                        {
                            values.Add(sum);
                        }
                    }
                }
            }
            else
            {
                double divider = 0;
                double sum = 0;
                double average = 0;

                for (int hitCount = 0; hitCount < hitLength; hitCount++)
                {
                    if (hitPolicyOutputColumnsArray[hitCount] != null)
                    {
                        divider++;
                        // It adds up to sum variable all the doubles in the array
                        sum += Convert.ToDouble(hitPolicyOutputColumnsArray[hitCount], CultureInfo.InvariantCulture);
                    }
                }

                // Calculate average
                if (isAverage)
                {
                    // Same guard as the per-column case: with no non-null rows the result is 0.
                    if (sum != 0 && divider != 0)
                    {
                        average = sum / divider;
                    }
                    values.Add(average);
                }
                else
                {
                    values.Add(sum);
                }
            }

            return values.ToArray();
        }

        #endregion
        #endregion

        #endregion
        #endregion
    }
}
