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
    /// A data contract item representing an AzureRagDocumentStorageSearchSettings entity.
    /// </summary>
    [DataContract(Name = "AzureRagDocumentStorageSearchSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureRagDocumentStorageSearchSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.AzureRagDocumentStorageSearchSettings>
    {
        /// <summary>
        /// Holds members from a newer contract version so they survive a round trip through this
        /// type.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// The url to the Azure AI Search database.
        /// </summary>
        [DataMember(Name = "AISearchUrl", Order = 0, IsRequired = false)]
        public string AISearchUrl {get; set;}

        /// <summary>
        /// The API Key for the Azure AI Search database.
        /// </summary>
        [DataMember(Name = "AISearchApiKey", Order = 1, IsRequired = false)]
        public string AISearchApiKey {get; set;}

        /// <summary>
        /// A collection of the Azure AI Search index's.
        /// </summary>
        [DataMember(Name = "Indexes", Order = 2, IsRequired = false)]
        public AzureAISearchIndexCollection Indexes {get; set;}

        /// <summary>
        /// The url to the embedding model.
        /// </summary>
        [DataMember(Name = "EmbeddingUrl", Order = 3, IsRequired = false)]
        public string EmbeddingUrl {get; set;}

        /// <summary>
        /// The embedding model API key.
        /// </summary>
        [DataMember(Name = "EmbeddingApiKey", Order = 4, IsRequired = false)]
        public string EmbeddingApiKey {get; set;}

        /// <summary>
        /// Gets or sets a value indicating whether to [use custom AI search access key header name].
        /// </summary>
        [DataMember(Name = "UseCustomAISearchApiKeyHeaderName", Order = 5, IsRequired = false)]
        public bool UseCustomAISearchApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets the name of the AI search api key header.
        /// </summary>
        [DataMember(Name = "AISearchApiKeyHeaderName", Order = 6, IsRequired = false)]
        public string AISearchApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [use custom embedding access key header name].
        /// </summary>
        [DataMember(Name = "UseCustomEmbeddingApiKeyHeaderName", Order = 7, IsRequired = false)]
        public bool UseCustomEmbeddingApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets the name of the embedding provider api key header.
        /// </summary>
        [DataMember(Name = "EmbeddingApiKeyHeaderName", Order = 8, IsRequired = false)]
        public string EmbeddingApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets the authentication type for the AI search URL.
        /// </summary>
        [DataMember(Name = "AISearchAuthenticationType", Order = 9, IsRequired =  false)]
        public short AISearchAuthenticationType { get; set; }

        /// <summary>
        /// Gets or sets the OAuthServer that an activity will use to obtain an access token if the AI search url uses OAuth authentication.
        /// </summary>
        [DataMember(Name = "AISearchOAuthServer", Order = 10, IsRequired = false)]
        public Sdk.Model.OAuthServer.OAuthServerIdentity AISearchOAuthServer { get; set; }

        /// <summary>
        /// Gets or sets the authentication type for the embedding URL.
        /// </summary>
        [DataMember(Name = "EmbeddingAuthenticationType", Order = 11, IsRequired =  false)]
        public short EmbeddingAuthenticationType { get; set; }

        /// <summary>
        /// Gets or sets the OAuthServer that an activity will use to obtain an access token if the embedding url uses OAuth authentication.
        /// </summary>
        [DataMember(Name = "EmbeddingOAuthServer", Order = 12, IsRequired = false)]
        public Sdk.Model.OAuthServer.OAuthServerIdentity EmbeddingOAuthServer { get; set; }

        /// <inheritdoc cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }
            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertToCoreModel()"/>
        public DalsaTix.Core.Model.Integration.RagAI.AzureRagDocumentStorageSearchSettings ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.Integration.RagAI.AzureRagDocumentStorageSearchSettings();

            result.AISearchUrl = this.AISearchUrl;
            result.AISearchApiKey = this.AISearchApiKey;

            // Items are appended to the Indexes collection the core object already holds, so that
            // collection must exist after construction; a null SDK collection leaves it as
            // created.
            if (this.Indexes != null)
            {
                // Order follows the SDK collection and duplicate index entries are passed through.
                foreach (var item in this.Indexes.ConvertToCoreModel())
                {
                    result.Indexes.Add(item);
                }
            }
            
            result.EmbeddingUrl = this.EmbeddingUrl;
            result.EmbeddingApiKey = this.EmbeddingApiKey;
            result.UseCustomAISearchApiKeyHeaderName = this.UseCustomAISearchApiKeyHeaderName;
            result.AISearchApiKeyHeaderName = this.AISearchApiKeyHeaderName;
            result.UseCustomEmbeddingApiKeyHeaderName = this.UseCustomEmbeddingApiKeyHeaderName;
            result.EmbeddingApiKeyHeaderName = this.EmbeddingApiKeyHeaderName;
            // AI search uses AISearchAuthenticationType, but the embedding side below uses
            // AIProviderAuthenticationType; the two shorts map to different enums even though they
            // share a wire type.
            result.AISearchAuthenticationType = (AISearchAuthenticationType)this.AISearchAuthenticationType;
            if (this.AISearchOAuthServer != null)
            {
                result.AISearchOAuthServer = this.AISearchOAuthServer.ConvertToCoreModel();
            }
            // Cast to AIProviderAuthenticationType without a range check, like the other
            // authentication types.
            result.EmbeddingAuthenticationType = (AIProviderAuthenticationType)this.EmbeddingAuthenticationType;
            if (this.EmbeddingOAuthServer != null)
            {
                result.EmbeddingOAuthServer = this.EmbeddingOAuthServer.ConvertToCoreModel();
            }
            return result;
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertFromCoreModel(TCoreModel)"/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.AzureRagDocumentStorageSearchSettings coreModelObject)
        {
            // Throws on a null core object before any property is assigned.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.AISearchUrl = coreModelObject.AISearchUrl;
            this.AISearchApiKey = coreModelObject.AISearchApiKey;
            // A null core Indexes leaves this property as it was, so a reused instance can keep
            // earlier indexes.
            if (coreModelObject.Indexes != null)
            {
                this.Indexes = new AzureAISearchIndexCollection();
                this.Indexes.ConvertFromCoreModel(coreModelObject.Indexes);
            }
            this.EmbeddingUrl = coreModelObject.EmbeddingUrl;
            this.EmbeddingApiKey = coreModelObject.EmbeddingApiKey;
            this.UseCustomAISearchApiKeyHeaderName = coreModelObject.UseCustomAISearchApiKeyHeaderName;
            this.AISearchApiKeyHeaderName = coreModelObject.AISearchApiKeyHeaderName;
            this.UseCustomEmbeddingApiKeyHeaderName = coreModelObject.UseCustomEmbeddingApiKeyHeaderName;
            this.EmbeddingApiKeyHeaderName = coreModelObject.EmbeddingApiKeyHeaderName;
            // Written as the underlying number of AISearchAuthenticationType.
            this.AISearchAuthenticationType = (short)coreModelObject.AISearchAuthenticationType;
                // Each OAuth server is copied only when the core object has one; a null leaves the
                // SDK property unchanged.
                if (coreModelObject.AISearchOAuthServer != null)
                {
                    this.AISearchOAuthServer = new OAuthServer.OAuthServerIdentity();
                    this.AISearchOAuthServer.ConvertFromCoreModel(coreModelObject.AISearchOAuthServer);
                }
            // Written as the underlying number of AIProviderAuthenticationType, matching the cast
            // used in ConvertToCoreModel.
            this.EmbeddingAuthenticationType = (short)coreModelObject.EmbeddingAuthenticationType;
                if (coreModelObject.EmbeddingOAuthServer != null)
                {
                    this.EmbeddingOAuthServer = new OAuthServer.OAuthServerIdentity();
                    this.EmbeddingOAuthServer.ConvertFromCoreModel(coreModelObject.EmbeddingOAuthServer);
                }
        }
    }
}
