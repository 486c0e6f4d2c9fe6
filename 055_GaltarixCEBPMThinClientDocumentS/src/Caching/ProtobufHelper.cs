/*
 * Wraps protobuf-net's Serializer. Serialize writes into a new MemoryStream and returns it, and
 * the two Deserialize overloads rewind the stream before reading. The untyped overload sends both
 * session data types through the generic path and all other types through the non-generic API.
 */
using System;
using System.IO;
using System.Reflection;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    internal class ProtobufHelper
    {
        internal static Stream Serialize<T>(T data)
        {
            // The caller owns the returned stream and finds it positioned after the written data.
            var stream = new MemoryStream();
            Serializer.Serialize(stream, data);
            return stream;
        }

        internal static T Deserialize<T>(Stream stream)
        {
            // Reading starts from the beginning whatever the current position, so the stream must
            // be seekable.
            stream.Seek(0, SeekOrigin.Begin);
            return Serializer.Deserialize<T>(stream);
        }

        internal static object Deserialize(Stream stream, Type t)
        {
            // Any type assignable to InternalSessionData is read through the generic overload as
            // InternalSessionData.
            if (typeof(InternalSessionData).IsAssignableFrom(t))
            {
                return Deserialize<InternalSessionData>(stream);
            }
            if (typeof(UpdatableSessionData).IsAssignableFrom(t))
            {
                return Deserialize<UpdatableSessionData>(stream);
            }
            stream.Seek(0, SeekOrigin.Begin);
            return Serializer.NonGeneric.Deserialize(t, stream);
        }
    }
}
