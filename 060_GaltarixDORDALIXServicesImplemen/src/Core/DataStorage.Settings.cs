/*
 * Keeps a user's display, grid-layout and scan-preference settings, which round-trip through
 * data-contract XML, and gives a read-only view of the notification e-mail settings. Each
 * XML-backed class turns a null or empty string into a fresh default instance instead of calling
 * the deserializer, and ToXml writes the instance back through the same utility.
 * NotificationSettings copies the matching global settings into a case-insensitive lookup once, in
 * its constructor. Every property then reads that copy and falls back to a default when a value is
 * missing or doesn't parse.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataModel.Common.Setup;

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    /// <summary>
    /// A user's saved layout of one grid of the thin client.
    /// </summary>
    [DataContract]
    public class GridSetting
    {
    }

    /// <summary>
    /// A user's saved scan setting choice for one shortcut.
    /// </summary>
    [DataContract]
    public class PreferenceScanSetting
    {
    }
}

namespace Galtarix.DORDALIX.DataStorage.Settings
{
    /// <summary>
    /// A user's date display format in the thin client.
    /// </summary>
    [DataContract]
    public class DisplaySettings
    {
        [DataMember] public string DateFormatDisplay { get; set; }
        [DataMember] public string DateFormatValue { get; set; }

        public static DisplaySettings FromXml(string xml)
        {
            // Null or empty input gives an instance with both formats null, so this method never
            // returns null for that case.
            return string.IsNullOrEmpty(xml) ? new DisplaySettings() : XmlSerializerUtil.FromXmlDataContract<DisplaySettings>(xml);
        }

        public string ToXml()
        {
            return XmlSerializerUtil.ToXmlDataContract(this);
        }
    }

    /// <summary>
    /// A user's grid layouts, by grid.
    /// </summary>
    [DataContract]
    public class GridDisplaySettings
    {
        public GridDisplaySettings()
        {
            // The dictionary starts empty, so an instance made with new, or by FromXml on empty
            // input, can be filled at once without a null check.
            GridSettings = new Dictionary<string, GridSetting>();
        }

        [DataMember] public Dictionary<string, GridSetting> GridSettings { get; set; }

        public static GridDisplaySettings FromXml(string xml)
        {
            // Same rule as DisplaySettings.FromXml: no XML yields an empty set of grid layouts.
            return string.IsNullOrEmpty(xml) ? new GridDisplaySettings() : XmlSerializerUtil.FromXmlDataContract<GridDisplaySettings>(xml);
        }

        public string ToXml()
        {
            return XmlSerializerUtil.ToXmlDataContract(this);
        }
    }

    /// <summary>
    /// A user's scan setting choices, by shortcut.
    /// </summary>
    [DataContract]
    public class PreferenceScanSettings
    {
        public PreferenceScanSettings()
        {
            // The dictionary starts empty for the same reason as GridSettings, so shortcuts can be
            // added to a new instance at once.
            Preferences = new Dictionary<string, PreferenceScanSetting>();
        }

        [DataMember] public Dictionary<string, PreferenceScanSetting> Preferences { get; set; }

        public static PreferenceScanSettings FromXml(string xml)
        {
            return string.IsNullOrEmpty(xml) ? new PreferenceScanSettings() : XmlSerializerUtil.FromXmlDataContract<PreferenceScanSettings>(xml);
        }

        public string ToXml()
        {
            return XmlSerializerUtil.ToXmlDataContract(this);
        }
    }
}

namespace Galtarix.DORDALIX.DataStorage.Settings
{
    using System;
    using System.Linq;

    /// <summary>
    /// The e-mail settings of notifications (namespace "Notification"): SMTP server, port, SSL,
    /// sign-in, sender and the address of the test e-mail, read from the settings given.
    /// </summary>
    public class NotificationSettings
    {
        public const string SettingsNamespace = "Notification";

        private readonly Dictionary<string, string> _values;

        public NotificationSettings(IEnumerable<GlobalSettings> settings)
        {
            // Only entries whose namespace is exactly "Notification" are kept. Names are grouped
            // ignoring case, so "server" and "Server" are one key, and the last entry of a group
            // wins: Port "25" followed by "587" gives "587". Grouping first means duplicate names
            // never make ToDictionary throw.
            _values = settings.Where(s => s.Key.Namespace == SettingsNamespace)
                .GroupBy(s => s.Key.Name, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.Last().Value, StringComparer.OrdinalIgnoreCase);
        }

        public string Server { get { return Get("Server"); } }
        public string From { get { return Get("From"); } }
        public string TestEmailTo { get { return Get("TestEmailTo"); } }
        public string User { get { return Get("User"); } }
        public string Password { get { return Get("Password"); } }

        public int Port
        {
            get
            {
                int port;
                // A missing or non-numeric Port, such as "abc", gives 25. Any value that parses as
                // an int, including 0 or a negative number, is returned unchanged.
                return int.TryParse(Get("Port"), out port) ? port : 25;
            }
        }

        public bool RequiresAuth { get { return IsTrue("RequiresAuth"); } }
        public bool EnableSsl { get { return IsTrue("EnableSsl"); } }

        private string Get(string name)
        {
            string value;
            // A name with no Notification entry gives null rather than throwing.
            return _values.TryGetValue(name, out value) ? value : null;
        }

        private bool IsTrue(string name)
        {
            bool value;
            // Gives true only for a value that bool.TryParse reads as true, such as "True" in any
            // case. A missing, empty or unparsable value gives false.
            return bool.TryParse(Get(name), out value) && value;
        }
    }
}
