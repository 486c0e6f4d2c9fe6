/*
 * Selects process templates by category, free search text and resource. Any member can stay unset.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Resources;

    [DataContract]
    public class ProcessTemplateFilter
    {
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Null or empty text is allowed, because nothing validates it here.
        /// </summary>
        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
    }
}
