/*
 * Narrows a site search by category, free text and resource; each criterion is a separate member
 * that may be null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class SiteFilter
    {
        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
    }
}
