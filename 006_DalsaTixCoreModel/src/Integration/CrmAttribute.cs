/*
 * Describes one attribute of a CRM entity as metadata: its logical and display names, its type and
 * required level as plain strings, and whether it can be read or updated.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class CrmAttribute
    {
        [DataMember]
        public string AttributeName { get; set; }

        [DataMember]
        public string AttributeDisplayName { get; set; }

        [DataMember]
        public string AttributeType { get; set; }

        [DataMember]
        public string AttributeRequiredLevel { get; set; }

        [DataMember]
        public bool AttributeValidForUpdate { get; set; }

        [DataMember]
        public bool AttributeValidForRead { get; set; }
    }
}
