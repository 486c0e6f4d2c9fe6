using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Queries
{
    /// <summary>
    /// Collection of QuerySummary
    /// </summary>
    [CollectionDataContract]
    public class QuerySummaryCollection : BaseCollection<QuerySummary>
    {
    }
}
