namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.LicenseServers"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LicenseServers", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseServers : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseServers>
    {
        /// <summary>
        /// Gets or sets the primary license server.
        /// </summary>
        [DataMember(Name = "PrimaryLicenseServer", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.License.LicenseServer PrimaryLicenseServer { get; set; }

        /// <summary>
        /// Gets or sets the backup license server.
        /// </summary>
        [DataMember(Name = "BackupLicenseServer", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.License.LicenseServer BackupLicenseServer { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.LicenseServers ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.LicenseServers();
            if (this.PrimaryLicenseServer != null)
            {
                coreModelObject.PrimaryLicenseServer = this.PrimaryLicenseServer.ConvertToCoreModel();
            }
            if (this.BackupLicenseServer != null)
            {
                coreModelObject.BackupLicenseServer = this.BackupLicenseServer.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseServers coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.PrimaryLicenseServer != null)
            {
                this.PrimaryLicenseServer = new Agility.Sdk.Model.License.LicenseServer();
                this.PrimaryLicenseServer.ConvertFromCoreModel(coreModelObject.PrimaryLicenseServer);
            }
            if (coreModelObject.BackupLicenseServer != null)
            {
                this.BackupLicenseServer = new Agility.Sdk.Model.License.LicenseServer();
                this.BackupLicenseServer.ConvertFromCoreModel(coreModelObject.BackupLicenseServer);
            }
        }
    }
}
