/*
 * Extends Form with a work queue definition identity and maps it to a core WorkQueueForm.
 * ConvertToCoreModel builds the core form through FormFactory from this form's type and name, with
 * Windows as the target device. The inherited overload then fills the shared fields, and the
 * converted WorkType is attached last. ConvertFromCoreModel fills the base fields first and then
 * reads WorkType from the core object.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Forms;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Model.Forms
{
    /// <summary>
    ///     A Work Queue Form type has been provided for backwards compatibility to 7.4 and use with the Lookup Activity.
    /// </summary>
    [DataContract(Name = "WorkQueueForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueForm : Form, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        private WorkQueueDefinitionIdentity workType;

        /// <summary>
        ///     WorkType
        /// </summary>
        [DataMember(Name = "WorkType", Order = 1)]
        public WorkQueueDefinitionIdentity WorkType
        {
            get
            {
                return workType;
            }
            set
            {
                // Skips both the assignment and the notification when the new value compares equal
                // to the current one.
                if (workType != value)
                {
                    workType = value;
                    OnPropertyChanged("WorkType");
                }
            }
        }

        /// <inheritdoc />
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Forms.WorkQueueForm();
            // Requires a non-null FormIdentity, and requires the factory to return a core
            // WorkQueueForm for this FormType, or the cast throws.
            coreModel = (DalsaTix.Core.Model.Forms.WorkQueueForm)ConvertToCoreModel((DalsaTix.Core.Model.Forms.WorkQueueForm)DalsaTix.Core.Model.Forms.FormFactory.CreateForm((DalsaTix.Core.Model.Enumerations.FormType)FormType, this.FormIdentity.Name, DalsaTix.Common.FormTargetDevice.Windows));

            // With no WorkType, the core form's work type stays at whatever the factory set.
            if (WorkType != null)
            { coreModel.WorkType = WorkType.ConvertToCoreModel(); }

            return coreModel;
        }

        /// <inheritdoc />
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);

            var castCoreModelObject = coreModelObject as DalsaTix.Core.Model.Forms.WorkQueueForm;

            // The existing WorkType is replaced only when the core object carries one; otherwise
            // it is left untouched.
            if (castCoreModelObject.WorkType != null)
            {
                WorkType = new WorkQueueDefinitionIdentity();
                WorkType.ConvertFromCoreModel(castCoreModelObject.WorkType);
            }
        }
    }
}
