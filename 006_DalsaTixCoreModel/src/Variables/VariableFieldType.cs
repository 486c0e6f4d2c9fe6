/*
 * Data contract with two flags; Variable.IsFieldId returns it to classify an id.
 */
namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;

    [DataContract]
    public class VariableFieldType
    {
        [DataMember]
        public bool IsField { get; set; }

        [DataMember]
        public bool IsDataBackboneField { get; set; }
    }
}
