/*
 * Converts between the REST list of variable ids and the SDK identity collection in both
 * directions, copying only the id string of each entry and keeping order.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest.Variables
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "VariableIdCollection")]
    public class VariableIdCollection : BaseCollection<VariableId>
    {
        /// <summary>
        /// Returns a new SDK collection on each call; an empty source gives an empty result.
        /// </summary>
        public Agility.Sdk.Model.Variables.VariableIdentityCollection Convert()
        {
            Agility.Sdk.Model.Variables.VariableIdentityCollection variables = new Agility.Sdk.Model.Variables.VariableIdentityCollection();
            foreach (VariableId variable in this)
            {
                Agility.Sdk.Model.Variables.VariableIdentity variableId = new Agility.Sdk.Model.Variables.VariableIdentity();
                variableId.Id = variable.VarId;
                variables.Add(variableId);
            }

            return variables;
        }

        /// <summary>
        /// Appends to this collection rather than replacing it, so two calls with the same three
        /// identities leave six entries; a null collection throws before anything is added.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Variables.VariableIdentityCollection sdkVariables)
        {
            ArgumentValidator.ValidateForNotNull("sdkVariables", sdkVariables);

            foreach (Agility.Sdk.Model.Variables.VariableIdentity sdkVariable in sdkVariables)
            {
                VariableId variableId = new VariableId();
                variableId.ConvertToRestSdk(sdkVariable);
                this.Add(variableId);
            }
        }
    }
}
