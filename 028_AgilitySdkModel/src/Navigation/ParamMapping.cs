namespace Agility.Sdk.Model.Navigation
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Navigation.ParamMapping"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ParamMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ParamMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.ParamMapping>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "name", Order = 1, IsRequired = false)]
        public string name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "value", Order = 2, IsRequired = false)]
        public string value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Navigation.ParamMapping ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Navigation.ParamMapping();
            coreModelObject.name = this.name;
            coreModelObject.value = this.value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.ParamMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.name = coreModelObject.name;
            this.value = coreModelObject.value;
        }
    }
}
