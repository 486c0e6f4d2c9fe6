/*
 * One stored instance of an entity definition: its fields, the definition's entity, three key
 * field values, and who last changed it and when.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntityInstance
    {
        /// <summary>
        /// A new instance carries a new id of its own and an empty definition identity, which the
        /// instance writers and readers fill.
        /// </summary>
        public SPPEntityInstance()
        {
            // A deserialized instance keeps the id in its data, because the serializer skips this
            // constructor and no new id is made.
            this.Identity = new SPPEntityInstanceIdentity { Id = BinaryConverter.GenerateGuid() };
            this.EntityDefinitionIdentity = new SPPEntityDefinitionIdentity();
        }

        [DataMember]
        public SPPEntityInstanceIdentity Identity { get; set; }

        [DataMember]
        public SPPEntity Entity { get; set; }

        [DataMember]
        public SPPEntity DefinitionEntity { get; set; }

        /// <summary>
        /// Key field values by storage slot; SPPEntity.GetKeyFieldStorageIndex picks the slot, e.g.
        /// a unique key field gets 1 and the first non-unique one gets 0 + 1 + 1 = 2.
        /// </summary>
        [DataMember]
        public string KeyField1 { get; set; }

        [DataMember]
        public string KeyField2 { get; set; }

        [DataMember]
        public string KeyField3 { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public SPPEntityDefinitionIdentity EntityDefinitionIdentity { get; set; }
    }
}
