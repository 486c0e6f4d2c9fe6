/*
 * Builds a serializable collection of flattened job variables from an SDK job variable collection.
 * For each SDK variable it copies the id, the display name and the numeric variable type, and gets
 * a string form of the value through RestVariableConverter.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Rest.Variables;

namespace Agility.Sdk.Model.Rest
{
    /// <summary>
    /// Contains a collection of JobVariables.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "JobVariableCollection")]
    public class JobVariableCollection : BaseCollection<JobVariable>
    {
        #region Public Methods
        public JobVariableCollection ConvertToRestSdk(Agility.Sdk.Model.Variables.JobVariableCollection sdkJobVariables)
        {
            // A null source is rejected before any work. The collection is not cleared first: each
            // converted item goes through Add on this instance, and the same instance is returned.
            ArgumentValidator.ValidateForNotNull("sdkJobVariables", sdkJobVariables);

            foreach (Agility.Sdk.Model.Variables.JobVariable sdkJobVariable in sdkJobVariables)
            {
                var jobVariable = new JobVariable();
                jobVariable.VarId = sdkJobVariable.Id;
                jobVariable.DisplayName = sdkJobVariable.DisplayName;
                // The SDK variable type is reduced to its short Value, so only the numeric code
                // travels and no text form goes with it.
                jobVariable.VariableType = sdkJobVariable.VariableType.Value;
                jobVariable.Value = RestVariableConverter.ConvertObjectValueToString(sdkJobVariable.Value);

                this.Add(jobVariable);
            }

            return this;
        }
        #endregion
    }
}
