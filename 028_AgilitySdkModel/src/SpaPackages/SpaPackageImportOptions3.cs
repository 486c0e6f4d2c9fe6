namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions3"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SpaPackageImportOptions3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageImportOptions3 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions3>
    {
        /// <summary>
        /// Gets or sets the import form role members.
        /// </summary>
        [DataMember(Name = "ImportFormRoleMembers", Order = 1, IsRequired = false)]
        public bool ImportFormRoleMembers { get; set; }

        /// <summary>
        /// Gets or sets the import form security tokens.
        /// </summary>
        [DataMember(Name = "ImportFormSecurityTokens", Order = 2, IsRequired = false)]
        public bool ImportFormSecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets the import form security roles.
        /// </summary>
        [DataMember(Name = "ImportFormSecurityRoles", Order = 3, IsRequired = false)]
        public bool ImportFormSecurityRoles { get; set; }

        /// <summary>
        /// Gets or sets the import form web services.
        /// </summary>
        [DataMember(Name = "ImportFormWebServices", Order = 4, IsRequired = false)]
        public bool ImportFormWebServices { get; set; }

        /// <summary>
        /// Gets or sets the overwrite form global variables.
        /// </summary>
        [DataMember(Name = "OverwriteFormGlobalVariables", Order = 5, IsRequired = false)]
        public bool OverwriteFormGlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets the overwrite non versioned items.
        /// </summary>
        [DataMember(Name = "OverwriteNonVersionedItems", Order = 6, IsRequired = false)]
        public bool OverwriteNonVersionedItems { get; set; }

        /// <summary>
        /// Gets or sets the overwrite server variables.
        /// </summary>
        [DataMember(Name = "OverwriteServerVariables", Order = 7, IsRequired = false)]
        public bool OverwriteServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the spa package import type.
        /// </summary>
        [DataMember(Name = "SpaPackageImportType", Order = 8, IsRequired = false)]
        public Int16 SpaPackageImportType { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing devices.
        /// </summary>
        [DataMember(Name = "OverwriteExistingDevices", Order = 9, IsRequired = false)]
        public bool OverwriteExistingDevices { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing devices profiles.
        /// </summary>
        [DataMember(Name = "OverwriteExistingDevicesProfiles", Order = 10, IsRequired = false)]
        public bool OverwriteExistingDevicesProfiles { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing device settings.
        /// </summary>
        [DataMember(Name = "OverwriteExistingDeviceSettings", Order = 11, IsRequired = false)]
        public bool OverwriteExistingDeviceSettings { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions3 ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions3();
            coreModelObject.ImportFormRoleMembers = this.ImportFormRoleMembers;
            coreModelObject.ImportFormSecurityTokens = this.ImportFormSecurityTokens;
            coreModelObject.ImportFormSecurityRoles = this.ImportFormSecurityRoles;
            coreModelObject.ImportFormWebServices = this.ImportFormWebServices;
            coreModelObject.OverwriteFormGlobalVariables = this.OverwriteFormGlobalVariables;
            coreModelObject.OverwriteNonVersionedItems = this.OverwriteNonVersionedItems;
            coreModelObject.OverwriteServerVariables = this.OverwriteServerVariables;
            coreModelObject.SpaPackageImportType = (DalsaTix.Core.Model.Enumerations.SpaPackageImportType)this.SpaPackageImportType;
            coreModelObject.OverwriteExistingDevices = this.OverwriteExistingDevices;
            coreModelObject.OverwriteExistingDevicesProfiles = this.OverwriteExistingDevicesProfiles;
            coreModelObject.OverwriteExistingDeviceSettings = this.OverwriteExistingDeviceSettings;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions3 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ImportFormRoleMembers = coreModelObject.ImportFormRoleMembers;
            this.ImportFormSecurityTokens = coreModelObject.ImportFormSecurityTokens;
            this.ImportFormSecurityRoles = coreModelObject.ImportFormSecurityRoles;
            this.ImportFormWebServices = coreModelObject.ImportFormWebServices;
            this.OverwriteFormGlobalVariables = coreModelObject.OverwriteFormGlobalVariables;
            this.OverwriteNonVersionedItems = coreModelObject.OverwriteNonVersionedItems;
            this.OverwriteServerVariables = coreModelObject.OverwriteServerVariables;
            this.SpaPackageImportType = (Int16)coreModelObject.SpaPackageImportType;
            this.OverwriteExistingDevices = coreModelObject.OverwriteExistingDevices;
            this.OverwriteExistingDevicesProfiles = coreModelObject.OverwriteExistingDevicesProfiles;
            this.OverwriteExistingDeviceSettings = coreModelObject.OverwriteExistingDeviceSettings;
        }
    }
}
