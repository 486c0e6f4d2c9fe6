namespace Agility.Sdk.Model.Forms
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Enumerations;
    using coreFormModels = DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Specific implementation of the <see cref="MFPForm"/> for defining work queue tasks.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification="required")]
    [DataContract(Name = "MFPWorkQueueForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MFPWorkQueueForm : MFPForm, IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<coreFormModels.Form>
    {
        /// <summary>
        /// Backing field for WorkType; it stays null until it is set or copied from a core form
        /// that carries a work type.
        /// </summary>
        private Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity workType;

        /// <summary>
        /// Initializes a new instance of the <see cref="MFPWorkQueueForm"/> class.
        /// </summary>
        public MFPWorkQueueForm()
        {

        }
        /// <summary>
        /// Gets or sets the work queue for this task.
        /// </summary>
        /// <value>
        /// The type of the work.
        /// </value>
        [DataMember(Name = "WorkType", Order = 1, IsRequired = false)]
        public Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity WorkType
        {
            get { return this.workType; }
            set
            {
                // The check is by reference, so assigning the same instance raises no change
                // notification, while an equal but distinct instance still does.
                if (!object.ReferenceEquals(this.workType, value))
                {
                    this.workType = value;
                    this.OnPropertyChanged("WorkType");
                }
            }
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
            coreFormModels.MFPWorkQueueForm result = new coreFormModels.MFPWorkQueueForm();
            // The factory builds the core form from this form's type and identity name, and the
            // cast throws if that type does not produce a core work queue form.
            coreFormModels.Form form = (coreFormModels.MFPWorkQueueForm)coreFormModels.FormFactory.CreateForm((FormType)this.FormType, this.FormIdentity.Name, FormTargetDevice.Unknown);
            // The shared base conversion copies the common form fields, and the earlier result
            // instance is replaced by the form it returns.
            result = (coreFormModels.MFPWorkQueueForm)ConvertToCoreModel(form);
            // When WorkType is null, the core form keeps whatever work type the factory gave it.
            if (this.WorkType != null)
            {
                result.WorkType = this.WorkType.ConvertToCoreModel();
            }

            return result;
        }

        /// <summary>
        /// Populate this instance of this object with data from the Dalsatix Core Model
        /// instance <see cref="DalsaTix.Core.Model.Forms.Form" />.
        /// </summary>
        /// <param name="coreModelObject">an instance of <see cref="DalsaTix.Core.Model.Forms.MFPWorkQueueForm"/>.</param>
        public override void ConvertFromCoreModel(coreFormModels.Form coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            // The cast with "as" gives null for any other core form type, so the work type read
            // below needs a core work queue form.
            coreFormModels.MFPWorkQueueForm coreResult = coreModelObject as coreFormModels.MFPWorkQueueForm;

            // A null core work type leaves the current WorkType as it is instead of clearing it.
            if (coreResult.WorkType != null)
            {
                // Assigning a new identity before filling it raises the change notification while
                // its fields are still empty.
                this.WorkType = new Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                this.WorkType.ConvertFromCoreModel(coreResult.WorkType);
            }
        }
    }
}
