namespace Agility.Sdk.Model.Processes.Test
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.StateScriptAssertion"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "StateScriptAssertion", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateScriptAssertion : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.StateScriptAssertion>
    {
        /// <summary>
        /// Gets or sets the state identity.
        /// </summary>
        [DataMember(Name = "StateIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.States.StateIdentity StateIdentity { get; set; }

        /// <summary>
        /// Gets or sets the script assertion identity.
        /// </summary>
        [DataMember(Name = "ScriptAssertionIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Test.ScriptIdentity ScriptAssertionIdentity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the assertion type.
        /// </summary>
        [DataMember(Name = "AssertionType", Order = 4, IsRequired = false)]
        public Int16 AssertionType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.Test.StateScriptAssertion ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.Test.StateScriptAssertion();
            if (this.StateIdentity != null)
            {
                coreModelObject.StateIdentity = this.StateIdentity.ConvertToCoreModel();
            }
            if (this.ScriptAssertionIdentity != null)
            {
                coreModelObject.ScriptAssertionIdentity = this.ScriptAssertionIdentity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            coreModelObject.AssertionType = (DalsaTix.Core.Model.Enumerations.TestAssertionType)this.AssertionType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.StateScriptAssertion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.StateIdentity != null)
            {
                this.StateIdentity = new Agility.Sdk.Model.States.StateIdentity();
                this.StateIdentity.ConvertFromCoreModel(coreModelObject.StateIdentity);
            }
            if (coreModelObject.ScriptAssertionIdentity != null)
            {
                this.ScriptAssertionIdentity = new Agility.Sdk.Model.Processes.Test.ScriptIdentity();
                this.ScriptAssertionIdentity.ConvertFromCoreModel(coreModelObject.ScriptAssertionIdentity);
            }
            this.Description = coreModelObject.Description;
            this.AssertionType = (Int16)coreModelObject.AssertionType;
        }
    }
}
