/*
 * Writes and reads the cols element. The column gcids, which the table itself does not hold, are
 * kept in the provider's extension data under a key per field and document type. Both directions
 * fill the Columns list, which rows and cells later index by position.
 */
using Galtarix.CEBPM.DataLayer.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Linq;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents the '/DocExchange/Document/fields/fld/table/cols'
  /// node from the CEBPM's XML schema.
  /// </summary>
  /// <seealso cref="Element" />
  [FileScope(FileScope.XDocument)]
  internal class TableColumns : Element
  {
    public const string ElementName = "cols";

    #region Private implementation

    private readonly IField _field;
    private readonly IExtendedDataProvider _extendedDataProvider;
    /// <summary>
    /// Filled by ToXml or ParseXml, and empty until one of them has run.
    /// </summary>
    private readonly IList<TableColumn> _columns = new List<TableColumn>();

    /// <summary>
    /// Creates new instance.
    /// </summary>
    /// <param name="field">The internal field object.</param>
    /// <param name="extendedDataProvider">The internal document's stuff.</param>
    public TableColumns(IField field, IExtendedDataProvider extendedDataProvider)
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

    [NameTable("col")]
    private static object TableColumnString { get; set; }

    #endregion

    #region Internals

    /// <summary>
    /// Returns the TableColumn's collection.
    /// </summary>
    internal IList<TableColumn> Columns
    {
      get
      {
        return _columns;
      }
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

    private string ExtendedDataKey
    {
      get
      {
        // The provider must be an XDoc, because the key needs its document type id and version,
        // and any other implementation yields null here. For example, field Items with type id A
        // at version 3 gives "Items.cols.A.3".
        var xDoc = _extendedDataProvider as XDoc;
        return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}",
          _field.Name, ElementName, xDoc.Document.DocumentType.Id, xDoc.Document.DocumentType.Version);
      }
    }

    public override void ToXml(XmlWriter xmlWriter)
    {
      var gcidExtension = _extendedDataProvider.GetValue(ExtendedDataKey) as IList<string>;

      xmlWriter.WriteStartElement(Name);

      for (int i = 0; i < _field.Table.Columns.Count; i++)
      {
        var col = new TableColumn(_field.Table.Columns[i], i);
        _columns.Add(col);
        // Without stored gcids every column gets "-1". With them the list is read by column index,
        // so it needs an entry for each column.
        col.Gcid = gcidExtension != null ? gcidExtension[i] : "-1";
        col.ToXml(xmlWriter);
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

      // Sized to the table's column count, so an idxtbl at or beyond that count throws when the
      // column is looked up.
      var gcids = Enumerable.Repeat("-1", _field.Table.Columns.Count).ToList();
      var subReader = xmlReader.ReadSubtree();
      subReader.MoveToContent();
      subReader.Read();

      while (!subReader.EOF)
      {
        if (subReader.NodeType == XmlNodeType.Element && (object)subReader.Name == TableColumnString)
        {
          // Convert.ToInt32 returns 0 for a missing idxtbl attribute, so such a col is treated as
          // column 0.
          var idxtbl = System.Convert.ToInt32(subReader.GetAttribute("idxtbl"), CultureInfo.InvariantCulture);
          var col = new TableColumn(_field.Table.Columns[idxtbl], idxtbl);
          // Columns grows in the order the col elements appear, not by idxtbl, and cells are later
          // paired with it by position.
          _columns.Add(col);
          col.ParseXml(subReader);
          gcids[idxtbl] = col.Gcid;
        }

        subReader.Read();
      }

      // Gcids are stored by column index, which is how ToXml later reads them back; columns absent
      // from the XML keep "-1".
      var gcidExtension = gcids;
      _extendedDataProvider.SetValue(ExtendedDataKey, gcidExtension);
    }
    #endregion
  }
}
