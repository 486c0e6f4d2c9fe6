using System.Runtime.Serialization;
using DalsaTix.Common;
namespace DalsaTix.Core.Model.Devices
{
    /// <summary>
    /// DeviceLog, is used to maintain the Log for device OverrideSettings and Attributes.
    /// </summary>
    public class DeviceLog
    {
        /// <summary>
        /// OldPackageDataXml.
        /// </summary>
        [DataMember]
        public string OldPackageDataXml { get; set; }
        /// <summary>
        /// NewPackageDataXml.
        /// </summary>
        [DataMember]
        public string NewPackageDataXml { get; set; }
        /// <summary>
        /// OverridableSettings.
        /// </summary>
        [DataMember]
        public DeviceOverridableSettingsCollection OverridableSettings { get; set; }
        /// <summary>
        /// Constructor.
        /// </summary>
        public DeviceLog() { OverridableSettings = new DeviceOverridableSettingsCollection(); }
    }
}
