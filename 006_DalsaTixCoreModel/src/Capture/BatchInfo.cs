/*
 * Carries the settings of one capture request as a data contract: which batch, folder and document
 * it targets, the document and folder type identities, whether pages join an existing document and
 * at what index, and whether the document is saved to the file system. Defaults come from a single
 * Initialize method. The constructor calls it, and it also runs before deserialization, because
 * DataContractSerializer does not call constructors. Members missing from incoming data therefore
 * keep these defaults instead of plain zero values.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class BatchInfo
    {
        #region Fields
        private string batchId;
        private string folderId;
        private string documentId;
        private bool addPageToExistingDocument;
        private bool saveDocumentToFileSystem;
        private DocumentTypeIdentity documentTypeIdentity;
        private FolderTypeIdentity folderTypeIdentity;
        private bool addPagesToExistingDocument;
        private int insertIndex;
        private string sourceFileName;
        private bool outOfAllVolume;
        #endregion

        #region Constructors
        public BatchInfo()
        {
            Initialize();
        }
        #endregion

        #region Properties
        [DataMember]
        public string BatchId
        {
            get { return batchId; }
            set { batchId = value; }
        }

        [DataMember]
        public string FolderId
        {
            get { return folderId; }
            set { folderId = value; }
        }

        [DataMember]
        public string DocumentId
        {
            get { return documentId; }
            set { documentId = value; }
        }

        [DataMember]
        public bool AddPageToExistingDocument
        {
            get { return addPageToExistingDocument; }
            set { addPageToExistingDocument = value; }
        }

        [DataMember]
        public bool SaveDocumentToFileSystem
        {
            get { return saveDocumentToFileSystem; }
            set { saveDocumentToFileSystem = value; }
        }

        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity
        {
            get { return documentTypeIdentity; }
            set { documentTypeIdentity = value; }
        }

        [DataMember]
        public FolderTypeIdentity FolderTypeIdentity
        {
            get { return folderTypeIdentity; }
            set { folderTypeIdentity = value; }
        }

        [DataMember]
        public bool AddPagesToExistingDocument
        {
            get { return addPagesToExistingDocument; }
            set { addPagesToExistingDocument = value; }
        }

        [DataMember]
        public int InsertIndex
        {
            get { return insertIndex; }
            set { insertIndex = value; }
        }

        [DataMember]
        public string SourceFileName
        {
            get { return sourceFileName; }
            set { sourceFileName = value; }
        }

        /// <summary>
        /// Has no DataMember attribute, so it is never serialized and reads false after
        /// deserialization.
        /// </summary>
        public bool OutOfAllVolume
        {
            get { return outOfAllVolume; }
            set { outOfAllVolume = value; }
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Sets the ids and file name to empty strings, both identities to null, InsertIndex to 0
        /// and AddPageToExistingDocument to false. AddPagesToExistingDocument and OutOfAllVolume
        /// are not set here, so they stay false.
        /// </summary>
        private void Initialize()
        {
            this.BatchId = string.Empty;
            this.FolderId = string.Empty;
            this.DocumentId = string.Empty;
            this.AddPageToExistingDocument = false;
            // This is the only default that is true, so data that omits this member still
            // deserializes with it true.
            this.SaveDocumentToFileSystem = true;
            this.DocumentTypeIdentity = null;
            this.FolderTypeIdentity = null;
            this.InsertIndex = 0;
            this.SourceFileName = string.Empty;
        }

        /// <summary>
        /// Runs before any member values are read in. Each member present in the data then
        /// overwrites the default set here.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
