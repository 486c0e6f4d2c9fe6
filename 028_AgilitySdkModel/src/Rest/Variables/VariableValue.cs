/*
 * Carries a variable value as a string plus a flag saying whether it was found; the constructor
 * sets Value to an empty string, so a new instance never starts with null.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest.Variables
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "VariableValue")]
    public class VariableValue
    {
        public VariableValue()
        {
            // Set the defaults
            Value = string.Empty;
        }

        [Required]
        [DataMember]
        public string Value { get; set; }
        [Required]
        [DataMember]
        public bool Found { get; set; }
    }
}
