/*
 * Identifies a document set document type by its id, name and display name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class DocumentSetDocTypeIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }
    }
}
