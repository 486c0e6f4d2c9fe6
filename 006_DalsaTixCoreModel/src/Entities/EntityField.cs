/*
 * Refers to an entity through an entity variable value plus up to three key field name and value
 * pairs; no member has a default, so each starts null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class EntityField
    {
        [DataMember]
        public EntityVariableValue EntityID { get; set; }

        [DataMember]
        public string KeyField1Name { get; set; }

        [DataMember]
        public string KeyField1Value { get; set; }

        [DataMember]
        public string KeyField2Name { get; set; }

        [DataMember]
        public string KeyField2Value { get; set; }

        [DataMember]
        public string KeyField3Name { get; set; }

        [DataMember]
        public string KeyField3Value { get; set; }
    }
}
