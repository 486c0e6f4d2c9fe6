/*
 * Serializable data-contract record carrying an entity's Name, Id and a 16-bit EntityType; every
 * property is a data member and starts at null or zero.
 */
using System;

namespace DalsaTix.Core.Model.Entities
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class EntitySummary
    {
        public EntitySummary()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Id { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Int16 EntityType { get; set; }
    }
}
