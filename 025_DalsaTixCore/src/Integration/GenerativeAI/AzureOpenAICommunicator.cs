/*
 * Azure OpenAI implementation of IAICommunicator: it resolves the model, key, URL, timeout, retry
 * count and authentication settings through AICommunicatorUtility, builds the request body and
 * authentication headers, and hands them to a sender. GetItemToGenerate sends through
 * RequestResponse and maps the status into an ItemToGenerate. ExecutePrompt and ExecutePromptAsync
 * share ProcessInputs to resolve the same values, then PopulatePromptInputs packages them for
 * ProcessPrompt or ProcessPromptAsync. Decrypted API keys are written back into the provider's
 * settings object before the key is read, so that object is shared, mutated state. When no headers
 * can be built, no request is sent and an error result is returned.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.OAuthServer;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    public class AzureOpenAICommunicator : IAICommunicator
    {
        /// <summary>
        /// The supplied aiGroupingType can be replaced by one chosen from the image found in the
        /// prompts.
        /// </summary>
        public ItemToGenerate GetItemToGenerate(
            AIProvider aiProvider, AISettings aiSettings, DalsaTix.Core.Model.StringCollection inputPrompts, string existingItemJSON, AIGrouping aiGroupingType)
        {
            ArgumentValidator.ValidateForNotNull("inputPrompts", inputPrompts);
            ArgumentValidator.ValidateForNotNull("aiSettings", aiSettings);
            ArgumentValidator.ValidateForNotNull("aiProvider", aiProvider);

            Logger.LogMessage("Start GetItemToGenerate", LogCategory.General);
            bool isImagePrompt = false;

            // Every later settings lookup reads this object, together with the image string
            // extracted from the prompts.
            var aiSettingsWrapper = aiProvider.Settings as AzureOpenAIProviderSettings;
            var itemToGenerate = new ItemToGenerate();
            var imageBase64 = AICommunicatorUtility.GetImageBase64(inputPrompts);
            aiGroupingType = AICommunicatorUtility.GetGroupingType(imageBase64, aiGroupingType);

            // Keys are decrypted only for a provider with a non-empty identity id. Because the
            // plaintext values are stored on aiSettingsWrapper, this must run before GetApiKey
            // below reads the key.
            if (!string.IsNullOrEmpty(aiProvider.Summary.Identity.Id))
            {
                string apiKeyValue = null;
                string secondaryApiKeyValue = null;
                AIProviderKeys.DecryptAIProviderApiKeys(aiProvider.Summary.Identity.Id, aiSettingsWrapper, ref apiKeyValue, ref secondaryApiKeyValue);
                aiSettingsWrapper.UpdateAIProviderApiKeys(apiKeyValue, secondaryApiKeyValue);
            }
            var model = AICommunicatorUtility.GetModel(imageBase64, aiSettingsWrapper);
            var apiKey = AICommunicatorUtility.GetApiKey(imageBase64, aiSettingsWrapper);
            var apiUrl = AICommunicatorUtility.GetApiUrl(imageBase64, aiSettingsWrapper);
            var timeout = AICommunicatorUtility.GetTimeout(imageBase64, aiSettingsWrapper);
            var retryCount = AICommunicatorUtility.GetRetryCount(imageBase64, aiSettingsWrapper);
            Logger.LogMessage("Before GetBodyForItem", LogCategory.General);
            // The body builder reports through isImagePrompt whether it built an image request,
            // and that flag is passed on to GetResponse.
            string body = AICommunicatorUtility.GetBodyForItem(
                aiSettings, aiSettingsWrapper.Temperatures, inputPrompts, existingItemJSON, aiGroupingType,
                aiSettingsWrapper.TokenLimit, model, out isImagePrompt, aiSettingsWrapper.UseLegacyFunctionSyntax);
            Logger.LogMessage("After GetBodyForItem", LogCategory.General);
            var authenticationType = AICommunicatorUtility.GetAuthenticationType(imageBase64, aiSettingsWrapper);
            var oAuthServerIdentity = AICommunicatorUtility.GetOAuthServerIdentity(imageBase64, aiSettingsWrapper);
            var useCustomAPIKeyHeaderName = AICommunicatorUtility.GetUseCustomApiKeyHeaderName(imageBase64, aiSettingsWrapper);
            var apiKeyHeaderName = AICommunicatorUtility.GetApiKeyHeaderName(imageBase64, aiSettingsWrapper);
            var headers = CreateHeaders(authenticationType, apiKey, oAuthServerIdentity, useCustomAPIKeyHeaderName, apiKeyHeaderName);
            // A null result from CreateHeaders means authentication could not be set up.
            bool isValidHeader = headers != null;

            Logger.LogMessage("Before GetResponse", LogCategory.General);
            if (isValidHeader)
            {
                // The flag is inverted: the sender receives true when the legacy function syntax
                // is off.
                bool useHttpRequestJson = false;
                var openAIOutput = new RequestResponse().GetResponse(aiProvider, body, headers, useHttpRequestJson,
                    isImagePrompt, AICommunicatorUtility.GetGroupingTypeForPostProcessing(aiGroupingType, imageBase64),
                    apiKey, apiUrl, !aiSettingsWrapper.UseLegacyFunctionSyntax, timeout, retryCount);
                Logger.LogMessage("After GetResponse", LogCategory.General);
                itemToGenerate.ItemJson = openAIOutput.ResponseText;
                itemToGenerate.InputPrompts = inputPrompts;
                itemToGenerate.AIGroupingType = aiGroupingType;
                // Only status 200 counts as success; any other code, such as 429 or 500, yields
                // ErrorSkip with the sender's error code and message copied. ItemJson receives the
                // response text in both cases.
                if (openAIOutput.StatusCode == 200)
                {
                    itemToGenerate.Status = DalsaTix.Core.Model.Enumerations.GeneratedItemStatus.Success;
                }
                else
                {
                    itemToGenerate.Status = DalsaTix.Core.Model.Enumerations.GeneratedItemStatus.ErrorSkip;
                    itemToGenerate.ErrorCode = openAIOutput.ErrorCode;
                    itemToGenerate.ErrorMessage = openAIOutput.ErrorMessage;
                }
            }
            else
            {
                // No request is sent on this branch, and ItemJson, InputPrompts and AIGroupingType
                // stay unset. The result always carries the fixed invalid-auth-token error.
                itemToGenerate.Status = DalsaTix.Core.Model.Enumerations.GeneratedItemStatus.ErrorSkip;
                itemToGenerate.ErrorCode = ErrorCode.AIWebServerAuthTokenInvalid;
                itemToGenerate.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AIWebServerAuthTokenInvalid);
            }
            Logger.LogMessage("End GetItemToGenerate", LogCategory.General);
            return itemToGenerate;
        }

        /// <summary>
        /// Gets the Temperature from the provider settings
        /// </summary>
        public double GetTemperature(AIProviderSettings aiSettings)
        {
            var aiSettingsWrapper = aiSettings as AzureOpenAIProviderSettings;
            // Only the first entry of Temperatures is read.
            var temperature = aiSettingsWrapper.Temperatures[0];

            return temperature.Temperature;
        }

        /// <summary>
        /// Gets the token limit from the provider settings
        /// </summary>
        public int GetTokenLimit(AIProviderSettings aiSettings)
        {
            var aiSettingsWrapper = aiSettings as AzureOpenAIProviderSettings;
            return aiSettingsWrapper.TokenLimit;
        }

        /// <summary>
        /// Synchronous path: ProcessInputs is asked for a non-streaming body and gets no
        /// cancellation token, and the prompt is processed without awaiting.
        /// </summary>
        public GenerativeAIOutput ExecutePrompt(ExecutePromptInputs executePromptInputs)
        {
            ArgumentValidator.ValidateForNotNull("executePromptInputs", executePromptInputs);
            ArgumentValidator.ValidateForNotNull("aiProvider", executePromptInputs.AIProvider);
            ArgumentValidator.ValidateForNotNull("GetBodyInputs", executePromptInputs.GetBodyInputs);
            ArgumentValidator.ValidateForNotNull("inputPrompt", executePromptInputs.GetBodyInputs.InputPrompt);
            ArgumentValidator.ValidateForNotNull("MappedItem", executePromptInputs.GetBodyInputs.MappedItem);

            GenerativeAIOutput generativeAIOutput;
            // ProcessInputs sets output to null; both branches below overwrite it.
            ProcessInputs(executePromptInputs, out generativeAIOutput, out var getBodyInputs, out var apiKey,
                out var apiUrl, out var timeout, out var retryCount, out var content, out var headers, false, CancellationToken.None);

            if (headers != null)
            {
                generativeAIOutput = AICommunicatorUtility.ProcessPrompt(
                    PopulatePromptInputs(executePromptInputs, getBodyInputs, apiKey, apiUrl, content, timeout, retryCount, headers), false);
            }
            else
            {
                // Without headers nothing is sent, and the built body is passed with
                // SuspendJobOnError so the utility can shape the error result.
                generativeAIOutput = AICommunicatorUtility.ProcessOutputForInvalidHeader(content, executePromptInputs.SuspendJobOnError);
            }
            return generativeAIOutput;
        }

        /// <summary>
        /// Streaming path: the body is built with stream data requested, and both the body builder
        /// and ProcessPromptAsync observe the same cancellation token. Output is written to
        /// outputStream by ProcessPromptAsync.
        /// </summary>
        public async Task<GenerativeAIOutput> ExecutePromptAsync(ExecutePromptInputs executePromptInputs, Stream outputStream, CancellationToken cancellationToken)
        {
            ArgumentValidator.ValidateForNotNull("executePromptInputs", executePromptInputs);
            ArgumentValidator.ValidateForNotNull("aiProvider", executePromptInputs.AIProvider);
            ArgumentValidator.ValidateForNotNull("GetBodyInputs", executePromptInputs.GetBodyInputs);
            ArgumentValidator.ValidateForNotNull("inputPrompt", executePromptInputs.GetBodyInputs.InputPrompt);
            ArgumentValidator.ValidateForNotNull("MappedItem", executePromptInputs.GetBodyInputs.MappedItem);

            GenerativeAIOutput generativeAIOutput;
            ProcessInputs(executePromptInputs, out generativeAIOutput, out var getBodyInputs, out var apiKey,
                out var apiUrl, out var timeout, out var retryCount, out var content, out var headers, true, cancellationToken);

            if (headers != null)
            {
                generativeAIOutput = await AICommunicatorUtility.ProcessPromptAsync(
                    PopulatePromptInputs(executePromptInputs, getBodyInputs, apiKey, apiUrl, content, timeout, retryCount, headers),
                    outputStream,
                    cancellationToken);
            }
            else
            {
                // This branch runs synchronously and leaves outputStream untouched.
                generativeAIOutput = AICommunicatorUtility.ProcessOutputForInvalidHeader(content, executePromptInputs.SuspendJobOnError);
            }
            return generativeAIOutput;
        }

        /// <summary>
        /// Always throws NotSupportedException for this provider.
        /// </summary>
        public GenerativeAIOutput GetGenerativeAIResult(GenerativeAIResultInputs generativeAIResultInputs, AIProvider aiProvider, bool suspendJobOnError = false)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Packages the resolved values with the caller's SuspendJobOnError and
        /// RetryIfResponseIsEmpty flags. The same GetBodyInputs instance is carried along rather
        /// than a new one.
        /// </summary>
        private static ProcessPromptInputs PopulatePromptInputs(ExecutePromptInputs executePromptInputs, GetBodyInputs getBodyInputs,
            string apiKey, string apiUrl, string content, short timeout, short retryCount, NameValueCollection headers)
        {
            return new ProcessPromptInputs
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
        /// Resolves every per-request value from the Azure settings and the image string in
        /// GetBodyInputs. It then sets Model, ReturnedType, UseLegacyFunctionSyntax and
        /// GetStreamData on getBodyInputs before GetBody reads them, so the order below must be
        /// kept. Headers come back null when authentication fails.
        /// </summary>
        private void ProcessInputs(ExecutePromptInputs executePromptInputs, out GenerativeAIOutput output,
            out GetBodyInputs getBodyInputs, out string apiKey, out string apiUrl, out short timeout, out short retryCount, out string content, out NameValueCollection headers, bool getStreamData, CancellationToken cancellationToken)
        {
            var aiSettingsWrapper = executePromptInputs.AIProvider.Settings as AzureOpenAIProviderSettings;
            output = null;
            // Decryption here also requires UpdateApiKey; otherwise whatever keys the settings
            // already hold are used as they are.
            if (!string.IsNullOrEmpty(executePromptInputs.AIProvider.Summary.Identity.Id) && executePromptInputs.GetBodyInputs.UpdateApiKey)
            {
                string apiKeyValue = null;
                string secondaryApiKeyValue = null;
                AIProviderKeys.DecryptAIProviderApiKeys(executePromptInputs.AIProvider.Summary.Identity.Id, aiSettingsWrapper, ref apiKeyValue, ref secondaryApiKeyValue);
                aiSettingsWrapper.UpdateAIProviderApiKeys(apiKeyValue, secondaryApiKeyValue);
            }
            // No return type is requested on this path, so ReturnedType is always cleared to null.
            JsonSchemaPropertyType? returnedType = null;

            getBodyInputs = executePromptInputs.GetBodyInputs;
            var model = AICommunicatorUtility.GetModel(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            apiKey = AICommunicatorUtility.GetApiKey(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            apiUrl = AICommunicatorUtility.GetApiUrl(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            timeout = AICommunicatorUtility.GetTimeout(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            retryCount = AICommunicatorUtility.GetRetryCount(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            getBodyInputs.Model = model;
            getBodyInputs.ReturnedType = returnedType;
            getBodyInputs.UseLegacyFunctionSyntax = aiSettingsWrapper.UseLegacyFunctionSyntax;
            getBodyInputs.GetStreamData = getStreamData;

            // The provider type is passed so the utility can shape the body for this provider, and
            // the token lets a long body build be cancelled.
            content = AICommunicatorUtility.GetBody(getBodyInputs, executePromptInputs.AIProvider.Summary.AIProviderType, cancellationToken);
            var authenticationType = AICommunicatorUtility.GetAuthenticationType(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            var oAuthServerIdentity = AICommunicatorUtility.GetOAuthServerIdentity(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            var useCustomAPIKeyHeaderName = AICommunicatorUtility.GetUseCustomApiKeyHeaderName(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            var apiKeyHeaderName = AICommunicatorUtility.GetApiKeyHeaderName(getBodyInputs.ImageBase64String, aiSettingsWrapper);
            headers = CreateHeaders(authenticationType, apiKey, oAuthServerIdentity, useCustomAPIKeyHeaderName, apiKeyHeaderName);
        }

        /// <summary>
        /// Builds a single authentication header. For ApiKey, a key of "k" without a custom header
        /// name gives api-key: k, and with one gives that name: k. For OAuth20, an access token is
        /// fetched and sent as a Bearer value, or null is returned when the token is empty. Any
        /// other type leaves headers null, which callers treat as failed authentication.
        /// </summary>
        private NameValueCollection CreateHeaders(AIProviderAuthenticationType authenticationType, string apiKey, OAuthServerIdentity oAuthServerIdentity, bool useCustomAPIKeyHeaderName, string apiKeyHeaderName)
        {
            NameValueCollection headers = null;

            switch (authenticationType)
            {
                case AIProviderAuthenticationType.ApiKey:
                    headers = new NameValueCollection
                    {
                        { useCustomAPIKeyHeaderName ? apiKeyHeaderName : "api-key", apiKey }
                    };
                    break;
                case AIProviderAuthenticationType.OAuth20:
                    string accessToken = AICommunicatorUtility.GetOAuthServerAccessToken(oAuthServerIdentity);
                    if (string.IsNullOrEmpty(accessToken))
                    {
                        return null;
                    }
                    headers = new NameValueCollection
                    {
                        { "Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken) }
                    };
                    break;
                default:
                    break;
            }
            return headers;
        }
    }
}
