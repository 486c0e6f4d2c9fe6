using Galtarix.GenerativeAI.Interfaces.Dtos;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Galtarix.GenerativeAI.Completions
{
    public class Completions
    {
        /// <summary>
        /// Builds the same chat body as OpenAiProvider.CreateContent, with temperature clamped to 0
        /// to 2.
        /// </summary>
        private static string CreateContent(string prompt, Configuration configuration)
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
                ["model"] = configuration.Model,
                ["messages"] = new JArray(messages),
                ["temperature"] = Math.Min(Math.Max(configuration.Temperature, 0.0f), 2.0f)
            };

            return root.ToString();
        }

        private static CompletionsResult CreateResult(FieldResult[] fieldResults, int tokenUsage, string finishReason)
        {
            CompletionsResult result = new CompletionsResult();
            result.FieldResults = fieldResults;
            result.TokensUsage = tokenUsage;
            result.FinishReason = finishReason;
            return result;
        }

        /// <summary>
        /// Joins only the top-level values with spaces, in document order; nested objects are
        /// emitted as their JSON text. A body that is not a JSON object throws.
        /// </summary>
        private static string ToPlainText(string json)
        {
            List<string> valueList = new List<string>();
            foreach (var keyValuePair in JObject.Parse(json))
            {
                valueList.Add(keyValuePair.Value.ToString());
            }
            return string.Join(" ", valueList);
        }
    }
}
