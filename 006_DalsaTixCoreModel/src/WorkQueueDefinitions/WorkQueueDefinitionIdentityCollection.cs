/*
 * Keeps work queue definition identities with no repeated id. AddUnique scans the held items
 * before adding, and AddUniqueRange passes each input item through it, so both skip nulls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [CollectionDataContract]
    public class WorkQueueDefinitionIdentityCollection : BaseCollection<WorkQueueDefinitionIdentity>
    {
        /// <summary>
        /// Adds the identity unless one with the same id is already held.
        /// </summary>
        public void AddUnique(WorkQueueDefinitionIdentity identity)
        {
            if (identity != null && !this.Any(item => item.Id == identity.Id))
            {
                this.Add(identity);
            }
        }

        /// <summary>
        /// AddUnique sees items added earlier in the same call, so the ids 5, 7, 5 add two
        /// identities; a null sequence adds nothing.
        /// </summary>
        public void AddUniqueRange(IEnumerable<WorkQueueDefinitionIdentity> identities)
        {
            if (identities != null)
            {
                foreach (WorkQueueDefinitionIdentity identity in identities)
                {
                    this.AddUnique(identity);
                }
            }
        }
    }
}
