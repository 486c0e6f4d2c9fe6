namespace Agility.Sdk.Model.Forms
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Enumerations;

    using coreFormModels = DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Defines a form instance for the MFP Scan Take Activity
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
    [DataContract(Name = "MFPScanTakeActivityForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MFPScanTakeActivityForm : MFPForm, IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<coreFormModels.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MFPScanTakeActivityForm" /> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "the call is to ovverriden method, not virtual method")]
        public MFPScanTakeActivityForm()
        {
            // The form type is fixed when the object is built, and ConvertToCoreModel passes it to
            // the form factory.
            this.FormType = 36;
        }

        /// <summary>
        /// Creates an instance of the DalsaTix Core Model for <see cref="DalsaTix.Core.Model.Forms.Form" />
        /// tranferable to the Core Form
        /// </summary>
        /// <returns>
        /// An instance of the <see cref="DalsaTix.Core.Model.Forms.Form" /> instance as represented by this object
        /// </returns>
        public override coreFormModels.Form ConvertToCoreModel()
        {
            // The cast throws if the factory does not return a core scan take activity form for
            // this form type.
            coreFormModels.MFPScanTakeActivityForm form = (coreFormModels.MFPScanTakeActivityForm)coreFormModels.FormFactory.CreateForm((FormType)this.FormType, this.FormIdentity.Name, FormTargetDevice.Unknown);
            return (coreFormModels.MFPScanTakeActivityForm)base.ConvertToCoreModel(form);
        }

        /// <summary>
        /// Creates an instance of the DalsaTix Core Model for <see cref="DalsaTix.Core.Model.Forms.Form" />
        /// tranferable to the Core Form
        /// </summary>
        /// <param name="coreForm">The core form.</param>
        /// <returns>An instance of the <see cref="DalsaTix.Core.Model.Forms.Form" /> instance as represented by this object</returns>
        public new coreFormModels.Form ConvertToCoreModel(coreFormModels.Form coreForm)
        {
            // This hides the base overload instead of overriding it, so it runs only through a
            // reference typed as this class. The cast throws unless the given core form is a scan
            // take activity form.
            return (coreFormModels.MFPScanTakeActivityForm)base.ConvertToCoreModel(coreForm);
        }

        /// <summary>
        /// Populate this instance of this object with data from the Dalsatix Core Model
        /// instance <see cref="DalsaTix.Core.Model.Forms.MFPScanTakeActivityForm" /> instance.
        /// </summary>
        /// <param name="coreModelObject">an instance of <see cref="DalsaTix.Core.Model.Forms.MFPScanTakeActivityForm" />.</param>
        public override void ConvertFromCoreModel(coreFormModels.Form coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Only the shared base fields are copied, because this form adds no data of its own.
            base.ConvertFromCoreModel(coreModelObject);
        }
    }
}
