using System.Runtime.Serialization;
using DalsaTix.Common.Serialization;

namespace DalsaTix.Core.Model.Management
{
    /// <summary>
    /// A collection of Service Profile Summaries.
    /// </summary>
    [CollectionDataContractAttribute]
    public class ServiceProfileSummaryCollection : BaseCollection<ServiceProfileSummary>
    {
    }
}
