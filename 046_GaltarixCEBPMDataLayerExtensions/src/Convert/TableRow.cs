/*
 * Writes and reads one row of a field's table: its attributes through the invocation table, a
 * cells child handled by TableCells, and an empty valrules child. The row's position is kept in
 * _index and read by each TableCell for its rowidx attribute. The column list is passed down so
 * that cells can be matched to columns.
 */
using Galtarix.CEBPM.DataLayer.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/table/rows/row'
  /// node from the CEBPM's XML schema.
  /// </summary>
  /// <seealso cref="Galtarix.CEBPM.DataLayer.Extensions.Convert.Element" />
  [FileScope(FileScope.XDocument)]
  internal class TableRow : Element
  {
    public const string ElementName = "row";
    private const string ValidationRulesElementName = "valrules";

    private readonly ITableRow _row;
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private readonly Int32 _index;
    private readonly IList<TableColumn> _columns;

    public TableRow(ITableRow row, Int32 index, IList<TableColumn> columns)
    {
      if (row == null)
      {
        throw new ArgumentNullException(ElementName);
      }
      if (columns == null)
      {
        throw new ArgumentNullException("columns");
      }

      _row = row;
      _index = index;
      _columns = columns;
    }

    #region Private implementation

    /// <summary>
    /// spage and epage both come from _row.PageIndex, so a row is written as lying on a single
    /// page.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo =
    {
      new InvocationInfo("spage", "_row.PageIndex"),
      new InvocationInfo("epage", "_row.PageIndex", InvocationFlags.XmlOnly),
      new InvocationInfo("line_st", "-1", InvocationFlags.Const),
      new InvocationInfo("line_en", "-1", InvocationFlags.Const),
      new InvocationInfo("valid", "_row.Valid", false, InvocationFlags.CheckDefault),
      new InvocationInfo("edesc", "_row.ErrorDescription", string.Empty, InvocationFlags.CheckDefault),
      new InvocationInfo("tag", "_row.Tag", 0, InvocationFlags.CheckDefault),
      new InvocationInfo("id", "_row.Id", 0, InvocationFlags.CheckDefault)
    };

    [NameTable("cells")]
    private static object TableCellsString { get; set; }

    [NameTable("valrules")]
    private static object ValidationRulesString { get; set; }

    #endregion

    #region Overrides

    public override string Name
    {
      get
      {
        return ElementName;
      }
    }

    protected override internal InvocationInfo[] InvocationInfo
    {
      get
      {
        return _invocationInfo;
      }
    }

    public override void ToXml(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(Name);

      base.ToXml(xmlWriter);

      // 'cells' element.
      new TableCells(_row, _columns, this).ToXml(xmlWriter);

      // 'valrules' element. Unsupported yet. Writing an empty element.
      xmlWriter.WriteElementString(ValidationRulesElementName, string.Empty);

      xmlWriter.WriteEndElement();
    }

    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException("xmlReader");
      }

      // The attributes are read first. The child loop below then works on a subtree of the same
      // row element.
      base.ParseXml(xmlReader);

      var subReader = xmlReader.ReadSubtree();
      subReader.MoveToContent();
      subReader.Read();

      while (!subReader.EOF)
      {
        if (subReader.NodeType == XmlNodeType.Element)
        {
          if ((object)subReader.Name == TableCellsString)
          {
            // TableCells reads its own subtree of the cells element. The Read below then moves on
            // past it.
            new TableCells(_row, _columns, this).ParseXml(subReader);
          }
          else if ((object)subReader.Name == ValidationRulesString)
          {
            // Skip already moves past the whole valrules element, so continue bypasses the Read
            // below, which would otherwise skip the following node as well.
            subReader.Skip();
            continue;
          }
        }

        subReader.Read();
      }
    }
    #endregion
  }
}
