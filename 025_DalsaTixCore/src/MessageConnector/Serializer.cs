using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using DalsaTix.Common;

namespace DalsaTix.Core.MessageConnector
{
	/// <summary>
	/// The serializer which was used inside GaltarixMessageConnector.dll. 
    /// The serializer is built upon System.Xml.Serialization.XmlSerializer 
    /// and provides a way to serialize objects into and deserialize objects from
    /// XML documents. 
	/// </summary>
	public class Serializer
	{
		/// <summary>
		/// Shared across all instances and keyed by the full type name followed by the full names
		/// of the extra types, each preceded by a separator.
		/// </summary>
		private static Hashtable serializersTable = new Hashtable();

		/// <summary>
		/// Deserializes the workflow object of the specified type from a string containing xml.
		/// </summary>
		/// <param name="xmlData">A string containing xml data.</param>
		/// <param name="type">The type of the object to be deserialized.</param>
		/// <param name="nameSpace">A string containing target XML namespace of xmlData.</param>
		/// <returns>The workflow object contained in the xml string.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "nameSpace")]
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		[SuppressMessage("Microsoft.Usage", "CA2000:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		[SuppressMessage("Microsoft.Usage", "CA1702: Compound words should be cased correctly", Justification = "Neeeded for now.")]
		public object Deserialize(string xmlData, Type type, string nameSpace)
		{
			object result;

			XmlSerializer serializer = new XmlSerializer(type, nameSpace);

			// The input string is encoded as UTF-8 and read back through a StreamReader, so the
			// text is decoded from those bytes.
			using (MemoryStream memStream = new MemoryStream(Encoding.UTF8.GetBytes(xmlData)))
			{
				XmlTextReader xmlReader = new XmlTextReader(new StreamReader(memStream));
				// With a null resolver, no external entities or DTDs are fetched while reading.
				xmlReader.XmlResolver = null;
				result = serializer.Deserialize(xmlReader);
				memStream.Close();
			}
			return result;
		}

		/// <summary>
		/// Deserializes the workflow object of the specified type from a string containing xml.
		/// </summary>
		/// <param name="xmlData">A string containing xml data.</param>
		/// <param name="type">The type of the object to be deserialized.</param>
		/// <returns>The workflow object contained in the xml string.</returns>
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		[SuppressMessage("Microsoft.Usage", "CA2000:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		[SuppressMessage("Microsoft.Usage", "CA1702: Compound words should be cased correctly", Justification = "Neeeded for now.")]
		public object Deserialize(string xmlData, Type type)
		{
			object result;

			XmlSerializer serializer = new XmlSerializer(type);

			using (MemoryStream memStream = new MemoryStream(Encoding.UTF8.GetBytes(xmlData)))
			{
				XmlTextReader xmlReader = new XmlTextReader(new StreamReader(memStream));
				xmlReader.XmlResolver = null;
				result = serializer.Deserialize(xmlReader);
				memStream.Close();
			}

			return result;
		}

		/// <summary>
		/// Deserializes the workflow object of the specified type from a string containing xml.
		/// </summary>
		/// <param name="xmlData">A string containing xml data.</param>
		/// <param name="type">The type of the object to be deserialized.</param>
		/// <param name="extraType">An array of additional object types to deserialize.</param>
		/// <returns>The workflow object contained in the xml string.</returns>
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		[SuppressMessage("Microsoft.Usage", "CA2000:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		public object Deserialize(string xmlData, Type type, Type[] extraType)
		{
			object result;

			XmlSerializer serializer = null;
			if (extraType != null)
			{
				string key = type.FullName;

				foreach (Type t in extraType)
				{
					// Example: a type with full name A.B and extra types N.X and N.Y gives the key
					// A.B;N.X;N.Y.
					key = key + ";" + t.FullName;
				}

				// Hashtable allows many readers and one writer, and two threads that miss the
				// cache at the same time may each build a serializer, with the last one stored.
				serializer = (XmlSerializer)serializersTable[key];

				if (serializer == null)
				{
					serializer = new XmlSerializer(type, extraType);
					serializersTable[key] = serializer;
				}
			}
			else
			{
				// With no extra types a new serializer is built on every call and none is cached.
				serializer = new XmlSerializer(type);
			}

			using (MemoryStream memStream = new MemoryStream(Encoding.UTF8.GetBytes(xmlData)))
			{
				XmlTextReader xmlReader = new XmlTextReader(new StreamReader(memStream));
				xmlReader.XmlResolver = null;
				result = serializer.Deserialize(xmlReader);
				memStream.Close();
			}

			return result;
		}

		/// <summary>
		/// Serializes the workflow object of the specified type to a string containing xml.
		/// </summary>
		/// <param name="stream">The stream to serialize.</param>
		/// <param name="instance">An type instance stored to object.</param>
		/// <param name="type">The object type to serialize.</param>
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		public void Serialize(Stream stream, object instance, Type type)
		{
			XmlSerializer serializer = new XmlSerializer(type);

			// Disposing the writer also closes the caller's stream.
			using (XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.UTF8))
			{
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.Indentation = 2;
				serializer.Serialize(xmlWriter, instance);
				xmlWriter.Flush();
				xmlWriter.Close();
			}
		}

		/// <summary>
		/// Serializes the workflow object of the specified type to a string containing xml.
		/// </summary>
		/// <param name="instance">The object to serialize.</param>
		/// <param name="type">The type of the object.</param>
		/// <param name="extraType">An array of additional object types to serialize.</param>
		/// <returns>Xml containing a serialized representation of instance.</returns>
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		public string Serialize(object instance, Type type, Type[] extraType)
		{
			XmlSerializer serializer = null;
			if (extraType != null)
			{
				string key = type.FullName;

				foreach (Type t in extraType)
				{
					key = key + ";" + t.FullName;
				}

				serializer = (XmlSerializer)serializersTable[key];

				if (serializer == null)
				{
					serializer = new XmlSerializer(type, extraType);
					serializersTable[key] = serializer;
				}
			}
			else
			{
				serializer = new XmlSerializer(type);
			}

			string result = string.Empty;

			using (MemoryStream memStream = new MemoryStream())
			{
				XmlTextWriter xmlWriter = new XmlTextWriter(memStream, Encoding.UTF8);
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.Indentation = 2;
				// A schema is written with its own namespace declarations, so its prefixes are
				// kept in the output.
				if (type == typeof(XmlSchema))
				{
					XmlSchema oSchemaDocument = (XmlSchema)instance;
					serializer.Serialize(xmlWriter, instance, oSchemaDocument.Namespaces);
				}
				else
				{
					serializer.Serialize(xmlWriter, instance);
				}
				// The stream is rewound before reading, and the reader takes the whole UTF-8
				// output, including any byte order mark the writer emitted.
				memStream.Position = 0;
				StreamReader sr = new StreamReader(memStream);
				result = sr.ReadToEnd();

				// The writer is closed only after the text has been read from the stream.
				xmlWriter.Close();
				sr.Close();
				memStream.Close();
			}
			return result;
		}

		/// <summary>
		/// Serializes the workflow object of the specified type to a string containing xml.
		/// </summary>
		/// <param name="instance">The object to serialize.</param>
		/// <param name="type">The type of the object.</param>
		/// <returns>Xml containing a serialized representation of instance.</returns>
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		[SuppressMessage("Microsoft.Usage", "CA2000:Do not dispose objects multiple times", Justification = "Neeeded for now.")]
		public string Serialize(object instance, Type type)
		{
			XmlSerializer serializer = new XmlSerializer(type);

			string result = string.Empty;

			using (MemoryStream memStream = new MemoryStream())
			{
				XmlTextWriter xmlWriter = new XmlTextWriter(memStream, Encoding.UTF8);
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.Indentation = 2;
				if (type == typeof(XmlSchema))
				{
					XmlSchema schemaDoc = (XmlSchema)instance;
					serializer.Serialize(xmlWriter, instance, schemaDoc.Namespaces);
				}
				else
				{
					serializer.Serialize(xmlWriter, instance);
				}
				// The stream is rewound so the reader starts at the first byte that was written.
				memStream.Position = 0;
				StreamReader sr = new StreamReader(memStream);
				result = sr.ReadToEnd();

				xmlWriter.Close();
				sr.Close();
				memStream.Close();
			}
			return result;
		}

	}

}
