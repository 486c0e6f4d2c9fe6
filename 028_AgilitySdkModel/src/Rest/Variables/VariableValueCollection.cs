/*
 * Fills this collection from SDK variable values, turning each value into a string through
 * RestVariableConverter and copying the found flag.
 */
using System.Runtime.Serialization;

using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest.Variables
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "VariableValueCollection")]
    public class VariableValueCollection : BaseCollection<VariableValue>
    {
        /// <summary>
        /// Appends to and returns this same instance, so earlier entries stay; a null argument
        /// fails when the loop starts.
        /// </summary>
        public VariableValueCollection ConvertToRestSdk(Agility.Sdk.Model.Variables.VariableValueCollection variableValues)
        {
            foreach (Agility.Sdk.Model.Variables.VariableValue variableValue in variableValues)
            {
                VariableValue value = new VariableValue();

                // A null value comes back as null here, replacing the constructor's empty-string
                // default.
                value.Value = RestVariableConverter.ConvertObjectValueToString(variableValue.Value);
                value.Found = variableValue.Found;

                this.Add(value);
            }

            return this;
        } 
    }
}
