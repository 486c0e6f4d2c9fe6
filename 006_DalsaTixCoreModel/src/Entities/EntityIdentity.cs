/*
 * Identifies an entity by id and name; both start null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class EntityIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
