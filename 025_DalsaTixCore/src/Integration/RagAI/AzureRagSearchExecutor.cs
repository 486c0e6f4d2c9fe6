/*
 * Runs a chat-completion search against a configured AI provider URL and gathers the reply text,
 * token usage and cited document chunks. ExecuteSearch and ExecuteSearchAsync both validate inputs
 * first and return early when validation sets an ErrorMessage. They then call ProcessInputs, which
 * builds the versioned URL, the JSON body (plain or with MCP tools), the auth headers and the
 * RequestInput. The synchronous path joins each choice's message content, collects citations,
 * cleans the text and swaps document references for names. The streaming path passes an output
 * stream to the async request, takes the completed text, collects citations from delta objects and
 * copies tool calls when MCP servers are enabled.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using Agility.Common.Validation;

using DalsaTix.Common.Configuration;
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

using CoreIntegration = DalsaTix.Core.Integration;

namespace DalsaTix.Core.Integration.RagAI
{
    public class AzureRagSearchExecutor : RagSearchExecutor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AzureRagSearchExecutor"/> class.
        /// </summary>
        public AzureRagSearchExecutor()
        {
        }

        /// <summary>
        /// Executes the rag search.
        /// </summary>
        /// <param name="integrationSettings">AI Rag Integration Settings</param>
        /// <param name="searchSettings">RAG Search Settings</param>
        /// <param name="queryText">Quesry Text</param>
        /// <returns>RAG Search Result</returns>
        public override RagSearchResult ExecuteSearch(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(searchSettings), searchSettings);

            RagSearchResult ragSearchResult = new RagSearchResult();
            ragSearchResult.ResponseText = string.Empty;

            // ValidateRagInputs returns the result object to use from here on. A non-empty
            // ErrorMessage on it means the search is not sent at all.
            ragSearchResult = ValidateRagInputs(integrationSettings, searchSettings, ragSearchResult);
            if (!string.IsNullOrEmpty(ragSearchResult.ErrorMessage))
            {
                return ragSearchResult;
            }
            AzureRagAIProviderSearchSettings azureRagAIProviderSearchSettings;
            RequestInput requestInput;

            // The false argument requests a non-streamed reply. ProcessInputs also fills the
            // request and provider settings through its out parameters.
            string searchUrl = this.ProcessInputs(integrationSettings, searchSettings, queryText, false, out azureRagAIProviderSearchSettings, out requestInput);
            Uri baseUri = new Uri(searchUrl);
            RequestResponse requestResponse = new RequestResponse();
            string responseText = requestResponse.GetResponse(integrationSettings, baseUri, requestInput).ResponseText;

            // The whole reply is deserialized at once. Usage is read without a null check, unlike
            // in the streaming path.
            AzureAISearchOutput azureAISearchOutput = JsonConvert.DeserializeObject<AzureAISearchOutput>(responseText);
            ragSearchResult.UsedTokens = azureAISearchOutput.Usage.TotalTokens;
            ragSearchResult.DocumentChunks = new AIRagDocumentChunkCollection();

            if (azureAISearchOutput.Choices != null)
            {
                // Content from every choice is appended in order into one reply text. Each
                // citation of each choice becomes a document chunk, honouring the caller's
                // ReturnDocumentReferencesJson flag.
                azureAISearchOutput.Choices.ForEach(choice =>
                {  
                        ragSearchResult.ResponseText = ragSearchResult.ResponseText + choice.Message.Content;
                        choice.Message.Context.Citations.ForEach(citation =>
                        {
                            this.PopulateChunk(citation, ragSearchResult, searchSettings.ReturnDocumentReferencesJson);
                        });
                });
            }
            
            // Invalid characters are stripped before reference replacement, which works on the
            // cleaned text.
            ragSearchResult.ResponseText = CoreIntegration.GenerativeAI.AICommunicatorUtility.RemoveInvalidCharacters(ragSearchResult.ResponseText);

            // This must run after the citation loop, because the replacement looks up names in the
            // chunks collected there.
            ragSearchResult.ResponseText = this.ReplaceDocReferenceWithDocumentName(ragSearchResult.ResponseText, ragSearchResult.DocumentChunks);
            return ragSearchResult;
        }

        /// <summary>
        /// Executes the rag search as the asynchronous operation.
        /// </summary>
        /// <param name="integrationSettings">AI Rag Integration Settings</param>
        /// <param name="searchSettings">RAG Search Settings</param>
        /// <param name="queryText">Quesry Text</param>
        /// <param name="outputStream">Output Stream</param>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>RAG Search Result</returns>
        public override async Task<RagSearchResult> ExecuteSearchAsync(
            AIRagIntegrationSettings integrationSettings, 
            RagSearchSettings searchSettings, 
            string queryText, 
            Stream outputStream, 
            CancellationToken cancellationToken)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(searchSettings), searchSettings);

            RagSearchResult ragSearchResult = new RagSearchResult();
            ragSearchResult.ResponseText = string.Empty;

            // Same validation as the synchronous path, flagged as coming from the chat control.
            ragSearchResult = ValidateRagInputs(integrationSettings, searchSettings, ragSearchResult, isFromChatControl: true);

            if (!string.IsNullOrEmpty(ragSearchResult.ErrorMessage))
            {
                return ragSearchResult;
            }

            // Streaming and chat-control flags are both set, and the provider settings out value
            // is discarded.
            string searchUrl = ProcessInputs(integrationSettings, searchSettings, queryText, true, out _, out RequestInput requestInput, true);

            // The output stream is handed to the async request together with the cancellation
            // token, and the returned RagOutput is used once it completes.
            RagOutput ragOutput = await new RequestResponse().GetResponseAsync(integrationSettings, new Uri(searchUrl), requestInput, cancellationToken, outputStream);

            // With no ResponseText, the result keeps its empty text and no chunks. Tool calls
            // below can still be copied.
            if (ragOutput.ResponseText != null)
            {
                
                AzureAISearchOutput azureAISearchOutput = JsonConvert.DeserializeObject<AzureAISearchOutput>(ragOutput.ResponseText);
                // Usage can be absent from a streamed reply, so tokens are set only when it
                // exists.
                if (azureAISearchOutput.Usage != null)
                {
                    ragSearchResult.UsedTokens = azureAISearchOutput.Usage.TotalTokens;
                }
                ragSearchResult.DocumentChunks = new AIRagDocumentChunkCollection();
                
                // The reply text is taken whole from CompleteResponseText instead of joining
                // choice contents as the synchronous path does.
                ragSearchResult.ResponseText = ragOutput.CompleteResponseText;

                if (azureAISearchOutput.Choices != null)
                {
                    azureAISearchOutput.Choices.ForEach(choice =>
                    {
                        // Streamed choices carry citations under Delta rather than Message.
                        // References JSON is never requested on this path.
                        choice.Delta.Context.Citations.ForEach(citation =>
                        {
                            this.PopulateChunk(citation, ragSearchResult, false);
                        });
                    });
                }
            }

            // Tool calls are copied only when MCP servers are enabled and at least one call was
            // returned. Otherwise ToolCalls is left untouched.
            if (searchSettings.UseMCPServers)
            {
                if(ragOutput.ToolCalls != null && ragOutput.ToolCalls.Count > 0)
                {
                    ragSearchResult.ToolCalls = ragOutput.ToolCalls;
                }
            }
        
            return ragSearchResult;
        }

        /// <summary>
        /// Gets the knowledge base search result
        /// </summary>
        /// <param name="resultId">Result ID</param>
        /// <param name="aiRagIntegrationSettings">AI Rag Integration Settings</param>
        /// <param name="returnDocumentReferencesJson">Return Document References Json</param>
        /// <returns>RAG search result object</returns>
        public override RagSearchResult GetKBSearchResult(string resultId, AIRagIntegrationSettings aiRagIntegrationSettings, bool returnDocumentReferencesJson)
        {
            return null;
        }

        /// <summary>
        /// Shared by both search paths. It resolves the provider settings, appends the API version
        /// to the provider URL, serializes the search body and builds auth headers. It returns the
        /// versioned URL while handing back the request through out parameters.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class coupling is acceptable for this method.")]
        private string ProcessInputs(
            AIRagIntegrationSettings integrationSettings, 
            RagSearchSettings searchSettings, 
            string queryText, 
            bool streamOutput, 
            out AzureRagAIProviderSearchSettings azureRagAIProviderSearchSettings, 
            out RequestInput requestInput, 
            bool isFromChatControl = false)
        {
            azureRagAIProviderSearchSettings = integrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings;

            string uri = azureRagAIProviderSearchSettings.AIProviderUrl;
            uri = integrationSettings.AddApiVersionToUrl(new Uri(uri), "2024-10-21");

            // Turning off TypeNameHandling keeps type metadata out of the serialized request body.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None };

            // GetRagSearchInput receives the streaming and chat-control flags, so these shape the
            // request object before it is serialized.
            AzureRagSearch azureRagSearch = GetRagSearchInput(integrationSettings, searchSettings, queryText, streamOutput, azureRagAIProviderSearchSettings, isFromChatControl);

            string jsonBody = string.Empty;
            // The tools body is used only when MCP servers are enabled and at least one tool is
            // configured. Otherwise the plain search object is serialized.
            if (searchSettings.UseMCPServers && searchSettings.Tools.Count > 0)
            {
                jsonBody = GetJsonBodyUsingTools(azureRagSearch, searchSettings);
            }
            else
            {
                jsonBody = JsonConvert.SerializeObject(azureRagSearch, jsonSerializerSettings);
            }

            System.Collections.Specialized.NameValueCollection customHeaders = new System.Collections.Specialized.NameValueCollection();

            string apiKey = PasswordEncryption.Decrypt(azureRagAIProviderSearchSettings.AIProviderApiKey, integrationSettings.Identity.Id, GlobalSettings.SecurityKey);

            // Same scheme as elsewhere: a custom or default "api-key" header for API-key auth, or
            // else a bearer token alone with ApiKey set to the OAuth server's Id.
            if (azureRagAIProviderSearchSettings.AIProviderAuthenticationType == AIProviderAuthenticationType.APIKey)
            {
                if (azureRagAIProviderSearchSettings.UseCustomAIProviderApiKeyHeaderName)
                {
                    customHeaders.Add(azureRagAIProviderSearchSettings.AIProviderApiKeyHeaderName, apiKey);
                }
                else
                {
                    customHeaders.Add("api-key", apiKey);
                }
            }
            else
            {
                OAuthServerIdentity oAuthServerIdentity = new OAuthServerIdentity();
                string oAuthToken = CoreIntegration.GenerativeAI.AICommunicatorUtility.GetOAuthServerAccessToken(azureRagAIProviderSearchSettings.AIProviderOAuthServer);
                apiKey = azureRagAIProviderSearchSettings.AIProviderOAuthServer.Id;

                customHeaders = new System.Collections.Specialized.NameValueCollection
                {
                    { "Authorization", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Bearer {0}", oAuthToken) }
                };
            }

            // This comes after the branch so it is added to whichever header collection survives,
            // including the replaced OAuth one.
            customHeaders.Add("ContentType", "application/json");

            // Unlike the chunker's calls, the search does not wait for success. Its timeout and
            // retry count come from the provider search settings.
            requestInput = new RequestInput
            {
                ApiKey = apiKey,
                IndexName = searchSettings.AzureAISearchIndex,
                Headers = customHeaders,
                JsonBody = jsonBody,
                UseTimeoutAndRetryFromRAGSettings = true,
                RagOperationType = AIRagOperationType.Search,
                Timeout = azureRagAIProviderSearchSettings.Timeout,
                WaitForSuccess = false,
                ThrowNotFoundError = true,
                HttpMethod = System.Net.Http.HttpMethod.Post,
                RetryCount = azureRagAIProviderSearchSettings.RetryCount
            };

            return uri;
        }

        /// <summary>
        /// Builds a new AzureRagSearch from the existing one plus the search settings and emits its
        /// own JSON form, which the plain serializer path does not use.
        /// </summary>
        private static string GetJsonBodyUsingTools(AzureRagSearch ragSearch, RagSearchSettings searchSettings)
        {
            AzureRagSearch azureRagSearchWithTools = new AzureRagSearch(ragSearch, searchSettings);
            return azureRagSearchWithTools.GetAsJson();
        }
    }
}
