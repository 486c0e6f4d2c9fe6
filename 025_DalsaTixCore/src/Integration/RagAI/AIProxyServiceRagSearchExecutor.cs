/*
 * Sends knowledge-base searches to an AI proxy service over HTTP and turns the replies into
 * RagSearchResult objects. The blocking path runs ExecuteSearch, then InternalExecuteRagSearch,
 * then InternalExecuteSearch, which builds the URL and request through ProcessInputs and
 * GetInputForExecuteSearchAIProxy. The reply is then either parsed directly or, when async proxy
 * calls are enabled, polled through GetKBSearchResult until it is ready. ExecuteSearchAsync
 * streams to an output stream unless async calls are on and no MCP servers are used. Each public
 * entry point retries once with generateNewKey set when the first attempt reports
 * AIProxyServiceRetry. Request payloads are encrypted with the proxy API key and a license-derived
 * product key, and parsed results request an LLM volume license sized from their token count.
 */
namespace DalsaTix.Core.Integration.RagAI
{
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.AIProxy;
    using DalsaTix.Core.Licensing;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService;
    using DalsaTix.Core.Model.Integration.RagAI;
    using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
    using DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a class for executing RAG search via the proxy service.
    /// </summary>
    public class AIProxyServiceRagSearchExecutor : RagSearchExecutor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIProxyServiceRagSearchExecutor"/> class.
        /// </summary>
        public AIProxyServiceRagSearchExecutor()
        {
        }

