/*
 * Holds the HTTP client and answer parsing shared by every provider. CompleteChat forwards to the
 * subclass's _CompleteChat. The static helpers read a chat-completion answer: the field JSON from
 * the first choice's message, the total tokens and the finish reason.
 */
using Galtarix.GenerativeAI.Interfaces.Dtos;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;

namespace Galtarix.GenerativeAI.Completions
{
    public abstract class Provider : IProvider
    {
        /// <summary>
        /// One client serves every provider of every subclass. The first constructor creates it
        /// with its handler and a ten-minute timeout; later handlers are not used.
        /// </summary>
        protected static HttpClient _httpClient;

        public Provider(HttpMessageHandler messageHandler)
        {
            if (_httpClient == null)
            {
                _httpClient = new HttpClient(messageHandler);
                _httpClient.Timeout = System.TimeSpan.FromMinutes(10);
            }
        }

        public virtual CompletionsResult CompleteChat(string prompt, Configuration configuration)
        {
            return _CompleteChat(prompt, configuration);
        }
        protected abstract CompletionsResult _CompleteChat(string prompt, Configuration configuration);

        public static string GetMessageContent(string json)
        {
            string content = "[]";
            try
            {
                content = JObject.Parse(json)["choices"][0]["message"]["content"].ToString();
                // json fix
                int index = content.IndexOf('[');
                if (index >= 0)
                {
                    content = content.Substring(index);
                }
                index = content.LastIndexOf(']');
                if (index >= 0)
                {
                    content = content.Substring(0, index + 1);
                }
                JToken.Parse(content);
            }
            catch (Exception)
            {
                // Any failure returns "[]" and so no field results. The exception is a finish
                // reason of "length", which throws the context-length message instead.
                string finishReason = JsonExtensions.GetFinishReason(json);
                if (!string.IsNullOrEmpty(finishReason) && finishReason == "length")
                {
                    string message = "The sum of prompt tokens and completion tokens exceeds this model's maximum context length.";
                    throw new Exception($"\n{message}");
                }
                return "[]";
            }

            return content;
        }

        public static int GetTokensUsage(string json)
        {
            return Convert.ToInt32(JObject.Parse(json)["usage"]["total_tokens"].ToString());
        }

        public static string GetFinishReason(string json)
        {
            string finishReason = JsonExtensions.GetFinishReason(json);

            // "stop" maps to null, so only other finish reasons reach the result.
            return (!string.IsNullOrEmpty(finishReason) && finishReason == "stop")
                ? null
                : finishReason;
        }
    }
}
