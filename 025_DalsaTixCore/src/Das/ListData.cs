namespace DalsaTix.Core.Das
{
  using System.Collections.Generic;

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
  }
}
