/*
 * Filter carrying a single search text value for tags.
 */
#region namespaces

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Tags
{
    public class TagFilter
    {
        [DataMember]
        public string SearchText { get; set; }
    }
}
