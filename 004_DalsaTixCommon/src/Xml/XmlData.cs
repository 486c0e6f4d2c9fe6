namespace DalsaTix.Common.Xml
{
  using System.Diagnostics.CodeAnalysis;
  using System.Xml.XPath;
  using Agility.Common.Validation;
  using ErrorHandling;
  using Integration.Common.Xml;

  /// <summary>
  /// Handles an Xml document.
  /// </summary>
  public class XmlData
  {
    /// <summary>
    /// Xml Document containing the data.
    /// </summary>
    private IXPathNavigable xmlDocument;
    private System.Xml.XmlDocument document;

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlData"/> class.
    /// </summary>
    public XmlData()
    {
      this.xmlDocument = new System.Xml.XmlDocument();
      this.XmlNode = this.xmlDocument.CreateNavigator();
      this.document = new System.Xml.XmlDocument();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlData"/> class.
    /// </summary>
    /// <param name="xml">
    /// The xml.
    /// </param>
    public XmlData(string xml)
    {
      this.document = XmlHelper.GetXmlDocument(xml, null);
      this.xmlDocument = this.document;

      this.Xml = xml;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlData"/> class.
    /// </summary>
    /// <param name="xml">
    /// The xml.
    /// </param>
    /// <param name="namespaces">
    /// The namespaces.
    /// </param>
    /// <param name="schemaVar">
    /// The schema var.
    /// </param>
    public XmlData(string xml, string namespaces, string schemaVar)
    {
      this.document = XmlHelper.GetXmlDocument(xml, schemaVar);
      string.IsNullOrEmpty(namespaces);

      this.xmlDocument = this.document;
      this.Xml = xml;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlData"/> class.
    /// </summary>
    /// <param name="xmlNode">
    /// The xml node.
    /// </param>
    /// <param name="existingXmlData">
    /// The existing xml data.
    /// </param>
    public XmlData(XPathNavigator xmlNode, XmlData existingXmlData)
    {
      ArgumentValidator.ValidateForNotNull("xmlNode", xmlNode);
      ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

      this.XmlNode = xmlNode;
      this.xmlDocument = existingXmlData.XmlDocument;
      this.document = existingXmlData.Document;
    }

    /// <summary>
    /// Gets the xml document.
    /// </summary>
    public IXPathNavigable XmlDocument
    {
      get
      {
        return this.xmlDocument;
      }
    }

    /// <summary>
    /// Gets or sets the xml.
    /// </summary>
    public string Xml { get; set; }

    /// <summary>
    /// Gets or sets the document.
    /// </summary>
    /// <value>The document.</value>
    [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
    public System.Xml.XmlDocument Document
    {
      get
      {
        return this.document;
      }

      set
      {
        this.document = value;
      }
    }

    /// <summary>
    /// Gets or sets the xml node.
    /// </summary>
    /// <value>The xml node.</value>
    public XPathNavigator XmlNode { get; set; }

    /// <summary>
    /// Selects the specified XML node via an Xpath query.
    /// </summary>
    /// <param name="xmlNodeTag">
    /// The XML node tag.
    /// </param>
    /// <returns>
    /// The nodes found by the query.
    /// </returns>
    public XPathNodeIterator Select(string xmlNodeTag)
    {
      ArgumentValidator.ValidateForNotNull("xmlNodeTag", xmlNodeTag);

      return this.XmlNode.Select(xmlNodeTag);
    }

    /// <summary>
    /// Appends the specified xml data to this XmlNode.
    /// </summary>
    /// <param name="xmlData">
    /// The xml data to append.
    /// </param>
    public void Append(XmlData xmlData)
    {
      ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
      ArgumentValidator.ValidateForNotNull("xmlData.XmlNode", xmlData.XmlNode);
      ArgumentValidator.ValidateForNotNull("XmlNode", this.XmlNode);

      this.XmlNode.AppendChild(xmlData.XmlNode);
    }

    /// <summary>
    /// Appends the node with specified xml tag.
    /// </summary>
    /// <param name="xmlNodeTag">
    /// The xml node tag.
    /// </param>
    public void AppendNode(string xmlNodeTag)
    {
      ArgumentValidator.ValidateStringForNotNullOrEmpty("xmlNodeTag", xmlNodeTag);
      ArgumentValidator.ValidateForNotNull("XmlNode", this.XmlNode);
      this.XmlNode.AppendChildElement(this.XmlNode.Prefix, xmlNodeTag, this.XmlNode.LookupNamespace(this.XmlNode.Prefix), string.Empty);
    }
  }
}
