/*
 * Data contract for the Azure Document Intelligence service that the RAG integration uses to chunk
 * documents: endpoint, key, header name and authentication.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.OAuthServer;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class AzureRagDocumentChunkingSettings
    {
        #region Constructors

        /// <summary>
        /// Defaults to API key authentication for objects built with new.
        /// </summary>
        public AzureRagDocumentChunkingSettings()
        {
            this.AzureDocIntelligenceAuthenticationType = DocIntelAuthenticationType.APIKey;
        }

        #endregion

        #region Properties

        [DataMember]
        public string AzureDocIntelligenceUrl { get; set; }

        /// <summary>
        /// Encrypted and masked in place by AIRagIntegrationSettings, the same way as the other API
        /// keys.
        /// </summary>
        [DataMember]
        public string AzureDocIntelligenceApiKey { get; set; }

        [DataMember]
        public bool UseCustomAzureDocIntelligenceApiKeyHeaderName { get; set; }

        [DataMember]
        public string AzureDocIntelligenceApiKeyHeaderName { get; set; }

        [DataMember]
        public DocIntelAuthenticationType AzureDocIntelligenceAuthenticationType { get; set; }

        [DataMember]
        public OAuthServerIdentity AzureDocIntelligenceOAuthServer { get; set; }

        #endregion
    }
}
