namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.ProductLicenseServers"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProductLicenseServers", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProductLicenseServers : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.ProductLicenseServers>
    {
        /// <summary>
        /// Gets or sets the primary license server.
        /// </summary>
        [DataMember(Name = "PrimaryLicenseServer", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.License.LicenseDetails PrimaryLicenseServer { get; set; }

        /// <summary>
        /// Gets or sets the backup license server.
        /// </summary>
        [DataMember(Name = "BackupLicenseServer", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.License.LicenseDetails BackupLicenseServer { get; set; }

        /// <summary>
        /// Gets or sets the deployment.
        /// </summary>
        [DataMember(Name = "Deployment", Order = 3, IsRequired = false)]
        public string Deployment { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.ProductLicenseServers ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.ProductLicenseServers();
            if (this.PrimaryLicenseServer != null)
            {
                coreModelObject.PrimaryLicenseServer = this.PrimaryLicenseServer.ConvertToCoreModel();
            }
            if (this.BackupLicenseServer != null)
            {
                coreModelObject.BackupLicenseServer = this.BackupLicenseServer.ConvertToCoreModel();
            }
            coreModelObject.Deployment = this.Deployment;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.ProductLicenseServers coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.PrimaryLicenseServer != null)
            {
                this.PrimaryLicenseServer = new Agility.Sdk.Model.License.LicenseDetails();
                this.PrimaryLicenseServer.ConvertFromCoreModel(coreModelObject.PrimaryLicenseServer);
            }
            if (coreModelObject.BackupLicenseServer != null)
            {
                this.BackupLicenseServer = new Agility.Sdk.Model.License.LicenseDetails();
                this.BackupLicenseServer.ConvertFromCoreModel(coreModelObject.BackupLicenseServer);
            }
            this.Deployment = coreModelObject.Deployment;
        }
    }
}
