/*
 * Bundles the relationships between entity definitions with the definitions themselves, so both
 * travel together.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class EntityRelationshipData
    {
        [DataMember]
        public EntityDefinitionRelationshipCollection EntityRelationships { get; set; }

        [DataMember]
        public SPPEntityDefinitionCollection SppEntityDefinitions { get; set; }
    }
}
