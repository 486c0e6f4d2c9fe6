/*
 * Search criteria for navigation menus: the category to search in, the text to match and the
 * resource the search is made for.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Navigation
{
    [DataContract]
    public class NavigationMenuFilter
    {
        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
    }
}
