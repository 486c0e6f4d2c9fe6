namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Document Identity class, contains both external document id and current document id, to handle BigDoc virtual and non-virtual documents
    /// </summary>
    public class DocumentIdentity
    {
        /// <summary>
        /// Unique identifier for the document in the repository.
        /// </summary>
        public string DocumentId;

        /// <summary>
        /// Unique identifier for the folder in which this document is available.
        /// </summary>
        public string FolderId;

        /// <summary>
        /// The folder id comes before the document id here, unlike the field order above.
        /// </summary>
        public DocumentIdentity(string folderId, string docId)
        {
            FolderId = folderId;
            DocumentId = docId;
        }
    }
}
