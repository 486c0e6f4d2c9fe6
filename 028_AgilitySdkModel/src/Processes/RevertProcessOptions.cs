/*
 * Carries revert options between the service contract and the core RevertProcessOptions: a status
 * held as a short and a flag for ignoring duplicate process names. The status is cast to and from
 * the core RevertStatus enumeration; the flag is copied unchanged in each direction.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Common;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "RevertProcessOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RevertProcessOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.RevertProcessOptions>
    {
        /// <summary>
        /// Explicit backing fields behind ProcessStatus and IgnoreDuplicateProcessName; the
        /// properties add no logic of their own.
        /// </summary>
        private short processStatus;
        private bool ignoreDuplicateProcessName;

        [DataMember(Name = "ProcessStatus", Order = 1, IsRequired = false)]
        public short ProcessStatus
        {
            get { return processStatus; }
            set { processStatus = value; }
        }

        [DataMember(Name = "IgnoreDuplicateProcessName", Order = 2, IsRequired = false)]
        public bool IgnoreDuplicateProcessName
        {
            get { return ignoreDuplicateProcessName; }
            set { ignoreDuplicateProcessName = value; }
        }

        /// <summary>
        /// Represents the structure of data added by future versions of the
        /// contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Conversions

        public DalsaTix.Core.Model.Processes.RevertProcessOptions ConvertToCoreModel()
        {
            // The short is cast to RevertStatus without validation, so any number, including one
            // with no named member, reaches the core object.
            return new DalsaTix.Core.Model.Processes.RevertProcessOptions
                       {
                           ProcessStatus = (DalsaTix.Core.Model.Enumerations.RevertStatus)this.ProcessStatus,
                           IgnoreDuplicateProcessName = this.IgnoreDuplicateProcessName
                       };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.RevertProcessOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Only ConvertFromCoreModel rejects a null argument; ConvertToCoreModel always returns
            // a new core object.
            this.ProcessStatus = (short)coreModelObject.ProcessStatus;
            this.IgnoreDuplicateProcessName = coreModelObject.IgnoreDuplicateProcessName;
        }

        #endregion
    }
}
