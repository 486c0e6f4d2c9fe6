/*
 * Wraps a variable id string as a data contract and fills it from an SDK variable identity.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;

namespace Agility.Sdk.Model.Rest.Variables
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "VariableId")]
    public class VariableId
    {
        [DataMember]
        public string VarId { get; set; }

        public void ConvertToRestSdk(Agility.Sdk.Model.Variables.VariableIdentity sdkVariable)
        {
            // Null input throws before VarId is set.
            ArgumentValidator.ValidateForNotNull("sdkVariable", sdkVariable);

            this.VarId = sdkVariable.Id;
        }
    }
}
