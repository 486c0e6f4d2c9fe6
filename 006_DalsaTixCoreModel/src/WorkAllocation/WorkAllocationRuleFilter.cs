using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.WorkAllocation
{
    /// <summary>
    /// Selects the work allocation rules of a category.
    /// </summary>
    [DataContract]
    public class WorkAllocationRuleFilter
    {
        /// <summary>
        /// The category whose rules are listed.
        /// </summary>
        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }
    }
}
