using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    /// <summary>
    /// Helper class for serialization.
    /// </summary>
    internal class SerializationHelper
    {
        /// <summary>
        /// Serialize an object to xml text.
        /// </summary>
        /// <param name="dataToSerialize">Data to serialize</param>
        /// <returns>Xml text of serialized object</returns>
        public static string Serialize(object dataToSerialize)
        {
            if (dataToSerialize == null)
            {
                return null;
            }

            using (var stringWriter = new StringWriter())
            {
                var serializer = new XmlSerializer(dataToSerialize.GetType());
                serializer.Serialize(stringWriter, dataToSerialize);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Deserialize an xml text to an object.
        /// </summary>
        /// <typeparam name="T">Type of object to deserialize to</typeparam>
        /// <param name="xmlText">Xml text to deserialize</param>
        /// <returns>Deserialized object</returns>
        public static T Deserialize<T>(string xmlText)
        {
            if (string.IsNullOrWhiteSpace(xmlText))
            {
                return default(T);
            }

            using (var reader = new StringReader(xmlText))
            using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                var serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(xmlReader);
            }
        }
    }
}
