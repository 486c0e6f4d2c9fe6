/*
 * Models one HTTP header as a name and value pair for data contract serialization, and writes it
 * out as an XML fragment. ConvertToXml builds a HttpHeader element with Name and Value children
 * using the document held by the given XmlData. It then stores that element's outer XML back on
 * the same object. Initialize runs from the constructor and before deserialization, because the
 * data contract serializer does not call constructors.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

namespace DalsaTix.Core.Model.References.WebServices
{
    [DataContract]
    public class HttpHeader
    {
        private String name;
        private String value;

        public HttpHeader()
        {
            this.Initialize();
        }

        [DataMember]
        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        [DataMember]
        public String Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // The element is created but never appended to xmlData.Document, so the document tree
            // is left unchanged and only the OuterXml string is kept.
            XmlElement httpHeaderElement = xmlData.Document.CreateElement("HttpHeader");

            // Create Name
            XmlElement nameElement = xmlData.Document.CreateElement("Name");
            nameElement.InnerText = Convert.ToString(Name, CultureInfo.InvariantCulture);
            httpHeaderElement.AppendChild(nameElement);

            // Create Value
            XmlElement valueElement = xmlData.Document.CreateElement("Value");
            valueElement.InnerText = Convert.ToString(Value, CultureInfo.InvariantCulture);
            httpHeaderElement.AppendChild(valueElement);

            // This overwrites any Xml already on xmlData rather than adding to it.
            xmlData.Xml = httpHeaderElement.OuterXml;
            return xmlData;
        }

        void Initialize()
        {
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
