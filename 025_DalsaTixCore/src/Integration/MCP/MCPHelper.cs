using System;
using System.Linq;
using System.Net.Http;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.MCP;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Integration.MCP
{
    /// <summary>
    /// Provides helper methods for MCP.
    /// </summary>
    public static class MCPHelper
    {
        /// <summary>
        /// Gets json string from responseText of MCPResponseMessage.
        /// </summary>
        /// <param name="responseText">Text of MCPResponseMessage.</param>
        /// <returns>Json string.</returns>
        /// <exception cref="UserOperationException">Thrown when the format of the response text is invalid.</exception>
        public static string GetJsonStringFromResponse(string responseText)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(responseText), responseText);

            // Handles both a plain JSON body and an event stream, where the JSON sits on a line
            // after a prefix such as "data: ".
            var lines = responseText.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                string jsonCandidate = line.TrimEnd('\r');
                int jsonStartIndex = jsonCandidate.IndexOf("{");
                // Text before the first brace is cut off, e.g. "data: {\"id\":1}" becomes
                // "{\"id\":1}".
                if (jsonStartIndex > 0)
                {
                    jsonCandidate = jsonCandidate.Substring(jsonStartIndex);
                }
                // Only a line that is a complete single-line object counts; the first such line is
                // returned and any later events are ignored.
                if (jsonCandidate.StartsWith("{") && jsonCandidate.EndsWith("}"))
                {
                    return jsonCandidate;
                }
            }


            // Reached when no line holds a whole object, including JSON split over several lines.
            throw ExceptionHandler.CreateUserException(ErrorCode.MCPInvalidResponseTextFormat, null, string.Empty);
        }

        /// <summary>
        /// Converts the JSON tools response from an MCP server into an <see cref="AIFunctionCollection"/> containing the extracted tool definitions.
        /// </summary>
        /// <param name="responseText">JSON response from the MCP server containing the tools data.</param>
        /// <returns>Collection of <see cref="AIFunction"/> instances representing the available tools on the MCP server.</returns>
        public static AIFunctionCollection ConvertToolsJsonToAIFunctionCollection(string responseText)
        {
            ArgumentValidator.ValidateForNotNull(nameof(responseText), responseText);

            responseText = GetJsonStringFromResponse(responseText);
            JObject mcpToolsResponseJson = JObject.Parse(responseText);
            // A response without result.tools, such as an error reply, gives an empty collection
            // instead of an exception.
            JArray mcpToolsArray = mcpToolsResponseJson.SelectToken("result.tools") as JArray;

            AIFunctionCollection aIFunctionCollection = new AIFunctionCollection();

            if (mcpToolsArray == null)
            {
                return aIFunctionCollection;
            }

            foreach (JToken mcpTool in mcpToolsArray)
            {
                string name = mcpTool["name"]?.ToString();
                string description = mcpTool["description"]?.ToString();
                JObject parametersJson = mcpTool["inputSchema"] as JObject;

                // Entries without a name, description or object inputSchema are skipped silently.
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(description) && parametersJson != null)
                {
                    aIFunctionCollection.Add(new AIFunction(name, description, parametersJson));
                }
            }
            return aIFunctionCollection;
        }

        /// <summary>
        /// Get first text from "result" in an MCPResponseMessage.
        /// </summary>
        /// <param name="responseText">Text of MCPResponseMessage.</param>
        /// <param name="mcpOutputMessage">MCPResponseMessage used as output for the result.</param>
        public static void GetToolExecutionResult(string responseText, MCPResponseMessage mcpOutputMessage)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(responseText), responseText);
            ArgumentValidator.ValidateForNotNull(nameof(mcpOutputMessage), mcpOutputMessage);

            string jsonString = GetJsonStringFromResponse(responseText);

            JObject mcpResponseJson = JObject.Parse(jsonString);
            // The whole "result" object is returned as JSON text, not only its first content text.
            string resultText = mcpResponseJson["result"]?.ToString();

            // When "result" is absent the output keeps its previous value, which is null for a new
            // message.
            if (!string.IsNullOrEmpty(resultText))
            {
                mcpOutputMessage.ToolExecutionResult = resultText;
            }

        }

        /// <summary>
        /// Get results "code" and "message" from "error" in an MCPResponseMessage.
        /// </summary>
        /// <param name="responseText">Text of MCPResponseMessage.</param>
        /// <param name="mcpOutputMessage">MCPResponseMessage used as output for the errors.</param>
        /// <returns>Indicates if specific error message was found in text.</returns>
        public static bool GetProtocolErrorDetails(string responseText, MCPResponseMessage mcpOutputMessage)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(responseText), responseText);
            ArgumentValidator.ValidateForNotNull(nameof(mcpOutputMessage), mcpOutputMessage);

            bool HasFoundSpecificError = false;
            string jsonString = GetJsonStringFromResponse(responseText);

            JObject mcpResponseJson = JObject.Parse(jsonString);
            // Both code and message must be present for the error to count; one alone is ignored.
            string? errorCode = mcpResponseJson["error"]?["code"]?.ToString();
            string? errorMessage = mcpResponseJson["error"]?["message"]?.ToString();
            if (!string.IsNullOrEmpty(errorCode) && !string.IsNullOrEmpty(errorMessage))
            {
                // A non-numeric code is stored as 0 while the message is still kept.
                mcpOutputMessage.ErrorCode = int.TryParse(errorCode, out var code) ? code : 0;
                mcpOutputMessage.ErrorMessage = errorMessage;
                HasFoundSpecificError = true;

            }
            return HasFoundSpecificError;
        }
        /// <summary>
        /// Get results "isToolError" and "ToolErrorMessage" from "isError" and "text" in MCPResponseMessage.
        /// </summary>
        /// <param name="responseText">Text of MCPResponseMessage.</param>
        /// <param name="mcpOutputMessage">MCPResponseMessage used as output for the tool errors.</param>
        /// <returns>Indicates if specific tool error message was found in text.</returns>
        public static bool GetToolExecutionErrorDetails(string responseText, MCPResponseMessage mcpOutputMessage)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(responseText), responseText);
            ArgumentValidator.ValidateForNotNull(nameof(mcpOutputMessage), mcpOutputMessage);

            bool HasFoundSpecificError = false;
            string jsonString = GetJsonStringFromResponse(responseText);

            JObject mcpResponseJson = JObject.Parse(jsonString);
            // Only an explicit isError true counts; a missing flag is read as false.
            bool isError = mcpResponseJson["result"]?["isError"]?.Value<bool>() ?? false;
            // Only the first content item's text is used as the tool error message.
            string? toolErrorMessage = mcpResponseJson["result"]?["content"]?[0]?["text"]?.ToString();
            if (isError && !string.IsNullOrEmpty(toolErrorMessage))
            {
                mcpOutputMessage.IsToolError = isError;
                mcpOutputMessage.ToolErrorMessage = toolErrorMessage;
                HasFoundSpecificError = true;

            }
            return HasFoundSpecificError;
        }
    }
}
