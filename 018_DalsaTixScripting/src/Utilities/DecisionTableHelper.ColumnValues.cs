using System;
using System.Collections.Generic;
using System.Globalization;
using Agility.Common.Validation;

namespace DalsaTix.Scripting.Utilities
{
  public static partial class DecisionTableHelper
  {
    /// <summary>
    /// Returns one string per non-null row, so the result can be shorter than outputArray; callers
    /// cannot map result positions back to row indexes.
    /// </summary>
    public static List<string> GetValuesAt(dynamic outputArray, int colIndex)
    {
      ArgumentValidator.ValidateForNotNull(nameof (outputArray), outputArray);
      int num = outputArray.Length;
      List<string> stringList = new List<string>();
      // Multi-column rows are indexed by colIndex; otherwise colIndex is ignored and the row value
      // itself is used.
      if (DecisionTableHelper.hasMultipleOutputColumns(outputArray))
      {
        for (int index = 0; index < num; ++index)
        {
          if (outputArray[index] != null)
            stringList.Add(Convert.ToString(outputArray[index][colIndex], CultureInfo.InvariantCulture));
        }
      }
      else
      {
        for (int index = 0; index < num; ++index)
        {
          if (outputArray[index] != null)
            stringList.Add(Convert.ToString(outputArray[index], CultureInfo.InvariantCulture));
        }
      }
      return stringList;
    }

    /// <summary>
    /// The reverse of GetValuesAt: writes the values, in order, back into the non-null rows of
    /// the output array (at colIndex when rows have several columns) and returns the array.
    /// </summary>
    public static dynamic SetValueAt(dynamic outputArray, List<string> values, int colIndex)
    {
      ArgumentValidator.ValidateForNotNull(nameof (outputArray), outputArray);
      ArgumentValidator.ValidateForNotNull(nameof (values), values);
      bool multipleColumns = DecisionTableHelper.hasMultipleOutputColumns(outputArray);
      int num = outputArray.Length;
      int valueIndex = 0;
      for (int index = 0; index < num && valueIndex < values.Count; ++index)
      {
        if (outputArray[index] == null)
          continue;
        if (multipleColumns)
          outputArray[index][colIndex] = values[valueIndex++];
        else
          outputArray[index] = values[valueIndex++];
      }
      return outputArray;
    }
  }
}
