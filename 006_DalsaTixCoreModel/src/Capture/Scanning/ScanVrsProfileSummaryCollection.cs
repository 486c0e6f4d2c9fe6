/*
 * Keeps ScanVrsProfileSummary items in a list that bulk merges leave ordered by identity Name.
 * Find looks up an item by identity Id, or by Name when no Id is given, ignoring case.
 * AddUniqueProfile skips an item whose Id is already stored. Both AddUniqueRange overloads add
 * through AddUniqueProfile and then re-sort the whole list. One overload takes summaries directly.
 * The other builds a summary from each full profile's Identity and Description.
 */
#region Using Directives...

using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Agility.Common.Validation;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Scanning
{
    [CollectionDataContract]
    public class ScanVrsProfileSummaryCollection : BaseCollection<ScanVrsProfileSummary>
    {
        /// <summary>
        /// The Id is used whenever it is non-empty, and the Name only when the Id is null or empty.
        /// For example, {Id: null, Name: "front"} matches a stored "Front". The first match is
        /// returned, or null when nothing matches.
        /// </summary>
        public ScanVrsProfileSummary Find(ScanVrsProfileIdentity profileIdentity)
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
        /// The duplicate test is exact, case-sensitive equality on Id. It is not the
        /// case-insensitive Find above.
        /// </summary>
        public void AddUniqueProfile(ScanVrsProfileSummary profileSummary)
        {
            if (Find(x => x.Identity.Id == profileSummary.Identity.Id) == null)
            {
                Add(profileSummary);
            }
        }

        public void AddUniqueRange(ScanVrsProfileSummaryCollection profileSummaryCollection)
        {
            if (profileSummaryCollection != null && profileSummaryCollection.Count > 0)
            {
                foreach (var profileSummary in profileSummaryCollection)
                {
                    AddUniqueProfile(profileSummary);
                }

                // The list is sorted only after a merge; a null or empty argument leaves the
                // current order untouched.
                SortCollectionByName();
            }
        }

        public void AddUniqueRange(ScanVrsProfileCollection profileCollection)
        {
            if (profileCollection != null && profileCollection.Count > 0)
            {
                foreach (var profile in profileCollection)
                {
                    // Only Identity and Description are set on the new summary.
                    var scantVrsProfileSummary = new ScanVrsProfileSummary
                    {
                        Identity = profile.Identity,
                        Description = profile.Description
                    };

                    AddUniqueProfile(scantVrsProfileSummary);
                }

                // The list is re-sorted after all profiles are added, so the sort runs once per
                // merge rather than once per item.
                SortCollectionByName();
            }
        }

        /// <summary>
        /// Copies the items with ToList, orders them by Identity.Name using the default string
        /// comparer, then clears the list and refills it. The copy is required because Clear
        /// empties the list before AddRange. Equal names keep their existing relative order because
        /// LINQ ordering is stable.
        /// </summary>
        private void SortCollectionByName()
        {
            var profileSummaries = (from ScanVrsProfileSummary scanVrsProfileSummary in this.ToList() orderby scanVrsProfileSummary.Identity.Name select scanVrsProfileSummary).ToList();

            Clear();
            AddRange(profileSummaries);
        }
    }
}
