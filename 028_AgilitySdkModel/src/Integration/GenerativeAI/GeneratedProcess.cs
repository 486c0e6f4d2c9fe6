/*
 * Carries the outcome of a process-generation request and converts it to and from the core-model
 * GeneratedProcess. The outcome is a status and, on success, the generated process with its JSON
 * text, or an error message otherwise. The status is kept as a GeneratedItemStatus enum behind a
 * short property. Only a Success status causes the process itself to be converted in either
 * direction; the other fields are always copied.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "GeneratedProcess", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GeneratedProcess : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedProcess>
    {
        #region private fields

        private Process process;
        /// <summary>
        /// Zero-valued enum until set; an undefined short assigned through Status is stored without
        /// a check.
        /// </summary>
        private GeneratedItemStatus status;
        private string processJSON;
        private string errorMessage;

        #endregion

        #region Public properties

        [DataMember(Name = "Process", Order = 0, IsRequired = false)]
        public Process Process
        {
            get { return this.process; }
            set { this.process = value; }
        }


        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public short Status
        {
            get { return (short)this.status; }
            set { this.status = (GeneratedItemStatus)value; }
        }

        [DataMember(Name = "ProcessJSON", Order = 2, IsRequired = false)]
        public string ProcessJSON
        {
            get { return this.processJSON; }
            set { this.processJSON = value; }
        }


        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        /// <summary>
        /// Preserves undeclared incoming members for the next serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible implementation

        public DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedProcess ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedProcess();

            // The process is converted only for a Success status; for any other status the core
            // Process is left unset regardless of what Process holds here.
            if (this.Status == (short)(GeneratedItemStatus.Success))
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }

            // These three values are copied for every status, so an error message survives
            // conversion of a failed result.
            coreModelObject.Status = (GeneratedItemStatus)this.Status;
            coreModelObject.ProcessJSON = this.ProcessJSON;
            coreModelObject.ErrorMessage = this.ErrorMessage;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedProcess coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A Success status creates a new Process filled from the core one; any other status
            // leaves this object's current Process untouched.
            if (coreModelObject.Status == GeneratedItemStatus.Success)
            {
                this.Process = new Process();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }

            this.Status = (short)coreModelObject.Status;
            this.ProcessJSON = coreModelObject.ProcessJSON;
            this.ErrorMessage = coreModelObject.ErrorMessage;
        }

        #endregion
    }
}
