/*
 * Sends extraction prompts to a proxy service that issues and checks its own API keys, and returns
 * the chat completion it relays. ExecutePrompt.Post sends the prompt with the key in the
 * Authorization header. When the service answers with the expired-key error code, it calls
 * GenerateKey.Post once, stores the new key in the configuration and resends. The static _encrypt
 * flag, set by the constructor, makes both request bodies go through CryptoHelper. Error responses
 * from either endpoint become exceptions through CreateExceptionFromResponse.
 */
using System;
using Galtarix.GenerativeAI.Interfaces.Dtos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Transformation.Encryption;
using System.Text.RegularExpressions;


namespace Galtarix.GenerativeAI.Completions
{
    public partial class AiProxyProvider : Provider
    {
        /// <summary>
        /// Runs once before the type is first used. If ValidateCaller throws, the runtime wraps the
        /// exception in a TypeInitializationException, and every later use of the type fails the
        /// same way.
        /// </summary>
        static AiProxyProvider()
        {
            Extensions.ValidateCaller();
        }

        /// <summary>
        /// Static, so one value is shared by all instances and by the nested GenerateKey and
        /// ExecutePrompt classes. Once any instance is constructed, it is true and both request
        /// bodies are encrypted.
        /// </summary>
        protected static bool _encrypt;
        protected static string _secret;

        private static string ProductLineHeader
        {
            get
            {
                return "ProductLine";
            }
        }
        private static string ProductLine
        {
            get
            {
                return "TaldeRo";
            }
        }

        private static string GenerateKeyPath
        {
            get
            {
                return $"/api/v1/keys/generate";
            }
        }

        private static string ExecutePromptPath
        {
            get
            {
                return $"/api/v1/prompts/execute";
            }
        }

        /// <summary>
        /// Compared with the errorCode property of an error body in IsApiKeyExpired. Only this
        /// value triggers the key renewal in ExecutePrompt.Post.
        /// </summary>
        private static int ApiKeyExpiredErrorCode
        {
            get
            {
                return -2147199955; // 0x8004542D
            }
        }

        protected override CompletionsResult _CompleteChat(string prompt, Configuration configuration)
        {
            return ExecutePrompt.Post(prompt, configuration);
        }

        /// <summary>
        /// The handler reaches Provider, which uses it only if no shared HttpClient exists yet.
        /// </summary>
        public AiProxyProvider(HttpMessageHandler messageHandler) : base(messageHandler)
        {
            _encrypt = true;

        }
        /// <summary>
        /// Only errorCode is examined. A body that is empty, not a JSON object, lacks errorCode or
        /// holds a non-integer there gives false; the last three cases go through the catch. Any
        /// other failure therefore takes the normal error path.
        /// </summary>
        public static bool IsApiKeyExpired(HttpResponseMessage response)
        {
            string json = response.Content.ReadAsStringAsync().Result;
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    if (JObject.Parse(json)["errorCode"].ToObject<int>() == ApiKeyExpiredErrorCode)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// For example, status 401 "Unauthorized" with additionalInfo "GenerateKey" and the body
        /// {"errorCode":5,"errorMessage":"bad"} gives "401 - Unauthorized (GenerateKey)", then a
        /// line "Error Code: 5" and a line "Description: bad". A Details line is added only when
        /// innerErrorMessage is present and not JSON null.
        /// </summary>
        public static Exception CreateExceptionFromResponse(HttpResponseMessage response, string additionalInfo)
        {
            string message = $"{(int)response.StatusCode} - {response.ReasonPhrase} ({additionalInfo})";

            string json = response.Content.ReadAsStringAsync().Result;
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    string error = JObject.Parse(json)["errorMessage"]?.ToString();
                    string errorCode = JObject.Parse(json)["errorCode"]?.ToString();
                    string messageFormat = "\nError Code: {0}\nDescription: {1}";
                    message += string.Format(messageFormat, errorCode, error);
                    if (JObject.Parse(json)["innerErrorMessage"] != null &&
                                    JObject.Parse(json)["innerErrorMessage"].Type != JTokenType.Null)
                    {
                        string innerMessage = JObject.Parse(json)["innerErrorMessage"].ToString();
                        messageFormat = "\nDetails: {0}";
                        message += string.Format(messageFormat, innerMessage);
                    }
                }
                catch (Exception)
                {
                    // A body that fails to parse as JSON, such as an HTML page, replaces the whole
                    // message, status line included, with the text inside <body> stripped of tags.
                    // With no <body> element the group is empty, and so is the message.
                    string body = Regex.Match(json, "<body.*?>(.*?)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value;
                    message = Regex.Replace(body, "<.*?>", "").Trim();
                }
            }

            return new Exception(message);
        }

