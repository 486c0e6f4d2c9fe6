/*
 * Collects SeparationProfileIdentity items and adds only those whose Id is not yet present.
 * Presence is tested by exact, case-sensitive equality through BaseCollection's predicate Find.
 * Three entry points differ only in their input and in how they treat null.
 */
#region Using Directives...

using Agility.Common.Validation;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Separation
{
    public class SeparationProfileIdentityCollection : BaseCollection<SeparationProfileIdentity>
    {
        /// <summary>
        /// A null argument goes to ArgumentValidator. Repeats inside the argument are dropped,
        /// since each check sees items already added in this loop.
        /// </summary>
        public void AddUniqueData(SeparationProfileIdentityCollection separationProfileIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull(nameof(separationProfileIdentityCollection), separationProfileIdentityCollection);

            foreach (SeparationProfileIdentity separationProfileIdentity in separationProfileIdentityCollection)
            {
                if (Find(ep => ep.Id == separationProfileIdentity.Id) == null)
                {
                    Add(separationProfileIdentity);
                }
            }
        }

        /// <summary>
        /// "A" and "a" count as different Ids here. Two null Ids count as equal, so the second is
        /// skipped.
        /// </summary>
        public void AddUnique(SeparationProfileIdentity separationProfileIdentity)
        {
            if (Find(ep => ep.Id == separationProfileIdentity.Id) == null)
            {
                Add(separationProfileIdentity);
            }
        }

        /// <summary>
        /// Null or empty input is ignored rather than rejected. Each item goes through AddUnique,
        /// so the first item with a given Id is kept.
        /// </summary>
        public void AddUniqueRange(SeparationProfileIdentityCollection separationProfiles)
        {
            if (separationProfiles != null && separationProfiles.Count > 0)
            {
                foreach (var separationProfile in separationProfiles)
                {
                    AddUnique(separationProfile);
                }
            }
        }
    }
}
