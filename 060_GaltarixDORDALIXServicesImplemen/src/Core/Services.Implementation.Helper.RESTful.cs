/*
 * Conversion helpers for the RESTful API. DeviceReservedHelper splits a registration's reserved
 * string into a device type and checksum, and it can hash a value with SHA-1.
 * RESTfulAdminIndexFieldHelper filters admin fields by device type, and RESTfulIndexFieldHelper
 * turns admin fields into Java index fields through JavaDeviceService, as for an MFP. The other
 * helpers copy a few properties into new objects or, for job history, fill in status descriptions
 * in place. Every list-taking Convert treats a null input as empty and returns a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client.Lookup;
using Galtarix.DORDALIX.DataModel.WCF.Legacy;
using Galtarix.DORDALIX.Services.Implementation.Legacy;

namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    /// <summary>
    /// The reserved value of a device registration: "DeviceType:checksum", the checksum being the
    /// SHA-1 (lower-case hex) of the registration data, which lets a device register as another
    /// device type.
    /// </summary>
    public class DeviceReservedHelper
    {
        /// <summary>
        /// Starts from defaultType and overrides it only when the string has a colon and the text
        /// before it parses case-insensitively as a DeviceType; otherwise Checksum stays null.
        /// Splitting into at most two parts keeps later colons in the checksum: "mobile:ab:cd"
        /// gives DeviceType.Mobile and Checksum "ab:cd", while "ab12" with no colon keeps the
        /// default.
        /// </summary>
        public DeviceReservedHelper(string reserved, DeviceType defaultType)
        {
            DeviceType = defaultType;
            // A null reserved value is treated as empty, which has no colon and so keeps the
            // default type.
            var parts = (reserved ?? string.Empty).Split(new[] { ':' }, 2);
            DeviceType type;
            if (parts.Length == 2 && Enum.TryParse(parts[0], true, out type))
            {
                DeviceType = type;
                Checksum = parts[1];
            }
        }

        public string Checksum { get; private set; }

        public DeviceType DeviceType { get; private set; }

        public string CalculateSha1Hash(string value)
        {
            using (var sha1 = SHA1.Create())
            {
                // Hashes the UTF-8 bytes of value (null is hashed as empty) and writes each of the
                // 20 bytes as two lower-case hex digits, giving a 40-character string; no instance
                // state is used.
                return string.Concat(sha1.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty)).Select(b => b.ToString("x2")));
            }
        }
    }

    /// <summary>
    /// The index fields that a device of a type shows.
    /// </summary>
    public class RESTfulAdminIndexFieldHelper
    {
        private readonly DeviceType _deviceType;

        public RESTfulAdminIndexFieldHelper(DeviceType deviceType)
        {
            _deviceType = deviceType;
        }

        public List<AdminDestinationField> Convert(IEnumerable<AdminDestinationField> fields)
        {
            // DeviceType.Mobile keeps the fields with IsVisibleOnMobile; every other device type
            // keeps those with IsVisibleOnMfp.
            return (fields ?? Enumerable.Empty<AdminDestinationField>())
                .Where(f => _deviceType == DeviceType.Mobile ? f.IsVisibleOnMobile : f.IsVisibleOnMfp).ToList();
        }
    }

    public class RESTfulDestinationHelper
    {
        public RESTfulShortcutDestination Convert(Destination destination)
        {
            // The result carries only the Destination context constant; no other property of
            // destination is copied.
            return new RESTfulShortcutDestination { ShortcutType = DestinationContexts.Destination };
        }
    }

    public class RESTfulShortcutHelper
    {
        public RESTfulShortcutDestination Convert(Shortcut shortcut)
        {
            return new RESTfulShortcutDestination { ShortcutType = DestinationContexts.Shortcut };
        }
    }

    public class RESTfulShortcutDestinationHelper
    {
        public List<RESTfulShortcutDestination> Convert(IEnumerable<JavaShortcutDestination> buttons)
        {
            return (buttons ?? Enumerable.Empty<JavaShortcutDestination>())
                .Select(b => new RESTfulShortcutDestination { ShortcutType = b.ButtonContext }).ToList();
        }
    }

    /// <summary>
    /// Index fields between the RESTful API and the device service (as on an MFP).
    /// </summary>
    public class RESTfulIndexFieldHelper
    {
        public IEnumerable<JavaIndexField> Convert(IEnumerable<JavaIndexField> fields)
        {
            // Returns a new list holding the same field objects; the fields themselves are not
            // copied.
            return (fields ?? Enumerable.Empty<JavaIndexField>()).ToList();
        }

        public List<JavaIndexField> Convert(IEnumerable<AdminDestinationField> fields)
        {
            // Each field goes through the single-field Convert below, so a null field becomes a
            // null entry rather than being dropped.
            return (fields ?? Enumerable.Empty<AdminDestinationField>()).Select(Convert).ToList();
        }

        public JavaIndexField Convert(AdminDestinationField field)
        {
            // Always converts with DeviceType.MFP, whatever device asked.
            return field == null ? null : JavaDeviceService.ConvertAdminDestinationFieldToJavaIndexField(DeviceType.MFP, field);
        }
    }

    public class RESTfulSearchListEntryHelper
    {
        public List<SearchListEntry> Convert(IEnumerable<JavaSearchListEntry> entries)
        {
            return (entries ?? Enumerable.Empty<JavaSearchListEntry>())
                .Select(e => new SearchListEntry { Name = e.Name, Description = e.Description, Value = e.Value }).ToList();
        }
    }

    /// <summary>
    /// Job history entries with their status in the names given (status key to name).
    /// </summary>
    public class RESTfulGetJobHistoryLogsHelper
    {
        private readonly List<KeyValuePair<string, string>> _statusNames;

        public RESTfulGetJobHistoryLogsHelper(List<KeyValuePair<string, string>> statusNames)
        {
            // A null map is replaced by an empty one, which leaves every status description
            // unchanged.
            _statusNames = statusNames ?? new List<KeyValuePair<string, string>>();
        }

        public List<JobHistoryLogItem> Convert(IEnumerable<JobHistoryLogItem> logs)
        {
            // The input is materialized first so that the items changed below are the ones
            // returned.
            var items = (logs ?? Enumerable.Empty<JobHistoryLogItem>()).ToList();
            foreach (var item in items)
            {
                // The first status pair whose key matches Status, ignoring case, supplies the
                // name. With no match, FirstOrDefault gives the default pair, whose Value is null,
                // so StatusDescription keeps its earlier value. Example: the pair ("done",
                // "Finished") and an item with Status "DONE" give StatusDescription "Finished".
                var name = _statusNames.FirstOrDefault(s => string.Equals(s.Key, item.Status, StringComparison.OrdinalIgnoreCase));
                if (name.Value != null)
                {
                    item.StatusDescription = name.Value;
                }
            }
            return items;
        }
    }
}
