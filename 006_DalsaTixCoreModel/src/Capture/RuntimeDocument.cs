/*
 * Describes one runtime document request or result. It carries the content as raw bytes, a Base64
 * string and page image and page data collections, along with folder and type ids, runtime field
 * values, and options for which fields and outputs to return. Initialize runs on construction and
 * before deserialization. It creates every collection and the DocumentGroup object, so these are
 * non-null by default. PostCreationOptions and all strings and byte arrays start null, and every
 * flag starts false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class RuntimeDocument
    {
        #region C'tor(s)

        public RuntimeDocument()
        {
            Initialize();
        }

        #endregion

        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public string MimeType { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required byte[]")]
        public byte[] Data { get; set; }

        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public string DocumentTypeId { get; set; }

        [DataMember]
        public string FolderTypeId { get; set; }

        [DataMember]
        public RuntimeFieldCollection RuntimeFields { get; set; }

        [DataMember]
        public string Base64Data { get; set; }

        [DataMember]
        public PageImageDataCollection PageImages { get; set; }

        /// <summary>
        /// This works together with ReturnAllFields: this collection names particular fields, while
        /// that flag asks for all of them. Both default to empty and false.
        /// </summary>
        [DataMember]
        public RuntimeFieldIdentityCollection FieldsToReturn { get; set; }

        [DataMember]
        public bool ReturnAllFields { get; set; }

        [DataMember]
        public PageDataCollection PageDataList { get; set; }

        [DataMember]
        public bool DeleteDocument { get; set; }

        [DataMember]
        public string DocumentTypeName { get; set; }

        [DataMember]
        public DocumentGroupIdentity DocumentGroup { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "its required")]
        public bool ReturnFullTextOcr { get; set; }

        /// <summary>
        /// Because IsRequired is false, the payload may omit this member; it then stays null, as
        /// Initialize does not create it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public PostCreationProcessing PostCreationOptions { get; set; }

        /// <summary>
        /// Like the return flags below it, this is optional in the payload and is false when
        /// omitted.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ReturnGeneratedPDF { get; set; }

        /// <summary>
        /// Return the "Perfected Image" as defined on the Image Enhancement Profile 
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ReturnPerfectedImage { get; set; }

        /// <summary>
        /// Return the Server Extracted Results from the NFS / FMS Solution
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ReturnExtractServerResults { get; set; }

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {
            // Each collection gets a fresh instance, so a request that sets only some of them can
            // still read the rest without null checks.
            RuntimeFields = new RuntimeFieldCollection();
            PageImages = new PageImageDataCollection();
            FieldsToReturn = new RuntimeFieldIdentityCollection();
            // DocumentGroup is created here, unlike PostCreationOptions. A default document
            // therefore has an empty group identity rather than null.
            DocumentGroup = new DocumentGroupIdentity();
            PageDataList = new PageDataCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
