/*
 * Builds and sends two kinds of HTTP requests for the document-chunking side of a RAG pipeline.
 * The first fetches the result of an earlier document analysis from the URL in that analysis
 * response's Operation-Location header. The second posts text to an embedding endpoint, optionally
 * asking for a set vector size. Both decrypt a stored key and choose either an API-key header or
 * an OAuth bearer header before handing a RequestInput to RequestResponse. Both turn a non-empty
 * ErrorMessage in the reply into a user exception. GetDimensionsForModel reuses the embedding call
 * on sample text and reads the length of the returned vector.
 */
using System;
using System.Linq;

using Agility.Common.Validation;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using DalsaTix.Core.Model.OAuthServer;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using CoreIntegration = DalsaTix.Core.Integration;

namespace DalsaTix.Core.Integration.RagAI
{
    public class AzureRagDocumentChunker : RagDocumentChunker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AzureRagDocumentChunker"/> class.
        /// </summary>
        public AzureRagDocumentChunker()
        {
        }

        /// <summary>
        ///  Get Document Object Model
        /// </summary>
        /// <param name="analysedOutput">Output after Document Analysing</param>
        /// <param name="aiRagIntegrationSettings"> AI Rag Integration Settings</param>
        /// <param name="settings">Add Update Docs Rag Activity Settings</param>
        /// <returns>Rag Output</returns>

        public override RagOutput GetDocumentObjectModel(RagOutput analysedOutput, AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings)
        {
            // All three arguments are dereferenced below, so each is checked up front to fail with
            // a clear argument error rather than a null reference deep in the settings chain.
            ArgumentValidator.ValidateForNotNull(nameof(analysedOutput), analysedOutput);
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);

            // The stored Document Intelligence key is decrypted using the integration identity's
            // Id together with the global security key. The decrypted value is only used as a
            // header when API-key authentication is selected.
            string apiKey = PasswordEncryption.Decrypt(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);
            // The earlier analysis response carries the result location in its Operation-Location
            // header. The first value is taken, and a missing header makes ElementAt throw. The
            // GET below is sent to that URL rather than to a configured endpoint.
            Uri uri = new Uri(analysedOutput.ResponseHeaders.GetValues("Operation-Location").ElementAt(0));

            System.Collections.Specialized.NameValueCollection customHeaders = new System.Collections.Specialized.NameValueCollection();

