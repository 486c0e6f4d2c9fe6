/*
 * Keeps lookup identities unique by Id, as long as they are added through these methods.
 * AddUniqueRange passes each item to AddUniqueLookup, so nulls and repeats are skipped, even
 * repeats within the same input.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Lookups
{
    [CollectionDataContract]
    public class LookupIdentityCollection : BaseCollection<LookupIdentity>
    {
        /// <summary>
        /// Adds the identity unless one with the same id is already held; null is ignored.
        /// </summary>
        public void AddUniqueLookup(LookupIdentity lookupIdentity)
        {
            if (lookupIdentity != null && Find(x => x.Id == lookupIdentity.Id) == null)
            {
                this.Add(lookupIdentity);
            }
        }

        /// <summary>
        /// A null sequence is ignored. When several identities share an id, the first one held
        /// keeps its place.
        /// </summary>
        public void AddUniqueRange(IEnumerable<LookupIdentity> lookupIdentities)
        {
            if (lookupIdentities != null)
            {
                foreach (LookupIdentity lookupIdentity in lookupIdentities)
                {
                    this.AddUniqueLookup(lookupIdentity);
                }
            }
        }
    }
}
