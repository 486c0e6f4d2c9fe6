/*
 * Query for entity instances: the definition, an optional single instance, a category, key field
 * values to match, and a cap on the records returned.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntityInstancesIdentity
    {
        /// <summary>
        /// Both identities start non-null, so callers can set their ids directly; Category stays
        /// null and MaxReturnRecords starts at zero unless set.
        /// </summary>
        public SPPEntityInstancesIdentity()
        {
            this.Identity = new SPPEntityDefinitionIdentity();
            this.SPPEntityInstanceIdentity = new SPPEntityInstanceIdentity();
        }

        [DataMember]
        public SPPEntityDefinitionIdentity Identity { get; set; }

        [DataMember]
        public SPPEntityInstanceIdentity SPPEntityInstanceIdentity { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string KeyField1 { get; set; }

        [DataMember]
        public string KeyField2 { get; set; }

        [DataMember]
        public string KeyField3 { get; set; }

        [DataMember]
        public int MaxReturnRecords { get; set; }
    }
}