        /// <summary>
        /// Executes the search using the provided integration and search settings.
        /// </summary>
        /// <param name="integrationSettings">The integration settings for the AI RAG.</param>
        /// <param name="searchSettings">The search settings for the RAG.</param>
        /// <param name="queryText">The text of the user query.</param>
        /// <returns>The result of the RAG search.</returns>
        /// <exception cref="ArgumentValidator.ValidateForNotNull">Thrown when integrationSettings or searchSettings are null.</exception>
        public override RagSearchResult ExecuteSearch(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(searchSettings), searchSettings);
            RagSearchResult ragSearchResult = new RagSearchResult();
            Logger.LogMessage("ExecuteSearch start", LogCategory.Trace);
            // Passes isChatControlCall as false, so when async proxy calls are enabled the search
            // polls until a final result arrives instead of handing back only a ResultId.
            ragSearchResult = this.InternalExecuteRagSearch(integrationSettings, searchSettings, queryText);
            Logger.LogMessage("ExecuteSearch end", LogCategory.Trace);
            return ragSearchResult;
        }

        /// <summary>
        /// Runs InternalExecuteSearch once with the current key, and on AIProxyServiceRetry runs it
        /// exactly once more with generateNewKey true. The second result is returned as it is, even
        /// if it reports the retry code again.
        /// </summary>
        private RagSearchResult InternalExecuteRagSearch(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText, bool isChatControlCall = false)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(searchSettings), searchSettings);
            RagSearchResult ragSearchResult = new RagSearchResult();
            Logger.LogMessage("InternalExecuteRagSearch start", LogCategory.Trace);
            ragSearchResult = this.InternalExecuteSearch(integrationSettings, searchSettings, queryText, generateNewKey: false, isChatControlCall);
            if (ragSearchResult.ErrorCode == ErrorCode.AIProxyServiceRetry)
            {
                ragSearchResult = this.InternalExecuteSearch(integrationSettings, searchSettings, queryText, generateNewKey: true, isChatControlCall);
            }

            Logger.LogMessage("InternalExecuteRagSearch end", LogCategory.Trace);
            return ragSearchResult;
        }

        /// <summary>
        /// Executes an asynchronous search using the provided integration and search settings.
        /// </summary>
        /// <param name="integrationSettings">The integration settings for the AI RAG.</param>
        /// <param name="searchSettings">The search settings for the RAG search.</param>
        /// <param name="queryText">The text/prompt for the search.</param>
        /// <param name="cancellationToken">The cancellation token to cancel the operation.</param>
        /// <returns>The result of the RAG search.</returns>
        public async override Task<RagSearchResult> ExecuteSearchAsync(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText, Stream outputStream, CancellationToken cancellationToken)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(searchSettings), searchSettings);
            RagSearchResult ragSearchResult = new RagSearchResult();

            // The streamed call is made when async proxy calls are off or MCP servers are
            // requested. Otherwise async calls are on, so the else branch posts to the async
            // search endpoint with isChatControlCall true. It returns only a ResultId for later
            // GetKBSearchResult calls, runs synchronously on the calling thread, and writes
            // nothing to outputStream.
            if (!GlobalSettings.AIProxyServiceUseAsyncCalls || searchSettings.UseMCPServers)
            {
                Logger.LogMessage("ExecuteSearchAsync start", LogCategory.Trace);

                // The first attempt uses the current key, and a second attempt with generateNewKey
                // true is made only when this one reports AIProxyServiceRetry.
                ragSearchResult = await InternalExecuteSearchAsync(integrationSettings, searchSettings, queryText, outputStream, cancellationToken, generateNewKey: false);
                if (ragSearchResult.ErrorCode == ErrorCode.AIProxyServiceRetry)
                {
                    ragSearchResult = await InternalExecuteSearchAsync(integrationSettings, searchSettings, queryText, outputStream, cancellationToken, generateNewKey: true);
                }

                Logger.LogMessage("ExecuteSearchAsync end", LogCategory.Trace);
            }
            else
            {
                ragSearchResult = this.InternalExecuteRagSearch(integrationSettings, searchSettings, queryText, isChatControlCall: true);
            }

            return ragSearchResult;
        }

        /// <summary>
        /// Retrieves the knowledge base search result based on the provided resultId and AI RAG integration settings.
        /// </summary>
        /// <param name="resultId">The result ID of asynchronous search.</param>
        /// <param name="aiRagIntegrationSettings">The AI RAG integration settings.</param>
        /// <returns>The knowledge base search result.</returns>

        public override RagSearchResult GetKBSearchResult(string resultId, AIRagIntegrationSettings aiRagIntegrationSettings, bool returnDocumentReferencesJson)
        {
            // Follows the same retry-once-with-new-key pattern as the search methods. An
            // AIRagGetSearchResultAccepted code comes back to the caller unchanged, and
            // ProcessAsyncRagSearchResult reads it as not ready yet and keeps polling.
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            RagSearchResult ragSearchResult = new RagSearchResult();

            ragSearchResult = InternalGetKBSearchResult(resultId, aiRagIntegrationSettings, returnDocumentReferencesJson, generateNewKey: false);
            if (ragSearchResult.ErrorCode == ErrorCode.AIProxyServiceRetry)
            {
                ragSearchResult = InternalGetKBSearchResult(resultId, aiRagIntegrationSettings, returnDocumentReferencesJson, generateNewKey: true);
            }

            return ragSearchResult;
        }

        /// <summary>
        /// Validates the inputs, builds a streamed request with isFromChatControl true, and lets
        /// RequestResponse write the reply to outputStream while collecting the full text,
        /// citations and tool calls. An error message from ValidateRagInputs ends the call before
        /// any request is built.
        /// </summary>
        private async Task<RagSearchResult> InternalExecuteSearchAsync(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText, Stream outputStream, CancellationToken cancellationToken, bool generateNewKey)
        {
            RagSearchResult ragSearchResult = new RagSearchResult();
            ragSearchResult.ResponseText = string.Empty;
            ragSearchResult = base.ValidateRagInputs(integrationSettings, searchSettings, ragSearchResult, true);

            if (!string.IsNullOrEmpty(ragSearchResult.ErrorMessage))
            {
                return ragSearchResult;
            }

            AzureRagAIProviderSearchSettings azureRagAIProviderSearchSettings;
            RequestInput requestInput;
            // With streamOutput true, ProcessInputs always chooses the stream endpoint, whatever
            // the async setting is.
            string fullUrl = this.ProcessInputs(integrationSettings, searchSettings, queryText, streamOutput: true, out azureRagAIProviderSearchSettings, out requestInput, generateNewKey, cancellationToken, true);
            var result = await new RequestResponse().GetResponseAsync(integrationSettings, new Uri(fullUrl), requestInput, cancellationToken, outputStream);
            
            // The error code is copied only when present, so a reply with just a message keeps the
            // result's default code. Returning AIProxyServiceRetry is what makes
            // ExecuteSearchAsync repeat the call with a new key.
            if (result.ErrorCode == ErrorCode.AIProxyServiceRetry || !string.IsNullOrWhiteSpace(result.ErrorMessage))
            {
                if (result.ErrorCode.HasValue)
                {
                    ragSearchResult.ErrorCode = result.ErrorCode.Value;
                }

                ragSearchResult.ErrorMessage = result.ErrorMessage;
                return ragSearchResult;
            }

            // ResponseText is parsed only for its choices and citations, while the answer text is
            // taken from CompleteResponseText.
            ExecuteSearchOutput searchResult = JsonConvert.DeserializeObject<ExecuteSearchOutput>(result.ResponseText);
            ragSearchResult.DocumentChunks = new AIRagDocumentChunkCollection();
            ragSearchResult.ResponseText = result.CompleteResponseText;

            // A zero count is replaced by a fixed 5000, which UpdateLLMVolumeLicenses later turns
            // into a volume of floor(5000 / 100) = 50.
            if (ragSearchResult.UsedTokens == 0)
            {
                ragSearchResult.UsedTokens = 5000;
            }

            // Tool calls are handed back only for MCP searches and only when the reply holds at
            // least one.
            if (searchSettings.UseMCPServers)
            {
                if (result.ToolCalls != null && result.ToolCalls.Count > 0)
                {
                    ragSearchResult.ToolCalls = result.ToolCalls;
                }
            }

            // Each citation of each choice is copied field by field into a Citation and added
            // through PopulateChunk without document-reference JSON. Citations is iterated with no
            // null check, so every choice is expected to carry a list.
            if (searchResult.Choices != null)
            {
                searchResult.Choices.ForEach((searchChoice) =>
                {
                    searchChoice.Citations.ForEach((searchCitation) =>
                    {
                        Citation citation = new Citation
                        {
                            Content = searchCitation.Content,
                            Title = searchCitation.Title,
                            Url = searchCitation.Url,
                            FilePath = searchCitation.FilePath,
                            ChunkId = searchCitation.ChunkId,
                            DocumentId = searchCitation.DocumentId
                        };
                        this.PopulateChunk(citation, ragSearchResult, returnDocumentReferencesJson: false);
                    });
                });
            }

            // The result leaves this path with chunks, token counts and tool calls but an empty
            // ResponseText. The volume license is then requested from UsedTokens.
            ragSearchResult.ResponseText = string.Empty;
            this.UpdateLLMVolumeLicenses(ragSearchResult);

            return ragSearchResult;
        }

        /// <summary>
        /// Performs one blocking search attempt. The reply is parsed directly when async proxy
        /// calls are off. When they are on, it is handed to ProcessAsyncRagSearchResult, which
        /// either returns the ResultId for chat-control calls or polls for the final result.
        /// </summary>
        private RagSearchResult InternalExecuteSearch(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText, bool generateNewKey, bool isChatControlCall)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(searchSettings), searchSettings);
            RagSearchResult ragSearchResult = new RagSearchResult();
            ragSearchResult.ResponseText = string.Empty;
            ragSearchResult = base.ValidateRagInputs(integrationSettings, searchSettings, ragSearchResult, false);

            if (!string.IsNullOrEmpty(ragSearchResult.ErrorMessage))
            {
                return ragSearchResult;
            }

            // With streamOutput false, the URL is the plain search endpoint, or the async one when
            // async proxy calls are enabled. No cancellation token is available on this blocking
            // path.
            string fullUrl = this.ProcessInputs(integrationSettings, searchSettings, queryText, false, out AzureRagAIProviderSearchSettings azureRagAIProviderSearchSettings, out RequestInput requestInput, generateNewKey, CancellationToken.None, false);

            RagOutput ragOutputResult = new RequestResponse().GetResponse(integrationSettings, new Uri(fullUrl), requestInput);
            // The retry code and any error message are passed back here before result processing.
            if (ragOutputResult.ErrorCode == ErrorCode.AIProxyServiceRetry || !string.IsNullOrWhiteSpace(ragOutputResult.ErrorMessage))
            {
                if (ragOutputResult.ErrorCode.HasValue)
                {
                    ragSearchResult.ErrorCode = ragOutputResult.ErrorCode.Value;
                }

                ragSearchResult.ErrorMessage = ragOutputResult.ErrorMessage;
                return ragSearchResult;
            }

            // This reads the same global setting that chose the endpoint in ProcessInputs. A reply
            // from the async endpoint is therefore always routed to the polling handler, and a
            // plain reply to direct parsing.
            if (!GlobalSettings.AIProxyServiceUseAsyncCalls)
            {
                ragSearchResult = this.ProcessRagSearchResult(searchSettings.ReturnDocumentReferencesJson, ragOutputResult);
            }
            else
            {
                ragSearchResult = this.ProcessAsyncRagSearchResult(integrationSettings, searchSettings, isChatControlCall, ragOutputResult);
            }

            return ragSearchResult;
        }

        /// <summary>
        /// For chat-control calls, only the ResultId is copied, so the caller fetches the answer
        /// later. Otherwise a non-empty ResultId is polled through GetKBSearchResult, sleeping the
        /// configured interval between tries. An empty ResultId yields an empty result.
        /// </summary>
        private RagSearchResult ProcessAsyncRagSearchResult(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, bool isChatControlCall, RagOutput result)
        {
            RagSearchResult ragSearchResult = new RagSearchResult();
            if (isChatControlCall)
            {
                ragSearchResult.ResultId = result.ResultId;
            }
            else if (!string.IsNullOrEmpty(result.ResultId))
            {
                RagSearchResult tempRagSearchResult = new RagSearchResult();
                bool checkResult = true;
                // The loop has no attempt limit of its own. It ends only when a poll returns a
                // code other than Accepted and no ResultId, and that poll becomes the result.
                while (checkResult)
                {
                    tempRagSearchResult = this.GetKBSearchResult(result.ResultId, integrationSettings, searchSettings.ReturnDocumentReferencesJson);
                    if (tempRagSearchResult.ErrorCode != ErrorCode.AIRagGetSearchResultAccepted && string.IsNullOrEmpty(tempRagSearchResult.ResultId))
                    {
                        checkResult = false;
                        ragSearchResult = tempRagSearchResult;
                    }
                    else
                    {
                        DalsaTix.Common.Threading.Thread.Sleep(ApplicationSettings.AiProxyGetPromptResultPollIntervalInMilliseconds);
                    }
                }
            }

            return ragSearchResult;
        }

        /// <summary>
        /// Builds the final result from a non-streamed reply. It sets a fixed 5000 used tokens and
        /// appends each choice's message content in order, so choices "A" and "B" give "AB". It
        /// then adds each citation from the message context as a chunk. Chunks are collected before
        /// ReplaceDocReferenceWithDocumentName runs because that call reads them together with the
        /// text.
        /// </summary>
        private RagSearchResult ProcessRagSearchResult(bool returnDocumentReferencesJson, RagOutput result)
        {
            RagSearchResult ragSearchResult = new RagSearchResult();
            ragSearchResult.UsedTokens = 5000;
            ragSearchResult.DocumentChunks = new AIRagDocumentChunkCollection();

            if (result.Choices != null)
            {
                result.Choices.ForEach((choice) =>
                {
                    ragSearchResult.ResponseText += choice.Message.Content;
                    choice.Message.Context.Citations.ForEach((citation) =>
                    {
                        this.PopulateChunk(citation, ragSearchResult, returnDocumentReferencesJson: returnDocumentReferencesJson);
                    });
                });
            }

            ragSearchResult.ResponseText = this.ReplaceDocReferenceWithDocumentName(ragSearchResult.ResponseText, ragSearchResult.DocumentChunks);

            this.UpdateLLMVolumeLicenses(ragSearchResult);

            return ragSearchResult;
        }

        /// <summary>
        /// Picks the endpoint, gets the proxy key, builds the encrypted body and fills the request
        /// settings. The endpoint follows this trace: streamOutput true gives search/stream; false
        /// with async on gives search/async; false with async off gives search. The provider search
        /// settings are returned through the out parameter for the caller's use.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class coupling is acceptable for this method.")]
        private string ProcessInputs(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText, bool streamOutput, out AzureRagAIProviderSearchSettings azureRagAIProviderSearchSettings, out RequestInput requestInput, bool generateNewKey, CancellationToken cancellationToken, bool isFromChatControl)
        {
            azureRagAIProviderSearchSettings = integrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings;
            // When async calls are on, the async endpoint replaces the plain endpoint. Streamed
            // requests keep the stream endpoint.
            string postUrlFormat = streamOutput ? "{0}/api/v1/knowledge-base/search/stream" : "{0}/api/v1/knowledge-base/search";
            if (GlobalSettings.AIProxyServiceUseAsyncCalls && !streamOutput)
            {
                postUrlFormat = "{0}/api/v1/knowledge-base/search/async";
            }
            string fullUrl = string.Format(CultureInfo.InvariantCulture, postUrlFormat, this.GetAIProxyUrl());

            // The service info is fetched before the body is built because its APIKey is used both
            // for encryption and for the Authorization header, and RemainingTokensForDevelopment
            // goes into the payload.
            Model.AIProxyServices.AIProxyServiceInfo aiProxyServiceInfo = this.GetAIProxyServiceInfo(generateNewKey);

            AzureRagSearch ragSearch = GetRagSearchInput(integrationSettings, searchSettings, queryText, streamOutput, azureRagAIProviderSearchSettings, isFromChatControl);

            // The search input is rebuilt from the search settings only for MCP searches that
            // carry at least one tool.
            if (searchSettings.UseMCPServers)
            {
                if (searchSettings.Tools.Count > 0)
                {
                    ragSearch = new AzureRagSearch(ragSearch, searchSettings);
                }
            }

            string jsonBody = this.GetInputForExecuteSearchAIProxy(ragSearch, aiProxyServiceInfo, searchSettings, cancellationToken);

            NameValueCollection headers = new NameValueCollection();
            headers.Add("Authorization", aiProxyServiceInfo.APIKey);

            // Timeout and retry count come from the Azure provider search settings, and the index
            // name comes from the search settings.
            requestInput = new RequestInput
            {
                ApiKey = aiProxyServiceInfo.APIKey,
                IndexName = searchSettings.AzureAISearchIndex,
                Headers = headers,
                JsonBody = jsonBody,
                UseTimeoutAndRetryFromRAGSettings = true,
                RagOperationType = AIRagOperationType.ExecuteSearch,
                Timeout = azureRagAIProviderSearchSettings.Timeout,
                WaitForSuccess = false,
                ThrowNotFoundError = true,
                HttpMethod = System.Net.Http.HttpMethod.Post,
                RetryCount = azureRagAIProviderSearchSettings.RetryCount
            };

            return fullUrl;
        }

        /// <summary>
        /// Builds the request body in two parts. Data source, token allocation, seed and timestamp
        /// are serialized to JSON and encrypted into Data. Message prompts and tools go into the
        /// outer ExecuteSearchInput outside the encrypted part. Only DataSources[0] is read, so an
        /// empty collection makes the indexing throw.
        /// </summary>
        private string GetInputForExecuteSearchAIProxy(AzureRagSearch ragSearch, Model.AIProxyServices.AIProxyServiceInfo aiProxyServiceInfo, RagSearchSettings ragSearchSettings, CancellationToken cancellationToken)
        {
            Logger.LogMessage("start GetInputForExecuteSearchAIProxy ", LogCategory.Trace);

            SearchFieldsMapping searchFieldsMapping = new SearchFieldsMapping()
            {
                ContentFieldsSeparator = ragSearch.DataSources[0].Parameters.FieldsMapping.ContentFieldsSeparator,
                ContentFields = new Model.StringCollection(ragSearch.DataSources[0].Parameters.FieldsMapping.ContentFields),
                TitleField = ragSearch.DataSources[0].Parameters.FieldsMapping.TitleField,
                UrlField = ragSearch.DataSources[0].Parameters.FieldsMapping.URLField,
                FilePathField = ragSearch.DataSources[0].Parameters.FieldsMapping.FilePathField,
                VectorFields = new Model.StringCollection(ragSearch.DataSources[0].Parameters.FieldsMapping.VectorFields)
            };

            SearchParameters searchParameters = new SearchParameters()
            {
                IndexName = ragSearchSettings.AzureAISearchIndex,
                TopNDocuments = ragSearch.DataSources[0].Parameters.TopNDocuments,
                Filter = ragSearch.DataSources[0].Parameters.Filter,
                InScope = ragSearch.DataSources[0].Parameters.InScope,
                Strictness = ragSearch.DataSources[0].Parameters.Strictness,
                QueryType = ragSearch.DataSources[0].Parameters.QueryType,
                FieldsMapping = searchFieldsMapping,
                SemanticConfiguration = ragSearch.DataSources[0].Parameters.SemanticConfiguration,
            };

            SearchDataSource datasource = new SearchDataSource()
            {
                Type = ragSearch.DataSources[0].Type,
                Parameters = searchParameters
            };

            // The remaining token allocation is taken from the proxy service info fetched with the
            // same key that encrypts this payload.
            ExecuteSearchInputSettings inputSettings = new ExecuteSearchInputSettings()
            {
                RemainingTokenAllocation = aiProxyServiceInfo.RemainingTokensForDevelopment,
                ProductLine = "TaldeRo",
                ProductFeature = "Knowledge Base",
                UtcTimestamp = DateTime.UtcNow,
            };

            inputSettings.DataSources.Add(datasource);

            ExecuteSearchInput ragExecuteSearchInput = new ExecuteSearchInput();
            ragExecuteSearchInput.CancellationToken = cancellationToken;

            // The seed must lie in the range 0 to 32767 inclusive. A seed of 40000, for example,
            // throws a user exception before any request is sent. The range is checked only when
            // UseSeed is set.
            if (ragSearchSettings.UseSeed)
            {
                if (ragSearchSettings.Seed < 0 || ragSearchSettings.Seed > 32767)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AIProxyRequestSeedNumberBeyondLimitException);
                }
            }

            if (ragSearchSettings.UseSeed)
            {
                inputSettings.Seed = ragSearchSettings.Seed;
            }

            // Each message keeps its role and content. For MCP searches with tools, assistant
            // messages that carry tool calls get those calls copied and their ToolCallId cleared.
            // Tool messages with an id keep ToolCallId and drop ToolCalls. All other messages are
            // copied unchanged.
            foreach (var item in ragSearch.Messages)
            {
                MessagePrompt messagePrompt = new MessagePrompt() { Role = item.Role, Content = item.Content };
                if (ragSearchSettings.UseMCPServers)
                {
                    if (ragSearchSettings.Tools.Count > 0)
                    {
                        if (item.Role == AIChatRole.Assistant && item.ToolCalls != null && item.ToolCalls.Count > 0)
                        {
                            SetToolCallDetails(messagePrompt, item);
                            messagePrompt.Content = item.Content;
                            messagePrompt.ToolCallId = null;
                        }
                        else if (item.Role == AIChatRole.Tool && !string.IsNullOrEmpty(item.ToolCallId))
                        {
                            messagePrompt.ToolCallId = item.ToolCallId;
                            messagePrompt.ToolCalls = null;
                        }
                    }
                }
                ragExecuteSearchInput.MessagePrompts.Add(messagePrompt);
            }

            // Tools are attached under the same two conditions that trigger the tool-call handling
            // above, so messages and tool list stay consistent.
            if (ragSearchSettings.UseMCPServers)
            {
                if (ragSearchSettings.Tools.Count > 0)
                {
                    SetTools(ragSearchSettings, ragExecuteSearchInput);
                }
            }

            // The product key is the serial number followed directly by the product code. For
            // example, serial "S1" and code "P2" give "S1P2". Together with the API key it
            // parameterizes the encryption.
            ProductLicenseHelper licenseHelper = new ProductLicenseHelper();
            var productLicenseSettings = licenseHelper.GetProductLicense(null);
            string productKey = productLicenseSettings.SerialNumber + productLicenseSettings.ProductCode;
            Logger.LogMessage("Before EncryptDataForCreateEmbadding ", LogCategory.Trace);
            string plainTextData = inputSettings.GetAsJson();
            AIProxyEncryptor encryptor = new AIProxyEncryptor();
            ragExecuteSearchInput.Data = encryptor.EncryptDataForProxyService(plainTextData, aiProxyServiceInfo.APIKey, productKey);
            Logger.LogMessage("After EncryptDataForCreateEmbadding ", LogCategory.Trace);

            Logger.LogMessage("End GetJsonBodyForAIProxy ", LogCategory.Trace);

            // The returned JSON holds the plain message prompts and tools plus the encrypted Data
            // string.
            return ragExecuteSearchInput.GetAsJson();
        }

        /// <summary>
        /// Opens a server service channel inside a using block, so the factory is disposed right
        /// after the single call. It passes the system session id, generateNewKey and two fixed
        /// flags. Callers dereference APIKey on the returned info without a null check.
        /// </summary>
        public Model.AIProxyServices.AIProxyServiceInfo GetAIProxyServiceInfo(bool generateNewKey)
        {
            Model.AIProxyServices.AIProxyServiceInfo aiProxyServiceInfo = null;

            using (CoreServiceChannelFactory<Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                Model.Interfaces.Services.IServerService serverService = serverServiceChannelFactory.CreateChannel();
                aiProxyServiceInfo = serverService.GetAIProxyServiceInfo(GlobalSettings.SystemSessionId, generateNewKey, true, false);
            }

            return aiProxyServiceInfo;
        }

        private Uri GetAIProxyUrl()
        {
            return new Uri(GlobalSettings.GetAIProxyService().URL);
        }

        /// <summary>
        /// Converts used tokens into license volume by flooring tokens / 100, so 5000 gives 50 and
        /// 1299 gives 12. Both conversions are checked and throw OverflowException when the value
        /// does not fit in a long or an int. The volume is requested under the LLM license id and
        /// also stored on the result.
        /// </summary>
        private void UpdateLLMVolumeLicenses(RagSearchResult ragSearchResult)
        {
            ProductLicenseHelper licenseHelper = new ProductLicenseHelper();
            long volume = checked((long)Math.Floor(ragSearchResult.UsedTokens / 100.0));
            licenseHelper.RequestVolumeLicense(GeneralConstants.LLMLicenseID, volume, 0);
            ragSearchResult.UsedLLMVolume = checked((int)volume);
        }

        /// <summary>
        /// Maps each response tool call into the proxy's ToolCall shape, copying function name,
        /// arguments, id and type. When the source list is null or empty, messagePrompt.ToolCalls
        /// is left as it was.
        /// </summary>
        private static void SetToolCallDetails(MessagePrompt messagePrompt, RagMessagePrompt ragMessagePrompt)
        {
            if (ragMessagePrompt.ToolCalls != null && ragMessagePrompt.ToolCalls.Count > 0)
            {
                messagePrompt.ToolCalls = new System.Collections.Generic.List<DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService.ToolCall>();
                foreach (Core.Model.Integration.GenerativeAI.OpenAIResponseToolCall toolCall in ragMessagePrompt.ToolCalls)
                {
                    DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService.ToolCall proxyToolCall = new Core.Model.Integration.AI.JsonClasses.ProxyService.ToolCall
                    {
                        FunctionCall = new Core.Model.Integration.AI.JsonClasses.ProxyService.FunctionCall { Name = toolCall.FunctionCall.Name, Arguments = toolCall.FunctionCall.Arguments },
                        ToolId = toolCall.ToolId,
                        ToolType = toolCall.ToolType
                    };
                    messagePrompt.ToolCalls.Add(proxyToolCall);
                }
            }
        }

        /// <summary>
        /// Sets the tool choice to "auto" and appends one function tool per settings tool, creating
        /// the list first if needed. ParametersJson is filled only when the tool has parameters,
        /// and it is otherwise left unset. Each call appends, so calling it twice on one input
        /// would duplicate the tools.
        /// </summary>
        private static void SetTools(RagSearchSettings ragSearchSettings, ExecuteSearchInput ragExecuteSearchInput)
        {
            ragExecuteSearchInput.ToolChoice = "auto";
            if (ragExecuteSearchInput.Tools == null)
            {
                ragExecuteSearchInput.Tools = new();
            }

            foreach (var function in ragSearchSettings.Tools)
            {
                DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService.Tool tool = new()
                {
                    Type = "function",
                    Function = new()
                };

                tool.Function.Name = function.Name;
                tool.Function.Description = function.Description;

                if (function.Parameters != null)
                {
                    tool.Function.ParametersJson = DalsaTix.Common.Xml.JsonConverter.ConvertToJson(function.Parameters, false, false, false);
                }

                ragExecuteSearchInput.Tools.Add(tool);
            }
        }

        /// <summary>
        /// Posts the ResultId, encrypted, to the getresult endpoint. The Retry and Accepted codes
        /// are returned before any message check, so an Accepted reply always means still pending,
        /// even with a message. The Value read is valid because equality with a code implies the
        /// nullable has a value. A successful reply is parsed exactly as on the blocking path.
        /// </summary>
        private RagSearchResult InternalGetKBSearchResult(string resultId, AIRagIntegrationSettings integrationSettings, bool returnDocumentReferencesJson, bool generateNewKey)
        {
            RagSearchResult ragSearchResult = new RagSearchResult();

            Model.AIProxyServices.AIProxyServiceInfo aiProxyServiceInfo = this.GetAIProxyServiceInfo(generateNewKey);

            string postUrlFormat = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/knowledge-base/search/getresult", this.GetAIProxyUrl());

            AzureRagAIProviderSearchSettings azureRagAIProviderSearchSettings = integrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings;

            string jsonBody = this.GetExecutePromptResultInput(resultId, aiProxyServiceInfo.APIKey);

            NameValueCollection headers = new NameValueCollection();
            headers.Add("Authorization", aiProxyServiceInfo.APIKey);

            RequestInput requestInput = new RequestInput
            {
                ApiKey = aiProxyServiceInfo.APIKey,
                Headers = headers,
                JsonBody = jsonBody,
                UseTimeoutAndRetryFromRAGSettings = true,
                RagOperationType = AIRagOperationType.ExecuteSearch,
                Timeout = azureRagAIProviderSearchSettings.Timeout,
                WaitForSuccess = false,
                ThrowNotFoundError = true,
                RetryCount = azureRagAIProviderSearchSettings.RetryCount,
                HttpMethod = System.Net.Http.HttpMethod.Post
            };

            RagOutput ragOutput = new RequestResponse().GetResponse(integrationSettings, new Uri(postUrlFormat), requestInput);

            if (ragOutput.ErrorCode == ErrorCode.AIProxyServiceRetry || ragOutput.ErrorCode == ErrorCode.AIRagGetSearchResultAccepted)
            {
                ragSearchResult.ErrorCode = ragOutput.ErrorCode.Value;
                return ragSearchResult;
            }

            // Any other error message is passed back before result processing.
            if (!string.IsNullOrWhiteSpace(ragOutput.ErrorMessage))
            {
                if (ragOutput.ErrorCode.HasValue)
                {
                    ragSearchResult.ErrorCode = ragOutput.ErrorCode.Value;
                }

                ragSearchResult.ErrorMessage = ragOutput.ErrorMessage;
                return ragSearchResult;
            }

            ragSearchResult = ProcessRagSearchResult(returnDocumentReferencesJson, ragOutput);

            return ragSearchResult;
        }

        /// <summary>
        /// Unlike the search body, the whole request body here is the encrypted string itself,
        /// built from the ResultId, an empty feature name and the current UTC time. The product key
        /// is built the same way as for searches.
        /// </summary>
        private string GetExecutePromptResultInput(string resultId, string aiProxyServiceApiKey)
        {
            ExecutePromptResultInput inputSettings = new ExecutePromptResultInput();
            inputSettings.ProductLine = "TaldeRo";
            inputSettings.ProductFeature = string.Empty;
            inputSettings.ResultId = resultId;
            inputSettings.UtcTimestamp = DateTime.UtcNow;

            ProductLicenseHelper licenseHelper = new ProductLicenseHelper();
            var productLicenseSettings = licenseHelper.GetProductLicense(null);
            string productKey = productLicenseSettings.SerialNumber + productLicenseSettings.ProductCode;

            string plainTextData = inputSettings.GetAsJson();
            AIProxyEncryptor encryptor = new AIProxyEncryptor();
            return encryptor.EncryptDataForProxyService(plainTextData, aiProxyServiceApiKey, productKey);
        }
    }
}
