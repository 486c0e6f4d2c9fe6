/*
 * Carries an entity build form's entity definition, instance-creation flag and form name on top of
 * the shared build settings, and converts them to and from the core BuildEntityFormData.
 * ConvertToCoreModel has the base overload fill the shared settings into a new core object, then
 * sets the form name, the converted entity and the flag. ConvertFromCoreModel copies the shared
 * settings first, then the form name, then fills the existing entity in place, then the flag. All
 * three setters raise PropertyChanged through the base class.
 */
using System;
using System.Linq;
using Model = Agility.Sdk.Model.Forms.BuildForms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


namespace Agility.Sdk.Model.Forms.BuildForms
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Build entity Helper class.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Entity", Justification = "This is OK")]
    [DataContract(Name = "BuildEntityFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildEntityFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {

        #region Public Properties
        /// <summary>
        /// Entity definition
        /// </summary>
        [DataMember(Name = "Entity", Order = 1, IsRequired = false)]
        public Entities.EntityDefinition Entity
        {
            get
            {
                return this.entity;
            }
            set
            {
                this.entity = value;
                // Raises the notification on every assignment, with no check for an unchanged
                // value.
                this.OnPropertyChanged("Entity");
            }
        }

        /// <summary>
        /// Whether an entity instance is created
        /// </summary>
        [DataMember(Name = "CreateEntityInstance", Order = 2, IsRequired = false)]
        public bool CreateEntityInstance
        {
            get
            {
                return this.createEntityInstance;
            }
            set
            {
                this.createEntityInstance = value;
                this.OnPropertyChanged("CreateEntityInstance");
            }
        }

        /// <summary>
        /// Entity Form Name
        /// </summary>
        [DataMember(Name = "FormName", Order = 3, IsRequired = false)]
        public string FormName
        {
            get
            {
                return this.formName;
            }
            set
            {
                this.formName = value;
                this.OnPropertyChanged("FormName");
            }
        }
        #endregion

        #region Private Variables
        /// <summary>
        /// Starts null because no constructor assigns it. ConvertFromCoreModel fills the current
        /// instance rather than creating one, so Entity must be assigned before that call.
        /// </summary>
        private Entities.EntityDefinition entity;

        /// <summary>
        /// Defaults to false until set or read from a core object.
        /// </summary>
        private bool createEntityInstance;
        private string formName;
        #endregion

        #region Public Methods
        /// <summary>
        /// Convert to core model object.
        /// </summary>
        /// <returns>core model build entityformdata</returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.BuildForms.BuildEntityFormData coreModel = new DalsaTix.Core.Model.Forms.BuildForms.BuildEntityFormData();
            // The base overload writes the shared settings into the object it receives and returns
            // that same object, which is why the cast back to the entity type holds.
            coreModel = (DalsaTix.Core.Model.Forms.BuildForms.BuildEntityFormData)this.ConvertToCoreModel((DalsaTix.Core.Model.Forms.BuildForms.BuildFormData)coreModel);
            // The form name is passed through as is, including null or empty values.
            coreModel.FormName = this.FormName;

            // The SDK entity is converted into a new core definition each time rather than shared
            // with the core object.
            coreModel.Entity = this.Entity.ConvertToCoreModel();
            coreModel.CreateEntityInstance = this.CreateEntityInstance;
            return coreModel;

        }

        /// <summary>
        /// to convert from core model
        /// </summary>
        /// <param name="coreModelObject">coreModelObject</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The cast result is read directly below, so the argument is expected to be a core
            // entity form object.
            DalsaTix.Core.Model.Forms.BuildForms.BuildEntityFormData coreModel = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildEntityFormData;
            // The base call runs first, so the shared settings are in place before the entity
            // members are copied.
            base.ConvertFromCoreModel(coreModelObject);
            this.FormName = coreModel.FormName;
            // Fills the existing entity definition from the core one rather than replacing the
            // reference. Listeners on Entity therefore receive no PropertyChanged for it here.
            this.Entity.ConvertFromCoreModel(coreModel.Entity);
            this.CreateEntityInstance = coreModel.CreateEntityInstance;
        }
        #endregion

    }//End Class
}//End Namespace