        public partial class GenerateKey
        {
            /// <summary>
            /// Returns the apiKey property of a successful answer and throws, tagged "GenerateKey",
            /// on any other status.
            /// </summary>
            public static string Post(Configuration configuration)
            {
                HttpRequestMessage requestMessage = CreateRequestMessage(configuration);
                HttpResponseMessage response = _httpClient.SendAsync(requestMessage).Result;
                if (!response.IsSuccessStatusCode)
                {
                    throw CreateExceptionFromResponse(response, "GenerateKey");
                }

                return GetApiKey(response.Content.ReadAsStringAsync().Result);
            }

            private static HttpRequestMessage CreateRequestMessage(Configuration configuration)
            {
                var requestUri = AiProxyProvider.GenerateKeyPath;

                // Trimming trailing slashes keeps a base URL ending in '/' from producing a double
                // slash before the path.
                string apiUrl = configuration.ApiUrl.TrimEnd('/');
                HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, $"{apiUrl}{requestUri}");
                httpRequest.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                httpRequest.Headers.Add(ProductLineHeader, ProductLine);
                httpRequest.Content = CreateContent(configuration);
                return httpRequest;
            }

            /// <summary>
            /// CustomerData joins four values with commas in a fixed order. For example, serial
            /// SN1, product PC, machine M7 and server version 9 give "SN1,PC,M7,9"; a null value
            /// leaves an empty slot.
            /// </summary>
            private static HttpContent CreateContent(Configuration configuration)
            {
                // Create JSON objects
                JObject root = new JObject
                {
                    // Optional values are omitted
                    ["CustomerData"] = string.Format("{0},{1},{2},{3}",
                                                    configuration.SerialNumber,
                                                    configuration.ProductCode,
                                                    configuration.MachineId,
                                                    configuration.ServerVersion)
                };
                if (!string.IsNullOrEmpty(configuration.TenantId))
                {
                    root["TenantIdentifier"] = configuration.TenantId; // optional
                }
                root["GenerateNewKey"] = false;
                string contentString = string.Empty;
                // The encryption keys come from configuration.ApiKey. During renewal that is still
                // the expired key, because ExecutePrompt.Post assigns the new key only after this
                // request returns.
                if (AiProxyProvider._encrypt)
                {
                    contentString = ExecutePrompt.Encrypt(root.ToString(), configuration);
                }
                else
                {
                    contentString = root.ToString();
                }
                return new StringContent(contentString, Encoding.UTF8, "application/json");
            }

            private static string GetApiKey(string json)
            {
                return JObject.Parse(json)["apiKey"].ToString();
            }
        }

