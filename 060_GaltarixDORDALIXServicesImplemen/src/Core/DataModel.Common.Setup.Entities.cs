using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Helpers;
using Newtonsoft.Json;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;

namespace Galtarix.DORDALIX.DataModel.Common
{
    /// <summary>
    /// Base of the stored entities that have a unique name.
    /// </summary>
    public abstract class ModelObjectWithName : Galtarix.DORDALIX.DataModel.WCF.Administrative.SyncableDataModel
    {
        public string Name { get; set; }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    /// <summary>
    /// A configured destination (the type of the export and its options).
    /// </summary>
    public class Destination : ModelObjectWithName
    {
        /// <summary>
        /// The destination type of a shortcut in the RESTful device API.
        /// </summary>
        public const int DESTINATION_TYPE_SHORTCUT = 1;

        public string UniqueTypeName { get; set; }
        public IList<string> AssociatedGroups { get; set; }
        public IList<Profile> AssociatedProfiles { get; set; }

        /// <summary>
        /// The destination options (DestinationOptionsXml) as XML.
        /// </summary>
        public string Options { get; set; }

        public int Version { get; set; }
        public ScanSettingsXml ScanSetting { get; set; }
        public ExportSettingsXml ExportSetting { get; set; }

        [JsonIgnore]
        public DestinationOptionsXml DestinationOptions
        {
            get { return string.IsNullOrEmpty(Options) ? new DestinationOptionsXml() : XmlSerializerUtil.FromXmlDataContract<DestinationOptionsXml>(Options); }
        }
    }

    /// <summary>
    /// A registered device (MFP, mobile device or thin client).
    /// </summary>
    public class Device : ModelObject
    {
        public string DeviceID { get; set; }
        public DeviceType DeviceType { get; set; }
        public bool IsMobile { get; set; }
        public string Vendor { get; set; }
        public string Model { get; set; }
        public string DeviceName { get; set; }
        public string HostName { get; set; }
        public string MacAddress { get; set; }
        public string IPAddress { get; set; }
        public Profile Profile { get; set; }
        public bool Licensed { get; set; }
        public DeviceLicenseType LicenseModel { get; set; }
        public bool RequiresCanonLicense { get; set; }
        public DateTime? ActivatedTime { get; set; }
        public DateTime AccessedTime { get; set; }
        public string CreatedBy { get; set; }

        /// <summary>
        /// The device options (DeviceOptionsXml) as XML.
        /// </summary>
        public string Options { get; set; }
    }

    /// <summary>
    /// A shortcut: a destination with preset index fields and settings. A personal shortcut has a
    /// parent shortcut and its owner's identity as namespace.
    /// </summary>
    public class Shortcut : ModelObjectWithName
    {
        /// <summary>
        /// The destination type of a shortcut in the RESTful device API.
        /// </summary>
        public const int DESTINATION_TYPE_SHORTCUT = Destination.DESTINATION_TYPE_SHORTCUT;

        public string DisplayName { get; set; }
        public string Namespace { get; set; }
        public Destination Destination { get; set; }
        public Shortcut ParentShortcut { get; set; }
        public IList<string> AssociatedGroups { get; set; }
        public IList<Profile> AssociatedProfiles { get; set; }
        public int Version { get; set; }

        /// <summary>
        /// The shortcut options (ShortcutOptionsXml) as XML.
        /// </summary>
        public string Options { get; set; }

        public ScanSettingsXml ScanSetting { get; set; }
        public ExportSettingsXml ExportSetting { get; set; }

        [JsonIgnore]
        public ShortcutOptionsXml ShortcutOptions
        {
            get { return string.IsNullOrEmpty(Options) ? new ShortcutOptionsXml() : XmlSerializerUtil.FromXmlDataContract<ShortcutOptionsXml>(Options); }
        }
    }

    /// <summary>
    /// A device profile: what the devices that use it may show.
    /// </summary>
    public class Profile : ModelObjectWithName
    {
        public bool AllowLogon { get; set; }

        /// <summary>
        /// The profile options (ProfileOptionsXml) as XML.
        /// </summary>
        public string ProfileOptionsXml { get; set; }

