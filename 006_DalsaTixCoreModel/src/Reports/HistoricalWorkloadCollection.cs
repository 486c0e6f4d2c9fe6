using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Reports
{
    /// <summary>
    /// HistoricalWorkloadCollection
    /// </summary>
    [CollectionDataContract]
    public class HistoricalWorkloadCollection : BaseCollection<HistoricalWorkload>
    {
    }
}
