namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.LicenseServerSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LicenseServerSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseServerSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseServerSummary>
    {
        /// <summary>
        /// Gets or sets the server name.
        /// </summary>
        [DataMember(Name = "ServerName", Order = 1, IsRequired = false)]
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        [DataMember(Name = "Port", Order = 2, IsRequired = false)]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the boot guid.
        /// </summary>
        [DataMember(Name = "BootGuid", Order = 3, IsRequired = false)]
        public string BootGuid { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        [DataMember(Name = "SerialNumber", Order = 4, IsRequired = false)]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the product code.
        /// </summary>
        [DataMember(Name = "ProductCode", Order = 5, IsRequired = false)]
        public string ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(Name = "Version", Order = 6, IsRequired = false)]
        public int Version { get; set; }

        /// <summary>
        /// Gets or sets the activation checksum.
        /// </summary>
        [DataMember(Name = "ActivationChecksum", Order = 7, IsRequired = false)]
        public int ActivationChecksum { get; set; }

        /// <summary>
        /// Gets or sets the last unlock code.
        /// </summary>
        [DataMember(Name = "LastUnlockCode", Order = 8, IsRequired = false)]
        public int LastUnlockCode { get; set; }

        /// <summary>
        /// Gets or sets the is evaluation mode.
        /// </summary>
        [DataMember(Name = "IsEvaluationMode", Order = 9, IsRequired = false)]
        public bool IsEvaluationMode { get; set; }

        /// <summary>
        /// Gets or sets the expire soon warning.
        /// </summary>
        [DataMember(Name = "ExpireSoonWarning", Order = 10, IsRequired = false)]
        public string ExpireSoonWarning { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.LicenseServerSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.LicenseServerSummary();
            coreModelObject.ServerName = this.ServerName;
            coreModelObject.Port = this.Port;
            coreModelObject.BootGuid = this.BootGuid;
            coreModelObject.SerialNumber = this.SerialNumber;
            coreModelObject.ProductCode = this.ProductCode;
            coreModelObject.Version = this.Version;
            coreModelObject.ActivationChecksum = this.ActivationChecksum;
            coreModelObject.LastUnlockCode = this.LastUnlockCode;
            coreModelObject.IsEvaluationMode = this.IsEvaluationMode;
            coreModelObject.ExpireSoonWarning = this.ExpireSoonWarning;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseServerSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ServerName = coreModelObject.ServerName;
            this.Port = coreModelObject.Port;
            this.BootGuid = coreModelObject.BootGuid;
            this.SerialNumber = coreModelObject.SerialNumber;
            this.ProductCode = coreModelObject.ProductCode;
            this.Version = coreModelObject.Version;
            this.ActivationChecksum = coreModelObject.ActivationChecksum;
            this.LastUnlockCode = coreModelObject.LastUnlockCode;
            this.IsEvaluationMode = coreModelObject.IsEvaluationMode;
            this.ExpireSoonWarning = coreModelObject.ExpireSoonWarning;
        }
    }
}
