/*
 * Holds one binary's id, MIME type and bytes as a data contract; the constructor keeps the
 * caller's array itself, not a copy.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SerializedBinaryData
    {
        [DataMember]
        public string Id;

        [DataMember]
        public string MimeType;

        [DataMember]
        public byte[] Data;

        public SerializedBinaryData(string id, string mimeType, byte[] data)
        {
            this.Id = id;
            this.MimeType = mimeType;
            this.Data = data;
        }
    }
}
