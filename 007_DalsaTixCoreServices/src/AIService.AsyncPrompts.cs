/*
 * Runs AI requests for a validated session: a knowledge-base result lookup, streamed chat prompts,
 * streamed RAG searches, MCP tool-calling loops over both, and translated strings for a background
 * task. Each public method validates the session first, then resolves provider or search settings
 * and passes the caller's output stream to a communicator or search executor. It then writes an
 * audit entry, depending on the settings and the outcome. The two MCP methods connect one
 * MCPClientExecutor to each listed server and collect its tools. They then resend a growing
 * message history until the model answers without tool calls. Methods handle a UserException
 * differently: some return it as an error field, others rethrow it as a fault.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Audit;
    using DalsaTix.Core.Integration.GenerativeAI;
    using DalsaTix.Core.Integration.MCP;
    using DalsaTix.Core.Integration.RagAI;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Integration.AI;
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.Integration.MCP;
    using DalsaTix.Core.Model.Integration.RagAI;
    using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
    using DalsaTix.Core.Model.Interfaces.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Users;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public partial class AIService: DefaultServiceBehavior, IAIService
    {

        /// <summary>
        /// Reads a stored knowledge-base search result by ResultId, using the executor for the RAG
        /// search type of one fixed, named integration site. It does so only after checking the
        /// caller's Execute access to that integration. Every exception, UserException included, is
        /// logged and rethrown as a fault.
        /// </summary>
        public RagSearchResult GetKBSearchResult(string sessionId, KBSearchResultInputs kbSearchResultInputs)
        {
            RagSearchResult ragSearchResult = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("kbSearchResultInputs", kbSearchResultInputs);
                Logger.LogMessage("Begin GetKBSearchResult", LogCategory.Service);
                var resource = SessionValidator.Validate(ref sessionId, false, AclType.Count, PermissionType.None);
                
                //hardcode to Tungsten values for now
                //should use the integration name split by AISearchIntegrationType
                var explctIntNam = "Tungsten951337EDF6124CC48EB026BBFC02E4B8";

                var integrationSite = new IntegrationSiteIdentity { Name = explctIntNam };

                AIReader aIReader = new AIReader();
                AIRagIntegrationSettings aiIntegrationSettings = aIReader.GetAIRagIntegration(integrationSite);

                // The artifact check needs the integration's id, so it can only run after the
                // settings are read.
                SessionValidator.ValidateArtifactAccess(resource, AccessType.Execute, PermissionType.Execute, aiIntegrationSettings.Identity.Id);

                var searchExecutor = RagSearchExecutorFactory.CreateRagSearchExecutor(aiIntegrationSettings.RagConfigurationSettings.AIRagSearchType);
                ragSearchResult = searchExecutor.GetKBSearchResult(kbSearchResultInputs.ResultId, aiIntegrationSettings, false);

                var auditMessage = string.Empty;

                // The audit text joins the prompt label, the prompt, the response label and the
                // response. When auditing is off or there is no response, the text stays empty,
                // but an entry may still be written below.
                if (kbSearchResultInputs.AuditConversation && ragSearchResult.ResponseText != null)
                {
                    auditMessage = Strings.GetString(StringName.TaldeRoAssistantPromptLabel) + kbSearchResultInputs.PromptText + Strings.GetString(StringName.TaldeRoAssistantResponseLabel) + ragSearchResult.ResponseText.ToString();
                }

                // An entry is written only when the result has no ResultId and its error code is
                // not EntityNotFound. A result with a ResultId, or one that was not found, adds no
                // audit entry.
                if (string.IsNullOrEmpty(ragSearchResult.ResultId))
                {
                    if (ragSearchResult.ErrorCode != ErrorCode.EntityNotFound)
                    {
                        AuditExecutor.AddAIChatControlLog(resource, aiIntegrationSettings.RagConfigurationSettings.DisplayName, ragSearchResult.UsedLLMVolume, false, auditMessage);

                    }
                }
                Logger.LogMessage("Finished ExecuteRagSearch", LogCategory.Service);
            }
            catch (Exception e)
            {
                Logger.LogMessage("Exception ExecuteRagSearch", LogCategory.Service);
                throw ExceptionHandler.LogUserExceptionAndProcessAsFault(e);
            }
            return ragSearchResult;
        }
        /// <summary>
        /// Turns a UserException into a failed GenerativeAIOutput instead of throwing. The output
        /// is both assigned to the out parameter and returned. Only
        /// NoGenerativeAIProviderConfigured can lead to a real answer: when GetSecondaryAIProvider
        /// names a provider, the same inputs go to ExecuteAIChatProviderPrompt with that provider,
        /// and its output is returned unchanged.
        /// </summary>
        private GenerativeAIOutput ProcessExceptions(GenerativeAIChatPromptInputs inputs, out GenerativeAIOutput result, ResourceIdentity resourceIdentity, UserException ue, string sessionId)
        {
            result = new GenerativeAIOutput();

            // A provider that cannot serve the copilot is reported with the
            // DefaultAIProviderForCopilotNotSet message, not with the exception's own text.
            if (ue.ErrorCode == ErrorCode.AIProviderDoesNotSupportCopilot)
            {
                result.ExecutionFailed = true;
                result.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.DefaultAIProviderForCopilotNotSet);
                return result;
            }
            if (ue.ErrorCode == ErrorCode.NoGenerativeAIProviderConfigured)
            {
                var secondaryAIProvider = GetSecondaryAIProvider();
                if (!string.IsNullOrEmpty(secondaryAIProvider))
                {
                    var aiProviderIdentity = new AIProviderIdentity { Name = secondaryAIProvider };
                    result = ExecuteAIChatProviderPrompt(aiProviderIdentity, inputs, resourceIdentity, sessionId);
                    return result;
                }
                else
                {
                    result.ExecutionFailed = true;
                    result.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.NoGenerativeAIProviderConfigured);
                    return result;
                }
            }

            // Any other error code keeps the exception's message.
            result.ExecutionFailed = true;
            result.ErrorMessage = ue.Message;
            return result;
        }

        /// <summary>
        /// Sends one chat prompt and streams the answer into outputStream. The argument checks run
        /// before the try block, so a null inputs or an empty PromptText comes straight from the
        /// validator and is never turned into a failed output.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "This is required for the method's functionality")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught for logging purposes")]
        public async Task<GenerativeAIOutput> ExecuteGenerativeAIChatPromptAsync(string sessionId, GenerativeAIChatPromptInputs inputs, Stream outputStream, CancellationToken cancellationToken)
        {
            ArgumentValidator.ValidateForNotNull("inputs", inputs);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("PromptText", inputs.PromptText);

            GenerativeAIOutput result = null;
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            try
            {
                Logger.LogMessage("Begin ExecuteGenerativeAIChatPrompt", LogCategory.Service);
                var sessionData = SessionValidator.Validate3(ref sessionId, AclType.Count, PermissionType.None);
                resourceIdentity = sessionData.ResourceIdentity;

                string inputPrompt = inputs.PromptText;

                // ProcessInputAndCheckForNarrationText either fills the provider, communicator and
                // sampling values through its out parameters or returns a finished output. A
                // non-null output ends the call here, before the provider is contacted.
                result = ProcessInputAndCheckForNarrationText(inputs, result, out var generativeAIProvider, out var aiCommunicator, out double temp, out int topP, out OpenAIMappedItem openAI, out string imageGenSysPromptType, out string guidanceUserPromptType);
                if (result != null)
                {
                    return result;
                }

                var inputsToExecute = ProcessInputsAndReturnExecutePromptInputs(inputs, generativeAIProvider, temp, topP, openAI, imageGenSysPromptType, guidanceUserPromptType);
                inputsToExecute.SessionId = sessionId;

                result = await aiCommunicator.ExecutePromptAsync(inputsToExecute, outputStream, cancellationToken);

                // logAudit is false only when the proxy service uses async calls and the provider
                // type is OpenAICoPilot; every other combination passes true.
                var auditFile = true;
                if (GlobalSettings.AIProxyServiceUseAsyncCalls && generativeAIProvider.Summary.AIProviderType == AIProviderType.OpenAICoPilot)
                {
                    auditFile = false;
                }

                result = CheckIfExecutionFailedAndProcessError(inputs, resourceIdentity, generativeAIProvider, result, inputPrompt, isAsync: true, logAudit: auditFile);
            }

            catch (UserException ue)
            {
                // A UserException gives a failed output, or a secondary provider's output, instead
                // of a fault.
                result = ProcessExceptions(inputs, out result, resourceIdentity, ue, sessionId);
                return result;
            }
            catch (Exception e)
            {
                LogAndThrowError("Error ExecuteCoPilotGenerativeAIPrompt: ", e);
            }
            return result;
        }

        /// <summary>
        /// Runs a streamed RAG search with the caller's settings. Unlike GetKBSearchResult, a
        /// UserException comes back as ErrorMessage on an otherwise empty result; any other
        /// exception is rethrown as a fault.
        /// </summary>
        public async Task<RagSearchResult> ExecuteRagSearchAsync(string sessionId, RagSearchInput settings, Stream outputStream, CancellationToken cancellationToken)
        {
            RagSearchResult ragSearchResult = new RagSearchResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("RagSearchSettings", settings);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("AIRagConfigurationId", settings.Settings.AIRagConfigurationId);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("AzureAISearchIndex", settings.Settings.AzureAISearchIndex);

                Logger.LogMessage("Begin ExecuteRagSearch", LogCategory.Service);
                var resource = SessionValidator.Validate(ref sessionId, false, AclType.Count, PermissionType.None);
                
                // Resolves the integration settings and the executor for its search type from the
                // validated resource; both come back through out parameters.
                ValidateAndGetSearchExecutor(settings.Settings, resource, out var aiRagIntegrationSettings, out var searchExecutor);

                ragSearchResult = await searchExecutor.ExecuteSearchAsync(aiRagIntegrationSettings, settings.Settings, settings.QueryText, outputStream, cancellationToken);

                var auditMessage = string.Empty;

                if (settings.Settings.AuditConversation && ragSearchResult.ResponseText != null)
                {
                    auditMessage = Strings.GetString(StringName.TaldeRoAssistantPromptLabel) + settings.QueryText + Strings.GetString(StringName.TaldeRoAssistantResponseLabel) + ragSearchResult.ResponseText.ToString();
                }

                // The audit entry is skipped only for Sitecore searches while the proxy service
                // uses async calls. Every other search type is audited here, even when the audit
                // text is empty.
                var auditFile = true;
                if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagSearchType == AIRagSearchType.Sitecore && GlobalSettings.AIProxyServiceUseAsyncCalls)
                {
                    auditFile = false;
                }

                if (auditFile)
                {
                    AuditExecutor.AddAIChatControlLog(resource, aiRagIntegrationSettings.RagConfigurationSettings.DisplayName, ragSearchResult.UsedLLMVolume, false, auditMessage);
                }

                // The answer text is cleared after the audit message has used it, so the returned
                // result no longer carries it.
                ragSearchResult.ResponseText = string.Empty;
                Logger.LogMessage("Finished ExecuteRagSearch", LogCategory.Service);
            }
            catch (UserException ue)
            {
                ragSearchResult.ErrorMessage = ue.Message;
                return ragSearchResult;
            }
            catch (Exception e)
            {
                Logger.LogMessage("Exception ExecuteRagSearch", LogCategory.Service);
                throw ExceptionHandler.LogUserExceptionAndProcessAsFault(e);
            }
            return ragSearchResult;
        }

        /// <summary>
        /// Runs a tool-calling chat. After the provider is set up, the tools of every server in
        /// MCPServerIDs are offered to the model. The tools it requests are run and their outputs
        /// appended, and the prompt is resent until an answer comes with no tool calls. Only that
        /// final output goes through failure processing and auditing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught for logging purposes")]
        public async Task<GenerativeAIOutput> ExecuteMCPClientAsync(string sessionId, GenerativeAIChatPromptInputs inputs, Stream outputStream, CancellationToken cancellationToken)
        {
            ArgumentValidator.ValidateForNotNull("inputs", inputs);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("PromptText", inputs.PromptText);

            GenerativeAIOutput result = null;
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            var allAvailableTools = new AIFunctionCollection();
            try
            {
                Logger.LogMessage("Begin ExecuteMCPClientAsync", LogCategory.Service);
                var sessionData = SessionValidator.Validate3(ref sessionId, AclType.Count, PermissionType.None);
                resourceIdentity = sessionData.ResourceIdentity;

                string inputPrompt = inputs.PromptText;

                // A non-null result means setup already produced the answer, so no MCP server is
                // read or contacted.
                InitializeLLMProvider(inputs, sessionId, out var aiCommunicator, out var generativeAIProvider, out var inputsToExecute, out result);
                if (result != null)
                {
                    return result;
                }

                //get the tools information from the MCP Servers
                //we'll keep one MCP Client as we need no context or the user info for now
                var servers = new MCPServerCollection();
                // All server settings are read before any connection is made, so a read failure
                // stops the call before any server is contacted.
                foreach (var mcpID in inputs.MCPServerIDs)
                {
                    var integrationSite = new IntegrationSiteIdentity { Id = mcpID };
                    var server = new AIReader().GetMCPServerIntegration(integrationSite);
                    servers.Add(server);
                }

                var mcpClient = new MCPClientExecutor();
                // One executor is connected to each server in turn, and each server's tools are
                // appended to the shared list. ExecuteToolCall below gets only a tool name, not a
                // server id.
                foreach (var server in servers)
                {
                    mcpClient.ConnectToServer(server, cancellationToken);
                    AIFunctionCollection toolsForThisServer = mcpClient.GetToolsList(server.Identity.Id, cancellationToken);
                    allAvailableTools.AddRange(toolsForThisServer);
                }

                inputsToExecute.GetBodyInputs.UseMCPServers = true;

                var userPrompt = inputsToExecute.GetBodyInputs.InputPrompt;

                bool continueConversation = true;
                while (continueConversation)
                {
                    inputsToExecute.GetBodyInputs.Tools = allAvailableTools;

                    var aiOutput = await aiCommunicator.ExecutePromptAsync(inputsToExecute, outputStream, cancellationToken);

                    // --- Step 5: Check for tool calls in the response and execute them if present ---
                    List<OpenAIResponseToolCall> toolCalls = aiOutput.ToolCalls;
                    // The loop ends only through this break, so result is always the last model
                    // output that had no tool calls.
                    if (toolCalls == null || toolCalls.Count == 0)
                    {
                        // no tool calls from LLM? then we have the final answer
                        result = aiOutput;
                        continueConversation = false;
                        break;
                    }

                    // ToolMessages keeps growing across rounds, and each request sends the whole
                    // history. If round one asks for two tools, round two carries one assistant
                    // message plus up to two tool messages, and round three adds more on top of
                    // those.
                    inputsToExecute.GetBodyInputs.ToolMessages.Add(new AIGuidancePromptMessage
                    {
                        Role = AIChatRole.Assistant,
                        ToolCalls = toolCalls,
                    });

                    foreach (var tool in toolCalls)
                    {
                        var toolCallId = tool.ToolId;
                        var toolName = tool.FunctionCall.Name;
                        // JObject.Parse throws when the arguments are not a JSON object. That
                        // exception reaches the general catch and ends the whole call.
                        var toolArgumentsJToken = JObject.Parse(tool.FunctionCall.Arguments);

                        var aiToolOutput = mcpClient.ExecuteToolCall(toolName, toolArgumentsJToken, cancellationToken);

                        //if tools fails, it returns empty string
                        if (!string.IsNullOrEmpty(aiToolOutput))
                        {
                            // Tool messages are tied to their requests by ToolCallId. An empty
                            // output adds no message, so that request has no answer in the next
                            // round.
                            inputsToExecute.GetBodyInputs.ToolMessages.Add(new AIGuidancePromptMessage
                            {
                                Role = AIChatRole.Tool,
                                Content = aiToolOutput,
                                ToolCallId = toolCallId
                            });
                        }

                    }
                    // From the second request on, UpdateApiKey is false, whatever setup set it to.
                    inputsToExecute.GetBodyInputs.UpdateApiKey = false;
                }

                // Audit is always requested here, unlike the single-prompt path.
                result = CheckIfExecutionFailedAndProcessError(inputs, resourceIdentity, generativeAIProvider, result, inputPrompt, isAsync: true, logAudit: true);
            }
            catch (UserException ue)
            {
                result = ProcessExceptions(inputs, out result, resourceIdentity, ue, sessionId);
                return result;
            }
            catch (Exception e)
            {
                LogAndThrowError("Error ExecuteMCPClientAsync: ", e);
            }
            return result;
        }

        /// <summary>
        /// RAG form of ExecuteMCPClientAsync: the search executor is run again with the same query
        /// text until it returns no tool calls. Meanwhile the growing ToolMessages are kept in
        /// inputs.Settings. That caller-owned object is changed (UseMCPServers, Tools and
        /// ToolMessages), so reusing the same inputs carries the earlier history. Here a
        /// UserException is rethrown as a fault rather than returned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught for logging purposes")]
        public async Task<RagSearchResult> ExecuteRagMCPClientAsync(string sessionId, RagSearchInput inputs, Stream outputStream, CancellationToken cancellationToken)
        {
            ArgumentValidator.ValidateForNotNull("inputs", inputs);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("QueryText", inputs.QueryText);

            RagSearchResult result = null;
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            var allAvailableTools = new AIFunctionCollection();
            try
            {
                Logger.LogMessage("Begin ExecuteMCPClientAsync", LogCategory.Service);
                var sessionData = SessionValidator.Validate3(ref sessionId, AclType.Count, PermissionType.None);
                resourceIdentity = sessionData.ResourceIdentity;

                string inputPrompt = inputs.QueryText;

                ValidateAndGetSearchExecutor(inputs.Settings, resourceIdentity, out var aiRagIntegrationSettings, out var ragSearchExecutor);

                //initializing the MCP Client
                var mcpClient = new MCPClientExecutor();

                //adding the tools exposed through the MCP server
                foreach (var mcpID in inputs.MCPServerIDs)
                {
                    // Unlike the chat path, each server is read and connected in the same pass, so
                    // earlier servers may already be connected when a later read fails.
                    var integrationSite = new IntegrationSiteIdentity { Id = mcpID };
                    var server = new AIReader().GetMCPServerIntegration(integrationSite);
                    mcpClient.ConnectToServer(server, cancellationToken);
                    AIFunctionCollection toolsForThisServer = mcpClient.GetToolsList(server.Identity.Id, cancellationToken);
                    allAvailableTools.AddRange(toolsForThisServer);
                }

                inputs.Settings.UseMCPServers = true;

                var userPrompt = inputs.QueryText;

                bool continueConversation = true;
                while (continueConversation)
                {
                    inputs.Settings.Tools = allAvailableTools;

                    //executing the RagSearch
                    var aiOutput = await ragSearchExecutor.ExecuteSearchAsync(aiRagIntegrationSettings, inputs.Settings, inputs.QueryText, outputStream, cancellationToken);

                    // --- Step 5: Check for tool calls in the response and execute them if present ---
                    List<OpenAIResponseToolCall> toolCalls = aiOutput.ToolCalls;
                    if (toolCalls == null || toolCalls.Count == 0)
                    {
                            result = aiOutput;
                        continueConversation = false;
                        break;
                    }

                    // The assistant message records the requested calls with empty content; the
                    // tool messages that follow refer back to them by ToolCallId.
                    inputs.Settings.ToolMessages.Add(new RagMessagePrompt
                    {
                        Role = AIChatRole.Assistant,
                        Content = string.Empty,
                        ToolCalls = toolCalls
                    });

                    foreach (var tool in toolCalls)
                    {
                        var toolCallId = tool.ToolId;
                        var toolName = tool.FunctionCall.Name;
                        var toolArgumentsJToken = JObject.Parse(tool.FunctionCall.Arguments);

                        string aiToolOutput = mcpClient.ExecuteToolCall(toolName, toolArgumentsJToken, cancellationToken);

                        //if tools fails, it returns empty string
                        if (!string.IsNullOrEmpty(aiToolOutput))
                        {
                            // Reading content[0].text throws when the tool output is not JSON with
                            // a non-empty content array. That ends the whole call through the
                            // general handler. The message itself stores the raw output.
                            dynamic outputResult = JsonConvert.DeserializeObject<dynamic>(aiToolOutput);
                            string toolOutputText = outputResult.content[0].text;
                            inputs.Settings.ToolMessages.Add(new RagMessagePrompt
                            {
                                Role = AIChatRole.Tool,
                                Content = aiToolOutput,
                                ToolCallId = toolCallId
                            });
                        }

                    }
                }
                // This is reached only after the loop's break, so result holds the final search
                // output.
                var auditMessage = string.Empty;

                if (inputs.Settings.AuditConversation && result.ResponseText != null)
                {
                    auditMessage = Strings.GetString(StringName.TaldeRoAssistantPromptLabel) + inputs.QueryText + Strings.GetString(StringName.TaldeRoAssistantResponseLabel) + result.ResponseText.ToString();
                }

                // Unlike ExecuteRagSearchAsync, no Sitecore or async-call exception applies here:
                // the entry is written for every search type.
                AuditExecutor.AddAIChatControlLog(resourceIdentity, aiRagIntegrationSettings.RagConfigurationSettings.DisplayName, result.UsedLLMVolume, false, auditMessage);
                //the UI receives the results, there is not need to have it as part of the result
                result.ResponseText = string.Empty;
            }
            catch (UserException ue)
            {
                Logger.LogMessage("Exception ExecuteRagSearch", LogCategory.Service);
                throw ExceptionHandler.LogUserExceptionAndProcessAsFault(ue);
            }
            catch (Exception e)
            {
                LogAndThrowError("Error ExecuteMCPClientAsync: ", e);
            }
            return result;
        }


        /// <summary>
        /// Shared setup for the MCP chat path. When ProcessInputAndCheckForNarrationText returns an
        /// output, it is passed back and inputsToExecute is null, so callers must check result
        /// before using the other outputs. Otherwise result stays null, and the prompt inputs are
        /// built and given the session id.
        /// </summary>
        private void InitializeLLMProvider(GenerativeAIChatPromptInputs inputs, string sessionId, out IAICommunicator aiCommunicator, out AIProvider generativeAIProvider, out ExecutePromptInputs inputsToExecute, out GenerativeAIOutput result)
        {
            result = null;
 
            result = ProcessInputAndCheckForNarrationText(inputs, result, out generativeAIProvider, out aiCommunicator, out double temp, out int topP, out OpenAIMappedItem openAI, out string imageGenSysPromptType, out string guidanceUserPromptType);
            if (result != null)
            {
                inputsToExecute = null;
                return;
            }


            inputsToExecute = ProcessInputsAndReturnExecutePromptInputs(inputs, generativeAIProvider, temp, topP, openAI, imageGenSysPromptType, guidanceUserPromptType);
            inputsToExecute.SessionId = sessionId;

            
        }
        /// <summary>
        /// Fetches translated strings for a background worker task. The session must hold Execute
        /// permission for the BackgroundTask ACL type. An audit entry is added only when the
        /// returned status is Success; any other status adds none.
        /// </summary>
        public TranslatedStrings GetTranslatedStrings(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);

            var translatedStrings = new TranslatedStrings();

            try
            {
                Logger.LogMessage("Begin GetTranslatedStrings", LogCategory.Service);
                var resource = SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.BackgroundTask }, PermissionType.Execute);

                translatedStrings = new AIWriter().GetTranslatedStrings(workerTaskIdentity);

                if (translatedStrings.Status == GeneratedItemStatus.Success)
                {
                    AuditExecutor.AddGenerateItemUsingAIAuditLog(resource, Strings.GetString(StringName.AIGenerateTranslatedStrings));
                }
                Logger.LogMessage("Finished GetTranslatedStrings", LogCategory.Service);
            }
            catch (Exception e)
            {
                LogAndThrowError("Error GetTranslatedStrings: ", e);
            }
            return translatedStrings;
        }
    }
}
