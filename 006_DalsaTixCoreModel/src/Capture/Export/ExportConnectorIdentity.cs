/*
 * Identity of an export connector (id, name, display name and last modified date), with conversion
 * to and from an exportConnectorIdentity XML element. ConvertFromXml reads the id, name and
 * lastModifiedDate children, and ConvertToXml writes the same three, so DisplayName is not part of
 * the XML form.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Capture.Export
{
    [DataContract]
    public class ExportConnectorIdentity
    {
        public ExportConnectorIdentity()
        {}

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Looks for exportConnectorIdentity as a child of xmlData.XmlNode. That element and its
        /// id, name and lastModifiedDate children must exist, and the date must parse as an XML
        /// date-time.
        /// </summary>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            System.Xml.XPath.XPathNavigator exportConnectorIdentityNavigator = xmlData.XmlNode.SelectSingleNode("exportConnectorIdentity");

            Id = exportConnectorIdentityNavigator.SelectSingleNode("id").Value;
            Name = exportConnectorIdentityNavigator.SelectSingleNode("name").Value;
            LastModifiedDate = exportConnectorIdentityNavigator.SelectSingleNode("lastModifiedDate").ValueAsDateTime;
        }

        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            System.Xml.XmlElement documentTypeIntegrationXml = xmlData.Document.CreateElement("exportConnectorIdentity");

            System.Xml.XmlElement idXml = xmlData.Document.CreateElement("id");
            idXml.InnerText = Id;
            documentTypeIntegrationXml.AppendChild(idXml);

            System.Xml.XmlElement nameXml = xmlData.Document.CreateElement("name");
            nameXml.InnerText = Name;
            documentTypeIntegrationXml.AppendChild(nameXml);

            System.Xml.XmlElement lastModifiedDateXml = xmlData.Document.CreateElement("lastModifiedDate");
            // The date is written through VariableConverter in the universal format without
            // milliseconds.
            lastModifiedDateXml.InnerText = VariableConverter.ConvertToUniversalTime(this.LastModifiedDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            documentTypeIntegrationXml.AppendChild(lastModifiedDateXml);

            return new XmlData(documentTypeIntegrationXml.OuterXml);
        }

        /// <summary>
        /// Formats with the invariant culture so the text does not change with the thread culture;
        /// DisplayName is not included.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, LastModifiedDate:{2}",
            this.Id, this.Name, this.LastModifiedDate);
        }
    }
}
