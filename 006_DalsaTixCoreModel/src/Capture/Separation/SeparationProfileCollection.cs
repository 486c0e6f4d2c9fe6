/*
 * Holds SeparationProfile items with an identity lookup and add-if-absent helpers. Find matches
 * only on identity Id, ordinal and case-insensitive, with no Name fallback. AddUniqueProfile
 * checks Id with exact equality before adding. AddUniqueRange applies it to each item of a
 * non-empty source.
 */
#region Using Directives...

using System;
using System.Runtime.Serialization;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Separation
{
    [CollectionDataContract]
    public class SeparationProfileCollection : BaseCollection<SeparationProfile>
    {
        /// <summary>
        /// An identity with a null or empty Id returns null even when its Name matches a stored
        /// profile.
        /// </summary>
        public SeparationProfile Find(SeparationProfileIdentity profileIdentity)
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

            return null;
        }

        public void AddUniqueProfile(SeparationProfile profile)
        {
            // With "P1" stored, "p1" is still added, because this test is case-sensitive.
            if (Find(x => x.Identity.Id == profile.Identity.Id) == null)
            {
                Add(profile);
            }
        }

        /// <summary>
        /// A null or empty source is ignored. Only the first of several source items sharing an Id
        /// is added.
        /// </summary>
        public void AddUniqueRange(SeparationProfileCollection profiles)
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
