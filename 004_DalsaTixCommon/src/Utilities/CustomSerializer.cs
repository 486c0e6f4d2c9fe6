/*
 * Turns an object graph into base64 text and back. SerializeBinary writes the graph as binary XML
 * with a NetDataContractSerializer, which records each object's CLR type, and DeserializeBinary
 * reverses both steps. Both get their serializer from CreateSerializer, which attaches an
 * AssemblyFileBinder only when an assembly name and a path are both given. CloneObject chains the
 * two calls without a binder to make a deep copy.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Turns objects (data contracts or serializable classes) into a base64 text that keeps
    /// their types, and back, for handing them between processes and for deep copies. Types from
    /// a generated assembly are found through that assembly's file.
    /// </summary>
    public static class CustomSerializer
    {
        public static string SerializeBinary(object value, string assemblyName, string assemblyPath)
        {
            NetDataContractSerializer serializer = CreateSerializer(assemblyName, assemblyPath);
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
                {
                    serializer.WriteObject(writer, value);
                }

                // The inner using block has already disposed the writer, which flushes its
                // buffered output; reading the stream before that could give truncated data.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static object DeserializeBinary(string serializedValue, string assemblyName, string assemblyPath)
        {
            NetDataContractSerializer serializer = CreateSerializer(assemblyName, assemblyPath);
            // Quotas.Max lifts the reader's default size and depth limits, so large graphs can be
            // read.
            using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(Convert.FromBase64String(serializedValue), XmlDictionaryReaderQuotas.Max))
            {
                return serializer.ReadObject(reader);
            }
        }

        public static object CloneObject(object value)
        {
            if (value == null)
            {
                return null;
            }

            // An empty name and path mean no binder, so every type resolves by the assembly name
            // recorded in the data.
            return DeserializeBinary(SerializeBinary(value, string.Empty, string.Empty), string.Empty, string.Empty);
        }

        private static NetDataContractSerializer CreateSerializer(string assemblyName, string assemblyPath)
        {
            NetDataContractSerializer serializer = new NetDataContractSerializer();
            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(assemblyPath))
            {
                serializer.Binder = new AssemblyFileBinder(assemblyName, assemblyPath);
            }

            return serializer;
        }

        /// <summary>
        /// Loads the types of the named assembly from its file; other types as usual.
        /// </summary>
        private sealed class AssemblyFileBinder : SerializationBinder
        {
            private readonly string assemblyName;
            private readonly string assemblyPath;

            public AssemblyFileBinder(string assemblyName, string assemblyPath)
            {
                this.assemblyName = assemblyName;
                this.assemblyPath = assemblyPath;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only simple names are compared, ignoring case, so a different version or key in
                // the recorded name still binds to the file. The parameter shadows the field,
                // hence this.assemblyName.
                if (string.Equals(new AssemblyName(assemblyName).Name, new AssemblyName(this.assemblyName).Name, StringComparison.OrdinalIgnoreCase))
                {
                    return Assembly.LoadFrom(this.assemblyPath).GetType(typeName, true);
                }

                // Any other type resolves by its assembly-qualified name; with throwOnError set, a
                // missing type throws instead of returning null.
                return Type.GetType(typeName + ", " + assemblyName, true);
            }
        }
    }
}
