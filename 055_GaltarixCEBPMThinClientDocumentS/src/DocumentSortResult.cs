using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Documents of a folder in sorted order.
    /// </summary>
    [DataContract]
    public class DocumentSortResult
    {
        public DocumentSortResult()
        {
            SortedDocuments = new DocumentSummary[0];
        }

        /// <summary>
        /// True if all fields chosen for sorting were found in all the documents.
        /// </summary>
        [DataMember(Name = "allFieldsFound")]
        public bool AllFieldsFound { get; set; }

        [DataMember(Name = "sortedDocuments")]
        public DocumentSummary[] SortedDocuments { get; set; }
    }
}
