namespace Agility.Sdk.Model.Devices
{
    using System.Runtime.Serialization;
    using Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using Core = DalsaTix.Core.Model.Devices;

    /// <summary>
    /// A device log object
    /// </summary>
    [DataContract(Name = "DeviceLog", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeviceLog : IExtensibleDataObject, ICoreModelConvertible<Core.DeviceLog>
    {
        /// <summary>
        /// Starts with an empty settings collection. The data contract serializer skips this
        /// constructor, so OverridableSettings is null after deserializing a message without it,
        /// which is why ConvertToCoreModel checks it.
        /// </summary>
        public DeviceLog()
        {
            this.OverridableSettings = new DeviceOverridableSettingsCollection();
        }

        /// <summary>
        /// Device package data collection in xml before the change
        /// </summary>
        [DataMember(Order = 0, Name = "OldPackageDataXml", IsRequired = false)]
        public string OldPackageDataXml { get; set; }

        /// <summary>
        /// Device package data collection in xml after the change
        /// </summary>
        [DataMember(Order = 1, Name = "NewPackageDataXml", IsRequired = false)]
        public string NewPackageDataXml { get; set; }

        /// <summary>
        /// The list of overridable settings of a device
        /// </summary>
        [DataMember(Order = 2, Name = "OverridableSettings", IsRequired = false)]
        public DeviceOverridableSettingsCollection OverridableSettings { get; set; }

        /// <summary>
        /// Extension data object used for managing serialized data not defined in the schema.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the object to its Core Model equivalent.
        /// </summary>
        /// <returns>Core Model equivalent of type DalsaTix.Core.Model.Devices.DeviceLog</returns>
        public Core.DeviceLog ConvertToCoreModel()
        {
            // The package XML strings are copied as they are, null included; they are not parsed
            // here.
            var coreModelObject = new Core.DeviceLog()
            {
                OldPackageDataXml = this.OldPackageDataXml,
                NewPackageDataXml = this.NewPackageDataXml
            };
            
            if (this.OverridableSettings != null)
            {
                // Converted settings are appended, in collection order, to whatever the core
                // object's collection already holds.
                foreach (var deviceOverridableSettings in this.OverridableSettings.ConvertToCoreModel())
                    coreModelObject.OverridableSettings.Add(deviceOverridableSettings);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Gets the data from Core Model equivalent.
        /// </summary>
        /// <param name="coreModelObject">Core Model equivalent object of type DalsaTix.Core.Model.Devices.DeviceLog</param>
        /// <remarks>Validates the Core Model equivalent object for not null.</remarks>
        public void ConvertFromCoreModel(Core.DeviceLog coreModelObject)
        {
            // A null argument stops the conversion before any property changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.OldPackageDataXml = coreModelObject.OldPackageDataXml;
            this.NewPackageDataXml = coreModelObject.NewPackageDataXml;

            this.OverridableSettings.ConvertFromCoreModel(coreModelObject.OverridableSettings);
        }

    }
}
