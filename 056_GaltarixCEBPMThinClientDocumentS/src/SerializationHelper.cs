/*
 * Converts objects to and from XML and JSON text using three serializers: DataContractSerializer
 * for XML strings, DataContractJsonSerializer for JSON, and XmlSerializer for readers, streams and
 * XmlSerializer-style strings. Each method builds a new serializer for the requested or runtime
 * type, so calls share no state and need no order. The generic data-contract methods delegate to
 * the object-based pair, and the Safe JSON methods wrap the plain ones with different handling of
 * failure and null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common
{
    public static class SerializationHelper
    {
        public static string SerializeToXml(object obj, IEnumerable<Type> knownTypes = null)
        {
            // The runtime type of obj is used, so a null obj throws NullReferenceException here;
            // knownTypes lists extra types that may appear inside the graph.
            DataContractSerializer ser = new DataContractSerializer(obj.GetType(), knownTypes);
            TextWriter writer = new StringWriter();
            using (var xWriter = new XmlTextWriter(writer))
            {
                ser.WriteObject(xWriter, obj);
            }
            // Read only after the using block has disposed the XmlTextWriter, which flushes its
            // output into the StringWriter.
            return writer.ToString();
        }

        public static object DeSerializeFromXml(string xml, Type type,
                    IEnumerable<Type> knownTypes = null)
        {
            DataContractSerializer serializer = new DataContractSerializer(type, knownTypes);
            TextReader reader = new StringReader(xml);
            using (var xmlReader = new XmlTextReader(reader))
            {
                // With DTDs prohibited and no resolver, input containing a DTD throws instead of
                // expanding entities or loading external resources.
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                xmlReader.XmlResolver = null;
                return serializer.ReadObject(xmlReader);
            }
        }

        public static string SerializeDataContractObject<T>(T obj, IEnumerable<Type> knownTypes = null)
        {
            return SerializeToXml(obj, knownTypes);
        }

        public static T DeSerializeDataContractObject<T>(string serializationData, IEnumerable<Type> knownTypes = null)
        {
            return (T)DeSerializeFromXml(serializationData, typeof(T), knownTypes);
        }

        public static T FromJsonSafe<T>(string json) where T : class
        {
            try
            {
                return FromJson<T>(json);
            }
            catch (Exception)
            {
                // Any failure, such as malformed JSON or a null string rejected by
                // Encoding.GetBytes, yields null because T is a reference type.
                return default(T);
            }
        }

        public static string ToJsonSafe<T>(T obj) where T : class
        {
            // Unlike ToJson, which returns the text "null" for a null object, this throws.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return ToJson(obj);
        }

        public static string ToJson<T>(this T obj) where T : class
        {
            if (obj == null)
            {
                return "null";
            }

            MemoryStream ms = new MemoryStream();
            var ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
            ser.WriteObject(ms, obj);
            // Rewinds so the reader starts at the first byte written instead of at the end of the
            // stream.
            ms.Position = 0;
            using (var sr = new StreamReader(ms))
            {
                return sr.ReadToEnd();
            }
        }

        public static T FromJson<T>(string json) where T : class
        {
            var ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(json)))
            {
                // A result that is not a T becomes null through the as cast rather than throwing.
                return ser.ReadObject(ms) as T;
            }
        }

        public static T FromXML<T>(XmlReader reader) where T : class
        {
            var ser = new XmlSerializer(typeof(T));
            return ser.Deserialize(reader) as T;
        }

        public static void ToXML<T>(T obj, Stream stream, XmlSerializerNamespaces xmlNamespaces = null) where T : class
        {
            var ser = new XmlSerializer(typeof(T));
            if (stream == null)
            {
                stream = new MemoryStream();
            }

            // When no namespaces are supplied, XmlSerializer writes its default namespace
            // declarations.
            if (xmlNamespaces != null)
            {
                ser.Serialize(stream, obj, xmlNamespaces);
            }
            else
            {
                ser.Serialize(stream, obj);
            }
        }

        public static string ToXML<T>(T obj, XmlSerializerNamespaces xmlNamespaces = null) where T : class
        {
            var ser = new XmlSerializer(typeof(T));
            // Because StringWriter reports UTF-16, the XML declaration in the returned text names
            // utf-16.
            TextWriter writer = new StringWriter();
            if (xmlNamespaces != null)
            {
                ser.Serialize(writer, obj, xmlNamespaces);
            }
            else
            {
                ser.Serialize(writer, obj);
            }
            return writer.ToString();
        }
    }
}
