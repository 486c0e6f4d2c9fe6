/*
 * Collects ScanVrsProfileIdentity items and offers three ways to add them, each skipping an item
 * whose Id equals one already present. Matching is exact and case-sensitive through
 * BaseCollection's predicate Find. Items added earlier in the same call count as present.
 */
#region Using Directives...

using System.Collections.Generic;
using System.Runtime.Serialization;

using Agility.Common.Validation;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Scanning
{
    [CollectionDataContract]
    public class ScanVrsProfileIdentityCollection : BaseCollection<ScanVrsProfileIdentity>
    {
        /// <summary>
        /// Accepts any enumerable. Unlike AddUniqueRange, a null argument goes to ArgumentValidator
        /// instead of being ignored.
        /// </summary>
        public void AddUniqueData(IEnumerable<ScanVrsProfileIdentity> scanVrsProfileIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull(nameof(scanVrsProfileIdentityCollection), scanVrsProfileIdentityCollection);

            foreach (ScanVrsProfileIdentity scanVrsProfileIdentity in scanVrsProfileIdentityCollection)
            {
                if (Find(ep => ep.Id == scanVrsProfileIdentity.Id) == null)
                {
                    Add(scanVrsProfileIdentity);
                }
            }
        }

        /// <summary>
        /// Two identities whose Id are both null count as equal, so the second is not added.
        /// </summary>
        public void AddUnique(ScanVrsProfileIdentity scanVrsProfileIdentity)
        {
            if (Find(ep => ep.Id == scanVrsProfileIdentity.Id) == null)
            {
                Add(scanVrsProfileIdentity);
            }
        }

        /// <summary>
        /// A null or empty argument is ignored. Each item goes through AddUnique, so the first item
        /// with a given Id wins.
        /// </summary>
        public void AddUniqueRange(ScanVrsProfileIdentityCollection scanVrsProfiles)
        {
            if (scanVrsProfiles != null && scanVrsProfiles.Count > 0)
            {
                foreach (var scantVrsProfile in scanVrsProfiles)
                {
                    AddUnique(scantVrsProfile);
                }
            }
        }
    }
}
