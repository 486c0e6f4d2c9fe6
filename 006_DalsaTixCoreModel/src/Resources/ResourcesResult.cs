/*
 * Data contract carrying resource summaries with a page size and total count, each serialized
 * under an explicit name matching its property.
 */
namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ResourcesResult
    {
        [DataMember(Name = "Resources")] public ResourceSummaryCollection Resources { get; set; }

        [DataMember(Name = "PageSize")] public int PageSize { get; set; }

        [DataMember(Name = "TotalCount")] public int TotalCount { get; set; }
    }
}
