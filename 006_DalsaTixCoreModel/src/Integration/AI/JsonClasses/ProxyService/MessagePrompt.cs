using Newtonsoft.Json;

using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// One chat message; text can be in Content, in ContentCollection parts, or in both.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class MessagePrompt
    {
        /// <summary>
        /// Gets or sets the message role (e.g. user, system,  or assistant).
        /// </summary> 
        [JsonProperty("Role")]
        public string Role { get; set; }

        /// <summary>
        /// Gets or sets the message text within this prompt.
        /// </summary> 
        [JsonProperty("Content")]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the message contents within this prompt.
        /// </summary> 
        [JsonProperty("ContentCollection")]
        public MessagePromptContentCollection ContentCollection  { get; set; }

        /// <summary>
        /// ToolCallId is set on a tool reply to match the ToolId of the call it answers.
        /// </summary>
        [JsonProperty("ToolCallId")]
        public string ToolCallId { get; set; }
        /// <summary>
        /// ToolCalls holds the calls an assistant message made, so they can be sent back in the
        /// history.
        /// </summary>
        [JsonProperty("ToolCalls" )]
        public List<ToolCall> ToolCalls { get; set; }
    }
}
