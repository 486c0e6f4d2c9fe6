namespace Agility.Sdk.Model.Tenants
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tenants.AdditionalDeployment"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AdditionalDeployment", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AdditionalDeployment : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.AdditionalDeployment>
    {
        /// <summary>
        /// Gets or sets the host name.
        /// </summary>
        [DataMember(Name = "HostName", Order = 1, IsRequired = false)]
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        [DataMember(Name = "ProductVersion", Order = 2, IsRequired = false)]
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the environment identity collection.
        /// </summary>
        [DataMember(Name = "EnvironmentIdentityCollection", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Tenants.EnvironmentIdentityCollection EnvironmentIdentityCollection { get; set; }

        /// <summary>
        /// Gets or sets the product license settings.
        /// </summary>
        [DataMember(Name = "ProductLicenseSettings", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Rest.Tenants.TenantLicense ProductLicenseSettings { get; set; }

        /// <summary>
        /// Gets or sets the core worker service profile id.
        /// </summary>
        [DataMember(Name = "CoreWorkerServiceProfileId", Order = 5, IsRequired = false)]
        public string CoreWorkerServiceProfileId { get; set; }

        /// <summary>
        /// Gets or sets the trans server service profile id.
        /// </summary>
        [DataMember(Name = "TransServerServiceProfileId", Order = 6, IsRequired = false)]
        public string TransServerServiceProfileId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.AdditionalDeployment ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tenants.AdditionalDeployment();
            coreModelObject.HostName = this.HostName;
            coreModelObject.ProductVersion = this.ProductVersion;
            if (this.EnvironmentIdentityCollection != null)
            {
                coreModelObject.EnvironmentIdentityCollection = new DalsaTix.Core.Model.Tenants.EnvironmentIdentityCollection();
                this.EnvironmentIdentityCollection.ConvertCollectionToCoreModel(coreModelObject.EnvironmentIdentityCollection);
            }
            if (this.ProductLicenseSettings != null)
            {
                coreModelObject.ProductLicenseSettings = this.ProductLicenseSettings.ConvertToCoreModel();
            }
            coreModelObject.CoreWorkerServiceProfileId = this.CoreWorkerServiceProfileId;
            coreModelObject.TransServerServiceProfileId = this.TransServerServiceProfileId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.AdditionalDeployment coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.HostName = coreModelObject.HostName;
            this.ProductVersion = coreModelObject.ProductVersion;
            if (coreModelObject.EnvironmentIdentityCollection != null)
            {
                this.EnvironmentIdentityCollection = new Agility.Sdk.Model.Tenants.EnvironmentIdentityCollection();
                this.EnvironmentIdentityCollection.ConvertFromCoreModel(coreModelObject.EnvironmentIdentityCollection);
            }
            if (coreModelObject.ProductLicenseSettings != null)
            {
                this.ProductLicenseSettings = new Agility.Sdk.Model.Rest.Tenants.TenantLicense();
                this.ProductLicenseSettings.ConvertFromCoreModel(coreModelObject.ProductLicenseSettings);
            }
            this.CoreWorkerServiceProfileId = coreModelObject.CoreWorkerServiceProfileId;
            this.TransServerServiceProfileId = coreModelObject.TransServerServiceProfileId;
        }
    }
}
