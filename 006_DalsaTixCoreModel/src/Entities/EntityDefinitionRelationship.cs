/*
 * Links one entity definition to another through an attribute id, tagged with the kind of
 * relationship.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class EntityDefinitionRelationship
    {
        [DataMember]
        public string FromEntityId { get; set; }

        [DataMember]
        public string AttributeId { get; set; }

        [DataMember]
        public string ToEntityId { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Enumerations.EntityRelationshipType RelationshipType { get; set; }
    }
}
