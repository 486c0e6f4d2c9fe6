/*
 * Describes a CRM entity type: its id, three separate name strings and the attributes it exposes,
 * which stay null unless a caller sets them.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class CrmEntity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string CrmEntityName { get; set; }

        [DataMember]
        public string CrmLogicalName { get; set; }

        [DataMember]
        public string LogicalName { get; set; }

        [DataMember]
        public CrmAttributeCollection Attributes { get; set; }
    }
}
