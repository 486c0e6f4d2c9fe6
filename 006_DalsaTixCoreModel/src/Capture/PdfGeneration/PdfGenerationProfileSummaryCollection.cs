/*
 * Keeps a list of PDF generation profile summaries that is meant to hold each profile id once.
 * Callers merge other summary collections or full profile collections into it. Each merged item
 * goes through AddUniqueProfile, which skips ids already present. After a non-empty merge the
 * whole list is rebuilt in name order. Find looks up one entry by identity, matching ids without
 * regard to case.
 */
namespace DalsaTix.Core.Model.Capture.PdfGeneration
{
    #region using...

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    #endregion

    [CollectionDataContract]
    public class PdfGenerationProfileSummaryCollection : BaseCollection<PdfGenerationProfileSummary>
    {
        #region Public Methods...

        /// <summary>
        /// Returns null at once when the identity or its id is null or empty. Otherwise it returns
        /// the first entry whose id matches ignoring case, so "ABC" finds an entry with id "abc".
        /// Entries that are null or have no identity are skipped.
        /// </summary>
        public PdfGenerationProfileSummary Find(PdfGenerationProfileIdentity profileIdentity)
        {
            if (profileIdentity != null && !string.IsNullOrEmpty(profileIdentity.Id))
            {
                foreach (var potentialProfileSummary in this)
                {
                    if (potentialProfileSummary != null && potentialProfileSummary.Identity != null &&
                        string.Compare(potentialProfileSummary.Identity.Id, profileIdentity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return potentialProfileSummary;
                    }
                }
            }
            return null;
        }

        public void AddUniqueProfile(PdfGenerationProfileSummary profileSummary)
        {
            // This check uses ==, which is ordinal and case-sensitive, unlike Find(identity)
            // above, so "ABC" and "abc" are both kept here. Every existing entry's Identity must
            // be non-null, or the lambda throws.
            if(this.Find(tempProfileSummary => tempProfileSummary.Identity.Id == profileSummary.Identity.Id) == null)
            {
                this.Add(profileSummary);
            }
        }

        public void AddUniqueRange(PdfGenerationProfileSummaryCollection profileSummaryCollection)
        {
            if (profileSummaryCollection != null && profileSummaryCollection.Count > 0)
            {
                foreach(var profileSummary in profileSummaryCollection)
                {
                    this.AddUniqueProfile(profileSummary);
                }

                // The sort runs only when at least one item was offered, whether or not any was
                // added; a null or empty argument leaves the order untouched.
                SortCollectionByName();
            }
        }

        public void AddUniqueRange(PdfGenerationProfileCollection profileCollection)
        {
            if (profileCollection != null && profileCollection.Count > 0)
            {
                foreach (var profile in profileCollection)
                {
                    // Only the identity and description are copied into the new summary. Because
                    // each add checks the entries added so far, a second profile with the same id
                    // in the same argument is dropped.
                    PdfGenerationProfileSummary summary = new PdfGenerationProfileSummary();
                    summary.Identity = profile.Identity;
                    summary.Description = profile.Description;
                    this.AddUniqueProfile(summary);                                     
                }

                SortCollectionByName();
            }
        }

        private void SortCollectionByName()
        {
            // OrderBy keeps entries with equal names in their current relative order. It throws if
            // any entry has a null Identity.
            var orderedList = this
                .Cast<PdfGenerationProfileSummary>()
                .ToList()
                .OrderBy(pdfGenerationProfile => pdfGenerationProfile.Identity.Name)
                .ToList();

            // The list is cleared and refilled with the sorted copy taken above, so it is
            // reordered in place for anyone holding a reference to it.
            this.Clear();
            this.AddRange(orderedList);
        }

        #endregion
    }
}
