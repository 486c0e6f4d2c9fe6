/*
 * Fills a serializable process state collection from an SDK state collection. It creates one
 * process state for each SDK state and lets that object copy its own data through its
 * ConvertToRestSdk.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest
{
    [CollectionDataContract(Name = "ProcessStateCollection")]
    public class ProcessStateCollection : BaseCollection<CaseProcesses.ProcessState>
    {
        #region Public Methods
        public ProcessStateCollection ConvertToRestSdk(Agility.Sdk.Model.States.StateCollection sdkStateCollection)
        {
            // A null source is rejected. Entries are appended to this instance, which is then
            // returned.
            ArgumentValidator.ValidateForNotNull("sdkStateCollection", sdkStateCollection);

            foreach (Agility.Sdk.Model.States.State sdkState in sdkStateCollection)
            {
                var restState = new CaseProcesses.ProcessState();

                restState.ConvertToRestSdk(sdkState);

                this.Add(restState);

            }

            return this;
        }
        #endregion
    }
}
