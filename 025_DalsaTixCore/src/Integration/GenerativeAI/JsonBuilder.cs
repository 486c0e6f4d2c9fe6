using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Agility.Sdk.Model.Server;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    /// <summary>
    /// Turns raw chat-completion reply text into the strings the platform stores: the answer and
    /// token usage, generated process steps, translation collections and shortened item names.
    /// </summary>
    public class JsonBuilder
    {
        /// <summary>
        /// This method builds a runnable sanitized process and returns it as a JSON object
        /// </summary>
        /// <param name="responseText"></param>
        /// <returns>process steps a JSON object</returns>
        public string BuildAndSanitizeProcess(string responseText)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("responseText", responseText);
            Logger.LogMessage("Generative AI :: RAW RESPONSE :: {0}", responseText);
            // The rewritten text comes back minified, so the modified log entry holds a single
            // line even when the raw reply spanned many.
            responseText = UpdateEndpointsInFunctionResponse(responseText);

            Logger.LogMessage("Generative AI :: MODIFIED RESPONSE :: {0}", responseText);

            return responseText;
        }

        /// <summary>
        /// This method builds and sanitizes a collection of translated items
        /// </summary>
        /// <param name="responseText"></param>
        /// <param name="areFunctionsUsed"></param>
        /// <returns>localized string collection</returns>
        public string BuildTranslations(string responseText, bool areFunctionsUsed)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("responseText", responseText);
            Logger.LogMessage("Generative AI :: RAW RESPONSE :: {0}", responseText);

            var localizedTextCollection = new LocalisedStringCollection();
            try
            {
                if (areFunctionsUsed)
                {
                    // The function-call reply wraps items in a "translations" array of objects
                    // with "id" and "text"; without functions the reply is expected to be a bare
                    // array deserialized as ResponseDataCollection.
                    foreach (var translatedItem in JObject.Parse(responseText)["translations"].ToArray())
                    {
                        var localisedString = new LocalisedString();
                        localisedString.Id = translatedItem["id"].ToString();
                        localisedString.Value = translatedItem["text"].ToString();
                        localizedTextCollection.Add(localisedString);
                    }
                }
                else
                {
                    foreach (var itemResponse in JsonConvert.DeserializeObject<ResponseDataCollection>(responseText))
                    {
                        var localisedString = new LocalisedString();
                        localisedString.Id = itemResponse.id;
                        localisedString.Value = itemResponse.text;
                        localizedTextCollection.Add(localisedString);
                    }
                }
                
            }
            catch (System.Exception)
            {
                // Any parse failure or missing key ends up here, so a reply missing
                // "translations", "id" or "text" surfaces as a generic system error rather than a
                // null reference.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnSpecifiedGenericSystemError);
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(localizedTextCollection);
        }

        /// <summary>
        /// This method extracts the deserialized response from the GPT-3 service  
        /// </summary>
        /// <param name="responseText">gpt3 response</param>
        /// <param name="usingFunctions">Specifies if functions are used</param>
        /// <param name="retrieveResponseFromToolCalls">Gets or sets whether the response message need to be retrieved from the tooll calls. This is only applicable when using function calls</param>
        /// <param name="tokensConsumed">number of tokens consumed</param>
        /// <returns>deserialized response from the gpt3 response</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassReference", Justification = "Its ok here...")]
        public string ExtractResponseMessage(string responseText, bool usingFunctions, bool retrieveResponseFromToolCalls, ref int tokensConsumed)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("responseText", responseText);
            var response = JObject.Parse(responseText);
            // Token usage is read before the message is picked, so a reply without
            // "usage.total_tokens" throws even when the message itself is present.
            tokensConsumed = response["usage"]["total_tokens"].Value<int>();
            if (usingFunctions)
            {
                if(retrieveResponseFromToolCalls)
                {
                    // A reply lacking tool_calls fails explicitly here, while the function_call
                    // and content branches below are not checked and fail on a missing key
                    // instead.
                    if (response["choices"][0]["message"]["tool_calls"] != null)
                    {
                        // Only the first choice and its first tool call are read; further tool
                        // calls in the same message are ignored.
                        responseText = response["choices"][0]["message"]["tool_calls"][0]["function"]["arguments"].ToString();
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.UnSpecifiedGenericSystemError);
                    }
                }
                else
                {
                    responseText = response["choices"][0]["message"]["function_call"]["arguments"].ToString();
                }
            }
            else
            {
                responseText = response["choices"][0]["message"]["content"].ToString();
            }

            return responseText;
        }

        /// <summary>
        /// This method will truncate item names before upsert 
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
        public string TruncateItemNameToMaxLength(string itemName, int maxLength)
        {
            // A null, empty or short enough name comes back unchanged.
            if (!string.IsNullOrEmpty(itemName) && itemName.Length > maxLength)
            {
                //truncate names at word boundaries not arbitrarily
                int index = itemName.LastIndexOf(" ", StringComparison.OrdinalIgnoreCase);
                // The cut is made at the last space in the whole name, not the last one within
                // maxLength, so each recursive pass drops one trailing word. For "Approve purchase
                // order request" with maxLength 20 it goes to "Approve purchase order" (22), then
                // "Approve purchase" (16).
                if (index > 0)
                {
                    itemName = itemName.Substring(0, index);
                }
                else
                {
                    // With no space to cut at, or only a leading one, the name is cut to maxLength
                    // - 1 characters, so the result is one shorter than the limit.
                    itemName = itemName.Substring(0, maxLength - 1);
                }
                itemName = itemName.Trim();
                // Recursion repeats the cut until the trimmed name fits; each pass shortens the
                // string, so it ends.
                itemName = TruncateItemNameToMaxLength(itemName, maxLength);
            }
            return itemName;
        }

        /// <summary>
        /// This method updates the endpoints in the response (function enabled process model generation)  
        /// </summary>
        /// <param name="responseText">response text</param>
        /// <returns>minified json response</returns>
        private string UpdateEndpointsInFunctionResponse(string responseText)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("responseText", responseText);
            JObject gpt3Response;
            try
            {
                gpt3Response = JObject.Parse(responseText);
            }
            catch (JsonReaderException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnSpecifiedGenericSystemError);
            }

            var steps = new JArray();
            // Each step must have a "nextsteps" entry that is either one object or an array; a
            // missing entry or any other kind makes the cast or the sanitizing fail.
            foreach (JToken gpt3Step in gpt3Response["steps"].ToArray())
            {
                JArray nextSteps = new JArray();
                // A single object is wrapped in an array so that SanitizeProcessSteps always
                // receives an array.
                if (gpt3Step["nextsteps"] is JObject)
                    nextSteps.Add(gpt3Step["nextsteps"]);
                else
                    nextSteps = (JArray)gpt3Step["nextsteps"];

                gpt3Step["nextsteps"] = SanitizeProcessSteps(nextSteps);
                steps.Add(gpt3Step);
            }
            // The rebuilt array replaces "steps" as a whole, keeping the order of the reply.
            gpt3Response["steps"] = steps;
            return MinifyJson(gpt3Response.ToString());
        }


        /// <summary>
        /// This method sanitizes the process steps: common script formatting issues
        /// 1. When there are 0 nextsteps the AI creates an empty object {} resulting in an error. 
        /// 2. When there is a condition AI sometimes creates 0,0 when it should be -1,-1
        /// 3. When there is no condition and AI sets -1,-1 the step is dropped
        /// </summary>
        /// <param name="nextSteps"></param>
        /// <returns></returns>
        private JArray SanitizeProcessSteps(JArray nextSteps)
        {
            var sanitizedSteps = new JArray();
            foreach (var step in nextSteps)
            {
                if (!step.HasValues)
                    continue;
                // Both paths at 0 replace the whole entry with an AICondition that has empty text
                // and -1 on both paths, dropping the original condition text.
                if (step["truepath"].ToString() == "0" && step["falsepath"].ToString() == "0")
                {
                    var condition = new AICondition();
                    condition.ConditionText = string.Empty;
                    condition.ElseNextNodeId = -1;
                    condition.NextNodeId = -1;
                    sanitizedSteps.Add(JToken.FromObject(condition));
                }
                else if (string.IsNullOrEmpty(step["condition"].ToString()) &&
                    (step["truepath"].ToString() == "-1" && step["falsepath"].ToString() == "-1"))
                {
                     //Steps without a condition and with -1,-1 paths are dropped.
                }
                else
                {
                    sanitizedSteps.Add(step);
                }
            }

            //RTC-238622 Unable to upload due to an error when generating the process steps
            //If there are 0 nextsteps the AI creates an empty object {} resulting in an error.
            if(sanitizedSteps.Count == 0)
            {
                var emptyCondition = new JObject(new JProperty("condition", ""),
                   new JProperty("truepath", -1),
                   new JProperty("falsepath", -1));
                sanitizedSteps.Add(emptyCondition);
            }

            return sanitizedSteps;
        }

        /// <summary>
        /// This method minifies the json
        /// </summary>
        /// <param name="json"></param>
        /// <returns>minified json</returns>
        private string MinifyJson(string json)
        {
            // Parsing and writing back with Formatting.None drops the indentation that
            // JObject.ToString adds.
            var jsonObject = JsonConvert.DeserializeObject(json);
            return JsonConvert.SerializeObject(jsonObject, Newtonsoft.Json.Formatting.None);
        }
    }
}
