/*
 * Pass or fail outcome of checking a condition, plus a message, serialized in the order IsValid
 * then ErrorMessage.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract(Namespace = Constants.Namespace)]
    public class ConditionValidationResult
    {
        [DataMember(Order = 1)]
        public bool IsValid { get; set; }

        [DataMember(Order = 2)]
        public string ErrorMessage { get; set; }
    }
}
