/*
 * Writes and reads the cells of one row, pairing each cell with a column and with the parent row
 * strictly by position. No cells are created here: import fills the row's existing cells in order.
 */
using Galtarix.CEBPM.DataLayer.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/table/rows/row/cells'
  /// node from the CEBPM's XML schema.
  /// </summary>
  [FileScope(FileScope.XDocument)]
  internal class TableCells : Element
  {
    public const string ElementName = "cells";

    private readonly ITableRow _row;
    private readonly IList<TableColumn> _columns;
    private readonly TableRow _tableRow;

    /// <summary>
    /// Creates new instance.
    /// </summary>
    /// <param name="row">The internal table row.</param>
    /// <param name="columns">Later to be referenced from row's cell node.</param>
    /// <param name="tableRow">The parent table row.</param>
    public TableCells(ITableRow row, IList<TableColumn> columns, TableRow tableRow)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      if (columns == null)
      {
        throw new ArgumentNullException("columns");
      }

      if (tableRow == null)
      {
        throw new ArgumentNullException("tableRow");
      }

      _row = row;
      _columns = columns;
      _tableRow = tableRow;
    }

    #region Overrides

    public override string Name
    {
      get
      {
        return ElementName;
      }
    }

    [NameTable("cell")]
    private static object TableCellString { get; set; }

    public override void ToXml(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(Name);

      int idx = 0;
      // The idx-th cell takes _columns[idx], so the column list needs at least as many entries as
      // the row has cells, or the indexing throws.
      foreach (ITableCell cell in _row.Cells)
      {
        new TableCell(cell, _columns[idx], _tableRow).ToXml(xmlWriter);
        idx++;
      }

      xmlWriter.WriteEndElement();
    }

    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException("xmlReader");
      }

      base.ParseXml(xmlReader);

      var subReader = xmlReader.ReadSubtree();
      subReader.MoveToContent();
      subReader.Read();

      // Snapshot of the row's existing cells. The i-th cell element in the XML updates the i-th
      // cell, so for a row with two cells a third cell element throws on cells[2].
      var cells = _row.Cells.ToList();

      var i = 0;
      while (!subReader.EOF)
      {
        // Any node other than a cell element is stepped over without advancing i.
        if (subReader.NodeType == XmlNodeType.Element && (object)subReader.Name == TableCellString)
        {
          new TableCell(cells[i], _columns[i], _tableRow).ParseXml(subReader);
          i++;
        }

        subReader.Read();
      }
    }

    #endregion
  }
}
