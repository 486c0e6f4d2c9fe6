namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.LicenseSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LicenseSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseSettings>
    {
        /// <summary>
        /// Gets or sets the backup product licenses.
        /// </summary>
        [DataMember(Name = "BackupProductLicenses", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Server.ProductLicenses BackupProductLicenses { get; set; }

        /// <summary>
        /// Gets or sets the primary product licenses.
        /// </summary>
        [DataMember(Name = "PrimaryProductLicenses", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Server.ProductLicenses PrimaryProductLicenses { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.LicenseSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.LicenseSettings();
            if (this.BackupProductLicenses != null)
            {
                coreModelObject.BackupProductLicenses = this.BackupProductLicenses.ConvertToCoreModel();
            }
            if (this.PrimaryProductLicenses != null)
            {
                coreModelObject.PrimaryProductLicenses = this.PrimaryProductLicenses.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.BackupProductLicenses != null)
            {
                this.BackupProductLicenses = new Agility.Sdk.Model.Server.ProductLicenses();
                this.BackupProductLicenses.ConvertFromCoreModel(coreModelObject.BackupProductLicenses);
            }
            if (coreModelObject.PrimaryProductLicenses != null)
            {
                this.PrimaryProductLicenses = new Agility.Sdk.Model.Server.ProductLicenses();
                this.PrimaryProductLicenses.ConvertFromCoreModel(coreModelObject.PrimaryProductLicenses);
            }
        }
    }
}
