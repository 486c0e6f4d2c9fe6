namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.LicenseServerInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LicenseServerInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseServerInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseServerInfo>
    {
        /// <summary>
        /// Gets or sets the server date.
        /// </summary>
        [DataMember(Name = "ServerDate", Order = 1, IsRequired = false)]
        public System.DateTime ServerDate { get; set; }

        /// <summary>
        /// Gets or sets the server date exception.
        /// </summary>
        [DataMember(Name = "ServerDateException", Order = 2, IsRequired = false)]
        public System.Exception ServerDateException { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(Name = "Version", Order = 3, IsRequired = false)]
        public int Version { get; set; }

        /// <summary>
        /// Gets or sets the version exception.
        /// </summary>
        [DataMember(Name = "VersionException", Order = 4, IsRequired = false)]
        public System.Exception VersionException { get; set; }

        /// <summary>
        /// Gets or sets the is evaluation mode.
        /// </summary>
        [DataMember(Name = "IsEvaluationMode", Order = 5, IsRequired = false)]
        public bool IsEvaluationMode { get; set; }

        /// <summary>
        /// Gets or sets the is evaluation mode exception.
        /// </summary>
        [DataMember(Name = "IsEvaluationModeException", Order = 6, IsRequired = false)]
        public System.Exception IsEvaluationModeException { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        [DataMember(Name = "SerialNumber", Order = 7, IsRequired = false)]
        public int SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the serial number exception.
        /// </summary>
        [DataMember(Name = "SerialNumberException", Order = 8, IsRequired = false)]
        public System.Exception SerialNumberException { get; set; }

        /// <summary>
        /// Gets or sets the display serial number.
        /// </summary>
        [DataMember(Name = "DisplaySerialNumber", Order = 9, IsRequired = false)]
        public string DisplaySerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the display serial number exception.
        /// </summary>
        [DataMember(Name = "DisplaySerialNumberException", Order = 10, IsRequired = false)]
        public System.Exception DisplaySerialNumberException { get; set; }

        /// <summary>
        /// Gets or sets the real display serial number.
        /// </summary>
        [DataMember(Name = "RealDisplaySerialNumber", Order = 11, IsRequired = false)]
        public string RealDisplaySerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the real display serial number exception.
        /// </summary>
        [DataMember(Name = "RealDisplaySerialNumberException", Order = 12, IsRequired = false)]
        public System.Exception RealDisplaySerialNumberException { get; set; }

        /// <summary>
        /// Gets or sets the machine id.
        /// </summary>
        [DataMember(Name = "MachineId", Order = 13, IsRequired = false)]
        public string MachineId { get; set; }

        /// <summary>
        /// Gets or sets the machine id exception.
        /// </summary>
        [DataMember(Name = "MachineIdException", Order = 14, IsRequired = false)]
        public System.Exception MachineIdException { get; set; }

        /// <summary>
        /// Gets or sets the product code.
        /// </summary>
        [DataMember(Name = "ProductCode", Order = 15, IsRequired = false)]
        public string ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the product code exception.
        /// </summary>
        [DataMember(Name = "ProductCodeException", Order = 16, IsRequired = false)]
        public System.Exception ProductCodeException { get; set; }

        /// <summary>
        /// Gets or sets the activation checksum.
        /// </summary>
        [DataMember(Name = "ActivationChecksum", Order = 17, IsRequired = false)]
        public int ActivationChecksum { get; set; }

        /// <summary>
        /// Gets or sets the activation checksum exception.
        /// </summary>
        [DataMember(Name = "ActivationChecksumException", Order = 18, IsRequired = false)]
        public System.Exception ActivationChecksumException { get; set; }

        /// <summary>
        /// Gets or sets the licenses information exception.
        /// </summary>
        [DataMember(Name = "LicensesInformationException", Order = 19, IsRequired = false)]
        public System.Exception LicensesInformationException { get; set; }

        /// <summary>
        /// Gets or sets the license names.
        /// </summary>
        [DataMember(Name = "LicenseNames", Order = 20, IsRequired = false)]
        public System.Collections.Generic.Dictionary<int, string> LicenseNames { get; set; }

        /// <summary>
        /// Gets or sets the license names exception.
        /// </summary>
        [DataMember(Name = "LicenseNamesException", Order = 21, IsRequired = false)]
        public System.Exception LicenseNamesException { get; set; }

        /// <summary>
        /// Gets or sets the expire soon warning.
        /// </summary>
        [DataMember(Name = "ExpireSoonWarning", Order = 22, IsRequired = false)]
        public string ExpireSoonWarning { get; set; }

        /// <summary>
        /// Gets or sets the expire soon warning exception.
        /// </summary>
        [DataMember(Name = "ExpireSoonWarningException", Order = 23, IsRequired = false)]
        public System.Exception ExpireSoonWarningException { get; set; }

        /// <summary>
        /// Gets or sets the last unlock code.
        /// </summary>
        [DataMember(Name = "LastUnlockCode", Order = 24, IsRequired = false)]
        public int LastUnlockCode { get; set; }

        /// <summary>
        /// Gets or sets the last unlock code exception.
        /// </summary>
        [DataMember(Name = "LastUnlockCodeException", Order = 25, IsRequired = false)]
        public System.Exception LastUnlockCodeException { get; set; }

        /// <summary>
        /// Gets or sets the hosts.
        /// </summary>
        [DataMember(Name = "Hosts", Order = 26, IsRequired = false)]
        public System.Collections.Generic.List<string> Hosts { get; set; }

        /// <summary>
        /// Gets or sets the hosts exception.
        /// </summary>
        [DataMember(Name = "HostsException", Order = 27, IsRequired = false)]
        public System.Exception HostsException { get; set; }

        /// <summary>
        /// Gets or sets the background exception.
        /// </summary>
        [DataMember(Name = "BackgroundException", Order = 28, IsRequired = false)]
        public System.Exception BackgroundException { get; set; }

        /// <summary>
        /// Gets or sets the activation code version.
        /// </summary>
        [DataMember(Name = "ActivationCodeVersion", Order = 29, IsRequired = false)]
        public string ActivationCodeVersion { get; set; }

        /// <summary>
        /// Gets or sets the activation code version exception.
        /// </summary>
        [DataMember(Name = "ActivationCodeVersionException", Order = 30, IsRequired = false)]
        public System.Exception ActivationCodeVersionException { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.LicenseServerInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.LicenseServerInfo();
            coreModelObject.ServerDate = this.ServerDate;
            coreModelObject.ServerDateException = this.ServerDateException;
            coreModelObject.Version = this.Version;
            coreModelObject.VersionException = this.VersionException;
            coreModelObject.IsEvaluationMode = this.IsEvaluationMode;
            coreModelObject.IsEvaluationModeException = this.IsEvaluationModeException;
            coreModelObject.SerialNumber = this.SerialNumber;
            coreModelObject.SerialNumberException = this.SerialNumberException;
            coreModelObject.DisplaySerialNumber = this.DisplaySerialNumber;
            coreModelObject.DisplaySerialNumberException = this.DisplaySerialNumberException;
            coreModelObject.RealDisplaySerialNumber = this.RealDisplaySerialNumber;
            coreModelObject.RealDisplaySerialNumberException = this.RealDisplaySerialNumberException;
            coreModelObject.MachineId = this.MachineId;
            coreModelObject.MachineIdException = this.MachineIdException;
            coreModelObject.ProductCode = this.ProductCode;
            coreModelObject.ProductCodeException = this.ProductCodeException;
            coreModelObject.ActivationChecksum = this.ActivationChecksum;
            coreModelObject.ActivationChecksumException = this.ActivationChecksumException;
            coreModelObject.LicensesInformationException = this.LicensesInformationException;
            coreModelObject.LicenseNames = this.LicenseNames;
            coreModelObject.LicenseNamesException = this.LicenseNamesException;
            coreModelObject.ExpireSoonWarning = this.ExpireSoonWarning;
            coreModelObject.ExpireSoonWarningException = this.ExpireSoonWarningException;
            coreModelObject.LastUnlockCode = this.LastUnlockCode;
            coreModelObject.LastUnlockCodeException = this.LastUnlockCodeException;
            coreModelObject.Hosts = this.Hosts;
            coreModelObject.HostsException = this.HostsException;
            coreModelObject.BackgroundException = this.BackgroundException;
            coreModelObject.ActivationCodeVersion = this.ActivationCodeVersion;
            coreModelObject.ActivationCodeVersionException = this.ActivationCodeVersionException;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseServerInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ServerDate = coreModelObject.ServerDate;
            this.ServerDateException = coreModelObject.ServerDateException;
            this.Version = coreModelObject.Version;
            this.VersionException = coreModelObject.VersionException;
            this.IsEvaluationMode = coreModelObject.IsEvaluationMode;
            this.IsEvaluationModeException = coreModelObject.IsEvaluationModeException;
            this.SerialNumber = coreModelObject.SerialNumber;
            this.SerialNumberException = coreModelObject.SerialNumberException;
            this.DisplaySerialNumber = coreModelObject.DisplaySerialNumber;
            this.DisplaySerialNumberException = coreModelObject.DisplaySerialNumberException;
            this.RealDisplaySerialNumber = coreModelObject.RealDisplaySerialNumber;
            this.RealDisplaySerialNumberException = coreModelObject.RealDisplaySerialNumberException;
            this.MachineId = coreModelObject.MachineId;
            this.MachineIdException = coreModelObject.MachineIdException;
            this.ProductCode = coreModelObject.ProductCode;
            this.ProductCodeException = coreModelObject.ProductCodeException;
            this.ActivationChecksum = coreModelObject.ActivationChecksum;
            this.ActivationChecksumException = coreModelObject.ActivationChecksumException;
            this.LicensesInformationException = coreModelObject.LicensesInformationException;
            this.LicenseNames = coreModelObject.LicenseNames;
            this.LicenseNamesException = coreModelObject.LicenseNamesException;
            this.ExpireSoonWarning = coreModelObject.ExpireSoonWarning;
            this.ExpireSoonWarningException = coreModelObject.ExpireSoonWarningException;
            this.LastUnlockCode = coreModelObject.LastUnlockCode;
            this.LastUnlockCodeException = coreModelObject.LastUnlockCodeException;
            this.Hosts = coreModelObject.Hosts;
            this.HostsException = coreModelObject.HostsException;
            this.BackgroundException = coreModelObject.BackgroundException;
            this.ActivationCodeVersion = coreModelObject.ActivationCodeVersion;
            this.ActivationCodeVersionException = coreModelObject.ActivationCodeVersionException;
        }
    }
}
