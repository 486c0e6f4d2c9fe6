namespace DalsaTix.Core.Model.Capture.Variant
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml;
  using System.Xml.XPath;
  using Agility.Common.Validation;
  using DalsaTix.Common.Xml;
  using System.Runtime.Serialization;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// This class represents the collection of variant fields
  /// </summary>
  [CollectionDataContract]
  public class VariantFieldCollection : BaseCollection<VariantField>, IXmlConvertible
  {
    /// <summary>
    /// Converts from the XmlNodeData as defined by the passed XML to set the properties of the current VariantFieldCollection
    /// </summary>
    /// <param name="xmlData">This contains the xml as supplied</param>
    /// <param name="converterFilter">This optional value is not used</param>
    public object ConvertFromXml(XmlData xmlData, object converterFilter)
    {
      // The items are appended to this collection and nothing is cleared first, so calling this
      // twice on one instance adds every field twice.
      ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

      // Each "variantfield" child becomes one VariantField, and the items keep the order of the
      // XML.
      XPathNodeIterator iterator = xmlData.XmlNode.Select("variantfield");

      while (iterator.MoveNext())
      {
        VariantField variantField = new VariantField();

        // Extract information from Xml
        XPathNavigator idNav = iterator.Current.SelectSingleNode("id");
        // The "id" and "name" nodes are read without a null check, so an element that lacks either
        // one throws here.
        variantField.Id = idNav.Value;

        XPathNavigator nameNav = iterator.Current.SelectSingleNode("name");
        variantField.Name = nameNav.Value;

        XPathNavigator idxPageNumberNav = iterator.Current.SelectSingleNode("tablecolumnidentitylist");

        TableColumnIdentityCollection tableColIdentityCollection = new TableColumnIdentityCollection();
        // "tablecolumnidentitylist" is optional; when it is absent, the field keeps no ignored
        // columns.
        if (idxPageNumberNav != null)
        {
          XmlData tableColIdentityXmlData = new XmlData(idxPageNumberNav, xmlData);
          XmlConverter.ConvertFromXml(tableColIdentityXmlData, tableColIdentityCollection, null);
        }

        // Only a non-empty list is copied, so an empty list element leaves IgnoredColumns as it
        // was.
        if (tableColIdentityCollection != null && tableColIdentityCollection.Count > 0)
        {
          variantField.IgnoredColumns.AddRange(tableColIdentityCollection);
        }

        Add(variantField);
      }

      // The result is held in this collection, and the return value is always null.
      return null;
    }

    /// <summary>
    /// Converts the instance into XmlData
    /// </summary>
    /// <param name="existingXmlData">This contains the xml as supplied</param>
    /// <param name="options">The conversion options, passed on to each field</param>
    /// <returns>The converted XmlData object</returns>
    public XmlData ConvertToXml(XmlData existingXmlData, object options)
    {
      // Validate the parameters to make sure they are not null
      ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
      // Options must be non-null even though this method only passes them on to each field.
      ArgumentValidator.ValidateForNotNull("options", options);
      XmlElement variantFieldRoot = existingXmlData.Document.CreateElement("variantfieldlist");
      // append each variant field Xml in the list to create Xml for a variant field collection
      foreach (VariantField variantField in this)
      {
        // Each field is added as a serialized string and the whole InnerXml is re-parsed on every
        // pass, so the cost grows with the number of fields.
        variantFieldRoot.InnerXml += ConvertToXmlInner(existingXmlData, options, variantField);
      }

      // Only the inner XML is stored, without a "variantfieldlist" wrapper, and the caller adds
      // its own wrapper element.
      existingXmlData.Xml = variantFieldRoot.InnerXml;

      return existingXmlData;
    }

    #region Private methods

    /// <summary>
    /// Converts the given instance into XmlData
    /// </summary>
    /// <param name="existingXmlData">This contains the xml as supplied</param>
    /// <param name="options">The conversion options</param>
    /// <param name="field">The given instance of VariantField</param>
    /// <returns>The converted Xml</returns>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok")]
    [SuppressMessage("Microsoft.Performance", "CA1804: Remove unused locals", Justification = "Required")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
    private string ConvertToXmlInner(XmlData existingXmlData, object options, VariantField field)
    {
      XmlElement variantFieldRoot = existingXmlData.Document.CreateElement("variantfield");
      XmlElement tableColumnIdentityListRoot = existingXmlData.Document.CreateElement("tablecolumnidentitylist");

      XmlElement id = existingXmlData.Document.CreateElement("id");
      id.InnerText = field.Id;
      variantFieldRoot.AppendChild(id);

      XmlElement name = existingXmlData.Document.CreateElement("name");
      name.InnerText = field.Name;
      variantFieldRoot.AppendChild(name);

      // The ignored columns are wrapped here under the element name that ConvertFromXml looks for.
      string tableColumnIdentityRoot = "<tablecolumnidentitylist>";
      tableColumnIdentityRoot += field.IgnoredColumns.ConvertToXml(existingXmlData, options).Xml;
      tableColumnIdentityRoot += "</tablecolumnidentitylist>";
      variantFieldRoot.InnerXml += tableColumnIdentityRoot;

      // This overwrites existingXmlData.Xml. The caller appends the returned string right away,
      // before the next field overwrites it again.
      existingXmlData.Xml = variantFieldRoot.OuterXml;

      return existingXmlData.Xml;
    }

    #endregion
  }
}
