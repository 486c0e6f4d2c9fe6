/*
 * Carries one named, typed input value for a business rule evaluation; Value is an object typed by
 * Type.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessRules
{
    [DataContract]
    public class BusinessRuleInput
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public SimpleVariableType Type { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
