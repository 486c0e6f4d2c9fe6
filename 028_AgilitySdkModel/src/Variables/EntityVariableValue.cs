namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.EntityVariableValue"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EntityVariableValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityVariableValue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.EntityVariableValue>
    {
        /// <summary>
        /// Gets or sets the definition ID.
        /// </summary>
        [DataMember(Name = "DefinitionID", Order = 1, IsRequired = false)]
        public string DefinitionID { get; set; }

        /// <summary>
        /// Gets or sets the instance ID.
        /// </summary>
        [DataMember(Name = "InstanceID", Order = 2, IsRequired = false)]
        public string InstanceID { get; set; }

        /// <summary>
        /// Gets or sets the is previous value.
        /// </summary>
        [DataMember(Name = "IsPreviousValue", Order = 3, IsRequired = false)]
        public bool IsPreviousValue { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.EntityVariableValue ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.EntityVariableValue();
            coreModelObject.DefinitionID = this.DefinitionID;
            coreModelObject.InstanceID = this.InstanceID;
            coreModelObject.IsPreviousValue = this.IsPreviousValue;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.EntityVariableValue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DefinitionID = coreModelObject.DefinitionID;
            this.InstanceID = coreModelObject.InstanceID;
            this.IsPreviousValue = coreModelObject.IsPreviousValue;
        }
    }
}
