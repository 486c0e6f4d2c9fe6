namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.LicenseVolumeThresholdSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LicenseVolumeThresholdSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseVolumeThresholdSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseVolumeThresholdSettings>
    {
        /// <summary>
        /// Gets or sets the full user count.
        /// </summary>
        [DataMember(Name = "FullUserCount", Order = 1, IsRequired = false)]
        public long FullUserCount { get; set; }

        /// <summary>
        /// Gets or sets the full user reserve count.
        /// </summary>
        [DataMember(Name = "FullUserReserveCount", Order = 2, IsRequired = false)]
        public long FullUserReserveCount { get; set; }

        /// <summary>
        /// Gets or sets the limited user count.
        /// </summary>
        [DataMember(Name = "LimitedUserCount", Order = 3, IsRequired = false)]
        public long LimitedUserCount { get; set; }

        /// <summary>
        /// Gets or sets the limited user reserve count.
        /// </summary>
        [DataMember(Name = "LimitedUserReserveCount", Order = 4, IsRequired = false)]
        public long LimitedUserReserveCount { get; set; }

        /// <summary>
        /// Gets or sets the page volume count.
        /// </summary>
        [DataMember(Name = "PageVolumeCount", Order = 5, IsRequired = false)]
        public long PageVolumeCount { get; set; }

        /// <summary>
        /// Gets or sets the page volume reserve count.
        /// </summary>
        [DataMember(Name = "PageVolumeReserveCount", Order = 6, IsRequired = false)]
        public long PageVolumeReserveCount { get; set; }

        /// <summary>
        /// Gets or sets the transformation page volume count.
        /// </summary>
        [DataMember(Name = "TransformationPageVolumeCount", Order = 7, IsRequired = false)]
        public long TransformationPageVolumeCount { get; set; }

        /// <summary>
        /// Gets or sets the transformation page volume reserve count.
        /// </summary>
        [DataMember(Name = "TransformationPageVolumeReserveCount", Order = 8, IsRequired = false)]
        public long TransformationPageVolumeReserveCount { get; set; }

        /// <summary>
        /// Gets or sets the system license expiration warning days.
        /// </summary>
        [DataMember(Name = "SystemLicenseExpirationWarningDays", Order = 9, IsRequired = false)]
        public int SystemLicenseExpirationWarningDays { get; set; }

        /// <summary>
        /// Gets or sets the lLMtoken volume count.
        /// </summary>
        [DataMember(Name = "LLMTokenVolumeCount", Order = 10, IsRequired = false)]
        public long LLMTokenVolumeCount { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.LicenseVolumeThresholdSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.LicenseVolumeThresholdSettings();
            coreModelObject.FullUserCount = this.FullUserCount;
            coreModelObject.FullUserReserveCount = this.FullUserReserveCount;
            coreModelObject.LimitedUserCount = this.LimitedUserCount;
            coreModelObject.LimitedUserReserveCount = this.LimitedUserReserveCount;
            coreModelObject.PageVolumeCount = this.PageVolumeCount;
            coreModelObject.PageVolumeReserveCount = this.PageVolumeReserveCount;
            coreModelObject.TransformationPageVolumeCount = this.TransformationPageVolumeCount;
            coreModelObject.TransformationPageVolumeReserveCount = this.TransformationPageVolumeReserveCount;
            coreModelObject.SystemLicenseExpirationWarningDays = this.SystemLicenseExpirationWarningDays;
            coreModelObject.LLMTokenVolumeCount = this.LLMTokenVolumeCount;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseVolumeThresholdSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FullUserCount = coreModelObject.FullUserCount;
            this.FullUserReserveCount = coreModelObject.FullUserReserveCount;
            this.LimitedUserCount = coreModelObject.LimitedUserCount;
            this.LimitedUserReserveCount = coreModelObject.LimitedUserReserveCount;
            this.PageVolumeCount = coreModelObject.PageVolumeCount;
            this.PageVolumeReserveCount = coreModelObject.PageVolumeReserveCount;
            this.TransformationPageVolumeCount = coreModelObject.TransformationPageVolumeCount;
            this.TransformationPageVolumeReserveCount = coreModelObject.TransformationPageVolumeReserveCount;
            this.SystemLicenseExpirationWarningDays = coreModelObject.SystemLicenseExpirationWarningDays;
            this.LLMTokenVolumeCount = coreModelObject.LLMTokenVolumeCount;
        }
    }
}
