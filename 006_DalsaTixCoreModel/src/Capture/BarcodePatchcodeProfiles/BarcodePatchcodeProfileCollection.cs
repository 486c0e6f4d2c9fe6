namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents Barcode/Patchcode Profile Collection
    /// </summary>
    [CollectionDataContract]
    public class BarcodePatchcodeProfileCollection : BaseCollection<BarcodePatchcodeProfile>
    {
        /// <summary>
        /// Find Profile using profile Id, If no Id is passed then returns Null
        /// </summary>
        /// <param name="profileIdentity">barcode profile Identity</param>
        /// <returns>Search Profile</returns>
        public BarcodePatchcodeProfile Find(BarcodePatchcodeProfileIdentity profileIdentity)
        {
            // An absent identity or an empty Id returns null without scanning, so an empty Id
            // never matches a stored profile.
            if (profileIdentity != null && !string.IsNullOrEmpty(profileIdentity.Id))
            {
                foreach (BarcodePatchcodeProfile profile in this)
                {
                    // Matching ignores case, so "abc" and "ABC" name the same profile here. Null
                    // entries and entries without an identity are skipped.
                    if (profile != null && profile.Identity != null && string.Compare(profile.Identity.Id, profileIdentity.Id, System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return profile;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Add unique Barcode/Patchcode Profile to collection
        /// </summary>
        /// <param name="profile">Profile</param>
        public void AddUniqueProfile(BarcodePatchcodeProfile profile)
        {
            // This check compares Ids with ==, which is case-sensitive, unlike Find(identity)
            // above. A profile or stored entry whose Identity is null throws here.
            if (this.Find((tempProfile) => tempProfile.Identity.Id == profile.Identity.Id) == null)
            {
                this.Add(profile);
            }
        }

        /// <summary>
        /// Add Unique Range of Barcode/Patchcode Profile to collection
        /// </summary>
        /// <param name="profiles">Range of Profiles</param>
        public void AddUniqueRange(BarcodePatchcodeProfileCollection profiles)
        {
            // A null or empty range leaves the collection unchanged.
            if (profiles != null && profiles.Count > 0)
            {
                foreach (BarcodePatchcodeProfile profile in profiles)
                {
                    this.AddUniqueProfile(profile);
                }
            }
        }
    }
}