            // Any authentication type other than APIKey takes the OAuth branch.
            if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceAuthenticationType == DocIntelAuthenticationType.APIKey)
            {
                // A configured header name overrides the default subscription-key header, for
                // gateways that expect the key under another name.
                if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.UseCustomAzureDocIntelligenceApiKeyHeaderName)
                {
                    customHeaders.Add(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKeyHeaderName, apiKey);
                }
                else
                {
                    customHeaders.Add("Ocp-Apim-Subscription-Key", apiKey);
                }
            }
            else
            {
                OAuthServerIdentity oAuthServerIdentity = new OAuthServerIdentity();
                string oAuthToken = CoreIntegration.GenerativeAI.AICommunicatorUtility.GetOAuthServerAccessToken(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceOAuthServer);
                // In the OAuth branch, ApiKey on the request carries the OAuth server's Id instead
                // of a secret.
                apiKey = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceOAuthServer.Id;

                // The collection is replaced, so it holds only the bearer Authorization header at
                // this point.
                customHeaders = new System.Collections.Specialized.NameValueCollection
                {
                    { "Authorization", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Bearer {0}", oAuthToken) }
                };
            }

            // Added after the branch so that it lands in whichever collection the branch left,
            // including the replaced OAuth one.
            customHeaders.Add("ContentType", "application/json");
            // The GET has an empty body and asks RequestResponse to wait for success and to raise
            // not-found errors. Its timeout comes from the application setting, while the retry
            // count is borrowed from the AI provider search settings.
            RequestInput requestInput = new RequestInput
            {
                ApiKey = apiKey,
                IndexName = settings.AzureAISearchIndex,
                Headers = customHeaders,
                JsonBody = string.Empty,
                UseTimeoutAndRetryFromRAGSettings = true,
                RagOperationType = AIRagOperationType.AddDocumentGetObjectModel,
                Timeout = DalsaTix.Common.Configuration.ApplicationSettings.AzureAISearchIndexTimeout,
                WaitForSuccess = true,
                ThrowNotFoundError = true,
                HttpMethod = System.Net.Http.HttpMethod.Get,
                RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
            };

            RequestResponse requestResponse = new RequestResponse();

            RagOutput analysedOutputWithObjectModel = requestResponse.GetResponse(aiRagIntegrationSettings, uri, requestInput);

            // Failures come back as an ErrorMessage rather than an exception. They are rethrown
            // with the analysed document's CaptureDocumentId so the error names the document.
            if (!string.IsNullOrEmpty(analysedOutputWithObjectModel.ErrorMessage))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ObjectModelExceptionAzureDocExtelligence, null, analysedOutput.CaptureDocumentId, analysedOutputWithObjectModel.ErrorMessage);
            }

            return analysedOutputWithObjectModel;
        }

        /// <summary>
        /// Create Embedding Object
        /// </summary>
        /// <param name="aiRagIntegrationSettings">AI Rag Integration Settings</param>
        /// <param name="chunk">chunk content</param>
        /// <param name="settings">add update docs rag activity settings</param>
        /// <param name="analysedOutput">Rag Output</param>
        /// <param name="aiProxyServiceInfo">AI Proxy Service Info</param>
        /// <returns>Rag Output</returns>

        public override RagOutput CreateEmbeddingObject(AIRagIntegrationSettings aiRagIntegrationSettings, string chunk, AddUpdateDocsRagActivitySettings settings, RagOutput analysedOutput, AIProxyServiceInfo aiProxyServiceInfo = null)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);
            ArgumentValidator.ValidateForNotNull(nameof(analysedOutput), analysedOutput);

            // The embedding key is decrypted the same way as the Document Intelligence key, but
            // from the storage/search settings.
            string apiKey = PasswordEncryption.Decrypt(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);
            // The configured embedding URL gets a fixed API version appended by AddApiVersionToUrl
            // before it is used.
            string modelUri = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingUrl), "2024-10-21");

            System.Collections.Specialized.NameValueCollection customHeaders = new System.Collections.Specialized.NameValueCollection();

            // Same header rules as the object-model call, except the default header name is
            // "api-key".
            if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingAuthenticationType == AIProviderAuthenticationType.APIKey)
            {
                if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.UseCustomEmbeddingApiKeyHeaderName)
                {
                    customHeaders.Add(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingApiKeyHeaderName, apiKey);
                }
                else
                {
                    customHeaders.Add("api-key", apiKey);
                }
            }
            else
            {
                OAuthServerIdentity oAuthServerIdentity = new OAuthServerIdentity();
                string oAuthToken = CoreIntegration.GenerativeAI.AICommunicatorUtility.GetOAuthServerAccessToken(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingOAuthServer);
                apiKey = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingOAuthServer.Id;

                customHeaders = new System.Collections.Specialized.NameValueCollection
                {
                    { "Authorization", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Bearer {0}", oAuthToken) }
                };
            }

            // As above, this is placed after the branch so the OAuth collection also receives it.
            customHeaders.Add("ContentType", "application/json");

            // The index is matched by exact name against settings.AzureAISearchIndex. Its
            // Dimensions value decides whether a dimensions field is sent.
            AzureAISearchIndex azureAISearchIndex = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes.FirstOrDefault(x => (x.Name == settings.AzureAISearchIndex));

            // The body is built by hand. JsonConvert.ToString makes a quoted, escaped JSON string,
            // so a chunk of He said "hi" becomes "He said \"hi\"", and a null chunk becomes "".
            // The object is left open so an optional field can be appended.
            string jsonBody = "{\"input\":" + JsonConvert.ToString(chunk ?? string.Empty) + ",\"model\":\"text-embedding-ada-002\"";
            // The dimensions field is sent only for a positive index size when default dimensions
            // are not requested. With Dimensions 1536 the body gains ,"dimensions":1536, while
            // with Dimensions 0 the model's own size applies.
            if (azureAISearchIndex.Dimensions > 0 && settings.GetDefaultModelDimensions == false)
            {
                jsonBody = jsonBody + ",\"dimensions\":" + azureAISearchIndex.Dimensions;
            }

            // Closes the JSON object opened above, whether or not dimensions was added.
            jsonBody = jsonBody + "}";

            RequestInput requestInput = new RequestInput
            {
                ApiKey = apiKey,
                IndexName = settings.AzureAISearchIndex,
                Headers = customHeaders,
                JsonBody = jsonBody,
                UseTimeoutAndRetryFromRAGSettings = true,
                RagOperationType = AIRagOperationType.CreateEmbedding,
                Timeout = DalsaTix.Common.Configuration.ApplicationSettings.AzureAISearchIndexTimeout,
                WaitForSuccess = true,
                ThrowNotFoundError = true,
                HttpMethod = System.Net.Http.HttpMethod.Post,
                RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
            };

            RequestResponse requestResponse = new RequestResponse();
            RagOutput embeddingFromAnalyseResult = requestResponse.GetResponse(aiRagIntegrationSettings, new Uri(modelUri), requestInput);

            // The error is reported against analysedOutput.CaptureDocumentId, which is a default
            // value when the caller passes a fresh RagOutput.
            if (!string.IsNullOrEmpty(embeddingFromAnalyseResult.ErrorMessage))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.EmbeddingExceptionAzureDocExtelligence, null, analysedOutput.CaptureDocumentId, embeddingFromAnalyseResult.ErrorMessage);
            }
            return (embeddingFromAnalyseResult);
        }

        /// <summary>
        /// Gets the dimensions for model.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The ai rag integration settings.</param>
        /// <param name="azureAISearchIndex">The azure AI search index.</param>
        /// <returns>Model Dimensions</returns>
        public int GetDimensionsForModel(AIRagIntegrationSettings aiRagIntegrationSettings, AzureAISearchIndex azureAISearchIndex)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(azureAISearchIndex), azureAISearchIndex);

            // A fresh chunker and a throwaway activity settings object are built so the real
            // embedding path can be reused without a real document.
            AzureRagDocumentChunker searchInf = new AzureRagDocumentChunker();
            AddUpdateDocsRagActivitySettings dataAgentSettings = new AddUpdateDocsRagActivitySettings();
            dataAgentSettings.AzureAISearchIndex = azureAISearchIndex.Name;
            // A zero index size requests the model default, so the returned length reveals the
            // model's native size. Otherwise the configured size is sent, and the reply should
            // echo it back.
            if (azureAISearchIndex.Dimensions == 0)
            {
                dataAgentSettings.GetDefaultModelDimensions = true;
            }
            else
            {
                dataAgentSettings.GetDefaultModelDimensions = false;
            }
            // The sample text's content does not matter; only the length of the vector it produces
            // is used.
            RagOutput embeddingFromAnalyseResult = searchInf.CreateEmbeddingObject(aiRagIntegrationSettings, "Dummy Data for Model", dataAgentSettings, new RagOutput());
            // Reads data[0].embedding from the raw JSON reply. A reply without that path throws
            // here.
            JArray embedding = (JArray)JObject.Parse(embeddingFromAnalyseResult.ResponseText)["data"][0]["embedding"];
            // The element count is the dimension, so a vector of 1536 numbers yields 1536.
            int vectorLength = embedding.Count;
            return vectorLength;
        }

    }
}
