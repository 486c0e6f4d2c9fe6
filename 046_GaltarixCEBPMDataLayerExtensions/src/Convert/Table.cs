/*
 * Writes and reads the table element of a field. On export it emits the table's own attributes,
 * then cols, rows and a fixed tblitem. On import it hands cols and rows to TableColumns and
 * TableRows and parses the table's own attributes last. The columns object runs first in both
 * directions, because the Columns list it fills is what TableRows, and later each cell, are paired
 * with by position.
 */
using Galtarix.CEBPM.DataLayer.Api;
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/table'
  /// node from the CEBPM's XML schema.
  /// </summary>
  [FileScope(FileScope.XDocument)]
  internal class Table : Element
  {
    public const string ElementName = "table";
    private const string TableItemTemplateElementName = "tblitem";

    private readonly IField _field;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Only temporarily not used.")]
    private readonly IExtendedDataProvider _extendedDataProvider;

    public Table(IField field, IExtendedDataProvider extendedDataProvider)
    {
      if (field == null)
      {
        throw new ArgumentNullException("field");
      }

      if (extendedDataProvider == null)
      {
        throw new ArgumentNullException("extendedDataProvider");
      }

      _field = field;
      _extendedDataProvider = extendedDataProvider;
    }

    #region Private implementation

    /// <summary>
    /// Attribute map handed to the base class through InvocationInfo. Each entry pairs an XML
    /// attribute name with a member path on this instance, such as "_field.Table.LastRowId", and
    /// some also carry a default value and a flag.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo =
    {
      new InvocationInfo("spage", "_field.Table.StartPage"),
      new InvocationInfo("epage", "_field.Table.EndPage"),
      new InvocationInfo("tag", "_field.Table.Tag", 0, InvocationFlags.CheckDefault),
      new InvocationInfo("maxid", "_field.Table.LastRowId", 0, InvocationFlags.CheckDefault),
      new InvocationInfo("valid", "_field.Table.Valid", false, InvocationFlags.CheckDefault),
      new InvocationInfo("edesc", "_field.Table.ErrorDescription", string.Empty, InvocationFlags.CheckDefault)
    };

    /// <summary>
    /// These name properties are not set in this class. The parse loop compares them with the
    /// reader's names by reference, so a match needs the very same string instance, not just equal
    /// text.
    /// </summary>
    [NameTable("table")]
    private static object TableString { get; set; }
    [NameTable("cols")]
    private static object TableColumnsString { get; set; }
    [NameTable("rows")]
    private static object TableRowsString { get; set; }
    [NameTable("tblitem")]
    private static object TableItemTemplateString { get; set; }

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
      // A field without a table writes nothing at all, not even an empty table element.
      if (_field.Table == null)
      {
        return;
      }

      // table element start.
      xmlWriter.WriteStartElement(Name);

      base.ToXml(xmlWriter);

      // table columns element. 
      var tableColumns = new TableColumns(_field, _extendedDataProvider);
      // This call fills tableColumns.Columns, and TableRows below reads that list, so these two
      // calls must stay in this order.
      tableColumns.ToXml(xmlWriter);

      // table rows element.
      new TableRows(_field, tableColumns.Columns).ToXml(xmlWriter);

      // tblitem element.
      new TableItemTemplate().ToXml(xmlWriter);

      xmlWriter.WriteEndElement();
    }

    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException("xmlReader");
      }

      // The reader is on the table start tag here. Its attributes are copied to a detached element
      // because the loop below moves the reader past them.
      var element = new XElement("t");

      while (xmlReader.MoveToNextAttribute())
      {
        element.SetAttributeValue(xmlReader.Name, xmlReader.Value);
      }

      // To speed up add rows.
      _field.Table.StopRecalculation();
      try
      {
        TableColumns tableColumns = null;
        while (xmlReader.Read())
        {
          if (xmlReader.NodeType == XmlNodeType.Element)
          {
            if ((object)xmlReader.Name == TableColumnsString)
            {
              tableColumns = new TableColumns(_field, _extendedDataProvider);
              tableColumns.ParseXml(xmlReader);
            }
            else if ((object)xmlReader.Name == TableRowsString)
            {
              // tableColumns is set only when a cols element is read, so cols must come before
              // rows in the input.
              new TableRows(_field, tableColumns.Columns).ParseXml(xmlReader);
            }
            else if ((object)xmlReader.Name == TableItemTemplateString)
            {
              xmlReader.Skip();
            }
          }

          if (xmlReader.NodeType == XmlNodeType.EndElement && (object)xmlReader.Name == TableString)
          {
            break;
          }
        }
      }
      finally
      {
        // Runs in finally so that recalculation resumes even when parsing throws.
        _field.Table.StartRecalculation();
      }

      // The saved attributes are replayed through a fresh reader positioned on element t, so the
      // base class parses them after the rows have been built.
      var subReader = XmlReader.Create(new StringReader(element.ToString()));
      subReader.MoveToContent();

      base.ParseXml(subReader);
    }
    #endregion
  }
}
