namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.ProductLicenseSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProductLicenseSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProductLicenseSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.ProductLicenseSettings>
    {
        /// <summary>
        /// Gets or sets the number of users.
        /// </summary>
        [DataMember(Name = "NumberOfUsers", Order = 1, IsRequired = false)]
        public int NumberOfUsers { get; set; }

        /// <summary>
        /// Gets or sets the development license.
        /// </summary>
        [DataMember(Name = "DevelopmentLicense", Order = 2, IsRequired = false)]
        public bool DevelopmentLicense { get; set; }

        /// <summary>
        /// Gets or sets the validity period in months.
        /// </summary>
        [DataMember(Name = "ValidityPeriodInMonths", Order = 3, IsRequired = false)]
        public int ValidityPeriodInMonths { get; set; }

        /// <summary>
        /// Gets or sets the installation type.
        /// </summary>
        [DataMember(Name = "InstallationType", Order = 4, IsRequired = false)]
        public Int16 InstallationType { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        [DataMember(Name = "StartDate", Order = 5, IsRequired = false)]
        public System.DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        [DataMember(Name = "SerialNumber", Order = 6, IsRequired = false)]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the product code.
        /// </summary>
        [DataMember(Name = "ProductCode", Order = 7, IsRequired = false)]
        public string ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the machine id.
        /// </summary>
        [DataMember(Name = "MachineId", Order = 8, IsRequired = false)]
        public string MachineId { get; set; }

        /// <summary>
        /// Gets or sets the server version.
        /// </summary>
        [DataMember(Name = "ServerVersion", Order = 9, IsRequired = false)]
        public string ServerVersion { get; set; }

        /// <summary>
        /// Gets or sets the server boot guid.
        /// </summary>
        [DataMember(Name = "ServerBootGuid", Order = 10, IsRequired = false)]
        public string ServerBootGuid { get; set; }

        /// <summary>
        /// Gets or sets the activation code.
        /// </summary>
        [DataMember(Name = "ActivationCode", Order = 11, IsRequired = false)]
        public string ActivationCode { get; set; }

        /// <summary>
        /// Gets or sets the automatic activation.
        /// </summary>
        [DataMember(Name = "AutomaticActivation", Order = 12, IsRequired = false)]
        public bool AutomaticActivation { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.ProductLicenseSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.ProductLicenseSettings();
            coreModelObject.NumberOfUsers = this.NumberOfUsers;
            coreModelObject.DevelopmentLicense = this.DevelopmentLicense;
            coreModelObject.ValidityPeriodInMonths = this.ValidityPeriodInMonths;
            coreModelObject.InstallationType = (DalsaTix.Core.Model.Enumerations.InstallationType)this.InstallationType;
            coreModelObject.StartDate = this.StartDate;
            coreModelObject.SerialNumber = this.SerialNumber;
            coreModelObject.ProductCode = this.ProductCode;
            coreModelObject.MachineId = this.MachineId;
            coreModelObject.ServerVersion = this.ServerVersion;
            coreModelObject.ServerBootGuid = this.ServerBootGuid;
            coreModelObject.ActivationCode = this.ActivationCode;
            coreModelObject.AutomaticActivation = this.AutomaticActivation;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.ProductLicenseSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.NumberOfUsers = coreModelObject.NumberOfUsers;
            this.DevelopmentLicense = coreModelObject.DevelopmentLicense;
            this.ValidityPeriodInMonths = coreModelObject.ValidityPeriodInMonths;
            this.InstallationType = (Int16)coreModelObject.InstallationType;
            this.StartDate = coreModelObject.StartDate;
            this.SerialNumber = coreModelObject.SerialNumber;
            this.ProductCode = coreModelObject.ProductCode;
            this.MachineId = coreModelObject.MachineId;
            this.ServerVersion = coreModelObject.ServerVersion;
            this.ServerBootGuid = coreModelObject.ServerBootGuid;
            this.ActivationCode = coreModelObject.ActivationCode;
            this.AutomaticActivation = coreModelObject.AutomaticActivation;
        }
    }
}
