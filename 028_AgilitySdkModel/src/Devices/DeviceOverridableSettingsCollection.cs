namespace Agility.Sdk.Model.Devices
{
    using System.Runtime.Serialization;
    using Core = DalsaTix.Core.Model.Devices;
    /// <summary>
    /// Class used to represent a collection of DeviceOverridableSettings objects in the SDK.
    /// </summary>
    [CollectionDataContract(Name = "DeviceOverridableSettingsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeviceOverridableSettingsCollection : BaseCollection<DeviceOverridableSettings, Core.DeviceOverridableSettings>
    {
        /// <summary>
        /// Initializes the instance of the <see cref="DeviceOverridableSettingsCollection"/> class.
        /// </summary>
        public DeviceOverridableSettingsCollection()
        {
        }
    }
}
