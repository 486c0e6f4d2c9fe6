using System;
using System.Xml;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Represents a custom element in the document's xml document.
  /// </summary>
  internal class ExtendedDataElement : Element
  {
    private readonly string _name;
    private readonly IExtendedDataProvider _provider;
    private readonly bool _isMandatory;

    /// <summary>
    /// Creates a instance.
    /// </summary> 
    /// <param name="name">The element name.</param>
    /// <param name="provider">Provides the element.</param>
    /// <param name="isMandatory">Indicates whether the element exists without data.</param>
    public ExtendedDataElement(string name, IExtendedDataProvider provider, bool isMandatory)
    {
      if (provider == null)
      {
        throw new ArgumentNullException("provider");
      }

      _name = name;
      _provider = provider;
      _isMandatory = isMandatory;
    }

    /// <summary>
    /// Creates the instance.
    /// </summary>
    /// <param name="name">The element name.</param>
    /// <param name="isMandatory">Indicates whether the element exists without data.</param>
    protected ExtendedDataElement(string name, bool isMandatory)
    {
      _name = name;
      _isMandatory = isMandatory;
    }

    #region Overrides

    public override string Name
    {
      get
      {
        return _name;
      }
    }

    protected bool IsMandatory
    {
      get
      {
        return _isMandatory;
      }
    }

    public override void ToXml(XmlWriter xmlWriter)
    {
      // The stored value is raw XML written without escaping. A value that is not a string becomes
      // null and Write then throws ArgumentNullException.
      var xml = _provider.GetValue(_name);

      if (xml != null)
      {
        Write(xmlWriter, xml as string);
      }
      else if (this.IsMandatory)
      {
        // A mandatory element with no stored data is still written, as an empty element.
        xmlWriter.WriteElementString(Name, string.Empty);
      }
    }

    public override void ParseXml(XmlReader xmlReader)
    {
      // The whole element, tags included, is captured as a string and appended to the stored
      // value.
      string values = xmlReader.ReadOuterXml();
      SetValue(_provider, values);
    }

    /// <summary>
    /// A internal method where <see cref="XmlWriter"/> may call from.
    /// </summary>
    /// <param name="xmlWriter">The <see cref="XmlWriter"/> who want to write <see cref="Element"/>.</param>
    /// <param name="xml">The raw xml of the <see cref="Element"/>.</param>
    protected static void Write(XmlWriter xmlWriter, string xml)
    {
      if (xml == null)
      {
        throw new ArgumentNullException("xml");
      }

      xmlWriter.WriteRaw(xml);
    }
    #endregion

    /// <summary>
    /// Sets the values for the element
    /// </summary>
    /// <param name="provider">provides the custom exchange data.</param>
    /// <param name="xml">The assigned xml data to the element.</param>
    protected void SetValue(IExtendedDataProvider provider, string xml)
    {
      var values = provider.GetValue(_name) as string;
      string data;

      if (values != null)
      {
        data = values;
        // Repeated elements with the same name are concatenated, so several imports pile up under
        // one key instead of replacing each other.
        data += xml;
      }
      else
      {
        data = xml;
      }

      provider.SetValue(_name, data);
    }
  }
}
