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
  }
}
