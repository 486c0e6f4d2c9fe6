/*
 * Describes one error code variable: its Id, its position among the variables, and its mapping
 * type, held as a plain short.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessRules
{
    [DataContract]
    public class ErrorCodeVariable
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public short VariableOrder { get; set; }

        [DataMember]
        public short ErrorCodeMappingType { get; set; }
    }
}
