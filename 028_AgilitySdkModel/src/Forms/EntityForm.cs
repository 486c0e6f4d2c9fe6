namespace Agility.Sdk.Model.Forms
{
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Common;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Entities;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents an entity form in Agility. 
    /// </summary>
    [DataContract(Name = "EntityForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityForm : Form, IExtensibleDataObject
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityForm" /> class.
        /// </summary>
        public EntityForm()
        {
        }
        #endregion

        #region Private data members

        /// <summary>
        /// private data member.
        /// </summary>
        private EntityIdentity entityIdentity;
            
        #endregion 

        #region Public properties

        /// <summary>
        /// Gets or sets the reference of entity class associated with the capture form.
        /// </summary>
        /// <value>The entity.</value>
        [DataMember(Name = "EntityIdentity", Order = 1, IsRequired = false)]
        public EntityIdentity EntityIdentity
        {
            get
            {
                return this.entityIdentity;
            }
            set
            {
                // This is a reference comparison. Assigning the same instance raises no
                // notification, while an equal but distinct instance does.
                if (this.entityIdentity != value)
                {
                    this.entityIdentity = value;                    
                    OnPropertyChanged("EntityIdentity");
                }
            }
        }
        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The created core model item.</returns>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.EntityForm entity = new DalsaTix.Core.Model.Forms.EntityForm();
            
            // Unlike DocumentForm, this class sets no FormType in its constructor, so the factory
            // receives whatever FormType holds. FormIdentity must not be null.
            DalsaTix.Core.Model.Forms.Form ecm = DalsaTix.Core.Model.Forms.FormFactory.CreateForm((DalsaTix.Core.Model.Enumerations.FormType)(int) this.FormType, this.FormIdentity.Name, DalsaTix.Common.FormTargetDevice.Standard);
            // The instance created above is discarded. The cast throws InvalidCastException if the
            // factory result is not a core EntityForm.
            entity = (DalsaTix.Core.Model.Forms.EntityForm)this.ConvertToCoreModel(ecm);
            
            // nested type properties
            if (this.EntityIdentity != null)
            {                
                // When EntityIdentity is null, EntityReference stays as the base conversion left
                // it.
                entity.EntityReference = this.EntityIdentity.ConvertToCoreModel();
            }

            return entity;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object used to initialize the current instance.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreModelObject)
        {
            // validate parameter
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Here the base conversion runs before the entity fields, which is the reverse of
            // DocumentForm and FolderForm.
            base.ConvertFromCoreModel(coreModelObject);
            
            // down cast to known type
            DalsaTix.Core.Model.Forms.EntityForm entity = coreModelObject as DalsaTix.Core.Model.Forms.EntityForm;

            // Nested Types
            if (entity.EntityReference != null)
            {
                // A new identity replaces any current one, going through the setter so
                // PropertyChanged is raised. When EntityReference is null, the current
                // EntityIdentity is kept.
                this.EntityIdentity = new EntityIdentity();
                this.EntityIdentity.ConvertFromCoreModel(entity.EntityReference);
            }
        }
        #endregion
    }
}
