/*
 * Keeps SeparationProfileSummary items and keeps them sorted by identity Name after each bulk
 * merge. Find matches by Id, or by Name only when the Id is blank, ignoring case. AddUniqueProfile
 * adds a summary only when no stored item has the same Id. One AddUniqueRange overload merges
 * summaries. The other turns each SeparationProfile into a summary carrying its Identity and
 * Description. Both re-sort afterwards, so they reorder items that were added earlier too.
 */
#region Using Directives...

using System;
using System.Linq;
using System.Runtime.Serialization;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Separation
{
    [CollectionDataContract]
    public class SeparationProfileSummaryCollection : BaseCollection<SeparationProfileSummary>
    {
        /// <summary>
        /// For example, {Id: "", Name: "batch"} matches a stored "Batch" by Name, while {Id: "x",
        /// Name: "Batch"} looks only at Ids. Returns null for a null identity or when nothing
        /// matches.
        /// </summary>
        public SeparationProfileSummary Find(SeparationProfileIdentity profileIdentity)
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

        /// <summary>
        /// The Id test is exact and case-sensitive, so its result can differ from Find(identity)
        /// for Ids that differ only in case.
        /// </summary>
        public void AddUniqueProfile(SeparationProfileSummary profileSummary)
        {
            if (Find(x => x.Identity.Id == profileSummary.Identity.Id) == null)
            {
                Add(profileSummary);
            }
        }

        public void AddUniqueRange(SeparationProfileSummaryCollection profileSummaryCollection)
        {
            if (profileSummaryCollection != null && profileSummaryCollection.Count > 0)
            {
                foreach (var profileSummary in profileSummaryCollection)
                {
                    AddUniqueProfile(profileSummary);
                }

                // The sort is skipped when the argument is null or empty, so an empty merge never
                // reorders the list.
                SortCollectionByName();
            }
        }

        public void AddUniqueRange(SeparationProfileCollection profileCollection)
        {
            if (profileCollection != null && profileCollection.Count > 0)
            {
                foreach (var profile in profileCollection)
                {
                    // The new summary is built only from Identity and Description.
                    var separationProfileSummary = new SeparationProfileSummary
                    {
                        Identity = profile.Identity,
                        Description = profile.Description
                    };

                    AddUniqueProfile(separationProfileSummary);
                }

                SortCollectionByName();
            }
        }

        /// <summary>
        /// Copies the items with ToList, orders the copy by Identity.Name with the default string
        /// comparer, then clears the list and refills it from the copy. Equal names keep their
        /// prior order. Without the copy, Clear would leave nothing to add back.
        /// </summary>
        private void SortCollectionByName()
        {
            var profileSummaries = (from SeparationProfileSummary separationProfileSummary in this.ToList() orderby separationProfileSummary.Identity.Name select separationProfileSummary).ToList();

            Clear();
            AddRange(profileSummaries);
        }
    }
}
