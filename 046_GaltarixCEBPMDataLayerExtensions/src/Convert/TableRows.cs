/*
 * Writes and reads the rows element. Each row gets its zero-based position as it is visited, and
 * the shared column list is passed down to every row.
 */
using Galtarix.CEBPM.DataLayer.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Linq;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/table/rows'
  /// node from the CEBPM's XML schema.
  /// </summary>
  [FileScope(FileScope.XDocument)]
  internal class TableRows : Element
  {
    public const string ElementName = "rows";

    #region Private implementation

    private readonly IField _field;
    private readonly IList<TableColumn> _columns;

    /// <summary>
    /// Creates new instance.
    /// </summary>
    /// <param name="field">The internal field object.</param>
    /// <param name="columns">Later to be referenced from row's element.</param>
    public TableRows(IField field, IList<TableColumn> columns)
    {
      if (field == null)
      {
        throw new ArgumentNullException("field");
      }

      if (columns == null)
      {
        throw new ArgumentNullException("columns");
      }

      _field = field;
      _columns = columns;
    }

    [NameTable("row")]
    private static object TableRowString { get; set; }

    #endregion

    #region Overrides

    public override string Name
    {
      get
      {
        return ElementName;
      }
    }

    public override void ToXml(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(Name);

      int idx = 0;
      foreach (ITableRow row in _field.Table.Rows)
      {
        // idx counts rows in table order, so the first row is written with index 0.
        new TableRow(row, idx, _columns).ToXml(xmlWriter);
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
      // Existing rows are removed first, so imported rows replace the table's contents instead of
      // being appended.
      _field.Table.Rows.Clear();

      Int32 idx = 0;

      // The subtree keeps the loop inside this rows element, so EOF means its end tag has been
      // reached.
      var subReader = xmlReader.ReadSubtree();
      subReader.MoveToContent();
      subReader.Read();

      while (!subReader.EOF)
      {
        if (subReader.NodeType == XmlNodeType.Element && (object)subReader.Name == TableRowString)
        {
          // Each row element gets a freshly added table row. idx advances only on row elements, so
          // other nodes leave the numbering unchanged.
          new TableRow(_field.Table.AddNewRow(), idx, _columns).ParseXml(subReader);
          idx++;
        }

        subReader.Read();
      }
    }
    #endregion
  }
}
