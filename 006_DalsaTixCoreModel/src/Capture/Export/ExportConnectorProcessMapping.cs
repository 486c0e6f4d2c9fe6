/*
 * Groups document type mappings under one process and converts them to and from an
 * exportConnectorProcessMapping XML element. ConvertFromXml reads the process id, version and name
 * directly. It then hands the nested exportConnectorDocTypeMappingList to
 * ExportConnectorDocTypeMappingCollection, which in turn loads each connector mapping.
 */
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Capture.Export
{
    [DataContract]
    public class ExportConnectorProcessMapping
    {
        /// <summary>
        /// Both members start non-null, so ConvertToXml does not meet a null member on a new
        /// instance.
        /// </summary>
        public ExportConnectorProcessMapping()
        {
            ProcessIdentity = new ProcessIdentity();
            DocumentMappings = new ExportConnectorDocTypeMappingCollection();
        }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public ExportConnectorDocTypeMappingCollection DocumentMappings { get; set; }

        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XmlData exportConnectorProcessMappingData = new XmlData(xmlData.XmlNode.SelectSingleNode("exportConnectorProcessMapping"), xmlData);

            System.Xml.XPath.XPathNavigator processIdentityXml = exportConnectorProcessMappingData.XmlNode.SelectSingleNode("processIdentity");
            ProcessIdentity = new ProcessIdentity();
            ProcessIdentity.Id = processIdentityXml.SelectSingleNode("id").Value;
            // Version is parsed as a double with the invariant culture, so 1.5 reads as 1.5
            // whatever the thread culture. The processIdentity element and its id, version and
            // name children must exist.
            ProcessIdentity.Version = System.Convert.ToDouble(processIdentityXml.SelectSingleNode("version").Value, CultureInfo.InvariantCulture);
            ProcessIdentity.Name = processIdentityXml.SelectSingleNode("name").Value;

            DocumentMappings = new ExportConnectorDocTypeMappingCollection();
            System.Xml.XPath.XPathNavigator mappingXml = exportConnectorProcessMappingData.XmlNode.SelectSingleNode("exportConnectorDocTypeMappingList");
          
            // Without a document type mapping list, DocumentMappings stays an empty collection.
            if (mappingXml != null)
            {
                XmlData exportConnectorDocTypeMappingListData = new XmlData(mappingXml, xmlData);
                DocumentMappings.ConvertFromXml(exportConnectorDocTypeMappingListData);
            }
        }

        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            System.Xml.XmlElement exportConnectorProcessMappingXml = xmlData.Document.CreateElement("exportConnectorProcessMapping");
            // Writes the process identity through ProcessIdentity.ConvertToXml, followed by the
            // document mapping list.
            exportConnectorProcessMappingXml.InnerXml += ProcessIdentity.ConvertToXml(xmlData).Xml;
            exportConnectorProcessMappingXml.InnerXml += DocumentMappings.ConvertToXml(xmlData).Xml;

            return new XmlData(exportConnectorProcessMappingXml.OuterXml);
        }
    }
}
