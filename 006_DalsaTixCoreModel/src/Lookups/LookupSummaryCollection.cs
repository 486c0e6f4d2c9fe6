using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Lookups
{
    /// <summary>
    /// Collection class to hold the <see> LookupSummary </see>
    /// </summary>
    [CollectionDataContract]
    public class LookupSummaryCollection : BaseCollection<LookupSummary>
    {
    }
}
