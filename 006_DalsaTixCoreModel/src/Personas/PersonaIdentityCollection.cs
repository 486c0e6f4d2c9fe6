/*
 * Holds persona identities as a serializable collection contract. It can add them one at a time or
 * from a sequence, and keeps one identity per Id while skipping nulls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Personas
{
    [CollectionDataContract]
    public class PersonaIdentityCollection : BaseCollection<PersonaIdentity>
    {
        /// <summary>
        /// Adds the identity unless one with the same id is already held.
        /// </summary>
        public void AddUnique(PersonaIdentity identity)
        {
            // Any scans every held identity, so each add costs one pass over the collection.
            if (identity != null && !this.Any(item => item.Id == identity.Id))
            {
                this.Add(identity);
            }
        }

        /// <summary>
        /// Null input adds nothing. Duplicates inside identities are dropped too, because each
        /// identity is checked against everything added before it.
        /// </summary>
        public void AddUniqueData(IEnumerable<PersonaIdentity> identities)
        {
            if (identities != null)
            {
                foreach (PersonaIdentity identity in identities)
                {
                    this.AddUnique(identity);
                }
            }
        }
    }
}
