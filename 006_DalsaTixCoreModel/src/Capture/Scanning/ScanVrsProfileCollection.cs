/*
 * Holds ScanVrsProfile items and adds a lookup by identity and inserts that skip an item whose
 * identity Id is already present. Find tries the Id first and falls back to Name only when the Id
 * is null or empty. AddUniqueRange passes each source item through AddUniqueProfile.
 */
#region Using Directives...

using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Scanning
{
    [CollectionDataContract]
    public class ScanVrsProfileCollection : BaseCollection<ScanVrsProfile>
    {
        /// <summary>
        /// Comparison is ordinal and case-insensitive, so "ABC" matches "abc". The first match is
        /// returned. A null identity, a blank Id and Name, or no match gives null. A non-empty Id
        /// that is not found does not fall back to Name.
        /// </summary>
        public ScanVrsProfile Find(ScanVrsProfileIdentity profileIdentity)
        {
            if (profileIdentity != null && !string.IsNullOrEmpty(profileIdentity.Id))
            {
                foreach (var tempProfile in this)
                {
                    if (tempProfile != null && tempProfile.Identity != null &&
                        string.Compare(tempProfile.Identity.Id, profileIdentity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return tempProfile;
                    }
                }
            }
            else if (profileIdentity != null && !string.IsNullOrEmpty(profileIdentity.Name))
            {
                foreach (var tempProfile in this)
                {
                    if (tempProfile != null && tempProfile.Identity != null &&
                        string.Compare(tempProfile.Identity.Name, profileIdentity.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return tempProfile;
                    }
                }
            }

            return null;
        }

        public void AddUniqueProfile(ScanVrsProfile profile)
        {
            // The duplicate test uses BaseCollection's predicate Find with exact, case-sensitive
            // == on Id, not the case-insensitive lookup above. With "abc" stored, "ABC" is still
            // added.
            if (Find(x => x.Identity.Id == profile.Identity.Id) == null)
            {
                Add(profile);
            }
        }

        /// <summary>
        /// A null or empty source leaves the collection unchanged. Repeats within the source are
        /// dropped too, because each check sees items added earlier in this loop.
        /// </summary>
        public void AddUniqueRange(ScanVrsProfileCollection profiles)
        {
            if (profiles != null && profiles.Count > 0)
            {
                foreach (var profile in profiles)
                {
                    AddUniqueProfile(profile);
                }
            }
        }
    }
}
