using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Activity Settings.
    /// </summary>
    [DataContract]
    public class AddUpdateDocsRagActivitySettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddUpdateDocsRagActivitySettings" /> class.
        /// </summary>
        public AddUpdateDocsRagActivitySettings()
        {
        }
    

        /// <summary>
        /// Gets or sets the folder ID for the RAG process.
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the document ID for the RAG process.
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the MIME type of the document.
        /// </summary>
        [DataMember]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets the AI RAG configuration identifier.
        /// </summary>
        [DataMember]
        public string AIRagConfigurationId { get; set; }

        /// <summary>
        /// Gets or sets the Azure AI Search index name.
        /// </summary>
        [DataMember]
        public string AzureAISearchIndex { get; set; }

        /// <summary>
        /// Gets or sets the collection of RAG filters for the document and index document chunks.
        /// </summary>
        [DataMember]
        public RagFilterCollection RagFilters { get; set; }

        
        /// <summary>
        /// Gets or sets the Overwrite the Index Document Chunk if it exists, True/False.
        /// </summary>
        [DataMember]
        public bool Overwrite { get; set; }

        /// <summary>
        /// Gets or sets the boolean value to Suspend the System on First Error.
        /// </summary>
        [DataMember]
        public bool SuspendOnError { get; set; }


        /// <summary>
        /// Gets or sets the Non-Document Data (Optional).
        /// </summary>
        [DataMember]
        public string NonDocumentData { get; set; }


        /// <summary>
        /// Gets or sets the Non-Document Data Reference (Optional).
        /// </summary>
        [DataMember]
        public string NonDocumentDataReference { get; set; }

        /// <summary>
        /// Gets or sets GetDefaultModelDimensions.
        /// </summary>
        [DataMember]
        public bool GetDefaultModelDimensions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to perform LLM license validation.
        /// </summary>
        [DataMember]
        public bool PerformLLMLicenseValidation { get; set; }

        /// <summary>
        /// Gets or sets the document category identifier.
        /// </summary>
        [DataMember]
        public string CategoryId { get; set; }
    }
}
