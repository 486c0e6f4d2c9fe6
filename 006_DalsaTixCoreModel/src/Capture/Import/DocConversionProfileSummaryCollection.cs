/*
 * Builds a name-sorted list of profile summaries. Summaries are derived from full profiles, and
 * duplicate Ids are skipped. AddUniqueRange projects each profile to a summary, adds only unseen
 * Ids, then rebuilds the list in Name order, so the order holds after each bulk merge but not
 * after single adds.
 */
using System.Linq;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Capture.Import
{
    [CollectionDataContract]
    public class DocConversionProfileSummaryCollection : BaseCollection<DocConversionProfileSummary>
    {
        /// <summary>
        /// Matches by Id only, ignoring case. Unlike DocConversionProfileCollection.Find, there is
        /// no fallback to Name, so an identity with an empty Id always yields null.
        /// </summary>
        public DocConversionProfileSummary Find(DocumentConversionProfileIdentity profileIdentity)
        {
            if (profileIdentity != null && !string.IsNullOrEmpty(profileIdentity.Id))
            {
                foreach (DocConversionProfileSummary profile in this)
                {
                    if (profile != null && profile.Identity != null && string.Compare(profile.Identity.Id, profileIdentity.Id, System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return profile;
                    }
                }
            }
            return null;
        }

        public void AddUniqueProfile(DocConversionProfileSummary profileSummary)
        {
            // Uses exact, case-sensitive Id equality, so this check can accept an Id that
            // Find(identity) would treat as already present.
            if (Find(docConversionProfile => docConversionProfile.Identity.Id == profileSummary.Identity.Id) == null)
            {
                Add(profileSummary);
            }
        }

        public void AddUniqueRange(DocConversionProfileCollection profileCollection)
        {
            if (profileCollection != null && profileCollection.Count > 0)
            {
                foreach (var item in profileCollection)
                {
                    // Only Identity and Description are carried over. Identity is assigned by
                    // reference, so the summary and the source profile share one identity object.
                    var profileSummary = new DocConversionProfileSummary();
                    profileSummary.Identity = item.Identity;
                    profileSummary.Description = item.Description;

                    AddUniqueProfile(profileSummary);
                }
                // Sorting happens once after all additions and only when the input is non-empty.
                // The existing entries are included, so the whole collection is reordered.
                SortCollectionByName();
            }
        }

        private void SortCollectionByName()
        {
            // OrderBy is stable, so summaries with equal names keep their insertion order. With
            // the default string comparer, null names sort first.
            var sortedDocumentConversionProfileSummaryCollectionByName = this.Cast<DocConversionProfileSummary>()
                            .OrderBy(docConversionProfile => docConversionProfile.Identity.Name).ToList()
                            .ToList();

            // Clearing and re-adding replaces the contents in place, so references to this
            // collection see the sorted order.
            Clear();
            AddRange(sortedDocumentConversionProfileSummaryCollectionByName);
        }
    }
}
