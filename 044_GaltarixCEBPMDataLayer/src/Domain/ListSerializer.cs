/*
 * Converts lists to and from XML with XmlSerializer, keeping one serializer per list type in a
 * thread-safe cache. The text and stream methods share CreateSerializer. Deserializing always
 * targets List<T>, and the result is cast with as, so XML whose root does not produce a List<T>
 * yields null rather than throwing. Deserialize turns a null or empty string into an empty list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Galtarix.CEBPM.DataLayer.Domain
{
  public static class ListSerializer
  {
    /// <summary>
    /// Building an XmlSerializer is costly, so each one is created once per list type and then
    /// reused.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, XmlSerializer> _serializers =
      new ConcurrentDictionary<Type, XmlSerializer>();

    public static string Serialize<T>(IList<T> list)
    {
      XmlSerializer serializer = CreateSerializer(list);
      using (var stream = new StringWriter(CultureInfo.InvariantCulture))
      {
        serializer.Serialize(stream, list);
        return stream.ToString();
      }
    }

    public static Stream SerializeToStream<T>(IList<T> list)
    {
      XmlSerializer serializer = CreateSerializer(list);
      var stream = new MemoryStream();
      serializer.Serialize(stream, list);
      // The stream is rewound so the caller can read it from the start, and the caller is
      // responsible for disposing it.
      stream.Seek(0, SeekOrigin.Begin);
      return stream;
    }

    public static IList<T> Deserialize<T>(string xmlDefinition)
    {
      if (string.IsNullOrEmpty(xmlDefinition))
        return new List<T>();
      using (XmlReader reader = XmlReader.Create(new StringReader(xmlDefinition)))
      {
        XmlSerializer serializer = CreateSerializer<T>(null);
        object obj = serializer.Deserialize(reader);
        return obj as List<T>;
      }
    }

    public static IList<T> Deserialize<T>(Stream stream)
    {
      using (var reader = new XmlTextReader(stream))
      {
        // With no resolver, external resources referenced by the XML are not fetched.
        reader.XmlResolver = null;
        XmlSerializer serializer = CreateSerializer<T>(null);
        object obj = serializer.Deserialize(reader);
        return obj as List<T>;
      }
    }

    private static XmlSerializer CreateSerializer<T>(IList<T> value)
    {
      // The cache key is the list's runtime type, so a derived list class gets its own serializer.
      // A null list, as passed by Deserialize, selects List<T>.
      Type type = (value != null) ? value.GetType() : typeof(List<T>);
      return _serializers.GetOrAdd(type, (Type t) => new XmlSerializer(type));
    }
  }
}
