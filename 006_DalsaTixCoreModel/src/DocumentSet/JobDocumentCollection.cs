using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DocumentSet
{
    /// <summary>
    /// Collection contract so a job's documents serialize as a list over WCF.
    /// </summary>
    [CollectionDataContract]
    public class JobDocumentCollection : BaseCollection<JobDocument>
    {
    }
}
