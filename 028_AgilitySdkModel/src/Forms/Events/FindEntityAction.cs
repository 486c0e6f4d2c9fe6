/*
 * Converts a find-entity form action, which adds an entity definition id to the shared action
 * fields, between the SDK data contract and the core model. ConvertToCoreModel builds a new core
 * FindEntityAction from this instance. ConvertFromCoreModel overwrites this instance from any core
 * FormAction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContract(Name = "FindEntityAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FindEntityAction : FormAction, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        #region Member fields
        /// <summary>
        /// This is the backing field for EntityDefinitionId. Only assignments through the property
        /// raise the change notification.
        /// </summary>
        private string entityDefinitionId;
        #endregion

        #region Member properties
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
                // The notification fires on every set, even when the new value equals the old one.
                this.OnPropertyChanged("EntityDefinitionId");
            }
        }

        #endregion

        /// <summary>
        /// Identity and Method are converted without a check, so both must be non-null here.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.FindEntityAction findEntityActionModel = new DalsaTix.Core.Model.Forms.Events.FindEntityAction();

            findEntityActionModel.Identity = this.Identity.ConvertToCoreModel();
            findEntityActionModel.Method = this.Method.ConvertToCoreModel();

            findEntityActionModel.Description = this.Description;
            findEntityActionModel.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

            if (this.Languages != null)
            {
                // Core Languages is assigned only once the first converted item arrives, so an
                // empty SDK list adds nothing to the core object.
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage model in (List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)this.Languages.ConvertToCoreModel())
                {
                    if (findEntityActionModel.Languages == null)
                    {
                        findEntityActionModel.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }
                    ((List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)findEntityActionModel.Languages).Add(model);
                }
            }

            // The entity definition id is copied after the shared fields; it is a plain string
            // with no conversion.
            findEntityActionModel.EntityDefinitionId = this.EntityDefinitionId;
            return findEntityActionModel;

        }

        /// <summary>
        /// No subtype cast is made. Every field, including EntityDefinitionId, is read through the
        /// base core FormAction type, so any core action subtype is accepted.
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

            // Assigning through the property raises PropertyChanged for EntityDefinitionId once
            // the other fields are already populated.
            this.EntityDefinitionId = coreModelObject.EntityDefinitionId;
        }
    }
}
