/*
 * Criteria for finding entities by category and search text; nothing here sets a default, so each
 * member may be null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class EntityFilter
    {
        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// The resource whose category access restricts the search.
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
    }
}
