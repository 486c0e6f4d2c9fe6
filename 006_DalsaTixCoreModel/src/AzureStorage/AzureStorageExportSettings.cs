using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.AzureStorage
{
    /// <summary>
    /// Represents list of properties for azure storage export 
    /// </summary>
    [DataContract]
    public class AzureStorageExportSettings
    {
        /// <summary>
        /// Create a new instance of Azure storage export settings.
        /// </summary>
        public AzureStorageExportSettings()
        {
            // Defaults are set only in Initialize, which both construction and deserialization go
            // through. A default set anywhere else would be missing from deserialized instances.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the integration site identity.
        /// </summary>
        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the azure container name.
        /// </summary>
        [DataMember]
        public string ContainerName { get; set; }

        /// <summary>
        /// Gets or sets the folder id for azure export.
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the azure action if blob exsists.
        /// </summary>
        [DataMember]
        public ActionIfBlobExists ActionIfBlobExists { get; set; }

        /// <summary>
        /// Gets or sets the blob name.
        /// </summary>
        [DataMember]
        public string BlobName { get; set; }

        /// <summary>
        /// Gets or sets the job id.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the blob index tag collection.
        /// </summary>
        [DataMember]
        public BlobIndexTagCollection BlobIndexTagList { get; set; }

        /// <summary>
        /// Gets or sets the blob meta data collection.
        /// </summary>
        [DataMember]
        public BlobMetaDataCollection BlobMetaDataList { get; set; }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the document mimetype.
        /// </summary>
        [DataMember]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets the input source value.
        /// </summary>
        [DataMember]
        public string InputSource { get; set; }

        /// <summary>
        /// Gets or sets the input source type.
        /// </summary>
        [DataMember]
        public VariableType InputSourceType { get; set; }

        /// <summary>
        /// Gets or sets the field data format.
        /// </summary>
        [DataMember]
        public ExportCaptureFieldDataFormat FieldDataFormat { get; set; }

        /// <summary>
        /// Gets or sets the azure storage export type.
        /// </summary>
        [DataMember]
        public AzureStorageExportType ExportType { get; set; }

        /// <summary>
        /// Gets or sets the property having blob name type.
        /// </summary>
        [DataMember]
        public AzureStorageBlobNameType BlobNameType { get; set; }

        /// <summary>
        /// Gets or sets the export pages and source file indicator.
        /// </summary>
        [DataMember]
        public bool ExportPagesAndSourceFile { get; set; }

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        private void Initialize()
        {
            // Only the site identity gets an instance. BlobIndexTagList and BlobMetaDataList stay
            // null unless they are assigned or supplied in the data. The strings stay null,
            // ExportPagesAndSourceFile stays false, and each enum member keeps its zero value.
            IntegrationSiteIdentity = new IntegrationSiteIdentity();
        }

        /// <summary>
        /// The readonly initializer method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips the constructor. This runs before members are read, so
            // a payload without IntegrationSiteIdentity still yields a non-null instance, and a
            // payload that has it replaces this default.
            Initialize();
        }
    }
}
