/*
 * Data contract for the Azure AI provider that the RAG search calls: endpoint, key, query type,
 * limits and authentication mode.
 */
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.OAuthServer;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class AzureRagAIProviderSearchSettings
    {
        #region Constructors

        /// <summary>
        /// These defaults apply only to objects created with new; DataContractSerializer does not
        /// run constructors when it deserializes.
        /// </summary>
        public AzureRagAIProviderSearchSettings()
        {
            QueryType = AzureAISearchQueryType.Simple;
            this.AIProviderAuthenticationType = AIProviderAuthenticationType.APIKey;
        }

        #endregion

        #region Properties

        /// <summary>
        /// AIRagIntegrationSettings.RemoveApiVersionFromUrl rewrites this URL and throws if it is
        /// not absolute.
        /// </summary>
        [DataMember]
        public string AIProviderUrl { get; set; }

        /// <summary>
        /// Holds plain, encrypted or masked text, depending on which AIRagIntegrationSettings
        /// method last ran.
        /// </summary>
        [DataMember]
        public string AIProviderApiKey { get; set; }

        [DataMember]
        public AzureAISearchQueryType QueryType { get; set; }

        [DataMember]
        public Int16 MaxNumberOfDocuments { get; set; }

        [DataMember]
        public Int16 Strictness { get; set; }

        [DataMember]
        public Int16 Timeout { get; set; }

        [DataMember]
        public Int16 RetryCount { get; set; }

        [DataMember]
        public bool UseCustomAIProviderApiKeyHeaderName { get; set; }

        [DataMember]
        public string AIProviderApiKeyHeaderName { get; set; }

        [DataMember]
        public bool EnableQueryTypeOverride { get; set; }

        [DataMember]
        public AIProviderAuthenticationType AIProviderAuthenticationType { get; set; }

        [DataMember]
        public OAuthServerIdentity AIProviderOAuthServer { get; set; }

        #endregion
    }
}
