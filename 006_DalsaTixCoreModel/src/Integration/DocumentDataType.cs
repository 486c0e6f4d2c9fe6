/*
 * Describes a document data type by id and name, with its metadata as an integration data
 * collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class DocumentDataType
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IntegrationDataCollection Metadata { get; set; }
    }
}
