namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DeploymentServerIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentServerIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 2, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity();
            coreModelObject.Name = this.Name;
            coreModelObject.Id = this.Id;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;
        }
    }
}
