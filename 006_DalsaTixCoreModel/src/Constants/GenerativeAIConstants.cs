/*
 * Settings, keys and endpoints for calls to a generative AI service and its proxy: default
 * temperature and token limits, JSON and XML property names, provider error codes, URL templates,
 * streaming markers and token-based licensing figures. Many properties come as a pair of a
 * PascalCase name and a lowercase ForXml form, and code reading one form will not find the other.
 * Values compared with service responses, such as error codes and stream markers, must match the
 * service text exactly, including case and sign.
 */
namespace DalsaTix.Core.Model.Constants
{
    public static class GenerativeAIConstants
    {
        /// <summary>
        /// Defaults of 0.5 temperature and 3000 tokens; MaxTokensForImageInput holds the same 3000
        /// as a separate constant, so changing one leaves the other as it is.
        /// </summary>
        public const double GenerativeAIDefaultTemperature = 0.5;
        public const int GenerativeAIDefaultTokenLimit = 3000;
        /// <summary>
        /// Lowercase JSON response keys; an exact-name lookup will not find steps or inputvariables
        /// spelled with capitals.
        /// </summary>
        public const string JsonResponseSteps = "steps";
        public const string JsonResponseInputVariables = "inputvariables";
        public const string JsonResponseOutputVariables = "outputvariables";
        public const string JsonResponseId = "id";
        public const string JsonResponseDataType = "datatype";
        public const string GenerativeAIServiceClass = "TaldeRo.Sdk.AIService";
        public const string ExecuteGenerativeAIPromptMethod = "ExecuteGenerativeAIPrompt";
        public const string ExecuteAddUpdateDocsRagActivityMethod = "ExecuteAddUpdateDocsRagActivity"; // RAG
        public const string ExecuteSearchDocsRagActivityMethod = "ExecuteRagSearch2"; // RAG
        public const string ExecuteDeleteDocsRagActivityMethod = "ExecuteDeleteDocsRagActivity"; // RAG
        public const string Inputs = "inputs";
        public const string AIProviderName = "AIProviderName";
        /// <summary>
        /// Each ForXml form is the lowercase spelling of the constant above it, for example
        /// AIProviderName and aiprovidername.
        /// </summary>
        public const string AIProviderNameForXml = "aiprovidername";
        public const string AIOutputResponse = "Response";
        public const string AIOutputResponseForXml = "response";
        public const string AIOutputStatusCode = "StatusCode";
        public const string AIOutputStatusCodeForXml = "statuscode";
        public const string AIOutputExecutionFailed = "ExecutionFailed";
        public const string AIOutputExecutionFailedForXml = "executionfailed";
        public const string AIOutputErrorMessage = "ErrorMessage";
        public const string AIOutputErrorMessageForXml = "errormessage";
        public const string GenerativeAIResponseForXml = "generativeairesponse";
        public const string GenerativeAIAgentInputVariables = "AgentInputVariables";
        public const string GenerativeAIAgentOutputVariables = "AgentOutputVariables";
        /// <summary>
        /// Provider error codes matched as text. InvalidContentTypeErrorCode is a full message
        /// sentence, so it matches only when the provider text is identical.
        /// </summary>
        public const string ContextLengthExceededErrorResponseCode = "context_length_exceeded";
        public const string ImageParseErrorCode = "image_parse_error";
        public const string InvalidContentTypeErrorCode = "Invalid content type. image_url is only supported by certain models.";
        public const string InvalidApiKeyErrorResponseCode = "invalid_api_key";
        public const string ModelNotFoundErrorResponseCode = "model_not_found";
        public const string InsufficientQuotaResponseCode = "insufficient_quota";
        public const string RequestingChangeJson = "JSON:";
        public const string GenerativeAIExceptionRaisedForXml = "generativeaiexceptionraised";
        public const string GenerativeAIStatusCodeForXml = "generativeaistatuscode";
        public const string GenerativeAIErrorMessageForXml = "generativeaierrormessage";
        public const string AIGuidancePromptUserRole = "user"; // Both Azure Open AI and Bedrock require that guidance prompt be sent as user role
        public const string OutputFunction = "OutputFunction";

        /// <summary>
        /// AI Proxy service supports SeedValue between -32768 (Short.MinValue) to 32767 (Short.MaxValue)
        /// </summary>
        public const short MaxSeedValue = 32767;

        public const string TextMessageType = "text";
        public const string ImageUrlMessageType = "image_url";
        /// <summary>
        /// Data URI pattern where {0} is the image subtype and {1} the base64 text; png and AAAA
        /// give data:image/png;base64,AAAA.
        /// </summary>
        public const string ImageBase64String = "data:image/{0};base64,{1}";

        public const int MaxTokensForImageInput = 3000;
        // The following tag is used for passing the base64 string for image instead of image url in the prompt
        public const string Image64Data = "data";
        public const string CheckProviderCompatibilityPrompt = "Create loan application";
        /// <summary>
        /// The greedy .* runs to the last &lt;/html&gt;. Without RegexOptions.Singleline the dot
        /// does not cross newlines, so multi-line HTML matches only when that option is passed.
        /// </summary>
        public const string RegularExpressionToExtractHtml = @"<!DOCTYPE html>.*</html>";
        public const string ChartJSLibraryLocalPathPlaceholder = "ChartJSLibraryLocalPathPlaceHolder";
        public const string ChartJSLocalPath = "/Forms/Plugins/ChartJSLibrary";

        // This tag is used to omit the case data in the final prompt that is sent to the AI providers. Case data will be included in the prompt only when it is part of the input variables. 
        public const string CaseDataIdentifier = "** Case Data **";

