/*
 * Holds the target and options for one capture: the folder and document ids and type identities,
 * whether pages join an existing document and at which index, whether the result is saved to the
 * file system, and the source file and station. Initialize sets the defaults both on construction
 * and before DataContractSerializer reads an instance.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class CaptureInfo
    {
        #region Constructor
        public CaptureInfo()
        {
            Initialize();
        }
        #endregion

        #region Data Members

        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public bool AddPageToExistingDocument { get; set; }

        [DataMember]
        public bool SaveDocumentToFileSystem { get; set; }

        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        [DataMember]
        public FolderTypeIdentity FolderTypeIdentity { get; set; }

        [DataMember]
        public bool AddPagesToExistingDocument { get; set; }
        [DataMember]
        public int InsertIndex { get; set; }

        #endregion
        #region Private Functions
        /// <summary>
        ///     Initializes class to meet the initial default state.
        /// </summary>
        private void Initialize()
        {
            FolderId = string.Empty;
            DocumentId = string.Empty;
            AddPageToExistingDocument = false;
            // This is the only option that Initialize sets to true; the strings start empty rather
            // than null and the two type identities start null.
            SaveDocumentToFileSystem = true;
            this.DocumentTypeIdentity = null;
            this.FolderTypeIdentity = null;
            InsertIndex = 0;
            SourceFileName = string.Empty;
            StationId = string.Empty;
        }
        #endregion

        #region On Desrializing
        /// <summary>
        ///     Handle operations about to be excuted during the deserializing.
        /// </summary>
        /// <param name="context">The <seealso cref="StreamingContext" /> details to be used.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

        [DataMember]
        public string SourceFileName { get; set; }
        [DataMember]
        public string StationId { get; set; }
        /// <summary>
        /// It carries no DataMember attribute, so it is left out of the data contract and reads
        /// back as false after deserialization.
        /// </summary>
        public bool OutOfAllVolume { get; set; }
    }
}
