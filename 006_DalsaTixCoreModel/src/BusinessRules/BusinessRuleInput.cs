using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    [DataContract]
    public class BusinessRuleInput
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short Type { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
