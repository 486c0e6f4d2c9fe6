/*
 * Keeps navigation menu identities unique by Id when they are added through these methods.
 * AddUniqueRange routes each item through AddUniqueNavigationMenu.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    [CollectionDataContract]
    public class NavigationMenuIdentityCollection : BaseCollection<NavigationMenuIdentity>
    {
        /// <summary>
        /// Adds the identity unless one with the same id is already held; null is ignored.
        /// </summary>
        public void AddUniqueNavigationMenu(NavigationMenuIdentity navigationMenuIdentity)
        {
            // Ids are compared with ordinal string equality, so ids that differ only in case count
            // as distinct.
            if (navigationMenuIdentity != null && Find(x => x.Id == navigationMenuIdentity.Id) == null)
            {
                this.Add(navigationMenuIdentity);
            }
        }

        /// <summary>
        /// A null sequence does nothing, and when the input holds duplicates only the first is
        /// kept.
        /// </summary>
        public void AddUniqueRange(IEnumerable<NavigationMenuIdentity> navigationMenuIdentities)
        {
            if (navigationMenuIdentities != null)
            {
                foreach (NavigationMenuIdentity navigationMenuIdentity in navigationMenuIdentities)
                {
                    this.AddUniqueNavigationMenu(navigationMenuIdentity);
                }
            }
        }
    }
}
