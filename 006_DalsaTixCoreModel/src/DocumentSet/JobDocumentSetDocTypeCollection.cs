using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.DocumentSet
{
    /// <summary>
    /// JobDocumentSetDocTypeCollection to collect objects of type JobDocumentSetDocType.
    /// </summary>
    [CollectionDataContract]
    public class JobDocumentSetDocTypeCollection : BaseCollection<JobDocumentSetDocType>
    {
    }
}
