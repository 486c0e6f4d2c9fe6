/*
 * Data contract for Azure AI Search storage and the embedding endpoint that go with it. It covers
 * URLs, keys, the index list, default dimensions and authentication per service.
 */
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class AzureRagDocumentStorageSearchSettings
    {
        #region Constructors

        /// <summary>
        /// Starts with an empty index list and API key authentication for both services. A
        /// deserialized instance skips this constructor, so Indexes can still be null.
        /// </summary>
        public AzureRagDocumentStorageSearchSettings()
        {
            Indexes = new AzureAISearchIndexCollection();
            this.EmbeddingAuthenticationType = AIProviderAuthenticationType.APIKey;
            this.AISearchAuthenticationType = AISearchAuthenticationType.APIKey;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Rewritten by RemoveApiVersionFromUrl, which requires an absolute URL.
        /// </summary>
        [DataMember]
        public string AISearchUrl { get; set; }

        /// <summary>
        /// Encrypted and masked in place by AIRagIntegrationSettings.
        /// </summary>
        [DataMember]
        public string AISearchApiKey { get; set; }

        [DataMember]
        public AzureAISearchIndexCollection Indexes { get; set; }

        /// <summary>
        /// Also rewritten by RemoveApiVersionFromUrl and also required to be absolute.
        /// </summary>
        [DataMember]
        public string EmbeddingUrl { get; set; }

        /// <summary>
        /// Goes through the same encrypt and mask handling as AISearchApiKey.
        /// </summary>
        [DataMember]
        public string EmbeddingApiKey { get; set; }

        [DataMember]
        public int ModelDefaultDimensions { get; set; }

        [DataMember]
        public bool UseCustomAISearchApiKeyHeaderName { get; set; }

        [DataMember]
        public string AISearchApiKeyHeaderName { get; set; }

        [DataMember]
        public bool UseCustomEmbeddingApiKeyHeaderName { get; set; }

        [DataMember]
        public string EmbeddingApiKeyHeaderName { get; set; }

        [DataMember]
        public AISearchAuthenticationType AISearchAuthenticationType { get; set; }

        [DataMember]
        public OAuthServerIdentity AISearchOAuthServer { get; set; }

        [DataMember]
        public AIProviderAuthenticationType EmbeddingAuthenticationType { get; set; }

        [DataMember]
        public OAuthServerIdentity EmbeddingOAuthServer { get; set; }

        #endregion
    }
}
