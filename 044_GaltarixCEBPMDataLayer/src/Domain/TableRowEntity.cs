using System;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Implementation.Collection;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Galtarix.CEBPM.DataLayer.Domain
{
  /// <summary>
  /// Row of table cells; cells can be held as stored bytes until needed.
  /// </summary>
  [ObjectType]
  public class TableRowEntity : Entity<Guid?>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TableCellsCollection _cells;

    /// <summary>
    /// -1 is the starting page index until one is set.
    /// </summary>
    private int _pageIndex = -1;
    private int _startPage = -1;
    private int _endPage = -1;


    /// <summary>
    /// Initialises a new instance of the <see cref="TableRowEntity"/>.
    /// </summary>
    public TableRowEntity()
    {
    }

    /// <summary>
    /// Initialises a new instance of the <see cref="TableRowEntity"/>.
    /// </summary>
    public TableRowEntity(byte[] serializedData)
    {
      // Keeps the stored bytes with the collection; Clone checks IsDeserialized to choose between
      // passing these bytes on and copying cell by cell.
      _cells = new TableCellsCollection(this, serializedData);
    }

    [ObjectTypeMember]
    public virtual int RowId { get; set; }

    /// <summary>
    /// Gets or sets page index.
    /// </summary>
    [ObjectTypeMember]
    public virtual int PageIndex
    {
      get
      {
        return _pageIndex;
      }
      set
      {
        _pageIndex = value;
      }
    }

    /// <summary>
    /// Is Row valid
    /// </summary>
    [ObjectTypeMember]
    public virtual bool Valid { get; set; }

    /// <summary>
    /// ErrorDescription holds why a row is invalid
    /// </summary>
    [ObjectTypeMember]
    public virtual string ErrorDescription { get; set; }

    [ObjectTypeMember]
    public virtual TableCellsCollection Cells
    {
      get
      {
        // Created on first use, so a row from the parameterless constructor still has an empty,
        // non-null collection.
        if (_cells == null)
        {
          _cells = new TableCellsCollection(this);
        }

        return _cells;
      }
    }

    /// <summary>
    /// Tag number
    /// </summary>
    [ObjectTypeMember]
    public virtual int Tag { get; set; }

    /// <summary>
    /// Gets or sets owner table.
    /// </summary>
    [XmlIgnore]
    public virtual Table Table { get; set; }

    /// <summary>
    /// Gets or sets field.
    /// </summary>
    public virtual FieldEntity Field { get; set; }

    /// <summary>
    /// Returns an added cell data to table's column
    /// </summary>
    /// <param name="defaultValue">Default value</param>
    /// <returns>TableCell instance</returns>
    public virtual TableCell AddCell(string defaultValue)
    {
      // Passes the current count, so the first cell gets 0 and each later cell the next number.
      var cell = new TableCell(defaultValue, Cells.Count, Table, this);

      Cells.Add(cell);

      return cell;
    }

    protected internal virtual TableRowEntity Clone()
    {
      // A row whose cells are still stored gets the same bytes and no cell copies; otherwise it
      // starts empty and is filled below.
      var result = Cells.IsDeserialized ? new TableRowEntity() : new TableRowEntity(Cells.SerializedData);

      result.ErrorDescription = ErrorDescription;
      result.PageIndex = PageIndex;
      result.Tag = Tag;
      result.Valid = Valid;
      result.RowId = RowId;
      // Field and Table are shared with the source row, not copied.
      result.Field = Field;
      result.Table = Table;

      if (Cells.IsDeserialized)
      {
        foreach (TableCell cell in _cells)
        {
          var clonedCell = cell.Clone();
          clonedCell.Table = Table;
          // Each copied cell points to the new row but keeps the source row's table.
          clonedCell.RowEntity = result;
          result.Cells.Add(clonedCell);
        }
      }

      return result;
    }

    protected internal virtual void UpdateInternalReferences(FieldEntity field)
    {
      Field = field;
      // A null field clears both Field and Table on the row and its cells.
      Table = field != null ? field.Table : null;

      if (Cells != null)
      {
        foreach (TableCell cell in Cells)
        {
          cell.Table = Table;
          cell.RowEntity = this;
        }
      }
    }
  }
}
