/*
 * Turns a document's pages into one extraction prompt and hands it to a provider. Run writes the
 * instructions, lists each field with its description when it has one, and appends the page text
 * from GetNarrativeText. The answer is expected to be the JSON array of name/value objects that
 * DtoConvert turns into field results. CreateResult is where the providers pack field results,
 * token count and finish reason into one CompletionsResult.
 */
using Galtarix.GenerativeAI.Interfaces.Dtos;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Galtarix.GenerativeAI.Completions
{
    public class Completions
    {
        /// <summary>
        /// Asks the model for the values of the defined fields in the document given by its pages.
        /// </summary>
        public static CompletionsResult Run(IProvider provider, byte[][] imageData, TextRegion[][] regions, KeyValuePair[][] pairs, FieldDefinition[] definitions, Configuration configuration)
        {
            var prompt = new StringBuilder();
            prompt.AppendLine("Extract the values of the following fields from the document below.");
            prompt.AppendLine("Answer with a JSON array holding one object with the properties \"name\" and \"value\" for each field, in the order given. Use an empty value for a field the document does not hold.");
            prompt.AppendLine();
            prompt.AppendLine("Fields:");
            // Null definitions give an empty field list, so the prompt still carries the
            // instructions and the document text.
            foreach (var definition in definitions ?? new FieldDefinition[0])
            {
                // A field named Amount with the description "Total due" appears as "- Amount:
                // Total due"; without a description it is just "- Amount".
                prompt.AppendLine(string.IsNullOrEmpty(definition.Description) ? $"- {definition.Name}" : $"- {definition.Name}: {definition.Description}");
            }
            prompt.AppendLine();
            prompt.AppendLine("Document:");
            prompt.Append(GetNarrativeText(imageData, regions, pairs));

            // Anything the provider throws, HTTP errors included, passes straight to the caller.
            return provider.CompleteChat(prompt.ToString(), configuration);
        }

        /// <summary>
        /// The text of the document page by page: the text regions, then the key-value pairs as
        /// "key: value" lines.
        /// </summary>
        public static string GetNarrativeText(byte[][] imageData, TextRegion[][] regions, KeyValuePair[][] pairs)
        {
            // The page count is the length of the longest array, and imageData only sets that
            // count. For example, 3 images, 2 region pages and null pairs give Page 1 to Page 3,
            // and the third page has only its heading.
            int pageCount = Math.Max(imageData?.Length ?? 0, Math.Max(regions?.Length ?? 0, pairs?.Length ?? 0));
            var text = new StringBuilder();
            for (int page = 0; page < pageCount; page++)
            {
                text.AppendLine($"Page {page + 1}:");
                if (regions != null && page < regions.Length && regions[page] != null)
                {
                    // Null regions and regions whose text is empty or whitespace add no lines.
                    foreach (var region in regions[page].Where(r => !string.IsNullOrWhiteSpace(r?.Text)))
                    {
                        text.AppendLine(region.Text);
                    }
                }
                if (pairs != null && page < pairs.Length && pairs[page] != null)
                {
                    foreach (var pair in pairs[page].Where(p => p != null))
                    {
                        // Null pairs are skipped. A null key or value prints as empty, e.g. "Date:
                        // ".
                        text.AppendLine($"{pair.Key}: {pair.Value}");
                    }
                }
            }

            return text.ToString();
        }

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

        /// <summary>
        /// Copies the three values as given, without checks.
        /// </summary>
        internal static CompletionsResult CreateResult(FieldResult[] fieldResults, int tokenUsage, string finishReason)
        {
            CompletionsResult result = new CompletionsResult();
            result.FieldResults = fieldResults;
            result.TokensUsage = tokenUsage;
            result.FinishReason = finishReason;
            return result;
        }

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
