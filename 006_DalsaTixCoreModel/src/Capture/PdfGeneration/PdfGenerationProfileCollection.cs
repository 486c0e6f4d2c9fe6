using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.PdfGeneration
{
    /// <summary>
    /// Collection of PDF generation profiles
    /// </summary>
    [CollectionDataContract]
    public class PdfGenerationProfileCollection : BaseCollection<PdfGenerationProfile>
    {
        /// <summary>
        /// Find a PdfGenerationProfile by its identity
        /// </summary>
        /// <param name="profileIdentity">Profile identity</param>
        /// <returns>The PdfGenerationProfile if found, else null</returns>
        public PdfGenerationProfile Find(PdfGenerationProfileIdentity profileIdentity)
        {
            // A null identity or an empty Id finds nothing, so null is returned without scanning.
            if (profileIdentity != null &&
                !String.IsNullOrEmpty(profileIdentity.Id))
            {
                foreach (PdfGenerationProfile profile in this)
                {
                    // Null profiles and profiles without an identity are skipped rather than
                    // throwing.
                    if (profile != null &&
                        profile.Identity != null &&
                        String.Compare(profile.Identity.Id, profileIdentity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return profile;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// This method transfers the PdfGenerationProfile into the current collection if previously not existing
        /// The comparison is based on the PdfGenerationProfile Id
        /// </summary>
        /// <param name="profile">PdfGenerationProfile to add</param>
        public void AddUniqueProfile(PdfGenerationProfile profile)
        {
            // Unlike Find(identity), this predicate dereferences Identity on both sides, so a null
            // profile, null Identity or null stored entry throws.
            PdfGenerationProfile profileSummary = this.Find(delegate(PdfGenerationProfile tempProfile)
            {
                return tempProfile.Identity.Id == profile.Identity.Id;
            });

            if (profileSummary == null)
            {
                // Only added when no stored profile has the same Id; the first one added wins and
                // later duplicates are dropped.
                this.Add(profile);
            }
        }

        /// <summary>
        /// Add a range of PdfGenerationProfile objects.
        /// Each added object must pass the AddUniqueProfile() operation
        /// </summary>
        /// <param name="profiles">Target range participant</param>
        public void AddUniqueRange(PdfGenerationProfileCollection profiles)
        {
            // A null or empty source is ignored rather than rejected.
            if (profiles != null &&
                profiles.Count > 0)
            {
                foreach (PdfGenerationProfile profile in profiles)
                {
                    // Duplicates within the source itself are also filtered, since each add checks
                    // against the growing collection.
                    AddUniqueProfile(profile);
                }
            }
        }
    }
}
