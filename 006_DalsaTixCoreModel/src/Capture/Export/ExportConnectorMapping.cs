/*
 * Maps one export connector to a document type within a process, with connector settings text and
 * an Order value, and converts the mapping to and from an exportConnectorMapping XML element. The
 * XML holds the connector identity, settings and order; ProcessId, ProcessName, DocumentTypeId and
 * DocumentTypeName are not read or written there. The collection type wraps mappings in an
 * exportConnectorMappingList element and rebuilds them by reparsing each element on its own.
 */
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture.Export
{
    [DataContract]
    public class ExportConnectorMapping
    {
        public ExportConnectorMapping()
        { }

        [DataMember]
        public ExportConnectorIdentity ConnectorIdentity { get; set; }
        [DataMember]
        public string Settings { get; set; }

        /// <summary>
        /// Signed 16-bit value, so XML values outside -32768 to 32767 fail to parse.
        /// </summary>
        [DataMember]
        public short Order { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public string DocumentTypeId { get; set; }

        [DataMember]
        public string DocumentTypeName { get; set; }

        /// <summary>
        /// Expects exportConnectorMapping as a child of xmlData.XmlNode. The identity is read from
        /// inside that element, and the settings and order children must be present.
        /// </summary>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            System.Xml.XPath.XPathNavigator exportConnectorMappingNavigator = xmlData.XmlNode.SelectSingleNode("exportConnectorMapping");

            ConnectorIdentity = new ExportConnectorIdentity();
            ConnectorIdentity.ConvertFromXml(new XmlData(exportConnectorMappingNavigator, xmlData));

		    Settings =  exportConnectorMappingNavigator.SelectSingleNode("settings").Value;
            // Parsed with the invariant culture: the text 12 gives 12, and text that is not a
            // number throws.
            Order = System.Convert.ToInt16(exportConnectorMappingNavigator.SelectSingleNode("order").Value, CultureInfo.InvariantCulture);
        }

        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            System.Xml.XmlElement exportIntegrationMappingXml = xmlData.Document.CreateElement("exportConnectorMapping");
            // ConnectorIdentity must be set; its XML is nested as the first child, before settings
            // and order.
            exportIntegrationMappingXml.InnerXml += ConnectorIdentity.ConvertToXml(xmlData).Xml;

		    System.Xml.XmlElement settings = xmlData.Document.CreateElement("settings");
            // InnerText escapes any markup in the settings string, and reading Value in
            // ConvertFromXml gives back the same text.
            settings.InnerText = Settings;
            exportIntegrationMappingXml.AppendChild(settings);

            System.Xml.XmlElement orderXml = xmlData.Document.CreateElement("order");
            orderXml.InnerText = System.Convert.ToString(Order, CultureInfo.InvariantCulture);
            exportIntegrationMappingXml.AppendChild(orderXml);
            
            return new XmlData(exportIntegrationMappingXml.OuterXml);
        }
    }
    [CollectionDataContract]
    public class ExportConnectorMappingCollection : BaseCollection<ExportConnectorMapping>
    {
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Clears before loading. Each element is reparsed with XmlNode at the document root,
            // so the mapping's relative select finds the element.
            this.Clear();
            System.Xml.XPath.XPathNodeIterator connectorMapIterator = xmlData.XmlNode.Select("exportConnectorMapping");
            while (connectorMapIterator.MoveNext())
            {
                XmlData innerXmlData = new XmlData(connectorMapIterator.Current.OuterXml);
                innerXmlData.XmlNode = innerXmlData.Document.CreateNavigator();
                ExportConnectorMapping exportConnectorMappingInfo = new ExportConnectorMapping();
                exportConnectorMappingInfo.ConvertFromXml(innerXmlData);
                this.Add(exportConnectorMappingInfo);
            }
        }

        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            
            System.Xml.XmlElement exportConnectorMappingXmlLst = xmlData.Document.CreateElement("exportConnectorMappingList");
            foreach (ExportConnectorMapping exportConnectorMappingInfo in this)
            {
                exportConnectorMappingXmlLst.InnerXml += exportConnectorMappingInfo.ConvertToXml(xmlData).Xml;
            }
            return new XmlData(exportConnectorMappingXmlLst.OuterXml);
        }
    }
}