        public IList<string> AssociatedForms { get; set; }
        public IList<Destination> AssociatedDestinations { get; set; }
        public IList<Shortcut> AssociatedShortcuts { get; set; }
    }

    public class Category : ModelObject
    {
        public string DisplayName { get; set; }

        /// <summary>
        /// The IDs of the categories from the root down to this one.
        /// </summary>
        public string[] Path { get; set; }

        /// <summary>
        /// The display names of the categories from the root down to this one.
        /// </summary>
        public string[] DisplayPath { get; set; }
    }

    /// <summary>
    /// The device as a client describes itself in a request.
    /// </summary>
    public class ClientDevice
    {
        public string DeviceID { get; set; }
        public DeviceType DeviceType { get; set; }
        public string DeviceVendor { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceName { get; set; }
        public string DeviceMac { get; set; }
        public string DeviceHostname { get; set; }
        public string DeviceIP { get; set; }
        public string ClientVersion { get; set; }
        public DeviceLicenseType LicenseModel { get; set; }
    }

    /// <summary>
    /// A device found on the network.
    /// </summary>
    public class MFPDevice
    {
        public string MACAddress { get; set; }
        public string HostName { get; set; }
        public string IP { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceName { get; set; }
    }

    public enum DeviceType
    {
        MFP,
        Mobile,
        Thinclient,
        Mfp = MFP,
    }

    public enum DeviceLicenseType
    {
        Pro,
        Named,
    }

    /// <summary>
    /// A package of destinations and shortcuts that can be exported and imported.
    /// </summary>
    public class Package : ModelObjectWithName
    {
        public string Description { get; set; }
        public int Version { get; set; }
        public PackageAssociationsXml AssociationsXml { get; set; }
    }

    public enum ButtonType
    {
        Button,
        Medium,
        Logon,
        Destination,
        GlobalShortcut,
        PersonalShortcut,
    }

    public enum LoginMethod
    {
        None,
        Password,
        LoginOptional,
        BasicAuthentication,
        SessionOnly,
    }

    /// <summary>
    /// A role: the permissions granted to its users and groups.
    /// </summary>
    public class Role : ModelObjectWithName
    {
        public IList<string> AssociatedUsers { get; set; }
        public IList<string> AssociatedGroups { get; set; }

        /// <summary>
        /// The role options (RoleOptions) as XML.
        /// </summary>
        public string RoleOptionsXml { get; set; }
    }

    [DataContract]
    public class RoleOptions
    {
        [DataMember]
        public List<string> Permissions { get; set; }
    }

    /// <summary>
    /// A message a device logged.
    /// </summary>
    public class DeviceLog : ModelObject
    {
        public string DeviceId { get; set; }
        public string LogContent { get; set; }
        public DateTime Created { get; set; }
    }

    [DataContract]
    public class ProfileOptionsXml
    {
        [DataMember]
        public int AutoLogoutTime { get; set; }

        [DataMember]
        public LoginMethod LoginMethod { get; set; }

        /// <summary>
        /// Values the devices of the profile put into index fields (by macro name).
        /// </summary>
        [DataMember]
        public Dictionary<string, string> CustomMetadataFields { get; set; }
    }

    public class PackageAssociationsXml
    {
        public List<string> AssociatedDestinations { get; set; }
        public List<string> AssociatedShortcuts { get; set; }
    }

    /// <summary>
    /// Device options: the last part number received for each scan job, so that a repeated part
    /// is recognised.
    /// </summary>
    [DataContract]
    public class DeviceOptionsXml
    {
        [DataMember]
        public Dictionary<string, int> LastScanPageRequestPartNumbers { get; set; }

        public int getLastScanPageRequestPartNumber(string jobId)
        {
            int part;
            return LastScanPageRequestPartNumbers != null && jobId != null && LastScanPageRequestPartNumbers.TryGetValue(jobId, out part) ? part : -1;
        }

