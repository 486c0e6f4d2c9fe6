namespace Agility.Sdk.Model.Processes.Test
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.StateScriptAction"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "StateScriptAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateScriptAction : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.StateScriptAction>
    {
        /// <summary>
        /// Gets or sets the state identity.
        /// </summary>
        [DataMember(Name = "StateIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.States.StateIdentity StateIdentity { get; set; }

        /// <summary>
        /// Gets or sets the script node identity.
        /// </summary>
        [DataMember(Name = "ScriptNodeIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Test.ScriptIdentity ScriptNodeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the action type.
        /// </summary>
        [DataMember(Name = "ActionType", Order = 3, IsRequired = false)]
        public Int16 ActionType { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the parent processes.
        /// </summary>
        [DataMember(Name = "ParentProcesses", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentityCollection ParentProcesses { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.Test.StateScriptAction ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.Test.StateScriptAction();
            if (this.StateIdentity != null)
            {
                coreModelObject.StateIdentity = this.StateIdentity.ConvertToCoreModel();
            }
            if (this.ScriptNodeIdentity != null)
            {
                coreModelObject.ScriptNodeIdentity = this.ScriptNodeIdentity.ConvertToCoreModel();
            }
            coreModelObject.ActionType = (DalsaTix.Core.Model.Enumerations.TestActionType)this.ActionType;
            coreModelObject.Description = this.Description;
            if (this.ParentProcesses != null)
            {
                coreModelObject.ParentProcesses = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                this.ParentProcesses.ConvertCollectionToCoreModel(coreModelObject.ParentProcesses);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.StateScriptAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.StateIdentity != null)
            {
                this.StateIdentity = new Agility.Sdk.Model.States.StateIdentity();
                this.StateIdentity.ConvertFromCoreModel(coreModelObject.StateIdentity);
            }
            if (coreModelObject.ScriptNodeIdentity != null)
            {
                this.ScriptNodeIdentity = new Agility.Sdk.Model.Processes.Test.ScriptIdentity();
                this.ScriptNodeIdentity.ConvertFromCoreModel(coreModelObject.ScriptNodeIdentity);
            }
            this.ActionType = (Int16)coreModelObject.ActionType;
            this.Description = coreModelObject.Description;
            if (coreModelObject.ParentProcesses != null)
            {
                this.ParentProcesses = new Agility.Sdk.Model.Processes.ProcessIdentityCollection();
                this.ParentProcesses.ConvertFromCoreModel(coreModelObject.ParentProcesses);
            }
        }
    }
}
