/*
 * Implements IDataSerializer with protocol buffers through ProtobufHelper. Serialize copies the
 * helper's memory stream into a byte array, and Deserialize wraps the bytes in a stream and reads
 * them back as the requested Type.
 */
using System;
using System.IO;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    class ProtobufDataSerializer : IDataSerializer
    {
        public byte[] Serialize(object item)
        {
            using (var mem = ProtobufHelper.Serialize(item))
            {
                if (mem.Length > int.MaxValue)
                {
                    throw new Exception("Buffer too big exception");
                }
                byte[] data = new byte[mem.Length];
                if (mem.CanSeek)
                {
                    // ProtobufHelper.Serialize leaves the stream at its end, so it is rewound
                    // before being copied.
                    mem.Seek(0, SeekOrigin.Begin);
                }
                mem.Read(data, 0, (int)mem.Length);
                return data;
            }
        }

        public object Deserialize(byte[] bytes, Type type)
        {
            using (var mem = new MemoryStream(bytes))
            {
                return ProtobufHelper.Deserialize(mem, type);
            }
        }
    }
}
