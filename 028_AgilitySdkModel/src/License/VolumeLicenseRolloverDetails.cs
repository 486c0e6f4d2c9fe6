namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.VolumeLicenseRolloverDetails"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "VolumeLicenseRolloverDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VolumeLicenseRolloverDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.VolumeLicenseRolloverDetails>
    {
        /// <summary>
        /// Gets or sets the rollover id.
        /// </summary>
        [DataMember(Name = "RolloverId", Order = 1, IsRequired = false)]
        public int RolloverId { get; set; }

        /// <summary>
        /// Gets or sets the rollover units.
        /// </summary>
        [DataMember(Name = "RolloverUnits", Order = 2, IsRequired = false)]
        public long RolloverUnits { get; set; }

        /// <summary>
        /// Gets or sets the volume license count.
        /// </summary>
        [DataMember(Name = "VolumeLicenseCount", Order = 3, IsRequired = false)]
        public long VolumeLicenseCount { get; set; }

        /// <summary>
        /// Gets or sets the license server detail.
        /// </summary>
        [DataMember(Name = "LicenseServerDetail", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.License.LicenseServerDetails LicenseServerDetail { get; set; }

        /// <summary>
        /// Gets or sets the cached volume data.
        /// </summary>
        [DataMember(Name = "CachedVolumeData", Order = 5, IsRequired = false)]
        public string CachedVolumeData { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.VolumeLicenseRolloverDetails ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.VolumeLicenseRolloverDetails();
            coreModelObject.RolloverId = this.RolloverId;
            coreModelObject.RolloverUnits = this.RolloverUnits;
            coreModelObject.VolumeLicenseCount = this.VolumeLicenseCount;
            if (this.LicenseServerDetail != null)
            {
                coreModelObject.LicenseServerDetail = this.LicenseServerDetail.ConvertToCoreModel();
            }
            coreModelObject.CachedVolumeData = this.CachedVolumeData;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.VolumeLicenseRolloverDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.RolloverId = coreModelObject.RolloverId;
            this.RolloverUnits = coreModelObject.RolloverUnits;
            this.VolumeLicenseCount = coreModelObject.VolumeLicenseCount;
            if (coreModelObject.LicenseServerDetail != null)
            {
                this.LicenseServerDetail = new Agility.Sdk.Model.License.LicenseServerDetails();
                this.LicenseServerDetail.ConvertFromCoreModel(coreModelObject.LicenseServerDetail);
            }
            this.CachedVolumeData = coreModelObject.CachedVolumeData;
        }
    }
}
