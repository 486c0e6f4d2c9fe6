using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceGroupFilter
    /// </summary>
    public class CustomServiceGroupFilter
    {

        /// <summary>
        /// Property to get/set SearchText
        /// </summary>
        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// Property to get/set CategoryIdentity
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }
    }
}
