/*
 * Sends prompts to an HTTP AI provider and turns the reply into the application's item and output
 * types. GetItemToGenerate builds its own request body and calls RequestResponse.GetResponse
 * directly. ExecutePrompt and ExecutePromptAsync instead share ProcessInputs, which resolves the
 * key, URL, timeout, retry count and body. They then use GetProcessPromptInputs to assemble the
 * headers before handing off to AICommunicatorUtility. Every settings lookup receives the image
 * data, so the chosen value can depend on whether an image is present. Decrypted keys are written
 * back into the provider settings object before they are read. Under OAuth an access token
 * replaces the key, and an empty key or token ends the call with an error result instead of a
 * request.
 */
#region UsingClauses

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Processes;
using Newtonsoft.Json.Linq;
using System;
using NameValueCollection = System.Collections.Specialized.NameValueCollection;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

#endregion UsingClauses

namespace DalsaTix.Core.Integration.GenerativeAI
{
    /// <summary>
    /// Holds no fields, so each call works only from its arguments and the settings objects they
    /// carry.
    /// </summary>
    public class ChatGPTCommunicator : IAICommunicator
    {
        #region Interface Methods

        /// <summary>
        /// Produces one generated item synchronously. It extracts any base64 image, settles the
        /// grouping type, resolves connection settings, builds a JSON body, sends it, and reports
        /// Success only when the reply status is 200.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        public ItemToGenerate GetItemToGenerate(AIProvider aiProvider,
                                                AISettings aiSettings,
                                                StringCollection inputPrompts,
                                                string existingItemJSON,
                                                AIGrouping aiGroupingType)
        {
            ArgumentValidator.ValidateForNotNull("inputPrompts", inputPrompts);
            ArgumentValidator.ValidateForNotNull("aiSettings", aiSettings);
            ArgumentValidator.ValidateForNotNull("aiProvider", aiProvider);

            // Precondition: aiProvider.Settings must be of the expected provider settings type,
            // because the result of this as-cast is dereferenced below without a null check.
            ChatGPTOpenAIProviderSettings opaiSettings = aiProvider.Settings as ChatGPTOpenAIProviderSettings;
            ItemToGenerate itemToGenerate = new ItemToGenerate();

            // The image string found among the prompts drives both the grouping decision and every
            // settings lookup that follows.
            string imagePrompt = AICommunicatorUtility.GetImageBase64(inputPrompts);
            // The caller's grouping can be replaced here based on the image, and this updated
            // value is what the result finally stores.
            aiGroupingType = AICommunicatorUtility.GetGroupingType(imagePrompt, aiGroupingType);
            // Keys are decrypted only for a provider that already has an identity. The decrypted
            // pair is pushed into opaiSettings so that GetApiKey below reads the updated values.
            if (!string.IsNullOrEmpty(aiProvider.Summary.Identity.Id))
            {
                string apiKey = null;
                string aAPIKey = null;
                AIProviderKeys.DecryptAIProviderApiKeys(aiProvider.Summary.Identity.Id, opaiSettings, ref apiKey, ref aAPIKey);
                opaiSettings.UpdateAIProviderApiKeys(apiKey, aAPIKey);
            }
            // Each getter takes the image string, so a request with an image and a text-only
            // request can resolve to different model, key, URL, timeout and retry values.
            string model = AICommunicatorUtility.GetModel(imagePrompt, opaiSettings);
            string apiKey2 = AICommunicatorUtility.GetApiKey(imagePrompt, opaiSettings);
            string apiUrl = AICommunicatorUtility.GetApiUrl(imagePrompt, opaiSettings);
            short timeout = AICommunicatorUtility.GetTimeout(imagePrompt, opaiSettings);
            short retryCount = AICommunicatorUtility.GetRetryCount(imagePrompt, opaiSettings);
            // Builds the body from the configured temperatures, token limit and model.
            // requestExpectsJson comes back through the out parameter and is later handed to
            // GetResponse to say how the reply should be read.
            string body = AICommunicatorUtility.GetBodyForItem(aiSettings, opaiSettings.Temperatures, inputPrompts, existingItemJSON, aiGroupingType, opaiSettings.TokenLimit, model, out bool requestExpectsJson, opaiSettings.UseLegacyFunctionSyntax, 0);

            // Authentication type, OAuth server and header-name choices are resolved in the same
            // image-aware way as the values above.
            AIProviderAuthenticationType authenticationType = AICommunicatorUtility.GetAuthenticationType(imagePrompt, opaiSettings);
            OAuthServerIdentity oAuthServerIdentity = AICommunicatorUtility.GetOAuthServerIdentity(imagePrompt, opaiSettings);
            bool useCustomAPIKeyHeaderName = AICommunicatorUtility.GetUseCustomApiKeyHeaderName(imagePrompt, opaiSettings);
            string customAPIKeyHeaderName = AICommunicatorUtility.GetApiKeyHeaderName(imagePrompt, opaiSettings);

            // With OAuth, the fetched access token overwrites the key resolved above and is then
            // sent in exactly the same header a key would use.
            if (authenticationType == AIProviderAuthenticationType.OAuth)
            {
                apiKey2 = AICommunicatorUtility.GetOAuthServerAccessToken(oAuthServerIdentity);
            }

            // An empty key or token returns a Failed item at once with an error code and its
            // message, before any request is made. ItemJson, InputPrompts and AIGroupingType are
            // left unset on this path.
            if (string.IsNullOrEmpty(apiKey2))
            {
                itemToGenerate.Status = GeneratedItemStatus.Failed;
                itemToGenerate.ErrorCode = ErrorCode.JOB_EXECUTE_PROMPT_OAUTH_SERVER_TOKEN_NULL;
                itemToGenerate.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.JOB_EXECUTE_PROMPT_OAUTH_SERVER_TOKEN_NULL);
                return itemToGenerate;
            }