        #region AI Proxy
        public const string AIProxyServiceAPIKey = "AIProxyServiceAPIKey";
        public const string TungstenProviderName = "Tungsten";
        /// <summary>
        /// URL templates where {0} is the proxy base address; a base ending in a slash yields a
        /// double slash before api.
        /// </summary>
        public const string GenerateKeyUrlForAIProxy = "{0}/api/v1/keys/generate";
        public const string AIProxyServiceExecutePromptURl = "{0}/api/v1/prompts/execute";
        public const string AIProxyServiceExecutePromptStreamURl = "{0}/api/v1/prompts/execute/stream";
        public const string ProductInstallTypePlaceHolder = "PRODUCT_INSTALL_TYPE";
        public const string AIProxyServiceProductlineHeader = "ProductLine";
        public const string AIProxyServiceProductLine = "TaldeRo";
        public const string AIProxyServiceDocumentIntelligence = "AnalyzeDocumentIntelligence"; // For image input
        public const string EnvironmentHeader = "Environment";
        public const string AIProxyServiceKBProductFeature = "Knowledge Base";
        public const string AIProxyServiceEmbeddingProductFeature = "Knowledge Base Embeddings";
        public const string CopilotDevelopmentProductFeature = "CoPilot for Development";
        public const string CopilotDevelopmentVisionProductFeature = "CoPilot for Development Vision";
        /// <summary>
        /// At 100 tokens per unit, 250 tokens come to 2.5 units before any rounding. With
        /// AverageTokensPerPage, 4 pages are estimated at 4,400 tokens, or 44 units.
        /// </summary>
        public const int TokensPerLicenseUnit = 100; // Every 100 tokens is a unit for licensing
        public const int AIKnowledgeSearchTokenCount = 5000; // Hard coded in the design time as AIService sdk cannot return Context Length as output.
        // Since AIService cannot give a reliable formula for token count, we will use the avg of 1100 tokens per page. 
        public const int AverageTokensPerPage = 1100;

        /// <summary>
        /// 300 seconds is five minutes.
        /// </summary>
        public const int DefaultTimeoutInSecs = 300;
        /// <summary>
        /// Proxy error codes stored as the text of negative numbers, so a comparison must include
        /// the leading minus sign.
        /// </summary>
        public const string ApiKeyDisabledErrorCodeFromAIProxy = "-2147199981";
        public const string AIProxyApiKeyRegenerationErrorCodeFromAIProxy = "-2147199955";
        public const string AIProxyErrorGettingEndpointsErrorCodeFromAIProxy = "-2147199977";
        public const string ExecutePromptAPIFailedErrorCodeFromAIProxy = "-2146233088";

        /// <summary>
        /// Start and end markers for streamed output; they are distinct, so searching for one never
        /// finds the other.
        /// </summary>
        public const string StreamingResponseGenAIOutputStartGUID = "3cdf009f-3d1b-48ba-aa37-0f18de2075a8";
        public const string StreamingResponseGenAIOutputEndGUID = "70172e89-3da1-4a50-9172-0f6a3f397a73";

        public const string ExecutePromptRestURL = "/services/core/ai/chatprompt/execute";
        public const string RagSearchRestURL = "/services/core/ai/rag/search";

        /// <summary>
        /// Server-sent events pieces: text/event-stream responses carry lines starting with data:
        /// and [DONE] marks completion. StreamData and StreamResult hold the same prefix, including
        /// its trailing space.
        /// </summary>
        public const string StreamMediaType = "text/event-stream";
        public const string StreamData = "data: ";
        public const string StreamResult = "data: ";
        public const string StreamComplete = "[DONE]";
        public const string StreamValue = "Value";

        public const string SuspendJobOnError = "SuspendJobOnError";
        public const string SuspendJobOnErrorForXml = "suspendjobonerror";

        public const string Temperature = "Temperature";
        public const string TemperatureForXml = "temperature";

        /// <summary>
        /// Source stores SourceFormat, unlike the other pairs, where the constant name and its
        /// value match.
        /// </summary>
        public const string Source = "SourceFormat";
        public const string SourceForXml = "sourceformat";

        public const string DocumentId = "DocumentId";
        public const string DocumentIdForXml = "documentid";

        public const string ReturnedVariableType = "ReturnedVariableType";
        public const string ReturnedVariableTypeForXml = "returnedvariabletype";

        public const string DocumentFileType = "DocumentFileType";
        public const string DocumentFileTypeForXml = "documentfiletype";

        public const string UseSeed = "UseSeed";
        public const string UseSeedForXml = "useseed";

        public const string Seed = "Seed";
        public const string SeedForXml = "seed";

        public const string ReturnedDataModelId = "ReturnedDataModelId";
        public const string ReturnedDataModelIdForXml = "returneddatamodelid";

        public const string ReturnedDataModelFieldId = "ReturnedDataModelFieldId";
        public const string ReturnedDataModelFieldIdForXml = "returneddatamodelfieldid";

        public const string InputValue = "InputValue";
        public const string InputValueForXml = "inputvalue";

        /// <summary>
        /// Opening of a Markdown fenced code block tagged html; Backtick is the single character of
        /// that fence.
        /// </summary>
        public const string TripleBackticksWithHtml = "```html";
        public const string Backtick = "`";

        /// <summary>
        /// These take the same {0} base address as the other proxy templates.
        /// </summary>
        public const string AIProxyServiceAsyncExecutePromptURl = "{0}/api/v1/prompts/execute/async";
        public const string AIProxyServicePromptGetResultURl = "{0}/api/v1/prompts/execute/getresult";

        #endregion
    }
}
