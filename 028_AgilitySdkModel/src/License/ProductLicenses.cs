namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.ProductLicenses"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProductLicenses", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProductLicenses : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.ProductLicenses>
    {
        /// <summary>
        /// Gets or sets the system license collection.
        /// </summary>
        [DataMember(Name = "SystemLicenseCollection", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.License.SystemLicenseCollection SystemLicenseCollection { get; set; }

        /// <summary>
        /// Gets or sets the station license collection.
        /// </summary>
        [DataMember(Name = "StationLicenseCollection", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.License.StationLicenseCollection StationLicenseCollection { get; set; }

        /// <summary>
        /// Gets or sets the volume license collection.
        /// </summary>
        [DataMember(Name = "VolumeLicenseCollection", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.License.VolumeLicenseCollection VolumeLicenseCollection { get; set; }

        /// <summary>
        /// Gets or sets the license details.
        /// </summary>
        [DataMember(Name = "LicenseDetails", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Interfaces.Services.ProductLicenseSettings LicenseDetails { get; set; }

        /// <summary>
        /// Gets or sets the is system session id.
        /// </summary>
        [DataMember(Name = "IsSystemSessionId", Order = 5, IsRequired = false)]
        public bool IsSystemSessionId { get; set; }

        /// <summary>
        /// Gets or sets the is limited user system session id.
        /// </summary>
        [DataMember(Name = "IsLimitedUserSystemSessionId", Order = 6, IsRequired = false)]
        public bool IsLimitedUserSystemSessionId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.ProductLicenses ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.ProductLicenses();
            if (this.SystemLicenseCollection != null)
            {
                coreModelObject.SystemLicenseCollection = new DalsaTix.Core.Model.Licensing.SystemLicenseCollection();
                this.SystemLicenseCollection.ConvertCollectionToCoreModel(coreModelObject.SystemLicenseCollection);
            }
            if (this.StationLicenseCollection != null)
            {
                coreModelObject.StationLicenseCollection = new DalsaTix.Core.Model.Licensing.StationLicenseCollection();
                this.StationLicenseCollection.ConvertCollectionToCoreModel(coreModelObject.StationLicenseCollection);
            }
            if (this.VolumeLicenseCollection != null)
            {
                coreModelObject.VolumeLicenseCollection = new DalsaTix.Core.Model.Licensing.VolumeLicenseCollection();
                this.VolumeLicenseCollection.ConvertCollectionToCoreModel(coreModelObject.VolumeLicenseCollection);
            }
            if (this.LicenseDetails != null)
            {
                coreModelObject.LicenseDetails = this.LicenseDetails.ConvertToCoreModel();
            }
            coreModelObject.IsSystemSessionId = this.IsSystemSessionId;
            coreModelObject.IsLimitedUserSystemSessionId = this.IsLimitedUserSystemSessionId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.ProductLicenses coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SystemLicenseCollection != null)
            {
                this.SystemLicenseCollection = new Agility.Sdk.Model.License.SystemLicenseCollection();
                this.SystemLicenseCollection.ConvertFromCoreModel(coreModelObject.SystemLicenseCollection);
            }
            if (coreModelObject.StationLicenseCollection != null)
            {
                this.StationLicenseCollection = new Agility.Sdk.Model.License.StationLicenseCollection();
                this.StationLicenseCollection.ConvertFromCoreModel(coreModelObject.StationLicenseCollection);
            }
            if (coreModelObject.VolumeLicenseCollection != null)
            {
                this.VolumeLicenseCollection = new Agility.Sdk.Model.License.VolumeLicenseCollection();
                this.VolumeLicenseCollection.ConvertFromCoreModel(coreModelObject.VolumeLicenseCollection);
            }
            if (coreModelObject.LicenseDetails != null)
            {
                this.LicenseDetails = new Agility.Sdk.Model.Interfaces.Services.ProductLicenseSettings();
                this.LicenseDetails.ConvertFromCoreModel(coreModelObject.LicenseDetails);
            }
            this.IsSystemSessionId = coreModelObject.IsSystemSessionId;
            this.IsLimitedUserSystemSessionId = coreModelObject.IsLimitedUserSystemSessionId;
        }
    }
}
