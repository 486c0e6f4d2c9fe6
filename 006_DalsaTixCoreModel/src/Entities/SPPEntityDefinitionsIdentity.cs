/*
 * Request for entity definitions: a list of identities, a flag for using them, a category id, and
 * whether to load the entity data too.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntityDefinitionsIdentity
    {
        [DataMember]
        public SPPEntityDefinitionIdentityCollection EntityIdentities { get; set; }

        [DataMember]
        public bool RetrieveEntityData { get; set; }

        [DataMember]
        public bool UseEntityIdentities { get; set; }

        [DataMember]
        public string CategoryId { get; set; }
    }
}
