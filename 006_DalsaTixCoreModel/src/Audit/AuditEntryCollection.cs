/*
 * Filters audit entries by the kind of item named in their description.
 * GetAuditEntriesofGivenItemType looks up the display string for the given StringName and cuts
 * each entry's AuditEntryDescription after its first "-". It keeps the entry when that text
 * matches the looked-up string, using a rule chosen by the item type. The result is a new
 * collection, so this one is left unchanged.
 */
using System.Runtime.Serialization;
using Agility.Common;
using System;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Represents a collection of AuditEntry objects.
    /// </summary>
    [CollectionDataContract]
    public class AuditEntryCollection : BaseCollection<AuditEntry>
    {
        /// <summary>
        /// Return Audit Entries for ItemType.
        /// </summary>
        /// <param name="itemType">itemType.</param>
        /// <returns>Return localised Audit Entries for ItemType</returns>
        public AuditEntryCollection GetAuditEntriesofGivenItemType(StringName itemType)
        {
            // Built fresh on each call, so an empty source or no matches gives an empty
            // collection, not null.
            AuditEntryCollection filteredAuditEntries = new AuditEntryCollection();

            // Sample AuditEntryDescription
            // 15654321/8/1/2013 9:12:00 AM/8/1/2013 9:12:00 AM/TaldeRo/2/MSR Job finished by the user.
            // 15654321/8/1/2013 9:12:00 AM/8/1/2013 9:12:00 AM/TaldeRo/3/Activity instance suspended and it is waiting for action -     Activity "ActivityName“.
            foreach (AuditEntry auditEntry in this)
            {
                const string Seperator = "-";
                string resourceName = Strings.GetString(itemType);
                // IndexOf returns the first dash, not the last, so everything after the first "-"
                // counts as the description.
                int lastIndex = auditEntry.AuditEntryDescription.IndexOf(Seperator, StringComparison.CurrentCulture);

                // Entries whose description has no dash are dropped without being tested.
                if (lastIndex != -1)
                {
                    // For "x - Skill", the text after the dash is " Skill"; the Trim calls below
                    // turn it into "Skill".
                    string description = auditEntry.AuditEntryDescription.Substring(lastIndex + 1);

                    switch (itemType)
                    {
                        // For these five types, a partial match is enough: the trimmed text only
                        // has to contain the looked-up string, and case must match.
                        case StringName.E_0245_DL_SKILL:
                        case StringName.E_0246_DL_USERGROUPS:
                        case StringName.E_0247_DL_GROUP:
                        case StringName.E_0118_DL_USER:
                        case StringName.E_0248_DL_ROLE:
                            {
                                if (!description.Trim().Contains(resourceName))
                                {
                                    // Skips the shared Add for entries that fail the Contains
                                    // test.
                                    continue;
                                }
                            }
                            break;

                        default:
                            {
                                // For every other type, the whole trimmed text must equal the
                                // looked-up string, with case ignored.
                                if (description.Trim().Equals(resourceName, StringComparison.OrdinalIgnoreCase))
                                {
                                    filteredAuditEntries.Add(auditEntry);
                                }
                            }
                            // Goes on to the next entry so the Add below is not reached a second
                            // time for an entry already added.
                            continue;
                    }

                    filteredAuditEntries.Add(auditEntry);
                }
            }

            return filteredAuditEntries;
        }
    }
}
