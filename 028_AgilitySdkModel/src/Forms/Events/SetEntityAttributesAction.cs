/*
 * Converts a set-entity-attributes form action between the SDK data contract and the core model.
 * The action adds an entity definition id to the shared action fields. ConvertToCoreModel produces
 * a new core SetEntityAttributesAction. ConvertFromCoreModel copies a core action's values into
 * this instance, raising change notifications through the setters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContract(Name = "SetEntityAttributesAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SetEntityAttributesAction : FormAction, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        #region Member fields
        /// <summary>
        /// This is the backing field for EntityDefinitionId. Assigning it directly bypasses the
        /// PropertyChanged notification.
        /// </summary>
        private string entityDefinitionId;
        #endregion

        #region Member Properties
        /// <summary>
        /// ID of the entity definition.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name = "EntityDefinitionId")]
        public string EntityDefinitionId
        {
            get
            {
                return this.entityDefinitionId;
            }
            set
            {
                this.entityDefinitionId = value;
                // The notification is sent on every assignment, whether or not the value changed.
                this.OnPropertyChanged("EntityDefinitionId");
            }
        }
        #endregion

        /// <summary>
        /// Identity and Method must be set before calling, because both are converted without a
        /// null check.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.SetEntityAttributesAction setEntityAttributesCoreModel = new DalsaTix.Core.Model.Forms.Events.SetEntityAttributesAction();
            setEntityAttributesCoreModel.Identity = this.Identity.ConvertToCoreModel();
            setEntityAttributesCoreModel.Method = this.Method.ConvertToCoreModel();

            setEntityAttributesCoreModel.Description = this.Description;
            setEntityAttributesCoreModel.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

            if (this.Languages != null)
            {
                // The cast requires a List<EventLanguage>-derived result. The core collection is
                // created on the first converted item, so zero items assign nothing.
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage model in (List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)this.Languages.ConvertToCoreModel())
                {
                    if (setEntityAttributesCoreModel.Languages == null)
                    {
                        setEntityAttributesCoreModel.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }
                    ((List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)setEntityAttributesCoreModel.Languages).Add(model);
                }
            }

            // The id string is copied as is; null or empty values pass through unchanged.
            setEntityAttributesCoreModel.EntityDefinitionId = this.EntityDefinitionId;
            return setEntityAttributesCoreModel;

        }

        /// <summary>
        /// Every value is read through the base core FormAction, including EntityDefinitionId, so
        /// any core action subtype is accepted without a cast.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Method.ConvertFromCoreModel(coreModelObject.Method);
            this.Description = coreModelObject.Description;
            this.ExcludeFromVariablesDeployedForm = coreModelObject.ExcludeFromVariablesDeployedForm;

            // Languages
            this.Languages.ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Events.EventLanguage>)coreModelObject.Languages);

            // This is set last, raising PropertyChanged for EntityDefinitionId after the shared
            // fields and languages are in place.
            this.EntityDefinitionId = coreModelObject.EntityDefinitionId;
        }
    }
}
