// Stands in for SharpSerializer (Polenter.Serialization), which no package registry serves here.
// It keeps the object's type with the data so that Deserialize returns an object of that type; the
// object's public read/write members are written with the framework's XmlSerializer, except
// those marked ExcludeFromSerialization.
using System;
using System.Reflection;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Polenter.Serialization
{
    public class SharpSerializer
    {
        private readonly bool binarySerialization;

        public SharpSerializer()
            : this(false)
        {
        }

        public SharpSerializer(bool binarySerialization)
        {
            this.binarySerialization = binarySerialization;
        }

        public void Serialize(object data, Stream stream)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Type type = data.GetType();
            using (MemoryStream payload = new MemoryStream())
            {
                CreateSerializer(type).Serialize(payload, data);
                using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
                {
                    writer.Write(this.binarySerialization);
                    writer.Write(type.AssemblyQualifiedName);
                    writer.Write(payload.Length);
                    writer.Write(payload.ToArray());
                }
            }
        }

        public object Deserialize(Stream stream)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
                {
                    reader.ReadBoolean();
                    Type type = Type.GetType(reader.ReadString(), true);
                    long length = reader.ReadInt64();
                    using (MemoryStream payload = new MemoryStream(reader.ReadBytes((int)length)))
                    {
                        return CreateSerializer(type).Deserialize(payload);
                    }
                }
            }
            catch (Exception e) when (e is TypeLoadException || e is IOException || e is InvalidOperationException)
            {
                throw new Core.DeserializingException("The data could not be deserialized: " + e.Message, e);
            }
        }

        private static XmlSerializer CreateSerializer(Type type)
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.IsDefined(typeof(ExcludeFromSerializationAttribute), true))
                {
                    overrides.Add(property.DeclaringType, property.Name, new XmlAttributes { XmlIgnore = true });
                }
            }

            return new XmlSerializer(type, overrides);
        }
    }

    /// <summary>Marks a property that the serializer leaves out.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExcludeFromSerializationAttribute : Attribute
    {
    }
}

namespace Polenter.Serialization.Core
{
    /// <summary>Thrown when the data can't be deserialized, e.g. when its type can't be loaded.</summary>
    public class DeserializingException : Exception
    {
        public DeserializingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
