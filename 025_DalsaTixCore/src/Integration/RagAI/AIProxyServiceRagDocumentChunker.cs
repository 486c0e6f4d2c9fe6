/*
 * Sends document text to an AI proxy service to get embeddings, and fetches a document analysis
 * result by its result id, both as HTTP POST requests through RequestResponse. Each path first
 * gets proxy service info (an API key and remaining token counts) from the core server service. It
 * then builds a request body whose settings part is encrypted with that key together with the
 * license serial number and product code, and posts it with the key in the Authorization header.
 * When a call returns ErrorCode.OpenAiApiRequestFailed, CreateEmbeddingObject and
 * GetDocumentObjectModel get a newly generated key and retry once; an error left after that is
 * thrown as a user exception. GetDefaultDimensionsForModel reuses the embedding path to learn a
 * model's vector size.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;


namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// This class is used to calculate the Embeddings and Response From Azure Ai Search To the Caller
    /// </summary>
    public class AIProxyServiceRagDocumentChunker : RagDocumentChunker
    {
        /// <summary>
        /// AIProxyServiceRagDocumentChunker
        /// </summary>
        public AIProxyServiceRagDocumentChunker() : base()
        {
        }

        /// <summary>
        /// Gets the default dimensions for model.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The ai rag integration settings.</param>
        /// <param name="azureAISearchIndex">Index of the azure ai search.</param>
        /// <returns></returns>
        public int GetDefaultDimensionsForModel(AIRagIntegrationSettings aiRagIntegrationSettings, AzureAISearchIndex azureAISearchIndex)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(azureAISearchIndex), azureAISearchIndex);

            Logger.LogMessage("Before GetAIProxyServiceInfo");
            // The key is fetched without forcing a new one. This same object is handed to
            // CreateEmbeddingObject, which overwrites its key and token counts in place if it has
            // to renew.
            var aiProxyServiceInfo = GetAIProxyServiceInfo(false, false);
            Logger.LogMessage("After GetAIProxyServiceInfo");

            // Only the index name is set, because InternalCreateEmbeddings uses nothing else from
            // these settings. The fresh RagOutput passed below has no CaptureDocumentId, so an
            // exception thrown for this probe carries the default id.
            var settings = new AddUpdateDocsRagActivitySettings();
            settings.AzureAISearchIndex = azureAISearchIndex.Name;

            // The placeholder text only makes the proxy return one real embedding. Its
            // EmbeddingCount is the dimension count for the index's model. A failure, also one
            // left after the renewed key, is thrown by CreateEmbeddingObject, not returned here.
            var embeddingGenrated = CreateEmbeddingObject(aiRagIntegrationSettings, "Dummy Data for Model", settings, new RagOutput(), aiProxyServiceInfo);
            return embeddingGenrated.EmbeddingCount;
        }

        /// <summary>
        /// Creates the embedding object.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The ai rag integration settings.</param>
        /// <param name="chunk">The chunk.</param>        
        /// <param name="settings">The settings.</param>
        /// <param name="analysedOutput">The analysed output.</param>
        /// <param name="aiProxyServiceInfo">AiProxyServiceInfo.</param>
        /// <returns></returns>
        public override RagOutput CreateEmbeddingObject(AIRagIntegrationSettings aiRagIntegrationSettings, string chunk, AddUpdateDocsRagActivitySettings settings, RagOutput analysedOutput, AIProxyServiceInfo aiProxyServiceInfo)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);
            ArgumentValidator.ValidateForNotNull(nameof(analysedOutput), analysedOutput);
            ArgumentValidator.ValidateForNotNull(nameof(aiProxyServiceInfo), aiProxyServiceInfo);

            var result = new RagOutput();

            Logger.LogMessage("Create Embeddings start");

            // chunk is not checked for null. A null chunk is sent as an empty input string,
            // because EscapeJsonString returns it unchanged and string concatenation treats null
            // as empty.
            result = InternalCreateEmbeddings(aiRagIntegrationSettings, chunk, settings, analysedOutput, aiProxyServiceInfo);

            //generate key again if app received 401
            if (result.ErrorCode == ErrorCode.OpenAiApiRequestFailed)
            {
                // Renewal copies only the key and both token counts into the caller's
                // aiProxyServiceInfo instance. Later calls that pass the same object therefore use
                // the renewed key from the start.
                Logger.LogMessage("Before GetAIProxyServiceInfo");
                var aiProxyServiceInfoRenewed = GetAIProxyServiceInfo(true, false);
                aiProxyServiceInfo.APIKey = aiProxyServiceInfoRenewed.APIKey;
                aiProxyServiceInfo.RemainingTokensForDevelopment = aiProxyServiceInfoRenewed.RemainingTokensForDevelopment;
                aiProxyServiceInfo.RemainingTokensForExtraction = aiProxyServiceInfoRenewed.RemainingTokensForExtraction;
                Logger.LogMessage("After GetAIProxyServiceInfo");

                // The retry rebuilds the whole body rather than resending it, because
                // GetJsonBodyForCreateEmbedding encrypts its settings with the current APIKey and
                // stamps a new timestamp.
                result = InternalCreateEmbeddings(aiRagIntegrationSettings, chunk, settings, analysedOutput, aiProxyServiceInfo);
                // After the retry, either the same failure code or any error message throws. The
                // first attempt's message was replaced by the reassignment above and is never
                // reported.
                if (result.ErrorCode == ErrorCode.OpenAiApiRequestFailed || !string.IsNullOrEmpty(result.ErrorMessage))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedToGetEmbeddings, null, analysedOutput.CaptureDocumentId, result.ErrorMessage);
                }
            }
            else if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                // When no renewal happened, an error message alone decides. A result with another
                // error code but an empty message is returned to the caller as it is.
                throw ExceptionHandler.CreateUserException(ErrorCode.FailedToGetEmbeddings, null, analysedOutput.CaptureDocumentId, result.ErrorMessage);
            }

            Logger.LogMessage("Create Embeddings end");
            return result;
        }

        /// <summary>
        /// Gets the document object model.
        /// </summary>
        /// <param name="analysedOutput">The analysed output.</param>
        /// <param name="aiRagIntegrationSettings">The ai rag integration settings.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public override RagOutput GetDocumentObjectModel(RagOutput analysedOutput, AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings)
        {
            ArgumentValidator.ValidateForNotNull(nameof(analysedOutput), analysedOutput);
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);

            RagOutput resultObject = new RagOutput();

            Logger.LogMessage("GetDocumentObjectModel start");

            // InternalGetDocumentObjectModel fetches proxy info itself on every call. Unlike the
            // embedding path, no key object held by the caller is updated.
            resultObject = InternalGetDocumentObjectModel(analysedOutput, aiRagIntegrationSettings, settings, false);

            //generate key again if app received 401
            if (resultObject.ErrorCode == ErrorCode.OpenAiApiRequestFailed)
            {
                // The retry passes true, so the server is asked for a newly generated key before
                // the result is requested again.
                resultObject = InternalGetDocumentObjectModel(analysedOutput, aiRagIntegrationSettings, settings, true);
                if (resultObject.ErrorCode == ErrorCode.OpenAiApiRequestFailed || !string.IsNullOrEmpty(resultObject.ErrorMessage))
                {
                    // A failure after the retry is reported under FailedToGetDocumentRagModel with
                    // the document's CaptureDocumentId and the last error message.
                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedToGetDocumentRagModel, null, analysedOutput.CaptureDocumentId, resultObject.ErrorMessage);
                }
            }
            else if (!string.IsNullOrEmpty(resultObject.ErrorMessage))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.FailedToGetDocumentRagModel, null, analysedOutput.CaptureDocumentId, resultObject.ErrorMessage);
            }

            Logger.LogMessage("GetDocumentObjectModel end");

            return resultObject;
        }

        #region Private Methods

        /// <summary>
        /// Internals the create embeddings.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The ai rag integration settings.</param>
        /// <param name="chunk">The chunk.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="analysedOutput">The analysed output.</param>
        /// <param name="aiProxyServiceInfo">AiProxyServiceInfo.</param>
        /// <returns></returns>
        private RagOutput InternalCreateEmbeddings(AIRagIntegrationSettings aiRagIntegrationSettings, string chunk, AddUpdateDocsRagActivitySettings settings, RagOutput analysedOutput, AIProxyServiceInfo aiProxyServiceInfo)
        {
            RagOutput embeddingObject = new RagOutput();

            //get dimensions assigned to the aaisearchindex created
            var aaIndex = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes
                .FirstOrDefault(x => x.Name == settings.AzureAISearchIndex);

            //create embeddings
            var dataRaw = "{\"input\":\"" + EscapeJsonString(chunk) + "\",\"model\":\"text-embedding-ada-002\"}";
            Logger.LogMessage("Before GetBody");
            // The dimension count comes from the configured index entry, not from the proxy, and
            // is placed inside the encrypted settings.
            var body = GetJsonBodyForCreateEmbedding(dataRaw, aaIndex.Dimensions, aiProxyServiceInfo);
            Logger.LogMessage("After GetBody");

            NameValueCollection headers = new NameValueCollection();
            // The same key goes both into the Authorization header and into RequestInput.ApiKey
            // below.
            headers.Add("Authorization", aiProxyServiceInfo.APIKey);

            // GetAIProxyUrl is formatted as the base and the embeddings route is appended as a
            // fixed path.
            var url = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/knowledge-base/embeddings", GetAIProxyUrl());
            // Timeout comes from application settings and RetryCount from the AI provider search
            // settings, while UseTimeoutAndRetryFromRAGSettings, WaitForSuccess and
            // ThrowNotFoundError are set to true.
            var requestInput = new RequestInput
            {
                ApiKey = aiProxyServiceInfo.APIKey,
                IndexName = settings.AzureAISearchIndex,
                Headers = headers,
                JsonBody = body,
                UseTimeoutAndRetryFromRAGSettings = true,
                RagOperationType = AIRagOperationType.AzureAISearchIndexGetTokenEmbedding,
                Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                WaitForSuccess = true,
                ThrowNotFoundError = true,
                HttpMethod = HttpMethod.Post,
                RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
            };
            // CreateEmbeddingObject reads ErrorCode and ErrorMessage of this RagOutput to decide
            // between renewing the key, throwing and returning.
            return new RequestResponse().GetResponse(aiRagIntegrationSettings, new Uri(url), requestInput);
        }

        /// <summary>
        /// Escapes a value for use inside a JSON string literal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static string EscapeJsonString(string value)
        {
            // Null and empty are returned unchanged, so there is no StringBuilder work for them.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // The builder starts at the input length and grows when escapes add characters. For
            // example, a 10-character chunk with two quotes ends up 12 characters long.
            var builder = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    // Quote and backslash must be escaped, or they would end the string literal or
                    // start a bogus escape. For example, C:\dir becomes C:\\dir.
                    case '"':
                        builder.Append("\\\"");
                        break;
                    case '\\':
                        builder.Append("\\\\");
                        break;
                    // Newline, carriage return and tab get their short JSON escapes, so a two-line
                    // chunk is sent as one line containing \n.
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    case '\t':
                        builder.Append("\\t");
                        break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets the document object model.
        /// </summary>
        /// <param name="analysedOutput">The analysed output.</param>
        /// <param name="aiRagIntegrationSettings">The ai rag integration settings.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="generateNewKey">if set to <c>true</c> [generate new key].</param>
        /// <returns></returns>
        public RagOutput InternalGetDocumentObjectModel(RagOutput analysedOutput, AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings, bool generateNewKey)
        {
            // This method is public and checks its arguments itself, so it can also be called
            // directly with a chosen generateNewKey.
            ArgumentValidator.ValidateForNotNull(nameof(analysedOutput), analysedOutput);
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);

            //get proxy service info, with a new key if requested
            var aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey, false);

            //generate analyze result model
            var bodyForGetAnalyzeResult = GetJsonBodyForGetAnalyzeResult(analysedOutput.ResultId, aiProxyServiceInfo);
            var urlForGetAnalyzeResult = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/documents/analyze/getresult", GetAIProxyUrl());

            NameValueCollection headers = new NameValueCollection();
            headers.Add("Authorization", aiProxyServiceInfo.APIKey);

            // This mirrors the embedding request apart from the body, the route and the operation
            // type, which is AzureDocumentIntelligenceGetResult here.
            var requestInput = new RequestInput
            {
                ApiKey = aiProxyServiceInfo.APIKey,
                IndexName = settings.AzureAISearchIndex,
                Headers = headers,
                JsonBody = bodyForGetAnalyzeResult,
                UseTimeoutAndRetryFromRAGSettings = true,
                RagOperationType = AIRagOperationType.AzureDocumentIntelligenceGetResult,
                Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                WaitForSuccess = true,
                ThrowNotFoundError = true,
                HttpMethod = HttpMethod.Post,
                RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
            };

            var resultForPostRequest = new RequestResponse().GetResponse(aiRagIntegrationSettings, new Uri(urlForGetAnalyzeResult), requestInput);
            return resultForPostRequest;
        }

        /// <summary>
        /// Gets the json body for Create embedding.
        /// </summary>
        /// <param name="inputText">The input text.</param>
        /// <param name="dimensions">The dimensions.</param>
        /// <param name="aiProxyServiceInfo">AiProxyServiceInfo.</param>
        /// <returns></returns>
        private string GetJsonBodyForCreateEmbedding(string inputText, int dimensions, AIProxyServiceInfo aiProxyServiceInfo)
        {
            Logger.LogMessage("start GetJsonBodyForCreateEmbedding ");

            var embeddingInput = new CreateEmbeddingsInput
            {
                InputText = inputText
            };

            // RemainingTokenAllocation is always 0 here. UtcTimestamp is taken at build time, so
            // two bodies for the same text still differ.
            CreateEmbeddingsInputSettings inputSettings = new CreateEmbeddingsInputSettings();
            inputSettings.Dimensions = dimensions;
            inputSettings.RemainingTokenAllocation = 0;
            inputSettings.ProductLine = "TaldeRo";
            inputSettings.ProductFeature = "Knowledge Base Embeddings";
            inputSettings.UtcTimestamp = DateTime.UtcNow;

            Logger.LogMessage("Before EncryptDataForCreateEmbedding ");
            // Only the settings are serialized and encrypted into Data. InputText, already JSON
            // holding the escaped chunk, stays plain in the outer object that is returned.
            var inputdata = inputSettings.GetAsJson();
            embeddingInput.Data = GetEncryptedInput(inputdata, aiProxyServiceInfo.APIKey);
            Logger.LogMessage("After EncryptDataForCreateEmbedding ");

            Logger.LogMessage("End GetJsonBodyForCreateEmbedding ");

            return embeddingInput.GetAsJson();
        }

        /// <summary>
        /// Gets the json body for get analyse result.
        /// </summary>
        /// <param name="resultId">The result identifier.</param>
        /// <param name="aiProxyServiceInfo">AiProxyServiceInfo.</param>
        /// <returns></returns>
        private string GetJsonBodyForGetAnalyzeResult(string resultId, AIProxyServiceInfo aiProxyServiceInfo)
        {
            Logger.LogMessage("start GetJsonBodyForGetAnalyzeResult ");
            AnalyzeResultInput analyzeResultInput = new AnalyzeResultInput();

            // The result id comes from analysedOutput.ResultId unchecked, so a null id is
            // serialized as is and sent to the proxy.
            analyzeResultInput.ResultId = resultId;
            analyzeResultInput.ProductLine = "TaldeRo";
            analyzeResultInput.ProductFeature = "Knowledge Base";
            analyzeResultInput.UtcTimestamp = DateTime.UtcNow;

            var dataRaw = analyzeResultInput.GetAsJson();
            // The whole analyze input, result id included, is encrypted with the current key, so a
            // renewed key needs a rebuilt body.
            string dataEncrypted = GetEncryptedInput(dataRaw, aiProxyServiceInfo.APIKey);

            Logger.LogMessage("End GetJsonBodyForGetAnalyzeResult ");
            return dataEncrypted;
        }

        /// <summary>
        /// Gets the encrypted input.
        /// </summary>
        /// <param name="dataToEncrypt">The data to encrypt.</param>
        /// <param name="apikey">The apikey.</param>
        /// <returns></returns>
        public string GetEncryptedInput(string dataToEncrypt, string apikey)
        {
            var productLicenseHelper = new ProductLicenseHelper();
            // The license is loaded again on every call, with null passed to GetProductLicense.
            var productLicenseSettings = productLicenseHelper.GetProductLicense(null);

            // The key material is the serial number followed by the product code with no
            // separator: serial AB12 and code X9 give AB12X9. A null part concatenates as empty.
            string concatenatedSerialNumberWithProductCode = productLicenseSettings.SerialNumber + productLicenseSettings.ProductCode;

            AIProxyEncryptor encrypter = new AIProxyEncryptor();
            // Both the API key and the license-derived string go into the encryption, so a body is
            // tied to one key and one license.
            string dataEncrypted = encrypter.EncryptDataForProxyService(dataToEncrypt, apikey, concatenatedSerialNumberWithProductCode);

            return dataEncrypted;
        }

        /// <summary>
        /// Gets the ai proxy service information.
        /// </summary>
        /// <param name="generateNewKey">if set to <c>true</c> [generate new key].</param>
        /// <param name="performLLMLicenseValidation">if set to <c>true</c> [perform LLM license validation].</param>
        /// <returns></returns>
        public AIProxyServiceInfo GetAIProxyServiceInfo(bool generateNewKey, bool performLLMLicenseValidation)
        {
            AIProxyServiceInfo aiProxyServiceInfo = null;
            // A new channel factory is made per call and disposed by the using block once the
            // single service call returns. Every caller in this class passes false for
            // performLLMLicenseValidation.
            using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                // The call runs under GlobalSettings.SystemSessionId and always passes false as
                // its last argument. The returned object is handed to the caller, which
                // CreateEmbeddingObject later changes in place.
                aiProxyServiceInfo = channelFactory.CreateChannel().GetAIProxyServiceInfo(GlobalSettings.SystemSessionId, generateNewKey, performLLMLicenseValidation, false);
            }

            return aiProxyServiceInfo;
        }

        /// <summary>
        /// Gets the ai proxy URL.
        /// </summary>
        /// <returns></returns>
        public Uri GetAIProxyUrl()
        {
            // The URL is read from GlobalSettings on each call. The Uri constructor throws
            // UriFormatException when the configured value is not an absolute, well-formed URI,
            // and both request paths fail at that point.
            return new Uri(GlobalSettings.GetAIProxyService().URL);
        }

        #endregion
    }
}
