using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Document
{
    /// <summary>
    /// Create Document Info.
    /// </summary>
    [DataContract]
    public class CreateDocumentInfo
    {
        /// <summary>
        /// Gets or sets the Document Type Id.
        /// </summary>
        [DataMember]
        public string DocumentTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Document Id.
        /// </summary>
        [DataMember]
        public string DocumentId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FolderId.
        /// </summary>
        [DataMember]
        public string FolderId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FolderTypeId.
        /// </summary>
        [DataMember]
        public string FolderTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TargetFilePath.
        /// </summary>
        [DataMember]
        public string TargetFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DocumentType.
        /// </summary>
        [DataMember]
        public DocumentLocation DocumentSaveLocationType
        {
            // Decides where the result is saved; the folder and target path members are meaningful
            // only for the location that uses them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TemplatePath.
        /// </summary>
        [DataMember]
        public string TemplatePath
        {
            // The template the document is generated from; DocumentFields supplies the values
            // merged into it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TargetFileName.
        /// </summary>
        [DataMember]
        public string TargetFileName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Overwrite.
        /// </summary>
        [DataMember]
        public bool Overwrite
        {
            // Decides what happens when TargetFileName already exists at the target; it has no
            // effect otherwise.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DocumentFields.
        /// </summary>
        [DataMember]
        public DocumentFieldCollection DocumentFields
        {
            // May be null when no fields are sent; nothing in this class creates an empty
            // collection.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DocumentFormat.
        /// </summary>
        [DataMember]
        public short DocumentFormat
        {
            // A short code rather than an enum, so any value passes deserialization; its meaning
            // is decided by the generator.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the whether the document shall be loaded from document store or not.
        /// </summary>
        [DataMember]
        public bool LoadFromStore
        {
            // Selects the stored document named by DocumentId instead of the template when true.
            get;
            set;
        }
    }
}
