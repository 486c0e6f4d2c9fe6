namespace Agility.Sdk.Model.SpaPackages
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.DeployServerSetting"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DeployServerSetting", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeployServerSetting : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.DeployServerSetting>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.DeployServerSetting ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.SpaPackages.DeployServerSetting { Name = this.Name, Description = this.Description, Value = this.Value };
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.DeployServerSetting coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            this.Value = coreModelObject.Value;
        }
    }
}
