namespace Agility.Sdk.Model.Processes.Test
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.StateScriptAction"/>: the shared script action members
    /// come from <see cref="ScriptAction"/>, the state identity is its own.
    /// </summary>
    [DataContract(Name = "StateScriptAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateScriptAction : ScriptAction, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptAction>
    {
        /// <summary>
        /// Gets or sets the state identity.
        /// </summary>
        [DataMember(Name = "StateIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.States.StateIdentity StateIdentity { get; set; }

        /// <summary>
        /// Converts this object to the core model: the base fills the shared members into a new core StateScriptAction.
        /// </summary>
        public override DalsaTix.Core.Model.Processes.Test.ScriptAction ConvertToCoreModel()
        {
            var coreModelObject = (DalsaTix.Core.Model.Processes.Test.StateScriptAction)base.ConvertToCoreModel(new DalsaTix.Core.Model.Processes.Test.StateScriptAction());
            if (this.StateIdentity != null)
            {
                coreModelObject.StateIdentity = this.StateIdentity.ConvertToCoreModel();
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
            var action = (DalsaTix.Core.Model.Processes.Test.StateScriptAction)coreModelObject;
            if (action.StateIdentity != null)
            {
                this.StateIdentity = new Agility.Sdk.Model.States.StateIdentity();
                this.StateIdentity.ConvertFromCoreModel(action.StateIdentity);
            }
        }
    }
}
