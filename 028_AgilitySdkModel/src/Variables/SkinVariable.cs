namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.SkinVariable"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SkinVariable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinVariable : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.SkinVariable>
    {
        /// <summary>
        /// Gets or sets the variable identity.
        /// </summary>
        [DataMember(Name = "VariableIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity VariableIdentity { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the simple type.
        /// </summary>
        [DataMember(Name = "SimpleType", Order = 3, IsRequired = false)]
        public Int16 SimpleType { get; set; }

        /// <summary>
        /// Gets or sets the dynamic.
        /// </summary>
        [DataMember(Name = "Dynamic", Order = 4, IsRequired = false)]
        public bool Dynamic { get; set; }

        /// <summary>
        /// Gets or sets the variable type.
        /// </summary>
        [DataMember(Name = "VariableType", Order = 5, IsRequired = false)]
        public Int16 VariableType { get; set; }

        /// <summary>
        /// Gets or sets the variable value.
        /// </summary>
        [DataMember(Name = "VariableValue", Order = 6, IsRequired = false)]
        public object VariableValue { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.SkinVariable ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.SkinVariable();
            if (this.VariableIdentity != null)
            {
                coreModelObject.VariableIdentity = this.VariableIdentity.ConvertToCoreModel();
            }
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.SimpleType = (DalsaTix.Core.Model.Enumerations.SimpleVariableType)this.SimpleType;
            coreModelObject.Dynamic = this.Dynamic;
            coreModelObject.VariableType = (DalsaTix.Core.Model.Enumerations.VariableBaseType)this.VariableType;
            coreModelObject.VariableValue = this.VariableValue;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.SkinVariable coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.VariableIdentity != null)
            {
                this.VariableIdentity = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.VariableIdentity.ConvertFromCoreModel(coreModelObject.VariableIdentity);
            }
            this.DisplayName = coreModelObject.DisplayName;
            this.SimpleType = (Int16)coreModelObject.SimpleType;
            this.Dynamic = coreModelObject.Dynamic;
            this.VariableType = (Int16)coreModelObject.VariableType;
            this.VariableValue = coreModelObject.VariableValue;
        }
    }
}
