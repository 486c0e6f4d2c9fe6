/*
 * Adds free-standing text to a retrieval index and runs generative AI prompts for chat controls
 * and for general prompt calls. For indexing, AddNonDocumentData chunks the text and embeds each
 * chunk. For each chunk it refills the RagFilter values in settings, by running enrichment
 * processes as synchronous jobs (getResponseFromProcess, getInitVars, getOutputVars) and embedding
 * the results when needed. It then writes the chunk through the storage accessor, and on failure
 * it deletes the written chunks. Those filters are shared, mutable state: each write reads
 * whatever values the last enrichment pass left in them. For chat, ExecuteAIChatProviderPrompt
 * resolves the provider and the document or narration, builds ExecutePromptInputs, runs the
 * prompt, and then fills in error text and records the audit entry in
 * CheckIfExecutionFailedAndProcessError.
 */
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.AI;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Integration.RagAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Synchronous;
using DalsaTix.Core.Users;
using Agility.Sdk.Model;
using Galtarix.TaldeRo.DocumentServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Permissions;
using System.ServiceModel.Activation;
using System.Threading.Tasks;
using System.Timers;
using System.Web;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Provides methods for performing AI operations.
    /// </summary>
    public partial class AIService : DefaultServiceBehavior, IAIService
    {
        /// <summary>
        /// Returns the sum of the token counts reported by the chunk embedding calls. Embeddings
        /// made for filter values in GetEmbeddedIndexValue are not added to that sum. For example,
        /// two chunks reporting 12 and 30 tokens give 42.
        /// </summary>
        private int AddNonDocumentData(string sessionId, AddUpdateDocsRagActivitySettings settings, AIRagIntegrationSettings aiRagIntegrationSettings, string NonDocumentDataReferenceId, bool validateIndexFields)
        {

            Logger.LogMessage("Begin GetChunks", LogCategory.Debug);
            // The chunker type from the RAG configuration decides both how the text is split and
            // how each embedding result is read further down.
            var chunker = RagDocumentChunkerFactory.CreateRagDocumentChunker(aiRagIntegrationSettings.RagConfigurationSettings.AIRagDocumentChunkerType);
            // The raw text is wrapped in a RagOutput so the chunker can split it, and this same
            // instance is passed to UpdateDocumentIndex for every chunk.
            RagOutput ragOutput = new RagOutput();

            ragOutput.ResponseText = settings.NonDocumentData;
            int overallTokenCount = 0;
            List<RagDocumentChunk> chunks = chunker.GetNonDocumentDataChunks(ragOutput);

            Logger.LogMessage("Finished GetChunks", LogCategory.Debug);
            // Each entry is created with Task.FromResult, so it is already complete and reading
            // Result in the write loop never waits. Each entry pairs a chunk with its embedding
            // payload.
            var tasks = new List<Task<(RagDocumentChunk chunk, string payload)>>();
            var storageAccessor = RagStorageAccessorFactory.CreateRagStorageAccessor(aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType);
            AIProxyServiceInfo aiProxyServiceInfo = null;
            // The proxy service info is fetched only for the GenerativeAI chunker. Otherwise it
            // stays null and is passed as null to every later call.
            if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagDocumentChunkerType == AIRagDocumentChunkerType.GenerativeAI)
            {
                Logger.LogMessage("Before GetAIProxyServiceInfo", LogCategory.Debug);
                aiProxyServiceInfo = GetAIProxyServiceInfo(false, true);
                Logger.LogMessage("After GetAIProxyServiceInfo", LogCategory.Debug);
            }
            // Both populate steps run once, before the chunk loop, so the values they set are
            // shared by all chunks. Only process-enriched fields are recomputed per chunk inside
            // the loop.
            PopulateVectorizedFields(settings, aiRagIntegrationSettings);
            PopulateNonEnrichedVectorizedFieldValues(settings, aiRagIntegrationSettings, aiProxyServiceInfo);
            foreach (var chunk in chunks)
            {
                Logger.LogMessage("Begin CreateEmbeddingObject", LogCategory.Debug);
                // A new RagOutput is passed for each embedding call rather than the shared
                // ragOutput that holds the full text.
                var embeddingObject = chunker.CreateEmbeddingObject(aiRagIntegrationSettings, chunk.Content, settings, new RagOutput(), aiProxyServiceInfo);
                string payloadString = string.Empty;
                // The GenerativeAI chunker exposes tokens and the embedding as properties, while
                // other chunkers return raw JSON in ResponseText.
                if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagDocumentChunkerType == AIRagDocumentChunkerType.GenerativeAI)
                {
                    overallTokenCount += embeddingObject.TotalTokens;
                    payloadString = embeddingObject.EmbeddedString;
                }
                else
                {
                    // The JSON is read in the usage.total_tokens and data[0].embedding shape of an
                    // OpenAI embeddings response. A missing key leads to an exception, and because
                    // that happens before the try block, no cleanup runs at that point.
                    JObject embeddingResponseJson = JObject.Parse(embeddingObject.ResponseText);
                    overallTokenCount += embeddingResponseJson["usage"]["total_tokens"].Value<int>();
                    payloadString = embeddingResponseJson["data"][0]["embedding"].ToString();
                }

                tasks.Add(Task.FromResult((chunk, payloadString)));
                Logger.LogMessage("Finished CreateEmbeddingObject", LogCategory.Debug);
            }

            // Everything that writes to the index is inside this try, so a failure in enrichment,
            // validation or any chunk write triggers the delete below.
            try
            {
                for (int i = 0; i < tasks.Count; i++)
                {
                    Logger.LogMessage("Start GetIndexFieldValueFromSyncProcess", LogCategory.Debug);
                    // Enrichment runs again for every chunk because each process receives that
                    // chunk's text. It overwrites IndexFieldValue on the shared filters, so the
                    // write that follows uses values derived from the current chunk.
                    GetIndexFieldValueFromSyncProcess(aiRagIntegrationSettings, aiProxyServiceInfo, settings, tasks[i].Result.chunk.Content);
                    Logger.LogMessage("Finished GetIndexFieldValueFromSyncProcess", LogCategory.Debug);
                    // Validation runs after enrichment so that it checks the values just produced
                    // for this chunk.
                    if (validateIndexFields)
                    {
                        AzureRagCommon.ValidateAIRagIndexFieldValues(aiRagIntegrationSettings, settings.AzureAISearchIndex, settings.RagFilters, true, false);
                    }

                    Logger.LogMessage("Begin UpdateDocumentIndex", LogCategory.Debug);
                    storageAccessor.UpdateDocumentIndex(aiRagIntegrationSettings, ragOutput, tasks[i], settings, NonDocumentDataReferenceId, aiProxyServiceInfo);
                    Logger.LogMessage("Finished UpdateDocumentIndex", LogCategory.Debug);
                }

            }
            catch (Exception)
            {
                // The chunks written under this reference id are removed, matched on the
                // TA_SYSTEM_REFERENCE_ID field, and then the original exception is rethrown with
                // its stack intact.
                DeleteChunksOnError(settings, aiRagIntegrationSettings, "TA_SYSTEM_REFERENCE_ID", NonDocumentDataReferenceId);
                throw;
            }

            return overallTokenCount;
        }
        /// <summary>
        /// Embeds filter values only for fields whose id ends in _VECTORS, compared
        /// case-insensitively after ToUpperInvariant. The filter must also have enrichment settings
        /// in which both Process and CustomService exist but both have empty ids. A filter with
        /// null EnrichmentSettings, a null Process or a null CustomService keeps its text value.
        /// </summary>
        private void PopulateNonEnrichedVectorizedFieldValues(AddUpdateDocsRagActivitySettings settings, AIRagIntegrationSettings aiRagIntegrationSettings, AIProxyServiceInfo aiProxyServiceInfo)
        {
            Logger.LogMessage("Start GetEmbeddedIndexValue", LogCategory.Debug);
            foreach (RagFilter filter in settings.RagFilters)
            {
                if (filter.IndexFieldId.ToUpperInvariant().EndsWith("_VECTORS") && filter.EnrichmentSettings != null && filter.EnrichmentSettings.Process != null && string.IsNullOrEmpty(filter.EnrichmentSettings.Process.Id) && filter.EnrichmentSettings.CustomService != null && string.IsNullOrEmpty(filter.EnrichmentSettings.CustomService.Id))
                {
                    // The current value is converted to text and replaced by its embedding string,
                    // so this step assumes IndexFieldValue is not null.
                    filter.IndexFieldValue = GetEmbeddedIndexValue(aiRagIntegrationSettings, filter.IndexFieldValue.ToString(), settings, aiProxyServiceInfo);

                }
            }

            Logger.LogMessage("End GetEmbeddedIndexValue", LogCategory.Debug);
        }

        /// <summary>
        /// Builds its own chunker on each call and returns only the embedding payload, dropping any
        /// token usage. For chunkers other than GenerativeAI, the result is the JSON array text of
        /// data[0].embedding.
        /// </summary>
        private string GetEmbeddedIndexValue(AIRagIntegrationSettings aiRagIntegrationSettings, string indexValue, AddUpdateDocsRagActivitySettings settings, AIProxyServiceInfo aiProxyServiceInfo)
        {
            RagDocumentChunker chunker = RagDocumentChunkerFactory.CreateRagDocumentChunker(aiRagIntegrationSettings.RagConfigurationSettings.AIRagDocumentChunkerType);
            RagOutput embeddingObject = chunker.CreateEmbeddingObject(aiRagIntegrationSettings, indexValue, settings, new RagOutput(), aiProxyServiceInfo);

            string payloadString = string.Empty;
            if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagDocumentChunkerType == AIRagDocumentChunkerType.GenerativeAI)
            {
                payloadString = embeddingObject.EmbeddedString;
            }
            else
            {
                JObject embeddingResponseJson = JObject.Parse(embeddingObject.ResponseText);
                payloadString = embeddingResponseJson["data"][0]["embedding"].ToString();

            }
            return payloadString;
        }
        /// <summary>
        /// Runs a chat-control prompt. A non-null result from the document or narration step is
        /// returned at once, without executing the prompt or writing an audit entry.
        /// </summary>
        private GenerativeAIOutput ExecuteAIChatProviderPrompt(AIProviderIdentity providerIdentity, GenerativeAIChatPromptInputs inputs, ResourceIdentity resourceIdentity, string sessionId)
        {
            AIProvider generativeAIProvider = null;
            GenerativeAIOutput result = null;

            // The prompt is captured before narration is appended to inputs.PromptText, so the
            // audit message records the user's prompt without the narration.
            string inputPrompt = inputs.PromptText;

            // This must be set first, because ProcessInputAndCheckForNarrationText looks up the
            // provider by inputs.AIProviderName rather than by providerIdentity. The audit entry
            // also uses this name.
            inputs.AIProviderName = providerIdentity.Name;
            result = ProcessInputAndCheckForNarrationText(inputs, result, out generativeAIProvider,
                out IAICommunicator aiCommunicator, out double temperature, out int tokenLimit,
                out OpenAIMappedItem mappedItem, out string documentBase64String, out string narration);
            if (result != null)
            {
                return result;
            }

            ExecutePromptInputs executePromptInputs = ProcessInputsAndReturnExecutePromptInputs(inputs, generativeAIProvider, temperature, tokenLimit, mappedItem, documentBase64String, narration);
            executePromptInputs.SessionId = sessionId;
            result = aiCommunicator.ExecutePrompt(executePromptInputs);

            bool logAudit = true;
            // When proxy calls are asynchronous and the provider is the proxy chat service, the
            // audit entry is skipped here. The error handling still runs, with isAsync set to
            // false.
            if (GlobalSettings.AIProxyServiceUseAsyncCalls && generativeAIProvider.Summary.AIProviderType == AIProviderType.AIProxyChatService)
            {
                logAudit = false;
            }
            result = CheckIfExecutionFailedAndProcessError(inputs, resourceIdentity, generativeAIProvider, result, inputPrompt, false, logAudit);

            return result;
        }

        /// <summary>
        /// Resolves the provider, communicator, temperature and token limit from the provider
        /// settings. An image source with non-empty base64 data is used as given. Every other case
        /// goes through GetDocumentOrNarration, and only that branch can replace the incoming
        /// result. The image branch returns the result passed in unchanged.
        /// </summary>
        private GenerativeAIOutput ProcessInputAndCheckForNarrationText(GenerativeAIChatPromptInputs inputs, GenerativeAIOutput result, out AIProvider generativeAIProvider,
            out IAICommunicator aiCommunicator, out double temperature, out int tokenLimit,
            out OpenAIMappedItem mappedItem, out string documentBase64String, out string narration)
        {
            AIReader reader = new AIReader();
            AIProviderIdentity providerIdentity = new AIProviderIdentity() { Name = inputs.AIProviderName };
            generativeAIProvider = null;
            generativeAIProvider = reader.GetAIProvider(providerIdentity);

            aiCommunicator = AICommunicatorFactory.CreateAICommunicator(generativeAIProvider.Summary.AIProviderType);
            temperature = aiCommunicator.GetTemperature(generativeAIProvider.Settings);
            tokenLimit = aiCommunicator.GetTokenLimit(generativeAIProvider.Settings);

            // The chat path uses a Data placeholder mapping with empty ids.
            mappedItem = new OpenAIMappedItem(VariableType.Data, string.Empty, string.Empty);
            documentBase64String = null;
            narration = string.Empty;
            if (inputs.SourceFormat == AISourceFormatType.Image && !string.IsNullOrEmpty(inputs.ImageBase64))
            {
                documentBase64String = inputs.ImageBase64;
            }
            else
            {
                (documentBase64String, narration, result) = GetDocumentOrNarration(inputs.DocumentId, inputs.SourceFormat, true, null, inputs.DocumentFileType);
            }

            return result;
        }

        /// <summary>
        /// Appends the narration to inputs.PromptText in place, which changes the caller's inputs
        /// object.
        /// </summary>
        private static ExecutePromptInputs ProcessInputsAndReturnExecutePromptInputs(GenerativeAIChatPromptInputs inputs, AIProvider generativeAIProvider, double temperature, int tokenLimit, OpenAIMappedItem mappedItem, string documentBase64String, string narration)
        {
            inputs.PromptText = inputs.PromptText + narration;

            DashboardPrompts dashboardPrompts = null;
            if (inputs.UseDashboardInsights)
            {
                dashboardPrompts = new DashboardPrompts();
                // If the provider's settings have no guidance prompt grouped as Dashboard, Find
                // returns null and the next line throws.
                AIGuidancePrompts dashboardPrompt = GlobalSettings.GetAISettings(generativeAIProvider.Summary.AIProviderType).GuidancePrompts.Find(prompt => prompt.Grouping == AIGrouping.Dashboard);
                dashboardPrompts.DashboardSystemPrompts = dashboardPrompt.GuidancePrompts;
                dashboardPrompts.DashboardControlData = inputs.DashboardControlData;
                dashboardPrompts.WebsiteUrl = inputs.WebsiteUrl;
            }

            string caseJsonData = string.Empty;
            // Case details are serialized to JSON only when case input data is present; otherwise
            // an empty string is sent.
            if (inputs.CaseInputData != null)
            {
                caseJsonData =  CaseDataAccessor.GetCaseDetailsAsJson(inputs.CaseInputData);
            }
            ExecutePromptInputs executePromptInputs = new ExecutePromptInputs();
            executePromptInputs.AIProvider = generativeAIProvider;
            // Chat calls never suspend a job on error and are flagged as chat-control calls.
            executePromptInputs.SuspendJobOnError = false;
            executePromptInputs.GetBodyInputs = new GetBodyInputs() { InputPrompt = inputs.PromptText, ConversationHistory = inputs.ConversationHistory, DashboardPrompts = dashboardPrompts, Temperature = temperature, MappedItem = mappedItem, ImageBase64String = documentBase64String, TokenLimit = tokenLimit, SourceFormat = inputs.SourceFormat, UseSeed = inputs.UseSeed, Seed = inputs.Seed, CaseJsonData = caseJsonData, DocumentId = inputs.DocumentId, AgentInputVariables = inputs.AgentInputVariables, ResponseFormatting= inputs.ResponseFormatting };
            executePromptInputs.IsChatControlCall = true;
            return executePromptInputs;
        }

        /// <summary>
        /// Fills ErrorMessage from the error code only when execution failed, no message is set and
        /// the code is present and not OK. The audit text is built only for successful calls with a
        /// response when AuditConversation is on.
        /// </summary>
        private GenerativeAIOutput CheckIfExecutionFailedAndProcessError(GenerativeAIChatPromptInputs inputs, ResourceIdentity resourceIdentity, AIProvider generativeAIProvider, GenerativeAIOutput result, string inputPrompt, bool isAsync, bool logAudit)
        {
            if (result.ExecutionFailed && string.IsNullOrEmpty(result.ErrorMessage) && result.ErrorCode != null && result.ErrorCode != ErrorCode.OK)
            {
                result.ErrorMessage = ErrorStrings.GetErrorString(result.ErrorCode.Value);
            }

            string auditMessage = string.Empty;
            if (inputs.AuditConversation && !result.ExecutionFailed && result.Response != null)
            {
                auditMessage = Strings.GetString(StringName.Model_Prompt) + inputPrompt + Strings.GetString(StringName.Model_Response) + result.Response.ToString();
            }

            // Assistant providers always report -1 used tokens. Because this check comes first, an
            // asynchronous assistant call keeps its response, and only other asynchronous calls
            // have it cleared.
            if (generativeAIProvider.Summary.AIProviderType == AIProviderType.AzureOpenAIAssistant || generativeAIProvider.Summary.AIProviderType == AIProviderType.OpenAIAssistant)
            {
                result.UsedTokens = -1;
            }
            else if (isAsync)
            {
                result.Response = string.Empty;
            }

            if (logAudit)
            {
                AuditExecutor.AddAIChatControlLog(resourceIdentity, inputs.AIProviderName, result.UsedTokens, true, auditMessage);
            }

            return result;
        }

        /// <summary>
        /// Loads the RAG integration whose name is settings.AIRagConfigurationId and checks read
        /// access to it. The search executor is created only after that access check returns.
        /// </summary>
        private static void ValidateAndGetSearchExecutor(RagSearchSettings settings, ResourceIdentity resource, out AIRagIntegrationSettings aiRagIntegrationSettings, out RagSearchExecutor ragSearchExecutor)
        {
            AIReader reader = new AIReader();
            aiRagIntegrationSettings = reader.GetAIRagIntegration(new IntegrationSiteIdentity() { Name = settings.AIRagConfigurationId });
            SessionValidator.ValidateArtifactAccess(resource, AccessType.AI, PermissionType.Read, aiRagIntegrationSettings.Identity.Id, 0d);
            ragSearchExecutor = RagSearchExecutorFactory.CreateRagSearchExecutor(aiRagIntegrationSettings.RagConfigurationSettings.AIRagSearchType);
        }

        /// <summary>
        /// Runs a non-chat prompt. Unlike the chat path, a result from GetDocumentOrNarration is
        /// not returned early, because it is replaced by the ExecutePrompt result.
        /// </summary>
        private GenerativeAIOutput ExecuteAIProviderPrompt(AIProviderIdentity providerIdentity, GenerativeAIPromptInputs inputs, ResourceIdentity resourceIdentity)
        {
            GenerativeAIOutput result = null;
            AIProvider generativeAIProvider = new AIReader().GetAIProvider(providerIdentity);

            //Check for input Source and get document associated with the case if a document is associated
            string documentBase64String = null;
            string narration = string.Empty;

            // The document file type is converted only for a Document source. Other source formats
            // pass INVALID_DOCUMENT_TYPE.
            DocumentFileType fileType = DocumentFileType.INVALID_DOCUMENT_TYPE;
            if (inputs.SourceFormat == AISourceFormatType.Document)
            {
                fileType = DalsaTix.Core.Model.Enumerations.Enums.GetEnumFromDocumentFileTypeObject(inputs.DocumentFileType);
            }

            Logger.LogMessage("Before GetDocumentOrNarration", LogCategory.Debug);

            (documentBase64String, narration, result) = GetDocumentOrNarration(inputs.DocumentId, inputs.SourceFormat, inputs.IsFormAction, inputs.DocumentBase64Data, fileType);

            Logger.LogMessage("After GetDocumentOrNarration", LogCategory.Debug);

            IAICommunicator aiCommunicator = AICommunicatorFactory.CreateAICommunicator(generativeAIProvider.Summary.AIProviderType);
            // Ids in the prompt text are replaced with their values before the narration is
            // appended.
            string inputPrompt = DotNetRuleFormatter.ReplaceIdWithValueInDotNetRuleText(inputs.InputValue, true);
            inputPrompt = inputPrompt + narration;

            DataModelCollection localDataModelCollection = GetFormLocalDataModels(inputs);

            OpenAIMappedItem mappedItem = new OpenAIMappedItem() { ReturnedVariableType = inputs.ReturnedVariableType, DataModelId = inputs.ReturnedDataModelId, ReturnedDataModelFieldId = inputs.ReturnedDataModelFieldId, FormLocalDataModels = localDataModelCollection };

            // The token limit comes from the provider settings, while the temperature further down
            // comes from the inputs.
            int tokenLimit = aiCommunicator.GetTokenLimit(generativeAIProvider.Settings);

            ExecutePromptInputs executePromptInputs = new ExecutePromptInputs();
            executePromptInputs.AIProvider = generativeAIProvider;

            executePromptInputs.SuspendJobOnError = inputs.SuspendJobOnError;
            executePromptInputs.GetBodyInputs = new GetBodyInputs() { InputPrompt = inputPrompt, ConversationHistory = null, DashboardPrompts = null, Temperature = inputs.Temperature, MappedItem = mappedItem, ImageBase64String = documentBase64String, TokenLimit = tokenLimit, SourceFormat = inputs.SourceFormat, UseSeed = inputs.UseSeed, Seed = inputs.Seed, CaseJsonData = null, DocumentId = inputs.DocumentId, AgentInputVariables = inputs.AgentInputVariables };
            executePromptInputs.RetryIfResponseIsEmpty = inputs.RetryIfResponseIsEmpty;
            executePromptInputs.IsChatControlCall = false;
            result = aiCommunicator.ExecutePrompt(executePromptInputs);

            // An audit entry is always written. Its label depends only on whether the call is a
            // form action.
            if (inputs.IsFormAction)
            {
                AuditExecutor.AddAIExecutePromptAuditLog(resourceIdentity, Strings.GetString(StringName.Model_ExecJsonSchemaPrompt), providerIdentity.Name, result.UsedTokens);
            }
            else
            {
                AuditExecutor.AddAIExecutePromptAuditLog(resourceIdentity, Strings.GetString(StringName.Model_ExecuteAIPrompt), providerIdentity.Name, result.UsedTokens);
            }

            return result;
        }

        /// <summary>
        /// Returns the secondary AI provider name stored in the AI proxy service region section of
        /// the server settings.
        /// </summary>
        private string GetSecondaryAIProvider()
        {
            ServerReader serverReader = new ServerReader();
            ServerSettings2 serverSetting = serverReader.GetServerSettings3((short)ServerSettingsSection.AIProxyServiceRegion);
            return serverSetting.ServerSettings.ServerEntity.SecondaryAIProvider.Name;
        }

        /// <summary>
        /// For each filter, a configured Process takes precedence over a CustomService. A
        /// CustomService is run as a process identity built from its id, name and version. Either
        /// result is embedded when the field id ends in _VECTORS. Filters with neither setting keep
        /// their current values.
        /// </summary>
        private void GetIndexFieldValueFromSyncProcess(AIRagIntegrationSettings aiRagIntegrationSettings,
            AIProxyServiceInfo aiProxyServiceInfo, AddUpdateDocsRagActivitySettings settings, string chunkText)
        {
            foreach (RagFilter filter in settings.RagFilters)
            {
                if (filter.EnrichmentSettings != null && filter.EnrichmentSettings.Process != null &&
                    !string.IsNullOrEmpty(filter.EnrichmentSettings.Process.Id))
                {

                    filter.IndexFieldValue = getResponseFromProcess(filter.EnrichmentSettings.Process, chunkText);
                    if (filter.IndexFieldId.ToUpperInvariant().EndsWith("_VECTORS"))
                    {
                        Logger.LogMessage("Start GetEmbeddedIndexValue", LogCategory.Debug);
                        filter.IndexFieldValue = GetEmbeddedIndexValue(aiRagIntegrationSettings, filter.IndexFieldValue.ToString(), settings, aiProxyServiceInfo);
                        Logger.LogMessage("End GetEmbeddedIndexValue", LogCategory.Debug);
                    }

                }
                else if (filter.EnrichmentSettings != null && filter.EnrichmentSettings.CustomService != null &&
                         !string.IsNullOrEmpty(filter.EnrichmentSettings.CustomService.Id))
                {
                    ProcessIdentity processIdentity = new ProcessIdentity()
                    {
                        Id = filter.EnrichmentSettings.CustomService.Id,
                        Name = filter.EnrichmentSettings.CustomService.Name,
                        Version = filter.EnrichmentSettings.CustomService.Version
                    };

                    filter.IndexFieldValue = getResponseFromProcess(processIdentity, chunkText);
                    if (filter.IndexFieldId.ToUpperInvariant().EndsWith("_VECTORS"))
                    {
                        Logger.LogMessage("Start GetEmbeddedIndexValue", LogCategory.Debug);
                        filter.IndexFieldValue = GetEmbeddedIndexValue(aiRagIntegrationSettings, filter.IndexFieldValue.ToString(), settings, aiProxyServiceInfo);
                        Logger.LogMessage("End GetEmbeddedIndexValue", LogCategory.Debug);
                    }
                }

            }
        }
        /// <summary>
        /// Runs the process as a synchronous job under the system session, with the chunk text as
        /// its input. It returns the value of the returned variable that matches the first output
        /// variable. If no returned variable matches, Find yields null and reading Value throws.
        /// </summary>
        private object getResponseFromProcess(ProcessIdentity processIdentity, string chunkText)
        {
            object responseValue = string.Empty;
            // The channel factory is disposed when the using block ends, after the job has
            // returned.
            using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobService = channelFactory.CreateChannel();
                // The version is reset to 0 before the latest Production map version is requested,
                // so the version carried in the enrichment settings is not passed to the job as
                // given.
                processIdentity.Version = 0;
                new ProcessReader().GetLatestMapVersion(processIdentity, ProcessStatusType.Production);

                ProcessInitialization initVars = getInitVars(processIdentity, chunkText);

                VariableIdentityCollection outputVars = getOutputVars(processIdentity);

                using (CreateJobSyncInput input = new CreateJobSyncInput(processIdentity, String.Empty,
                           initVars, outputVars, false, null,
                           false, default(DateTime?)))
                {
                    responseValue = jobService.CreateJobSync(GlobalSettings.SystemSessionId, input,
                         DataFormat.Canonical).ReturnedVariables.Find(x => x.VarId == outputVars[0].Id).Value;

                }

            }

            return responseValue;
        }
        /// <summary>
        /// Only the first init variable receives the chunk text. It must be of type Data or
        /// DataModelData, and a process with no init variables fails with the same MISSING_INVAR
        /// error.
        /// </summary>
        private ProcessInitialization getInitVars(ProcessIdentity processIdentity, string chunkText)
        {

            ProcessInitialization processInitialization = new ProcessInitialization();
            string processReferenceType;
            string processAddMapType;
            VariableCollection processInputVars = new ProcessReader().GetInitVarList(processIdentity, false, false, false, out processReferenceType, out processAddMapType, true, true);

            if (processInputVars.Count > 0)
            {
                Variable prInputVar = processInputVars[0];
                if (prInputVar.VariableType != VariableType.Data && prInputVar.VariableType != VariableType.DataModelData)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MISSING_INVAR, null);
                }

                JobVariableCollection jobDataVars = new JobVariableCollection();
                jobDataVars.Add(new JobVariable()
                {
                    Id = prInputVar.Identity.Id,
                    VariableType = prInputVar.VariableType,
                    Value = chunkText
                });
                processInitialization.InputVariables = jobDataVars;


            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.MISSING_INVAR, null);
            }

            return processInitialization;
        }
        /// <summary>
        /// Only the first output variable of the process is requested. A process with no output
        /// variables fails with PROCESS_OUTPUTVAR_NOT_FOUND.
        /// </summary>
        private VariableIdentityCollection getOutputVars(ProcessIdentity processIdentity)
        {
            VariableIdentityCollection outputVars = new VariableIdentityCollection();
            VariableIdentityCollection processOutputVars = new ProcessReader().GetProcessOutputVariables(processIdentity);
            if (processOutputVars.Count > 0)
            {
                outputVars.AddRange(processOutputVars.GetRange(0, 1));
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PROCESS_OUTPUTVAR_NOT_FOUND, null);
            }
            return outputVars;
        }

    }
}
