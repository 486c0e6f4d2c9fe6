/*
 * Maps one CRM attribute to a value and to a variable name; AttributeValue is typed object, so it
 * can hold any serializable value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class CrmField
    {
        [DataMember]
        public string AttributeName { get; set; }

        [DataMember]
        public string FieldType { get; set; }

        [DataMember]
        public object AttributeValue { get; set; }

        [DataMember]
        public string VariableName { get; set; }
    }
}
