namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// Specialized for serializing a generic dictionary of connection string data.
    /// </summary>
    [Serializable]
    [XmlRoot("dictionary")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "not needed")]
    public class DeploymentConnectionStrings : Dictionary<String, String>,
                                               IXmlSerializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentConnectionStrings"/> class.
        /// </summary>
        public DeploymentConnectionStrings()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentConnectionStrings"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected DeploymentConnectionStrings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return 
        /// null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the 
        /// XmlSchemaProviderAttribute to the class.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is 
        /// produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> 
        /// method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/>
        /// method.
        /// </returns>
        public XmlSchema GetSchema()
        {
            // Returning null keeps the schema undefined; the element layout is fixed by ReadXml
            // and WriteXml.
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
        public void ReadXml(XmlReader reader)
        {
            // Each entry must be item, then key, then value, in that order; ReadStartElement
            // throws on any other element name or order.
            ArgumentValidator.ValidateForNotNull("XmlReader", reader);

            XmlSerializer keySerializer = new XmlSerializer(typeof(String));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(String));

            // This is captured before Read because an empty dictionary element has no end tag, so
            // calling ReadEndElement on it would fail.
            Boolean wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
            {
                return;
            }

            // Loops until the dictionary's closing tag; MoveToContent at the end of each pass
            // skips whitespace so the check sees the next item or the end.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");

                String key = (String)keySerializer.Deserialize(reader);

                reader.ReadEndElement();

                reader.ReadStartElement("value");

                String value = (String)valueSerializer.Deserialize(reader);

                reader.ReadEndElement();

                // Add throws on a duplicate key, so XML with the same key twice fails to load;
                // keys already present in this instance also collide.
                Add(key, value);

                reader.ReadEndElement();

                reader.MoveToContent();
            }

            // Consumes the dictionary's closing tag so the caller's reader continues after it.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
        public void WriteXml(XmlWriter writer)
        {
            ArgumentValidator.ValidateForNotNull("writer", writer);

            XmlSerializer keySerializer = new XmlSerializer(typeof(String));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(String));

            // Writes no wrapper element; the caller's serializer writes the root element, and an
            // empty dictionary produces no children, which ReadXml reads back as empty.
            foreach (String key in this.Keys)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");

                var value = this[key];

                // Each key and value is nested as a serialized string element inside its key or
                // value element, which is exactly what ReadXml deserializes.
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
