namespace Agility.Sdk.Model.Processes.Test
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.EventScriptAction"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EventScriptAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventScriptAction : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.EventScriptAction>
    {
        /// <summary>
        /// Gets or sets the event identity.
        /// </summary>
        [DataMember(Name = "EventIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Events.EventIdentity EventIdentity { get; set; }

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
        public DalsaTix.Core.Model.Processes.Test.EventScriptAction ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.Test.EventScriptAction();
            if (this.EventIdentity != null)
            {
                coreModelObject.EventIdentity = this.EventIdentity.ConvertToCoreModel();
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.EventScriptAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.EventIdentity != null)
            {
                this.EventIdentity = new Agility.Sdk.Model.Events.EventIdentity();
                this.EventIdentity.ConvertFromCoreModel(coreModelObject.EventIdentity);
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
