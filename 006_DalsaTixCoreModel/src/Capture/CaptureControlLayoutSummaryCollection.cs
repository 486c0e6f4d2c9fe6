using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a collection of CaptureControlLayoutSummary objects.
    /// </summary>
    [CollectionDataContract]
    public class CaptureControlLayoutSummaryCollection : BaseCollection<CaptureControlLayoutSummary>
    {
    }
}