            NameValueCollection headers = new NameValueCollection();

            // A custom header name carries the raw key. Otherwise the Authorization header carries
            // it as a Bearer value formatted with the invariant culture, so a key "k1" is sent as
            // "Bearer k1".
            if (useCustomAPIKeyHeaderName)
                headers.Add(customAPIKeyHeaderName, apiKey2);
            else
                headers.Add("Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", apiKey2));

            RequestResponse requestResponse = new RequestResponse();

            // Item generation asks for the whole reply at once rather than streamed data.
            bool getStreamData = false;

            // The named arguments sit in their own positions, which C# allows among positional
            // ones. Tool-call extraction is on exactly when legacy function syntax is off, the
            // same flag that shaped the body above. The key travels both inside headers and as its
            // own argument.
            OpenAIOutput openAIOutput = requestResponse.GetResponse(aiProvider,
                                                                    body,
                                                                    headers,
                                                                    getStreamData,
                                                                    requestExpectsJson,
                                                                    aiGrouping: AICommunicatorUtility.GetGroupingTypeForPostProcessing(aiGroupingType, imagePrompt),
                                                                    apiKey2,
                                                                    apiUrl,
                                                                    retrieveResponseFromToolCalls: !opaiSettings.UseLegacyFunctionSyntax,
                                                                    timeout,
                                                                    retryCount);

            // The reply text is copied whatever the status, so a failed item can still carry
            // whatever response text came back.
            itemToGenerate.ItemJson = openAIOutput.ResponseText;
            itemToGenerate.InputPrompts = inputPrompts;

            // Only status 200 counts as success. Any other code, including other 2xx values such
            // as 201, copies the error message and error code from the output and marks the item
            // Failed.
            if (openAIOutput.StatusCode == 200)
                itemToGenerate.Status = GeneratedItemStatus.Success;
            else
            {
                itemToGenerate.ErrorMessage = openAIOutput.ErrorMessage;
                itemToGenerate.ErrorCode = openAIOutput.ErrorCode;
                itemToGenerate.Status = GeneratedItemStatus.Failed;
            }

            itemToGenerate.InputPrompts = inputPrompts;
            // This is the grouping after any image-based override, not necessarily the value the
            // caller passed in.
            itemToGenerate.AIGroupingType = aiGroupingType;

            return itemToGenerate;
        }

        /// <summary>
        /// Only the first configured temperature is returned. The settings must be the provider
        /// settings type and hold at least one temperature entry, otherwise the cast result or the
        /// index access fails.
        /// </summary>
        public double GetTemperature(AIProviderSettings aiSettings)
        {
            return (aiSettings as ChatGPTOpenAIProviderSettings).Temperatures[0].Temperature;
        }

        /// <summary>
        /// Has the same cast precondition as GetTemperature and returns the configured token limit
        /// unchanged.
        /// </summary>
        public int GetTokenLimit(AIProviderSettings aiSettings)
        {
            return (aiSettings as ChatGPTOpenAIProviderSettings).TokenLimit;
        }

        /// <summary>
        /// Runs one prompt synchronously. ProcessInputs resolves settings and builds a non-streamed
        /// body; then either an invalid-header result is produced or the request goes through
        /// AICommunicatorUtility.ProcessPrompt.
        /// </summary>
        public GenerativeAIOutput ExecutePrompt(ExecutePromptInputs executePromptInputs)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("executePromptInputs", executePromptInputs);
            ArgumentValidator.ValidateForNotNull("aiProvider", executePromptInputs.AIProvider);
            ArgumentValidator.ValidateForNotNull("GetBodyInputs", executePromptInputs.GetBodyInputs);
            ArgumentValidator.ValidateForNotNull("inputPrompt", executePromptInputs.GetBodyInputs.InputPrompt);
            ArgumentValidator.ValidateForNotNull("MappedItem", executePromptInputs.GetBodyInputs.MappedItem);

            #endregion Validations

            GenerativeAIOutput response;
            Model.Integration.AI.GetBodyInputs getBodyInputs;
            // The false flag and CancellationToken.None give a non-streamed body whose
            // construction cannot be cancelled.
            ProcessInputs(executePromptInputs,
                          out getBodyInputs,
                          out string apiKey,
                          out string apiUrl,
                          out short timeout,
                          out short retryCount,
                          out string content,
                          false,
                          CancellationToken.None,
                          out bool useCustomAPIKeyHeaderName,
                          out string customAPIKeyHeaderName);

            // An empty key, or an empty OAuth token that replaced it, never reaches the network.
            // The already built body content and SuspendJobOnError are handed to the
            // invalid-header handler instead.
            if (string.IsNullOrEmpty(apiKey))
            {
                response = AICommunicatorUtility.ProcessOutputForInvalidHeader(content, executePromptInputs.SuspendJobOnError);
            }
            else
            {
                response = AICommunicatorUtility.ProcessPrompt(GetProcessPromptInputs(executePromptInputs,
                                                                                        getBodyInputs,
                                                                                        apiKey,
                                                                                        apiUrl,
                                                                                        content,
                                                                                        timeout,
                                                                                        retryCount,
                                                                                        useCustomAPIKeyHeaderName,
                                                                                        customAPIKeyHeaderName));

            }

            return response;
        }

        public GenerativeAIOutput GetGenerativeAIResult(GenerativeAIResultInputs generativeAIResultInputs,
                                                        AIProvider aiProvider,
                                                        bool suspendJobOnError = false)
        {

            throw new NotImplementedException();

        }

        #endregion  Interface Methods

        #region Private Methods

        /// <summary>
        /// Shared by ExecutePrompt and ExecutePromptAsync. It decrypts keys when asked, resolves
        /// connection values from the provider settings, writes model and mode fields onto
        /// getBodyInputs, and builds the body text. Any OAuth token is swapped in last.
        /// </summary>
        private static void ProcessInputs(ExecutePromptInputs executePromptInputs,
                                          out Model.Integration.AI.GetBodyInputs getBodyInputs,
                                          out string apiKey,
                                          out string apiUrl,
                                          out short timeout,
                                          out short retryCount,
                                          out string content,
                                          bool getStreamData,
                                          CancellationToken cancellationToken,
                                          out bool useCustomAPIKeyHeaderName,
                                          out string customAPIKeyHeaderName)
        {
            ChatGPTOpenAIProviderSettings chatGptOpenAIProviderSettings = executePromptInputs.AIProvider.Settings as ChatGPTOpenAIProviderSettings;
            // Stays null, so ReturnedType on the body inputs is always reset to null, discarding
            // any value it held before.
            JsonSchemaPropertyType? returnedType = null;

            // Unlike GetItemToGenerate, decryption here also requires GetBodyInputs.UpdateApiKey,
            // so a caller can turn it off for a request.
            if (!string.IsNullOrEmpty(executePromptInputs.AIProvider.Summary.Identity.Id) && executePromptInputs.GetBodyInputs.UpdateApiKey)
            {
                string apiKey1 = null;
                string APIKey = null;
                AIProviderKeys.DecryptAIProviderApiKeys(executePromptInputs.AIProvider.Summary.Identity.Id, chatGptOpenAIProviderSettings, ref apiKey1, ref APIKey);
                chatGptOpenAIProviderSettings.UpdateAIProviderApiKeys(apiKey1, APIKey);
            }

            getBodyInputs = executePromptInputs.GetBodyInputs;

            // Each lookup uses the image string carried in the body inputs, matching the
            // image-aware selection in GetItemToGenerate.
            var model = AICommunicatorUtility.GetModel(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);
            apiKey = AICommunicatorUtility.GetApiKey(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);
            apiUrl = AICommunicatorUtility.GetApiUrl(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);
            timeout = AICommunicatorUtility.GetTimeout(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);
            retryCount = AICommunicatorUtility.GetRetryCount(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);
            useCustomAPIKeyHeaderName = AICommunicatorUtility.GetUseCustomApiKeyHeaderName(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);
            customAPIKeyHeaderName = AICommunicatorUtility.GetApiKeyHeaderName(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);

            getBodyInputs.Model = model;
            getBodyInputs.ReturnedType = returnedType;
            getBodyInputs.UseLegacyFunctionSyntax = chatGptOpenAIProviderSettings.UseLegacyFunctionSyntax;
            getBodyInputs.GetStreamData = getStreamData;

            // The body is built only after Model, ReturnedType, UseLegacyFunctionSyntax and
            // GetStreamData are set, because GetBody receives getBodyInputs carrying them. The
            // cancellation token reaches only this step.
            content = AICommunicatorUtility.GetBody(getBodyInputs, executePromptInputs.AIProvider.Summary.AIProviderType, cancellationToken);

            AIProviderAuthenticationType authenticationType = AICommunicatorUtility.GetAuthenticationType(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);
            OAuthServerIdentity oAuthServerIdentity = AICommunicatorUtility.GetOAuthServerIdentity(getBodyInputs.ImageBase64String, chatGptOpenAIProviderSettings);

            // The OAuth swap comes after the body exists, so the token changes only the outgoing
            // key and header, never the content.
            if (authenticationType == AIProviderAuthenticationType.OAuth)
            {
                apiKey = AICommunicatorUtility.GetOAuthServerAccessToken(oAuthServerIdentity);
            }
        }

        /// <summary>
        /// Packs everything the prompt utilities need into one ProcessPromptInputs. The auth header
        /// is built exactly as in GetItemToGenerate, and the key is also kept separately as APIKey.
        /// </summary>
        private static ProcessPromptInputs GetProcessPromptInputs(ExecutePromptInputs executePromptInputs,
                                                                  Model.Integration.AI.GetBodyInputs getBodyInputs,
                                                                  string apiKey,
                                                                  string apiUrl,
                                                                  string content,
                                                                  short timeout,
                                                                  short retryCount,
                                                                  bool useCustomAPIKeyHeaderName,
                                                                  string customAPIKeyHeaderName)
        {
            NameValueCollection headers = new NameValueCollection();

            if (useCustomAPIKeyHeaderName)
                headers.Add(customAPIKeyHeaderName, apiKey);
            else
                headers.Add("Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", apiKey));

            return new ProcessPromptInputs()
            {
                AIProvider = executePromptInputs.AIProvider,
                SuspendJobOnError = executePromptInputs.SuspendJobOnError,
                APIKey = apiKey,
                APIUrl = apiUrl,
                Content = content,
                Headers = headers,
                Timeout = timeout,
                RetryCount = retryCount,
                GetBodyInputs = getBodyInputs,
                RetryIfResponseIsEmpty = executePromptInputs.RetryIfResponseIsEmpty
            };
        }

        /// <summary>
        /// Streaming counterpart of ExecutePrompt. ProcessInputs is called with GetStreamData true
        /// and the caller's token, and outputStream and the token are passed on to
        /// ProcessPromptAsync.
        /// </summary>
        public async Task<GenerativeAIOutput> ExecutePromptAsync(ExecutePromptInputs executePromptInputs,
                                                                Stream outputStream,
                                                                CancellationToken cancellationToken)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("executePromptInputs", executePromptInputs);
            ArgumentValidator.ValidateForNotNull("aiProvider", executePromptInputs.AIProvider);
            ArgumentValidator.ValidateForNotNull("GetBodyInputs", executePromptInputs.GetBodyInputs);
            ArgumentValidator.ValidateForNotNull("inputPrompt", executePromptInputs.GetBodyInputs.InputPrompt);
            ArgumentValidator.ValidateForNotNull("MappedItem", executePromptInputs.GetBodyInputs.MappedItem);

            #endregion Validations

            #region Execute Prompt

            GenerativeAIOutput response;
            Model.Integration.AI.GetBodyInputs getBodyInputs;
            ProcessInputs(executePromptInputs,
                          out getBodyInputs,
                          out string apiKey,
                          out string apiUrl,
                          out short timeout,
                          out short retryCount,
                          out string content,
                          true,
                          cancellationToken,
                          out bool useCustomAPIKeyHeaderName,
                          out string customAPIKeyHeaderName);

            // On an empty key nothing is awaited, so the task completes synchronously with the
            // invalid-header output.
            if (string.IsNullOrEmpty(apiKey))
            {
                response = AICommunicatorUtility.ProcessOutputForInvalidHeader(content, executePromptInputs.SuspendJobOnError);
            }
            else
            {
                response = await AICommunicatorUtility.ProcessPromptAsync(GetProcessPromptInputs(executePromptInputs,
                                                                                        getBodyInputs,
                                                                                        apiKey,
                                                                                        apiUrl,
                                                                                        content,
                                                                                        timeout,
                                                                                        retryCount,
                                                                                        useCustomAPIKeyHeaderName,
                                                                                        customAPIKeyHeaderName),
                                                                            outputStream,
                                                                            cancellationToken);

            }

            return response;

            #endregion Execute Prompt
        }

        #endregion Private Methods
    }
}
