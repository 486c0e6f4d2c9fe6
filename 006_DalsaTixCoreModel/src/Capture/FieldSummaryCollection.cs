using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class is a collection of FieldSummary objects
    /// </summary>
    [CollectionDataContract]
    public class FieldSummaryCollection : BaseCollection<FieldSummary>
    {
    }
}
