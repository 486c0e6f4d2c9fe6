using System.Runtime.Serialization;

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
