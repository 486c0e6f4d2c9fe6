namespace DalsaTix.Core.Model.Monitor
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Job document type overdue summary collection.
    /// </summary>
    [CollectionDataContract]
    public class JobDocumentTypeOverdueSummaryCollection : BaseCollection<JobDocumentTypeOverdueSummary>
    {
    }
}
