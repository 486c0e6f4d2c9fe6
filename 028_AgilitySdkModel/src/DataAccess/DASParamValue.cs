namespace Agility.Sdk.Model.DataAccess
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DAS.DASParamValue"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DASParamValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DASParamValue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DAS.DASParamValue>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        [DataMember(Name = "Type", Order = 2, IsRequired = false)]
        public Int16 Type { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DAS.DASParamValue ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DAS.DASParamValue();
            coreModelObject.Name = this.Name;
            coreModelObject.Type = (DalsaTix.Core.Model.Enumerations.DASDataType)this.Type;
            coreModelObject.Value = this.Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DAS.DASParamValue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Type = (Int16)coreModelObject.Type;
            this.Value = coreModelObject.Value;
        }
    }
}