        public void setLastScanPageRequestPartNumber(string jobId, int partNumber)
        {
            if (LastScanPageRequestPartNumbers == null)
            {
                LastScanPageRequestPartNumbers = new Dictionary<string, int>();
            }

            LastScanPageRequestPartNumbers[jobId] = partNumber;
        }
    }

    [DataContract]
    public class ShortcutOptionsXml
    {
        public ShortcutOptionsXml()
        {
            IsVisibleOnMFP = true;
            IsVisibleOnMobile = true;
            IsVisibleOnThinClient = true;
        }

        [DataMember]
        public ICollection<DestinationField> Fields { get; set; }

        [DataMember]
        public ScanSettingsXml ScanSettings { get; set; }

        [DataMember]
        public ExportSettingsXml ExportSettings { get; set; }

        [DataMember]
        public bool HasValidationScript { get; set; }

        [DataMember]
        public bool IsVisibleOnMFP { get; set; }

        [DataMember]
        public bool IsVisibleOnMobile { get; set; }

        [DataMember]
        public bool IsVisibleOnThinClient { get; set; }

        [DataMember]
        public List<string> AdvancedPermissions { get; set; }

        [DataMember]
        public string CustomIcon { get; set; }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Galtarix.Common.Utils.Xml;
    using Galtarix.DORDALIX.DataModel.Common.Process;

    /// <summary>
    /// The user's stored options: password hash, last log-in and sync, and saved preferences.
    /// </summary>
    [DataContract]
    public class UserInfoXml
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserEmailAddress { get; set; }

        [DataMember]
        public IEnumerable<string> GroupIdentities { get; set; }

        [DataMember]
        public string PasswordSalt { get; set; }

        [DataMember]
        public string PasswordHash { get; set; }

        [DataMember]
        public DateTime? LastLoginTime { get; set; }

        [DataMember]
        public DateTime? LastSyncTime { get; set; }

        [DataMember]
        public string ServerSessionID { get; set; }

        [DataMember]
        public string ScanSettingsPreference { get; set; }

        [DataMember]
        public string DisplaySettings { get; set; }

        [DataMember]
        public string GridDisplaySettings { get; set; }

        public static UserInfoXml FromXml(string xml)
        {
            return string.IsNullOrEmpty(xml) ? new UserInfoXml() : XmlSerializerUtil.FromXmlDataContract<UserInfoXml>(xml);
        }

        public string ToXml()
        {
            return XmlSerializerUtil.ToXmlDataContract(this);
        }
    }

    /// <summary>
    /// What a client sends when it starts a scan job.
    /// </summary>
    public class TransactionMetadata
    {
        public string UniqueID { get; set; }
        public DateTime StartTime { get; set; }
        public ExportPackage IndexData { get; set; }
        public Guid DestinationID { get; set; }
        public string ShortcutID { get; set; }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    using System;
    using System.Collections.Generic;
    using Galtarix.DORDALIX.Queue.Notifications;

    /// <summary>
    /// An e-mail notification sent on an event (for example when a job is submitted).
    /// </summary>
    public class Notification : ModelObjectWithName
    {
        public List<Shortcut> AssociatedShortcuts { get; set; }
        public List<AdminForm> AssociatedFormTypes { get; set; }
        public NotificationType Reason { get; set; }
        public bool Enabled { get; set; }
        public List<Guid> ShortcutIDs { get; set; }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The shortcut options as the admin console reads them (the same stored XML).
    /// </summary>
    [DataContract(Name = "ShortcutOptionsXml", Namespace = "http://schemas.datacontract.org/2004/07/Galtarix.DORDALIX.DataModel.Common.Setup")]
    public class AdminShortcutOptionsXml : ShortcutOptionsXml
    {
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Replaces the "%Name%" macros of a field value with the profile's custom metadata values.
    /// </summary>
    public class CustomMetadataHelper
    {
        public string MappingValues(string value, Dictionary<string, string> customMetadataFields)
        {
            return Regex.Replace(value, "%([^%]+)%", m =>
            {
                string mapped;
                return customMetadataFields.TryGetValue(m.Groups[1].Value, out mapped) ? mapped : m.Value;
            });
        }
    }
}
