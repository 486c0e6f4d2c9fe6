using System.IO;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Common
{
    /// <summary>
    /// Serialises objects into a byte array using the data contract serializer.
    /// </summary>
    public static class BinarySerializer 
    {
        /// <summary>
        /// Serializes an object into binary form
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            // Throws for a null argument before the serializer is built, because the runtime type
            // is needed to build it.
            ArgumentValidator.ValidateForNotNull("obj", obj);
            // Uses the runtime type, not the static type. Deserialize must be given that same
            // type, or a base type the serializer knows, to read the bytes back.
            DataContractSerializer ser = new DataContractSerializer(obj.GetType());
            using (MemoryStream ms = new MemoryStream())
            {
                // The output is the serializer's XML text encoded as bytes, not a compact binary
                // format.
                ser.WriteObject(ms, obj);
                // ToArray copies only the bytes written, so the result does not depend on the
                // stream's buffer size.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// De-serializes binary form into an object
        /// </summary>
        public static T Deserialize <T>(byte[] bytes)
        {
            // T must match the type written by Serialize, or a compatible data contract, or
            // ReadObject throws.
            DataContractSerializer ser = new DataContractSerializer(typeof(T));
            // A null byte array makes the MemoryStream constructor throw ArgumentNullException.
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                // An empty or malformed array makes ReadObject throw a SerializationException.
                return (T)ser.ReadObject(ms);
            }
        }
    }
}
