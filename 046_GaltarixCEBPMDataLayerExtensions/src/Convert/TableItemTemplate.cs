/*
 * Emits a tblitem element whose attributes are fixed constants, independent of the field's table,
 * and ignores the element on import.
 */
using System;
using System.Xml;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/table/tblitem'
  /// node from the CEBPM's XML schema.
  /// </summary>
  [FileScope(FileScope.XDocument)]
  internal class TableItemTemplate : Element
  {
    public const string ElementName = "tblitem";

    #region Overrides

    public override string Name
    {
      get
      {
        return ElementName;
      }
    }

    #endregion

    #region Private implementation

    /// <summary>
    /// Every entry is flagged Const with a literal value instead of a member path, such as "-1" for
    /// page and "1" for fixline, so no state of this class is read.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo =
    {
      new InvocationInfo("left", "0", InvocationFlags.Const),
      new InvocationInfo("top", "0", InvocationFlags.Const),
      new InvocationInfo("width", "0", InvocationFlags.Const),
      new InvocationInfo("height", "0", InvocationFlags.Const),
      new InvocationInfo("page", "-1", InvocationFlags.Const),
      new InvocationInfo("tstart", "0", InvocationFlags.Const),
      new InvocationInfo("minline", "0", InvocationFlags.Const),
      new InvocationInfo("maxline", "0", InvocationFlags.Const),
      new InvocationInfo("longtag", "0", InvocationFlags.Const),
      new InvocationInfo("fixline", "1", InvocationFlags.Const),
      new InvocationInfo("manycom", "0", InvocationFlags.Const),
      new InvocationInfo("inited", "0", InvocationFlags.Const)
    };

    protected override internal InvocationInfo[] InvocationInfo
    {
      get
      {
        return _invocationInfo;
      }
    }
    #endregion

    #region Overrides

    public override void ToXml(XmlWriter xmlWriter)
    {
      // A null writer throws before any element is started.
      if (xmlWriter == null)
      {
        throw new ArgumentNullException("xmlWriter");
      }

      xmlWriter.WriteStartElement(Name);

      // base.ToXml sits between the start and end calls, so the constant attributes land on
      // tblitem.
      base.ToXml(xmlWriter);

      xmlWriter.WriteEndElement();
    }

    // Overridden so that it does not read the parseXmlReader when the exchanger reads
    // exchanger's xml document.

    public override void ParseXml(XmlReader xmlReader)
    {
    }
    #endregion
  }
}
