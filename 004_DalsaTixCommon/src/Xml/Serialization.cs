namespace DalsaTix.Common.Xml
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;

    /// <summary>
    /// API to serialize or deserialize object to Xml
    /// </summary>
    public static class DataContractXmlSerializer
    {
        /// <summary>
        /// Saves to XML method for object T
        /// </summary>
        /// <typeparam name="T">typeName</typeparam>
        /// <param name="obj">object to be serilaized</param>
        /// <returns>Xml string</returns>
        public static string SaveToXml<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream(4096))
            {
                DataContractSerializer ser = new DataContractSerializer(typeof(T));
                ser.WriteObject(ms, obj);
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        ///  Loads from XML method for object T
        /// </summary>
        /// <typeparam name="T">T type</typeparam>
        /// <param name="value">Xml String</param>
        /// <returns>serilized T object</returns>
        public static T LoadFromXml<T>(string value)
        {
            using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(value)))
            {
                DataContractSerializer ser = new DataContractSerializer(typeof(T));
                return (T)ser.ReadObject(ms);
            }
        }

        /// <summary>
        /// Creates the copy of object based on object data contract
        /// </summary>
        /// <typeparam name="T">Object T type</typeparam>
        /// <param name="obj">object to be copied</param>
        /// <returns>copy of given object</returns>
        public static T CreateCopy<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                DataContractSerializer ser = new DataContractSerializer(typeof(T));
                ser.WriteObject(ms, obj);
                ms.Position = 0;
                return (T)ser.ReadObject(ms);
            }
        }
    }

    /// <summary>
    /// writes string to an output string in UTF8 format.
    /// </summary>
    public class StringWriterUtf8 : StringWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringWriterUtf8"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="formatProvider">The format provider.</param>
        public StringWriterUtf8(StringBuilder value, IFormatProvider formatProvider)
            : base(value, formatProvider)
        {
        }

        /// <summary>
        /// Gets the <see cref="T:System.Text.Encoding" />   in which the output is written.
        /// </summary>
        /// <value>return the encoding</value>
        /// <returns>Returns <see cref="T:System.Text.UTF8Encoding" />.The default is defined when the <see cref="T:System.IO.TextWriter" />  is constructed.</returns>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }

    /// <summary>
    ///  utf8string writer
    /// </summary>
    public sealed class Utf8StringWriter : StringWriter
    {
        /// <summary>
        ///  Encoding as UTF8
        /// </summary>
        /// <value>encoding value</value>
        /// <returns>returns encoding</returns>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