        public partial class ExecutePrompt
        {
            /// <summary>
            /// An expired API key is replaced once through GenerateKey and the prompt sent again.
            /// The proxy's result is the model's chat completion.
            /// </summary>
            public static CompletionsResult Post(string prompt, Configuration configuration)
            {
                // The request is rebuilt for each send, because an HttpRequestMessage cannot be
                // sent twice. Rebuilding also picks up the renewed ApiKey and a fresh
                // UtcTimestamp.
                HttpResponseMessage response = _httpClient.SendAsync(CreateRequestMessage(prompt, configuration)).Result;
                // Renewal happens at most once. If the resent prompt fails again, even with the
                // same code, the check below throws.
                if (!response.IsSuccessStatusCode && IsApiKeyExpired(response))
                {
                    // This changes the caller's configuration, so later calls with the same object
                    // reuse the new key.
                    configuration.ApiKey = GenerateKey.Post(configuration);
                    response = _httpClient.SendAsync(CreateRequestMessage(prompt, configuration)).Result;
                }

                if (!response.IsSuccessStatusCode)
                {
                    throw CreateExceptionFromResponse(response, "ExecutePrompt");
                }

                // The result property is read as text in chat-completion shape: the Provider
                // helpers take its message content, total tokens and finish reason.
                string result = GetResult(response.Content.ReadAsStringAsync().Result);
                return Completions.CreateResult(DtoConvert.ToFieldResults(GetMessageContent(result)), GetTokensUsage(result), GetFinishReason(result));
            }

            private static HttpRequestMessage CreateRequestMessage(string prompt, Configuration configuration)
            {
                var requestUri = AiProxyProvider.ExecutePromptPath;

                string apiUrl = configuration.ApiUrl.TrimEnd('/');
                HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, $"{apiUrl}{requestUri}");
                httpRequest.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The key is set as the header's scheme with no parameter, so the header carries
                // the bare key without a Bearer prefix.
                httpRequest.Headers.Authorization = new AuthenticationHeaderValue(configuration.ApiKey);
                httpRequest.Content = CreateContent(prompt, configuration);
                return httpRequest;
            }

            /// <summary>
            /// Only the Data part is encrypted; MessagePrompts, including the prompt text, stays
            /// plain JSON in either mode.
            /// </summary>
            private static HttpContent CreateContent(string prompt, Configuration configuration)
            {
                // Create JSON objects
                var data = new JObject
                {
                    ["MessageType"] = "text",
                    ["MessageText"] = prompt
                };
                var message = new JObject
                {
                    ["Role"] = "user",
                    ["ContentCollection"] = new JArray(data)
                };

                // The timestamp is taken when the body is built, so a resent request carries a
                // later time than the first.
                var dataProperties = new JObject
                {
                    [AiProxyProvider.ProductLineHeader] = AiProxyProvider.ProductLine,
                    ["ProductFeature"] = "CoPilot for Extraction",
                    ["FailWhenNoRemainingTokenAllocation"] = false,
                    ["RemainingTokenAllocation"] = configuration.RemainingTokenAllocation,
                    ["AdditionalData"] = configuration.AdditionalData,
                    ["Temperature"] = configuration.Temperature,
                    ["Seed"] = 0,
                    ["MaxTokens"] = 0,
                    ["UtcTimestamp"] = DateTime.UtcNow
                };
                var root = new JObject
                {
                    ["MessagePrompts"] = new JArray(message),
                    ["Tools"] = null,
                };

                if (AiProxyProvider._encrypt)
                {
                    root["Data"] = Encrypt(dataProperties.ToString(), configuration);
                }
                else
                {
                    root["Data"] = dataProperties;
                }

                string contentString = root.ToString();
                return new StringContent(contentString, Encoding.UTF8, "application/json");
            }

            /// <summary>
            /// The first key is derived from the API key, the second from the serial number and
            /// product code concatenated, so changing either value changes the encryption.
            /// </summary>
            internal static string Encrypt(string value, Configuration configuration)
            {
                string producKey = global::Transformation.Encryption.CryptoHelper.ConvertToHexString(configuration.ApiKey, 12);
                string initKey = global::Transformation.Encryption.CryptoHelper.ConvertToHexString2(configuration.SerialNumber + configuration.ProductCode, 64);
                return global::Transformation.Encryption.CryptoHelper.Encrypt(value, producKey, initKey);
            }

            private static string GetResult(string json)
            {
                return JObject.Parse(json)["result"].ToString();
            }
        }
    }
}
