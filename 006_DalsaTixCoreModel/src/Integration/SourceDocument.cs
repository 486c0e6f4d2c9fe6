/*
 * A serializable reference to a source document: its path, its document id and a file type held as
 * a short code.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class SourceDocument
    {
        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public short FileType { get; set; }
    }
}
