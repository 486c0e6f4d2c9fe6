namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents Barcode/Patchcode Profile Summary Collection
    /// </summary>
    [CollectionDataContract]
    public class BarcodePatchcodeProfileSummaryCollection : BaseCollection<BarcodePatchcodeProfileSummary>
    {
        /// <summary>
        /// Find Profile using profile Id, If no Id is passed then returns Null
        /// </summary>
        /// <param name="profileIdentity">barcode profile Identity</param>
        /// <returns>Search Profile</returns>
        public BarcodePatchcodeProfileSummary Find(BarcodePatchcodeProfileIdentity profileIdentity)
        {
            // Lookup is case-insensitive, and entries with no identity are skipped. An empty Id
            // returns null.
            if (profileIdentity != null && !string.IsNullOrEmpty(profileIdentity.Id))
            {
                foreach (BarcodePatchcodeProfileSummary profile in this)
                {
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
        /// <param name="profileSummary">barcode profile Summary</param>
        public void AddUniqueProfile(BarcodePatchcodeProfileSummary profileSummary)
        {
            // This check is case-sensitive, unlike Find(identity). It dereferences Identity on
            // both sides, so a summary without an identity throws.
            if (this.Find((tempProfileSummary) => tempProfileSummary.Identity.Id == profileSummary.Identity.Id) == null)
            {
                this.Add(profileSummary);
            }
        }

        /// <summary>
        /// Add Unique Range of Barcode/Patchcode Profile to collection
        /// </summary>
        /// <param name="profileSummaryCollection">Barcode/Patchcode Profile Summary</param>
        public void AddUniqueRange(BarcodePatchcodeProfileSummaryCollection profileSummaryCollection)
        {
            if (profileSummaryCollection != null && profileSummaryCollection.Count > 0)
            {
                foreach (BarcodePatchcodeProfileSummary profilesummary in profileSummaryCollection)
                {
                    this.AddUniqueProfile(profilesummary);
                }

                // The sort runs only when something was passed in, so an empty or null range keeps
                // the current order.
                this.SortCollectionByName();
            }
        }

        /// <summary>
        /// Add Unique Range of Barcode/Patchcode Profile to collection
        /// </summary>
        /// <param name="profileCollection">Barcode/Patchcode Profile Collection</param>
        public void AddUniqueRange(BarcodePatchcodeProfileCollection profileCollection)
        {
            if (profileCollection != null && profileCollection.Count > 0)
            {
                foreach (BarcodePatchcodeProfile profile in profileCollection)
                {
                    // Each summary copies only Identity and Description. The Identity object is
                    // shared with the profile, not cloned.
                    BarcodePatchcodeProfileSummary profileSummary = new BarcodePatchcodeProfileSummary();

                    profileSummary.Identity = profile.Identity;
                    profileSummary.Description = profile.Description;
                    this.AddUniqueProfile(profileSummary);
                }

                // The collection is kept ordered by Name after every non-empty merge. For example,
                // adding "B" to ["A","C"] yields ["A","B","C"].
                this.SortCollectionByName();
            }
        }

        /// <summary>
        /// OrderBy is stable, so equal names keep their prior relative order. A null Name sorts
        /// first, and a null Identity throws. Clearing and re-adding replaces the contents in
        /// place, so existing references to this collection see the new order.
        /// </summary>
        private void SortCollectionByName()
        {
            // ordering the collection by name
            List<BarcodePatchcodeProfileSummary> sortedList = (this.ToList().Cast<BarcodePatchcodeProfileSummary>()).OrderBy(pdfGenerationProfile => pdfGenerationProfile.Identity.Name).ToList();

            // Clearing the collection
            this.Clear();

            // Adding the sorted list
            this.AddRange(sortedList);
        }
    }
}
