using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class is a collection of FieldGroupSummary objects
    /// </summary>
    [CollectionDataContract]
    public class FieldGroupSummaryCollection : BaseCollection<FieldGroupSummary>
    {
    }
}
