/*
 * A serializable document whose whole content is carried as one byte array, together with a
 * document type and a title.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class TrimDocument
    {
        [DataMember]
        public byte[] DocumentStream { get; set; }

        [DataMember]
        public string DocumentType { get; set; }

        [DataMember]
        public string Title { get; set; }
    }
}
