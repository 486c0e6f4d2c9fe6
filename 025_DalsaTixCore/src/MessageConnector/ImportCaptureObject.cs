using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.MessageConnector
{
    /// <summary>
    /// Object used during the import to move fields between document, folder and page.
    /// This way the intermediate objects only need to be initialized once
    /// </summary>
    public class ImportCaptureObject
    {
        /// <summary>
        /// Holds the document created for the current folder so that later pages can attach to it
        /// without creating it again.
        /// </summary>
        private DocumentIdentity createdDoc;
        private CaptureObject parentCaptureObject;
        /// <summary>
        /// These are the runtime fields passed down from one capture level to the next during
        /// import.
        /// </summary>
        private RuntimeFieldCollection runTimeFieldCollection;
        private string folderId;
        private RuntimeDocumentCollection runtimeDocumentCollection;
        private string jobId;

        /// <summary>
        /// Gets or sets ParentCaptureObject.
        /// </summary>
        public CaptureObject ParentCaptureObject { get => parentCaptureObject; set => parentCaptureObject = value; }

        /// <summary>
        /// Gets or sets folderId.
        /// </summary>
        public string FolderId { get => folderId; set => folderId = value; }

        /// <summary>
        /// Gets or sets jobId.
        /// </summary>
        public string JobId { get => jobId; set => jobId = value; }

        /// <summary>
        /// Gets or sets createdDoc.
        /// </summary>
        public DocumentIdentity CreatedDoc { get => createdDoc; set => createdDoc = value; }

        /// <summary>
        /// Gets or sets runTimeFieldCollection.
        /// </summary>
        public RuntimeFieldCollection RuntimeFieldCollection { get => runTimeFieldCollection; set => runTimeFieldCollection = value; }

        /// <summary>
        /// Gets or sets runtimeDocumentCollection.
        /// </summary>
        public RuntimeDocumentCollection RuntimeDocumentCollection { get => runtimeDocumentCollection; set => runtimeDocumentCollection = value; }
    }
}
