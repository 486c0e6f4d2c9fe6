using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Integration.RagAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Agility.Sdk.Model.Integration.RagAI
{
    /// <summary>
    /// A data contract item representing an DeleteDocsRagActivitySettings entity.
    /// </summary>
    [DataContract(Name = "DeleteDocsRagActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeleteDocsRagActivitySettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.DeleteDocsRagActivitySettings>
    {
        /// <summary>
        /// The id for the AI RAG configuration.
        /// </summary>
        [DataMember(Name = "AIRagConfigurationId", Order = 0, IsRequired = false)]
        public string AIRagConfigurationId {get; set;}

        /// <summary>
        /// The name of the Azure AI Search index.
        /// </summary>
        [DataMember(Name = "AzureAISearchIndex", Order = 1, IsRequired = false)]
        public string AzureAISearchIndex {get; set;}

        /// <summary>
        /// The id of the field options field that will be used for deleting a document in the AI Search index.
        /// </summary>
        [DataMember(Name = "IndexFieldId", Order = 2, IsRequired = false)]
        public string IndexFieldId {get; set;}

        /// <summary>
        /// The value that will be used to find documents in the AI Search index to remove.
        /// </summary>
        [DataMember(Name = "IndexFieldValue", Order = 3, IsRequired = false)]
        public object IndexFieldValue {get; set;}

        /// <inheritdoc cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        public ExtensionDataObject ExtensionData
        {
            // An auto-property serves the same purpose as the backing field in the sibling types:
            // it keeps members unknown to this contract version.
            get;
            set;
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertToCoreModel()"/>
        public DalsaTix.Core.Model.Integration.RagAI.DeleteDocsRagActivitySettings ConvertToCoreModel()
        {
            // IndexFieldValue is an object, so the core model receives the same reference with no
            // copy or type check; DataContract serialization can only send it when its runtime
            // type is known to the serializer.
            var result = new DalsaTix.Core.Model.Integration.RagAI.DeleteDocsRagActivitySettings()
            {
                AIRagConfigurationId = this.AIRagConfigurationId,
                AzureAISearchIndex = this.AzureAISearchIndex,
                IndexFieldId = this.IndexFieldId,
                IndexFieldValue = this.IndexFieldValue
            };

            return result;
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertFromCoreModel(TCoreModel)"/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.DeleteDocsRagActivitySettings coreModelObject)
        {
            // Throws on a null core object before any property is assigned.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.AIRagConfigurationId = coreModelObject.AIRagConfigurationId;
            this.AzureAISearchIndex = coreModelObject.AzureAISearchIndex;
            this.IndexFieldId = coreModelObject.IndexFieldId;
            // The value is shared by reference with the core object, not copied.
            this.IndexFieldValue = coreModelObject.IndexFieldValue;
        }
    }
}
