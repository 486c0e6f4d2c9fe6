/*
 * Serialize turns an object into XML text with SerializationHelper and encodes that text as bytes
 * through a memory stream. Deserialize reverses this by decoding the bytes back to a string and
 * passing it, with the target type, to the helper. Both directions pass null as the helper's third
 * argument.
 */
#region Using Directives

using System;
using System.IO;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;

#endregion

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary>
    /// Implements the <see cref="IDataSerializer"/> interface using xml strategy
    /// </summary>
    class XmlDataSerializer : IDataSerializer
    {
        /// <summary>
        /// Serialize an object
        /// </summary>
        public byte[] Serialize(object item)
        {
            byte[] bytes;
            var strContent = SerializationHelper.SerializeToXml(item, null);
            using (var memoryStream = new MemoryStream())
            {
                // StreamWriter's default encoding is UTF-8, and the StreamReader in Deserialize
                // also defaults to UTF-8, so the two directions match.
                var streamWriter = new StreamWriter(memoryStream);
                streamWriter.Write(strContent);
                // Flush pushes the buffered text into the stream; without it the length read below
                // could be zero or short.
                streamWriter.Flush();
                memoryStream.Seek(0, SeekOrigin.Begin);
                bytes = new byte[memoryStream.Length];
                memoryStream.Read(bytes, 0, (int)memoryStream.Length);
            }
            return bytes;
        }

        /// <summary>
        /// Deserialize an object
        /// </summary>
        public object Deserialize(byte[] bytes, Type type)
        {
            using (var ms = new MemoryStream(bytes))
            {
                ms.Write(bytes, 0, bytes.Length);
                // Rewinds to the start, since the write left the position at the end and ReadToEnd
                // would otherwise return an empty string.
                ms.Seek(0, SeekOrigin.Begin);
                TextReader reader = new StreamReader(ms);
                var content = reader.ReadToEnd();
                return SerializationHelper.DeSerializeFromXml(content, type, null);
            }
        }
    }
}
