using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/table/cols/col'
  /// node from the CEBPM's XML schema.
  /// </summary>
  /// <seealso cref="Element" />
  [FileScope(FileScope.XDocument)]
  internal class TableColumn : Element
  {
    public const string ElementName = "col";

    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private readonly ITableColumn _column;
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private readonly int _index;

    public TableColumn(ITableColumn column, int index)
    {
      if (column == null)
      {
        throw new ArgumentNullException("column");
      }

      _column = column;
      _index = index;
    }

    #region Private implementation

    // "gcid" is special because its value is not held by the column itself, only stored in the document's
    // extension data. At export it is set from the document's extension data in TableColumns.ToXml().

    // At import, TableColumns.ParseXml() stores the parsed gcid values back in the document's extension data.

    private static readonly InvocationInfo[] _invocationInfo =
    {
      new InvocationInfo("idxtbl", "_index", InvocationFlags.XmlOnly),
      new InvocationInfo("spage", "_column.StartPage", InvocationFlags.XmlOnly),
      new InvocationInfo("epage", "_column.EndPage", InvocationFlags.XmlOnly),
      new InvocationInfo("name", "_column.Name", InvocationFlags.XmlOnly),
      new InvocationInfo("lsum", "_column.Sum", 0, InvocationFlags.CheckDefault),
      new InvocationInfo("dsum", "_column.DoubleSum", 0, InvocationFlags.CheckDefault),
      new InvocationInfo("tag", "_column.Tag", 0, InvocationFlags.CheckDefault),
      new InvocationInfo("gcid", "Gcid")
    };
    
    #endregion

    #region Internals

    internal string Gcid { get; set; }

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

      xmlWriter.WriteEndElement();
    }

    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException("xmlReader");
      }

      base.ParseXml(xmlReader);
    }
    #endregion

  }
}
