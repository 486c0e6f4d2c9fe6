/*
 * Writes and reads one table cell. The base class handles the attributes from the invocation
 * table, and this class adds a words child holding the cell's OCR word associations. Cells are
 * built by TableCells together with their column and parent row, whose Gcid and index feed the
 * gcid and rowidx attributes through member paths. Text passes through ConvertText, which changes
 * it only on export.
 */
using Galtarix.CEBPM.DataLayer.Api;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/table/rows/row/cells/cell'
  /// node from the CEBPM's XML schema.
  /// </summary>
  /// <seealso cref="Galtarix.CEBPM.DataLayer.Extensions.Convert.Element" />
  [FileScope(FileScope.XDocument)]
  internal class TableCell : Element
  {
    public const string ElementName = "cell";
    private const string WordsElementName = "words";

    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private readonly ITableCell _cell;
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private readonly TableColumn _column;
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private readonly TableRow _row;

    public TableCell(ITableCell cell, TableColumn column, TableRow row)
    {
      if (cell == null)
      {
        throw new ArgumentNullException(ElementName);
      }
      if (column == null)
      {
        throw new ArgumentNullException("column");
      }
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      _cell = cell;
      _column = column;
      _row = row;
    }

    #region Private implementation

    /// <summary>
    /// Member paths here also reach into the other elements: "_column.Gcid" reads the TableColumn
    /// property that is filled from extension data, and "_row._index" reads the private index of
    /// the parent TableRow. line_st and line_en are fixed at "-1", and modif has no path at all.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo =
    {
      new InvocationInfo("gcid", "_column.Gcid", InvocationFlags.XmlOnly),
      new InvocationInfo("left", "_cell.Left", 0, InvocationFlags.IgnoreIfNotInXml),
      new InvocationInfo("top", "_cell.Top", 0, InvocationFlags.IgnoreIfNotInXml),
      new InvocationInfo("width", "_cell.Width", 0, InvocationFlags.IgnoreIfNotInXml),
      new InvocationInfo("height", "_cell.Height", 0, InvocationFlags.IgnoreIfNotInXml),
      new InvocationInfo("pageidx", "_cell.PageIndex", -1, InvocationFlags.IgnoreIfNotInXml),
      new InvocationInfo("line_st", "-1", InvocationFlags.Const),
      new InvocationInfo("line_en", "-1", InvocationFlags.Const),
      new InvocationInfo("rowidx", "_row._index", InvocationFlags.XmlOnly),
      new InvocationInfo("text", "_cell.Text", string.Empty, InvocationFlags.CheckDefault, ConvertText),
      new InvocationInfo("longtag", "_cell.Tag", 0, InvocationFlags.CheckDefault),
      new InvocationInfo("dbltag", "_cell.DoubleTag", 0.0, InvocationFlags.CheckDefault),
      new InvocationInfo("stag", "_cell.StringTag", string.Empty, InvocationFlags.CheckDefault),
      new InvocationInfo("valid", "_cell.Valid", false, InvocationFlags.CheckDefault),
      new InvocationInfo("modif", null, false, InvocationFlags.XmlOnly),
      new InvocationInfo("extrcon", "_cell.ExtractionConfident", false, InvocationFlags.CheckDefault),
      new InvocationInfo("edesc", "_cell.ErrorDescription", string.Empty, InvocationFlags.CheckDefault),
      new InvocationInfo("DblVal", "_cell.DoubleValue", null, InvocationFlags.CheckDefault),
      new InvocationInfo("DatVal2", "_cell.DateValue", 0.0, InvocationFlags.CheckDefault),
      new InvocationInfo("FORCED", "_cell.ForcedValid", false, InvocationFlags.CheckDefault)
    };

    [NameTable("words")]
    private static object WordsString { get; set; }

    /// <summary>
    /// Export form of the OCR word associations. ParseXml reads the same element back by splitting
    /// it on semicolons.
    /// </summary>
    private string Words
    {
      get
      {
        return _cell.GetOcrWordAssociations().ToIdString();
      }
    }

    /// <summary>
    /// Returns the value untouched except in RepositoryToXml mode, where the string is converted
    /// for XML output, so no conversion is applied on import.
    /// </summary>
    private static object ConvertText(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      if (mode != Mode.RepositoryToXml)
      {
        return value;
      }
#pragma warning disable 618
      return ConvertToXml((string)value);
#pragma warning restore 618
    }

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
      // words is written after base.ToXml, so it follows whatever the base class writes inside the
      // cell element.
      xmlWriter.WriteElementString(WordsElementName, Words);

      xmlWriter.WriteEndElement();
    }

    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException("xmlReader");
      }

      base.ParseXml(xmlReader);

      // ReadSubtree keeps the loop inside this cell's element. MoveToContent lands on the cell
      // start tag, and Read then steps to its first child.
      var subReader = xmlReader.ReadSubtree();
      subReader.MoveToContent();
      subReader.Read();
      while (!subReader.EOF)
      {
        if ((object)subReader.Name == WordsString)
        {
          var words = subReader.ReadElementString();
          // Expects integers separated by semicolons. Empty entries are dropped, so "3;7;;12"
          // yields 3, 7 and 12, while any entry that is not an integer makes int.Parse throw.
          _cell.SetOcrWordAssociations(words.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
        }

        subReader.Read();
      }
    }
    #endregion
  }
}
