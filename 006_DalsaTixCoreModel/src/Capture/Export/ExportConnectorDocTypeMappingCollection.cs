/*
 * Converts mappings between document types and connectors to and from XML. Each
 * ExportConnectorDocTypeMapping pairs a document type identity with a list of connector mappings,
 * and the collection wraps many mappings in an exportConnectorDocTypeMappingList element.
 * Conversion to XML builds each level as a string and nests it through InnerXml. Conversion from
 * XML reparses each mapping element into its own XmlData so that the child readers can find it by
 * name.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture.Export
{
    [DataContract]
    public class ExportConnectorDocTypeMapping
    {
        public ExportConnectorDocTypeMapping()
        { }
        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        [DataMember]
        public ExportConnectorMappingCollection ConnectorMappings { get; set; }

        /// <summary>
        /// Expects a node whose child is exportConnectorDocTypeMapping, such as the root navigator
        /// the collection sets. A missing exportConnectorMappingList leaves ConnectorMappings as an
        /// empty collection.
        /// </summary>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XmlData docTypeMappingData = new XmlData(xmlData.XmlNode.SelectSingleNode("exportConnectorDocTypeMapping"), xmlData);

            DocumentTypeIdentity = new DocumentTypeIdentity();
            DocumentTypeIdentity.ConvertFromXml(docTypeMappingData);
            ConnectorMappings = new ExportConnectorMappingCollection();

            System.Xml.XPath.XPathNavigator mappingXml = docTypeMappingData.XmlNode.SelectSingleNode("exportConnectorMappingList");

            if (mappingXml != null)
            {
                XmlData exportConnectorMappingListData = new XmlData(mappingXml, xmlData);
                ConnectorMappings.ConvertFromXml(exportConnectorMappingListData);
            }
        }

        /// <summary>
        /// DocumentTypeIdentity and ConnectorMappings must both be set, as ConvertFromXml leaves
        /// them. xmlData.Document only creates the element, and the result is returned as a new
        /// XmlData built from the element's text.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            System.Xml.XmlElement exportConnectorDocTypeMappingXml = xmlData.Document.CreateElement("exportConnectorDocTypeMapping");

            exportConnectorDocTypeMappingXml.InnerXml += DocumentTypeIdentity.ConvertToXml(xmlData).Xml;
            exportConnectorDocTypeMappingXml.InnerXml += ConnectorMappings.ConvertToXml(xmlData).Xml;

            return new XmlData(exportConnectorDocTypeMappingXml.OuterXml);
        }
    }
    [CollectionDataContract]
    public class ExportConnectorDocTypeMappingCollection : BaseCollection<ExportConnectorDocTypeMapping>
    {
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Clears first, so the collection matches the XML and does not keep earlier items.
            this.Clear();
            System.Xml.XPath.XPathNodeIterator connectorMapIterator = xmlData.XmlNode.Select("exportConnectorDocTypeMapping");
            while (connectorMapIterator.MoveNext())
            {
                XmlData innerXmlData = new XmlData(connectorMapIterator.Current.OuterXml);
                // Pointing XmlNode at the document root lets the mapping's relative select of
                // exportConnectorDocTypeMapping find the element itself.
                innerXmlData.XmlNode = innerXmlData.Document.CreateNavigator();
                ExportConnectorDocTypeMapping exportConnectorDocTypeMappingInfo = new ExportConnectorDocTypeMapping();
                exportConnectorDocTypeMappingInfo.ConvertFromXml(innerXmlData);
                this.Add(exportConnectorDocTypeMappingInfo);
            }
        }

        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            
            System.Xml.XmlElement exportConnectorDocTypeMappingXmlLst = xmlData.Document.CreateElement("exportConnectorDocTypeMappingList");
            foreach (ExportConnectorDocTypeMapping exportConnectorDocTypeMappingInfo in this)
            {
                exportConnectorDocTypeMappingXmlLst.InnerXml += exportConnectorDocTypeMappingInfo.ConvertToXml(xmlData).Xml;
            }
            return new XmlData(exportConnectorDocTypeMappingXmlLst.OuterXml);
        }
    }
}
