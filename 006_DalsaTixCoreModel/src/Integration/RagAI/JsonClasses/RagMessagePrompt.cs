/*
 * One message sent in a request: role and content, plus a tool call id and a list of tool calls
 * for function-calling turns. The two tool properties use the same snake-case names for JSON and
 * for data-contract serialization.
 */
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class RagMessagePrompt
    {
        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [DataMember(Name = "tool_call_id")]
        [JsonProperty(PropertyName = "tool_call_id")]
        public string ToolCallId { get; set; }

        [DataMember(Name = "tool_calls")]
        [JsonProperty(PropertyName = "tool_calls")]
        public List<OpenAIResponseToolCall> ToolCalls { get; set; }
    }
}
