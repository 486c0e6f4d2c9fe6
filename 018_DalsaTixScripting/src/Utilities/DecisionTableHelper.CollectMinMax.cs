/*
 * Computes the minimum or maximum of a decision table's hit-policy output values and returns them
 * as an object array of doubles. When hasMultipleOutputColumns is true, the input is read as rows
 * of columns and each column yields one value; otherwise each element is a single value and one
 * result is produced. Null entries are skipped, and a column or list with no non-null value yields
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalsaTix.Scripting.Utilities
{
	public static partial class DecisionTableHelper
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions in loops")]
		private static object GetCollectPolicyMinMax(
			dynamic hitPolicyOutputColumnsArray, bool isMin)
		{
			List<object> policyResults = new List<object>();

			int outputRows = hitPolicyOutputColumnsArray.Length;
			double numericValue = 0;


			// Check if outputs are possible
			if (hasMultipleOutputColumns(hitPolicyOutputColumnsArray))
			{
				if (hitPolicyOutputColumnsArray != null && hitPolicyOutputColumnsArray.Length > 0)
				{
					// The column count comes from the first row, so every row must have at least
					// that many entries. Example with isMin and rows [3, null] and [1, 5]: column
					// 0 starts at 3 and ends at 1, column 1 starts at 5, giving [1, 5].
					for (int columnCount = hitPolicyOutputColumnsArray[0].Length, i = 0; columnCount > i; i++)
					{
						// Each column starts from its value in the first row that has one. InvariantCulture
						// makes text values parse with '.' as the decimal separator whatever the
						// server's culture.
						numericValue = 0;
						for (int k = 0; outputRows > k; k++)
						{
							if (hitPolicyOutputColumnsArray[k][i] != null)
							{
								numericValue = Convert.ToDouble(hitPolicyOutputColumnsArray[k][i], System.Globalization.CultureInfo.InvariantCulture);
								break;
							}
						}
						// Comparing against the seeded value, including the seed itself, means a
						// column with one value keeps that value.
						for (int j = 0; outputRows > j; j++)
						{
							if (hitPolicyOutputColumnsArray[j][i] != null)
							{
								if (isMin)
								{
									if (numericValue > Convert.ToDouble(hitPolicyOutputColumnsArray[j][i], System.Globalization.CultureInfo.InvariantCulture))
									{
										numericValue = Convert.ToDouble(hitPolicyOutputColumnsArray[j][i], System.Globalization.CultureInfo.InvariantCulture);
									}
								}
								else
								{
									if (numericValue < Convert.ToDouble(hitPolicyOutputColumnsArray[j][i], System.Globalization.CultureInfo.InvariantCulture))
									{
										numericValue = Convert.ToDouble(hitPolicyOutputColumnsArray[j][i], System.Globalization.CultureInfo.InvariantCulture);
									}
								}
							}
						}

						policyResults.Add(numericValue);
					}
				}
			}
			else
			{
				// With a single output column, each element is the value itself. Example: [null,
				// 4, 2] for max starts at 4 and returns [4].
				numericValue = 0;
				for (int k = 0; outputRows > k; k++)
				{
					if (hitPolicyOutputColumnsArray[k] != null)
					{
						numericValue = Convert.ToDouble(hitPolicyOutputColumnsArray[k], System.Globalization.CultureInfo.InvariantCulture);
						break;
					}
				}
				for (int i = 0; outputRows > i; i++)
				{
					if (hitPolicyOutputColumnsArray[i] != null)
					{
						if (isMin)
						{
							if (Convert.ToDouble(hitPolicyOutputColumnsArray[i], System.Globalization.CultureInfo.InvariantCulture) < numericValue)
							{
								numericValue = Convert.ToDouble(hitPolicyOutputColumnsArray[i], System.Globalization.CultureInfo.InvariantCulture);
							}
						}
						else
						{
							if (Convert.ToDouble(hitPolicyOutputColumnsArray[i], System.Globalization.CultureInfo.InvariantCulture) > numericValue)
							{
								numericValue = Convert.ToDouble(hitPolicyOutputColumnsArray[i], System.Globalization.CultureInfo.InvariantCulture);
							}
						}
					}
				}

				policyResults.Add(numericValue);
			}

			// The result is always an array, even when there is only one value.
			return policyResults.ToArray();
		}
	}
}
