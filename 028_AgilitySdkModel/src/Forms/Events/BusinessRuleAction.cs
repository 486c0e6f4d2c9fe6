namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.BusinessRuleAction"/>: the shared action members come from
    /// <see cref="FormAction"/>, the ones below are its own.
    /// </summary>
    [DataContract(Name = "BusinessRuleAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleAction : FormAction, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        /// <summary>
        /// Gets or sets the controls.
        /// </summary>
        [DataMember(Name = "Controls", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.ControlIdentityCollection Controls { get; set; }

        /// <summary>
        /// Gets or sets the entity definition id.
        /// </summary>
        [DataMember(Name = "EntityDefinitionId", Order = 2, IsRequired = false)]
        public string EntityDefinitionId { get; set; }

        /// <summary>
        /// Converts this object to the core model: the base fills the shared members into a new core BusinessRuleAction.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            var coreModelObject = (DalsaTix.Core.Model.Forms.Events.BusinessRuleAction)this.ConvertToCoreModel(new DalsaTix.Core.Model.Forms.Events.BusinessRuleAction());
            if (this.Controls != null)
            {
                coreModelObject.Controls = new DalsaTix.Core.Model.Forms.Events.ControlIdentityCollection();
                this.Controls.ConvertCollectionToCoreModel(coreModelObject.Controls);
            }
            coreModelObject.EntityDefinitionId = this.EntityDefinitionId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            if (coreModelObject.Controls != null)
            {
                this.Controls = new Agility.Sdk.Model.Forms.Events.ControlIdentityCollection();
                this.Controls.ConvertFromCoreModel(coreModelObject.Controls);
            }
            this.EntityDefinitionId = coreModelObject.EntityDefinitionId;
        }
    }
}
