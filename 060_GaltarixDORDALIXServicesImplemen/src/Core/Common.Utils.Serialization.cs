/*
 * Converts objects to and from XML or JSON text. Each call builds a new serializer for the static
 * type T, so what is written or read follows the data contract of T. Reading XML treats null or
 * empty text as default(T), while reading JSON turns null into an empty stream and still hands it
 * to the serializer. The JavaScript serializer path gives an untyped dictionary instead of a
 * contract type.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;

namespace Galtarix.Common.Utils.Xml
{
    /// <summary>
    /// Objects to and from XML with the data contract serializer.
    /// </summary>
    public static class XmlSerializerUtil
    {
        public static string ToXmlDataContract<T>(this T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var builder = new StringBuilder();
            // Leaving out the declaration makes the result the bare root element.
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                serializer.WriteObject(writer, value);
            }

            // This is read only after the using block, because disposing the writer flushes its
            // buffered output into the builder.
            return builder.ToString();
        }

        public static T FromXmlDataContract<T>(this string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                // For a class T this is null, so callers get null rather than an empty object.
                return default(T);
            }

            var serializer = new DataContractSerializer(typeof(T));
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)serializer.ReadObject(reader);
            }
        }
    }
}

namespace Galtarix.Common.Utils.Json
{
    /// <summary>
    /// Objects to and from JSON with the data contract serializer, or to a dictionary with the
    /// JavaScript serializer.
    /// </summary>
    public static class JsonSerializerUtil
    {
        public static void ToJsonDataContract<T>(T value, Stream stream)
        {
            // The stream is neither rewound nor closed; the caller owns it and its position.
            new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
        }

        public static T FromJsonDataContract<T>(string json)
        {
            // Without the null check, GetBytes would throw ArgumentNullException.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json ?? string.Empty)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }

        public static Dictionary<string, object> FromJsonJavaScriptSerializer(string json)
        {
            return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
        }
    }
}
