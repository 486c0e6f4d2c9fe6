using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Devices
{
    /// <summary>
    /// DeviceOverridableSettingsCollection
    /// </summary>
    [CollectionDataContract]
    public class DeviceOverridableSettingsCollection : BaseCollection<DeviceOverridableSettings>
    {
    }
}
