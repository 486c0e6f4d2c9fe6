namespace DalsaTix.Core.Das
{
  using System;
  using System.Collections.Generic;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Scripting.DotNetAssembly;

  /// <summary>
  /// A list (table) value handed to a .NET component: rows of cells, each cell a column name and
  /// its value. CreateRow starts a new row, AddCell sets a cell of the row last created.
  /// </summary>
  public class ListData : List<Dictionary<string, object>>
  {
    /// <summary>
    /// Starts a new, empty row.
    /// </summary>
    public void CreateRow()
    {
      this.Add(new Dictionary<string, object>());
    }

    /// <summary>
    /// Sets the value of a column in the row last created.
    /// </summary>
    public void AddCell(string columnName, object value)
    {
      this[this.Count - 1][columnName] = value;
    }

    /// <summary>
    /// Returns the values of one column, one per row, as a collection of the given type (an array
    /// of the element type when no collection type is given).
    /// </summary>
    public object ToSimpleArray(string columnName, string elementTypeName, Type collectionType)
    {
      Type elementType = DataTypeHelper.GetTypeFromTypeName(elementTypeName);
      DotNetGenericCollection collection = new DotNetGenericCollection(collectionType ?? elementType.MakeArrayType(), 0);
      foreach (Dictionary<string, object> row in this)
      {
        object value;
        row.TryGetValue(columnName, out value);
        collection.Add(value == null ? null : DataTypeHelper.ChangeType(value, elementType));
      }

      return collection.Object;
    }
  }
}
