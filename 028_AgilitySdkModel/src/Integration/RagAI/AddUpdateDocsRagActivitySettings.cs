using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using DalsaTix.Common;

namespace Agility.Sdk.Model.Integration.RagAI
{
    /// <summary>
    /// Data contract for the settings of the activity that adds or updates documents in the vector
    /// search index. The Name and Namespace form the wire identity, so renaming them breaks
    /// existing clients.
    /// </summary>
    [DataContract(Name = "AddUpdateDocsRagActivitySettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AddUpdateDocsRagActivitySettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.AddUpdateDocsRagActivitySettings>
    {
        public AddUpdateDocsRagActivitySettings()
        {

        }
        #region DataMembers
        /// <summary>
        /// Folder Id of the document(s) to add or update to the vector DB.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Id of the document to add or update to the vector DB.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 2, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// When DocumentId is not specified, this value specifies the mime types to filter within a folder on document search.
        /// </summary>
        [DataMember(Name = "MimeType", Order = 3, IsRequired = false )]
        public string MimeType { get; set; }

        /// <summary>
        /// Id of the RAG configuration object containing vector DB connectivity.
        /// </summary>
        [DataMember(Name = "AIRagConfigurationId", Order = 4, IsRequired = false)]
        public string AIRagConfigurationId { get; set; }

        /// <summary>
        /// Vector DB index where documents will be store into.
        /// </summary>
        [DataMember(Name = "AzureAISearchIndex", Order = 5, IsRequired = false)]
        public string AzureAISearchIndex { get; set; }

        /// <summary>
        /// Filters used to narrow down the documents retrieved by the activity.
        /// </summary>
        [DataMember(Name = "RagFilters", Order = 6, IsRequired = false)]
        public RagFilterCollection RagFilters { get; set; }

        /// <summary>
        /// If true, replaces documents existing in the vector DB for the current case when JobId is specified or
        /// all the documents existing for the current case when JobId is not specified.
        /// </summary>
        [DataMember(Name = "Overwrite", Order = 7, IsRequired = false)]
        public bool Overwrite { get; set; }

        /// <summary>
        /// If true, suspends the job if the activity fails.
        /// </summary>
        [DataMember(Name = "SuspendOnError", Order = 8, IsRequired = false)]
        public bool SuspendOnError { get; set; }

        /// <summary>
        /// Custom plaintext that will be added to each document chuck as a prefix to the chunk text.
        /// </summary>
        [DataMember(Name = "NonDocumentData", Order = 9, IsRequired = false)]
        public string NonDocumentData { get; set; }

        /// <summary>
        /// Variable holding custom plaintext that will be added to each document chunk as a prefix to the chunk text.
        /// </summary>
        [DataMember(Name = "NonDocumentDataReference", Order = 10, IsRequired = false)]
        public string NonDocumentDataReference { get; set; }

        /// <summary>
        /// ECM category id used to set or get the document's parent folder when using RAG in loader mode.
        /// </summary>
        [DataMember(Name = "CategoryId", Order = 11, IsRequired = false)]
        public string CategoryId { get; set; }

        #endregion
        #region IExtensibleDataObject Members
        /// <summary>
        /// Keeps members this contract version does not know, so they survive a read-and-send round
        /// trip through an older client.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        /// <summary>
        /// A null core object is ignored and leaves this instance unchanged, where most other
        /// contracts here reject null through ArgumentValidator.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.AddUpdateDocsRagActivitySettings coreModelObject)
        {
            if (coreModelObject == null)
                return;
            this.FolderId = coreModelObject.FolderId;
            this.DocumentId = coreModelObject.DocumentId;
            this.MimeType = coreModelObject.MimeType;
            this.AIRagConfigurationId = coreModelObject.AIRagConfigurationId;
            this.AzureAISearchIndex = coreModelObject.AzureAISearchIndex;
            this.Overwrite = coreModelObject.Overwrite;
            this.SuspendOnError = coreModelObject.SuspendOnError;
            this.NonDocumentData = coreModelObject.NonDocumentData;
            this.NonDocumentDataReference = coreModelObject.NonDocumentDataReference;
            this.CategoryId = coreModelObject.CategoryId;
            // RagFilters is replaced only when the core object has filters, so a null source
            // leaves any filters already on this instance in place.
            if (coreModelObject.RagFilters != null)
            {
                this.RagFilters = new RagFilterCollection();
                this.RagFilters.ConvertFromCoreModel(coreModelObject.RagFilters);
            }
        }

        /// <summary>
        /// Builds a new core object on every call, so changes to the result do not flow back into
        /// this contract.
        /// </summary>
        public DalsaTix.Core.Model.Integration.RagAI.AddUpdateDocsRagActivitySettings ConvertToCoreModel()
        {

            var addUpdateDocsRagActivitySettings = new DalsaTix.Core.Model.Integration.RagAI.AddUpdateDocsRagActivitySettings();

            addUpdateDocsRagActivitySettings.FolderId = this.FolderId;
            addUpdateDocsRagActivitySettings.DocumentId = this.DocumentId;
            addUpdateDocsRagActivitySettings.MimeType = this.MimeType;
            addUpdateDocsRagActivitySettings.AIRagConfigurationId = this.AIRagConfigurationId;
            addUpdateDocsRagActivitySettings.AzureAISearchIndex = this.AzureAISearchIndex;
            addUpdateDocsRagActivitySettings.Overwrite = this.Overwrite;
            addUpdateDocsRagActivitySettings.SuspendOnError = this.SuspendOnError;
            addUpdateDocsRagActivitySettings.NonDocumentData = this.NonDocumentData;
            addUpdateDocsRagActivitySettings.NonDocumentDataReference = this.NonDocumentDataReference;
            addUpdateDocsRagActivitySettings.CategoryId = this.CategoryId;
            // The core filter collection is always created, so the server sees an empty collection
            // rather than null when no filters were sent.
            addUpdateDocsRagActivitySettings.RagFilters = new DalsaTix.Core.Model.Integration.RagAI.RagFilterCollection();
            // Each filter converts on its own, so a null entry in the collection throws when
            // ConvertToCoreModel is called on it.
            if (this.RagFilters != null)
                foreach (RagFilter ragFilter in this.RagFilters)
                    addUpdateDocsRagActivitySettings.RagFilters.Add(ragFilter.ConvertToCoreModel());

            return addUpdateDocsRagActivitySettings;
        }
    }
}
