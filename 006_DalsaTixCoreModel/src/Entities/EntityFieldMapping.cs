/*
 * Maps one entity field, by id and name, to a string value, with a short type code.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class EntityFieldMapping
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short Type { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
