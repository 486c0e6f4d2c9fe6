namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.VolumeLicense"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "VolumeLicense", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VolumeLicense : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.VolumeLicense>
    {
        /// <summary>
        /// Gets or sets the license id.
        /// </summary>
        [DataMember(Name = "LicenseId", Order = 1, IsRequired = false)]
        public int LicenseId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the remaining.
        /// </summary>
        [DataMember(Name = "Remaining", Order = 3, IsRequired = false)]
        public long Remaining { get; set; }

        /// <summary>
        /// Gets or sets the full count.
        /// </summary>
        [DataMember(Name = "FullCount", Order = 4, IsRequired = false)]
        public long FullCount { get; set; }

        /// <summary>
        /// Gets or sets the renewal date.
        /// </summary>
        [DataMember(Name = "RenewalDate", Order = 5, IsRequired = false)]
        public System.DateTime? RenewalDate { get; set; }

        /// <summary>
        /// Gets or sets the expiration date.
        /// </summary>
        [DataMember(Name = "ExpirationDate", Order = 6, IsRequired = false)]
        public System.DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Gets or sets the used.
        /// </summary>
        [DataMember(Name = "Used", Order = 7, IsRequired = false)]
        public long Used { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        [DataMember(Name = "StartDate", Order = 8, IsRequired = false)]
        public System.DateTime? StartDate { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.VolumeLicense ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.VolumeLicense();
            coreModelObject.LicenseId = this.LicenseId;
            coreModelObject.Name = this.Name;
            coreModelObject.Remaining = this.Remaining;
            coreModelObject.FullCount = this.FullCount;
            coreModelObject.RenewalDate = this.RenewalDate;
            coreModelObject.ExpirationDate = this.ExpirationDate;
            coreModelObject.Used = this.Used;
            coreModelObject.StartDate = this.StartDate;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.VolumeLicense coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.LicenseId = coreModelObject.LicenseId;
            this.Name = coreModelObject.Name;
            this.Remaining = coreModelObject.Remaining;
            this.FullCount = coreModelObject.FullCount;
            this.RenewalDate = coreModelObject.RenewalDate;
            this.ExpirationDate = coreModelObject.ExpirationDate;
            this.Used = coreModelObject.Used;
            this.StartDate = coreModelObject.StartDate;
        }
    }
}
