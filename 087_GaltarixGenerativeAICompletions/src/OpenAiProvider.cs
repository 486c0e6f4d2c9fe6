/*
 * Runs a chat completion against an OpenAI-style endpoint. It sends one POST with the prompt as a
 * single user message and turns the answer's message content, token usage and finish reason into a
 * CompletionsResult. Subclasses choose only how credentials are attached, through
 * AddAuthorization, which runs after the body is set. An error status becomes an exception
 * carrying the service's message.
 */
using Galtarix.GenerativeAI.Interfaces.Dtos;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Net.Http.Headers;


namespace Galtarix.GenerativeAI.Completions
{
    public abstract class OpenAiProvider : Provider
    {
        public OpenAiProvider(HttpMessageHandler messageHandler) : base(messageHandler)
        {
        }

        /// <summary>
        /// The message comes from error.message, else a top-level message, else "unknown error",
        /// and is prefixed with a line break. A body that is not a JSON object makes the parse
        /// throw its own exception instead.
        /// </summary>
        public static Exception CreateExceptionFromResponse(HttpResponseMessage response)
        {
            var message = "unknown error";

            JObject responseObj = JObject.Parse(response.Content.ReadAsStringAsync().Result);
            var result = responseObj.SelectToken("error.message");
            if (result != null)
            {
                message = result.ToString();
            }
            else
            {
                result = responseObj.SelectToken("message");
                if (result != null)
                {
                    message = result.ToString();
                }
            }
            return new Exception($"\n{message}");
        }

        protected override CompletionsResult _CompleteChat(string prompt, Configuration configuration)
        {
            HttpResponseMessage response = _httpClient.SendAsync(CreateRequestMessage(prompt, configuration)).Result;
            if (!response.IsSuccessStatusCode)
            {
                throw CreateExceptionFromResponse(response);
            }

            string json = response.Content.ReadAsStringAsync().Result;
            return Completions.CreateResult(DtoConvert.ToFieldResults(GetMessageContent(json)), GetTokensUsage(json), GetFinishReason(json));
        }

        protected HttpRequestMessage CreateRequestMessage(string prompt, Configuration configuration)
        {
            // ApiUrl is used as the complete endpoint; no path is appended.
            HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, configuration.ApiUrl);
            httpRequest.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpRequest.Content = CreateContent(prompt, configuration.Model, configuration.Temperature);
            AddAuthorization(httpRequest, configuration);
            return httpRequest;
        }
        protected abstract void AddAuthorization(HttpRequestMessage requestMessage, Configuration configuration);

        /// <summary>
        /// Temperature is clamped to the range 0 to 2: 2.7 is sent as 2 and -0.5 as 0.
        /// </summary>
        protected static HttpContent CreateContent(string prompt, string model, float temperature)
        {
            // Create JSON objects
            var content = new JObject
            {
                ["type"] = "text",
                ["text"] = prompt
            };
            var messages = new JObject
            {
                ["role"] = "user",
                ["content"] = new JArray(content)
            };
            var root = new JObject
            {
                ["model"] = model,
                ["messages"] = new JArray(messages),
                ["temperature"] = Math.Min(Math.Max(temperature, 0.0f), 2.0f)
            };
            return new StringContent(root.ToString(), System.Text.Encoding.UTF8, "application/json");
        }
    }
}
