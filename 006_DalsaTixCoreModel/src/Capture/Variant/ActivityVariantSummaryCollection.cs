namespace DalsaTix.Core.Model.Capture.Variant
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents ActivityVariantSummaryCollection
    /// </summary>
    [CollectionDataContract]
    public class ActivityVariantSummaryCollection : BaseCollection<ActivityVariantSummary>
    {
    }
}
