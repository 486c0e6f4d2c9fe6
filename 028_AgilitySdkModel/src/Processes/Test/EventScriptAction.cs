namespace Agility.Sdk.Model.Processes.Test
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.EventScriptAction"/>: the shared script action members
    /// come from <see cref="ScriptAction"/>, the event identity is its own.
    /// </summary>
    [DataContract(Name = "EventScriptAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventScriptAction : ScriptAction, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptAction>
    {
        /// <summary>
        /// Gets or sets the event identity.
        /// </summary>
        [DataMember(Name = "EventIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Events.EventIdentity EventIdentity { get; set; }

        /// <summary>
        /// Converts this object to the core model: the base fills the shared members into a new core EventScriptAction.
        /// </summary>
        public override DalsaTix.Core.Model.Processes.Test.ScriptAction ConvertToCoreModel()
        {
            var coreModelObject = (DalsaTix.Core.Model.Processes.Test.EventScriptAction)base.ConvertToCoreModel(new DalsaTix.Core.Model.Processes.Test.EventScriptAction());
            if (this.EventIdentity != null)
            {
                coreModelObject.EventIdentity = this.EventIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            var action = (DalsaTix.Core.Model.Processes.Test.EventScriptAction)coreModelObject;
            if (action.EventIdentity != null)
            {
                this.EventIdentity = new Agility.Sdk.Model.Events.EventIdentity();
                this.EventIdentity.ConvertFromCoreModel(action.EventIdentity);
            }
        }
    }
}
