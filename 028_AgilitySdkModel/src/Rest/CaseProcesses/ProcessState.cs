using Agility.Common.Validation;
using System.Linq;
using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// Defines a state's configuration in a process configuration
    /// </summary>
    [DataContract(Name = "ProcessState")]
    public class ProcessState
    {
        /// <summary>
        /// Gets or sets a code-friendly identifier for the state
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// This method converts from Gateway State to REST SDK State
        /// </summary>
        /// <param name="sdkState"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.States.State sdkState)
        {
            // A null state leaves Name unset. A non-null state must have an Identity, because it
            // is read without a check.
            if (sdkState != null)
            {
                this.Name = sdkState.Identity.Name;
            }
        }
    }
}
