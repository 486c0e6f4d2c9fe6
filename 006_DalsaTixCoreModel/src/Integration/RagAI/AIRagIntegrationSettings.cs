/*
 * Holds one RAG integration site's configuration and prepares its secrets and URLs for storage or
 * display. EncryptAPIKeys encrypts the four API keys in the nested Azure settings before saving.
 * On an update, it first reads the stored settings through the core integration service, so that
 * keys left blank or masked keep their stored encrypted value. MaskAPIKeys reverses this for
 * display: it decrypts each stored key and replaces it with a masked form. RemoveApiVersionFromUrl
 * strips the api-version query parameter from the four service URLs, and AddApiVersionToUrl puts
 * one back on a given URI. Every method reaches through RagConfigurationSettings into its nested
 * Azure objects, so all of them must be non-null.
 */
using System.Collections.Generic;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;
using System.Transactions;
using System.Web;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Data contract root for a RAG integration site; the API keys in RagConfigurationSettings are
    /// plain, encrypted or masked, depending on which method ran last.
    /// </summary>
    [DataContract]
    public class AIRagIntegrationSettings
    {
        #region Properties

        /// <summary>
        /// Nested configuration whose key and URL fields the methods below rewrite in place.
        /// </summary>
        [DataMember]
        public RagConfigurationSettings RagConfigurationSettings { get; set; }

        /// <summary>
        /// Its Id is passed with GlobalSettings.SecurityKey to every Encrypt and Decrypt call, so
        /// keys encrypted under one identity decrypt only with that same Id.
        /// </summary>
        [DataMember]
        public IntegrationSiteIdentity Identity { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }

        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        [DataMember]
        public bool DeleteIndexes { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Encrypts each of the four API keys in place. A key is encrypted only when it is
        /// non-empty and does not contain the run of asterisks. Otherwise, when isUpdate is true,
        /// the key is replaced by the stored encrypted value. When isUpdate is false, an empty or
        /// asterisk-containing key is left untouched.
        /// </summary>
        public void EncryptAPIKeys(bool isUpdate)
        {
            // Stays null unless isUpdate; it is read only in the isUpdate branches below.
            RagConfigurationSettings ragConfigurationSettings = null;

            if (isUpdate)
            {
                // The using block disposes the channel factory once the stored site has been read.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    var integrationSite = channel.GetIntegrationSite(GlobalSettings.SystemSessionId, Identity, false);

                    // Finds the site setting named RagConfigurationSettings, matched
                    // case-insensitively, and deserializes its XML value; this gives the
                    // previously saved, already encrypted keys.
                    ragConfigurationSettings = (RagConfigurationSettings)XmlConverter.ConvertFromXml(integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("RagConfigurationSettings", StringComparison.OrdinalIgnoreCase)).Value, typeof(RagConfigurationSettings));
                }
            }

            // Document Intelligence key. A new plain key such as "abc" is encrypted. A value
            // containing the asterisk run, or an empty value, falls to the else branch.
            var apiKey = this.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKey;
            if (!string.IsNullOrEmpty(apiKey) && !apiKey.Contains("***************"))
            {
                this.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKey = PasswordEncryption.Encrypt(apiKey, this.Identity.Id, GlobalSettings.SecurityKey);
            }
            else if (isUpdate)
            {
                // Restores the stored ciphertext, so submitting the masked value unchanged never
                // overwrites the real key.
                this.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKey = ragConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKey;
            }

            // Same rule for the AI Search key.
            apiKey = this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchApiKey;
            if (!string.IsNullOrEmpty(apiKey) && !apiKey.Contains("***************"))
            {
                this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchApiKey = PasswordEncryption.Encrypt(apiKey, this.Identity.Id, GlobalSettings.SecurityKey);
            }
            else if (isUpdate)
            {
                this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchApiKey = ragConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchApiKey;
            }

            // Same rule for the embedding key.
            apiKey = this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingApiKey;
            if (!string.IsNullOrEmpty(apiKey) && !apiKey.Contains("***************"))
            {
                this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingApiKey = PasswordEncryption.Encrypt(apiKey, this.Identity.Id, GlobalSettings.SecurityKey);
            }
            else if (isUpdate)
            {
                this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingApiKey = ragConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingApiKey;
            }

            // Same rule for the AI provider key.
            apiKey = this.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderApiKey;
            if (!string.IsNullOrEmpty(apiKey) && !apiKey.Contains("***************"))
            {
                this.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderApiKey = PasswordEncryption.Encrypt(apiKey, this.Identity.Id, GlobalSettings.SecurityKey);
            }
            else if (isUpdate)
            {
                this.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderApiKey = ragConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderApiKey;
            }
        }

        /// <summary>
        /// Decrypts each non-empty key and replaces it with PasswordEncryption.MaskAccessKey of the
        /// plain value. Empty keys are skipped. It expects the keys to hold ciphertext made with
        /// this Identity.Id and GlobalSettings.SecurityKey.
        /// </summary>
        public void MaskAPIKeys()
        {
            var apiKey = this.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKey;
            if (!String.IsNullOrEmpty(apiKey))
            {
                // Decryption uses the same identity and security key as EncryptAPIKeys.
                var decryptedKey = PasswordEncryption.Decrypt(apiKey, this.Identity.Id, GlobalSettings.SecurityKey);
                this.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKey = PasswordEncryption.MaskAccessKey(decryptedKey);
            }

            apiKey = this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchApiKey;
            if (!string.IsNullOrEmpty(apiKey))
            {
                var decryptedKey = PasswordEncryption.Decrypt(apiKey, this.Identity.Id, GlobalSettings.SecurityKey);
                this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchApiKey = PasswordEncryption.MaskAccessKey(decryptedKey);
            }

            apiKey = this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingApiKey;
            if (!string.IsNullOrEmpty(apiKey))
            {
                var decryptedKey = PasswordEncryption.Decrypt(apiKey, this.Identity.Id, GlobalSettings.SecurityKey);
                this.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingApiKey = PasswordEncryption.MaskAccessKey(decryptedKey);
            }

            apiKey = this.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderApiKey;
            if (!string.IsNullOrEmpty(apiKey))
            {
                var decryptedKey = PasswordEncryption.Decrypt(apiKey, this.Identity.Id, GlobalSettings.SecurityKey);
                this.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderApiKey = PasswordEncryption.MaskAccessKey(decryptedKey);
            }
        }

        /// <summary>
        /// Strips api-version from the AI provider, Document Intelligence, embedding and AI Search
        /// URLs, in that order.
        /// </summary>
        public void RemoveApiVersionFromUrl()
        {
            // Each tuple pairs the URL's current value with a lambda that writes back to the same
            // nested property. This lets one loop update four different properties.
            var urlsToUpdate = new[]
            {
                (
                    url: RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderUrl,
                    setter: new Action<string>(value => RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.AIProviderUrl = value)
                ),
                (
                    url: RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceUrl,
                    setter: new Action<string>(value => RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceUrl = value)
                ),
                (
                    url: RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingUrl,
                    setter: new Action<string>(value => RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingUrl = value)
                ),
                (
                    url: RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchUrl,
                    setter: new Action<string>(value => RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchUrl = value)
                )
            };

            foreach (var item in urlsToUpdate)
            {
                // Only absolute URLs are accepted. A null, empty or relative URL throws below,
                // after the URLs earlier in the array have already been rewritten.
                if (Uri.TryCreate(item.url, UriKind.Absolute, out var uriResult))
                {
                    var updatedUrl = RemoveApiVersionFromUrl(uriResult);
                    item.setter(updatedUrl);
                }
                else
                {
                    throw new InvalidOperationException("Invalid URL: " + item.url);
                }
            }
        }

        public string AddApiVersionToUrl(Uri uri, string value)
        {
            var builder = new UriBuilder(uri);
            // ParseQueryString decodes the existing query, and ToString re-encodes it, so the
            // escaping of other parameters can change.
            var queryParams = HttpUtility.ParseQueryString(builder.Query);
            // Add does not replace a parameter; if api-version is already present, the existing
            // value stays alongside the new one.
            queryParams.Add("api-version", value);
            builder.Query = queryParams.ToString();

            // Setting Port to -1 makes UriBuilder leave out the port, so the default https port
            // 443 is not written into the URL.
            if (builder.Scheme == Uri.UriSchemeHttps && builder.Port == 443)
                builder.Port = -1;

            return builder.ToString();
        }

        /// <summary>
        /// Mirror of AddApiVersionToUrl that removes every api-version value. If api-version was
        /// the only parameter, the query becomes empty.
        /// </summary>
        private string RemoveApiVersionFromUrl(Uri uri)
        {
            var builder = new UriBuilder(uri);
            var queryParams = HttpUtility.ParseQueryString(builder.Query);
            queryParams.Remove("api-version");
            builder.Query = queryParams.ToString();

            if (builder.Scheme == Uri.UriSchemeHttps && builder.Port == 443)
                builder.Port = -1;

            return builder.ToString();
        }

        #endregion
    }
}
