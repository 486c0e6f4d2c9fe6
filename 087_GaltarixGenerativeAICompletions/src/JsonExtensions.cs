/*
 * Extracts the first finish_reason property found anywhere in a JSON response, searching
 * depth-first through children in document order.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Galtarix.GenerativeAI.Completions
{
    public class JsonExtensions
    {
        private static string GetFinishReason(JToken token)
        {
            if (token == null)
            {
                return null;
            }

            // Returns the property value's text; if that text is empty, the caller's IsNullOrEmpty
            // check skips it and the search continues to later matches.
            if (token.Type == JTokenType.Property && token is JProperty prop && prop.Name == "finish_reason")
            {
                return prop.Value.ToString();
            }

            foreach (var child in token.Children())
            {
                var result = GetFinishReason(child);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the finish reason from the JSON string.
        /// </summary>
        /// <param name="json">contains string value.</param>
        /// <returns>Returns value as string.</returns>
        public static string GetFinishReason(string json)
        {
            try
            {
                // Malformed JSON or a root that is not an object makes Parse throw, which the
                // catch turns into null.
                JObject obj = JObject.Parse(json);
                return GetFinishReason(obj);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
