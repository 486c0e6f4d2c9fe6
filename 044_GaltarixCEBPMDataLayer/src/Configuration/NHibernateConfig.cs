/*
 * Keeps an embedded NHibernate configuration as a string. DeserializeElement reads the whole child
 * element as XML and hands it to the ConfigXml setter. The setter normally binary-serializes the
 * string and Base64-encodes it into the attribute bag, and the getter decodes and deserializes it
 * back.
 */
using System;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class NHibernateConfig : ConfigurationElement
    {
        private const string ConfigXmlAttribute = "ConfigXml";

        [ConfigurationProperty(ConfigXmlAttribute)]
        public string ConfigXml
        {
            get
            {
                var deserializer = new BinaryFormatter();
                // The binder throws for every type it is asked to bind, so deserialization fails
                // with SerializationException for any payload that asks to bind a type.
                deserializer.Binder = new NoTypesBinder();
                using (var ms = new MemoryStream())
                {
                    var serialized = (string)base[ConfigXmlAttribute];
                    var decoded = Convert.FromBase64String(serialized);
                    ms.Write(decoded, 0, decoded.Length);
                    ms.Seek(0, SeekOrigin.Begin);
                    return (string)deserializer.Deserialize(ms);
                }
            }
            set
            {
                using (var sr = new StringReader(value))
                using (var xreader = System.Xml.XmlReader.Create(sr))
                {
                    var xmlSource = XElement.Load(xreader);
                    // If the root element itself has a ConfigXml attribute, that attribute's value
                    // is stored as is and the binary and Base64 steps are skipped.
                    var uriAttribute = xmlSource.Attribute(ConfigXmlAttribute);
                    if (uriAttribute != null)
                    {
                        base[ConfigXmlAttribute] = uriAttribute.Value;
                        return;
                    }
                    var serializer = new BinaryFormatter();
                    using (var ms = new MemoryStream())
                    {
                        serializer.Serialize(ms, value);
                        ms.Seek(0, SeekOrigin.Begin);
                        var sourceBytes = ms.ToArray();
                        // InsertLineBreaks wraps the Base64 text every 76 characters.
                        var encoded = Convert.ToBase64String(sourceBytes, Base64FormattingOptions.InsertLineBreaks);
                        base[ConfigXmlAttribute] = encoded;
                    }
                }
            }
        }

        protected override void DeserializeElement(System.Xml.XmlReader reader, bool serializeCollectionKey)
        {
            // ReadOuterXml takes the element with its own tags and children, and moves the reader
            // past it.
            ConfigXml = reader.ReadOuterXml();
        }

        private sealed class NoTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Only string data is allowed in the configuration value.");
            }
        }
    }
}
