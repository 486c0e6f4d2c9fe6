/*
 * Holds navigation menus, and AddUniqueData adds only those whose identity Id is not already
 * present.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    [CollectionDataContract]
    public class NavigationMenuCollection : BaseCollection<NavigationMenu>
    {
        /// <summary>
        /// Adds each menu whose identity id is not held yet.
        /// </summary>
        public void AddUniqueData(IEnumerable<NavigationMenu> navigationMenus)
        {
            // A null sequence and null entries are skipped. Each menu added is seen by later Find
            // calls, so repeats within the same input are also dropped.
            if (navigationMenus != null)
            {
                foreach (NavigationMenu navigationMenu in navigationMenus)
                {
                    if (navigationMenu != null && Find(x => x.Identity.Id == navigationMenu.Identity.Id) == null)
                    {
                        this.Add(navigationMenu);
                    }
                }
            }
        }
    }
}
