/*
 * Carries the outcome of a form-generation request and converts it to and from the core-model
 * GeneratedForm. The outcome is a status and, on success, the generated form with its JSON text,
 * or an error message otherwise. The status is stored as a GeneratedItemStatus enum but exposed as
 * a short. Both conversions treat the form as present only when the status is Success, while the
 * JSON text and error message are copied whatever the status.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "GeneratedForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GeneratedForm : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedForm>
    {
        #region Private fields

        private Form form;
        /// <summary>
        /// Starts at the enum's zero value until set, and any short assigned through Status is kept
        /// even when it names no defined member.
        /// </summary>
        private GeneratedItemStatus status;
        private string formJSON;
        private string errorMessage;

        #endregion

        #region Public properties

        /// <summary>
        /// The generated form if the status of this object is GeneratedItemStatus.Success.
        /// </summary>
        [DataMember(Name = "Form", Order = 0, IsRequired = false)]
        public Form Form
        {
            get { return this.form; }
            set { this.form = value; }
        }

        /// <summary>
        /// The status of this generated form object.
        /// </summary>
        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public short Status
        {
            get { return (short)this.status; }
            set { this.status = (GeneratedItemStatus)value; }
        }

        /// <summary>
        /// The JSON representation of the generated form if the status of this object is `GeneratedItemStatus.Success`.
        /// </summary>
        [DataMember(Name = "FormJSON", Order = 2, IsRequired = false)]
        public string FormJSON
        {
            get { return this.formJSON; }
            set { this.formJSON = value; }
        }

        /// <summary>
        /// Error encountered, if any, processing the request.
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        /// <summary>
        /// Keeps incoming members this contract does not declare, so they are written back out on
        /// reserialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible implementation

        public DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedForm ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedForm();

            // Only a successful result has its Form converted; for any other status the core Form
            // stays unset even if Form holds a value here.
            if(this.Status == (short)(GeneratedItemStatus.Success))
            {
                coreModelObject.Form = this.Form.ConvertToCoreModel();
            }

            // Status, JSON text and error message are copied for every status, so a failed result
            // still reports its message.
            coreModelObject.Status = (GeneratedItemStatus)this.Status;
            coreModelObject.FormJSON = this.FormJSON;
            coreModelObject.ErrorMessage = this.ErrorMessage;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedForm coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // On Success a new Form replaces the current one and is filled from the core form; for
            // any other status this object's Form keeps whatever it held before.
            if(coreModelObject.Status == GeneratedItemStatus.Success)
            {
                this.Form = new Form();
                this.Form.ConvertFromCoreModel(coreModelObject.Form);
            }

            // The status is written after the form, but the order has no effect because these
            // setters only store values.
            this.Status = (short)coreModelObject.Status;
            this.FormJSON = coreModelObject.FormJSON;
            this.ErrorMessage = coreModelObject.ErrorMessage;
        }

        #endregion
    }
}
