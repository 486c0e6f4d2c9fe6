/*
 * One chat message in wire shape, with role, content parts and tool call fields, named the same
 * for the DataContract serializer and Json.NET.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;

    [DataContract(Name = "MessageFormat")]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIImageGuidancePromptMessage
    {
        /// <summary>
        /// Leaves Content null; serializers use this before filling the properties.
        /// </summary>
        public AIImageGuidancePromptMessage() { }
        /// <summary>
        /// Starts Content as an empty collection so parts can be added right away.
        /// </summary>
        public AIImageGuidancePromptMessage(string role)
        {
            this.Content = new AIImageGuidancePromptMessageContentCollection();
            this.Role = role;
        }

        /// <summary>
        /// Same as the role constructor but also sets ToolCallId; no constructor sets ToolCalls,
        /// which stays null until assigned.
        /// </summary>
        public AIImageGuidancePromptMessage(string role, string toolCallId)
        {
            this.Content = new AIImageGuidancePromptMessageContentCollection();
            this.Role = role;
            this.ToolCallId = toolCallId;
        }

        [DataMember(Name = "role")]
        [JsonProperty(PropertyName = "role")]
        public string Role { get; set; }

        [DataMember(Name = "content")]
        [JsonProperty(PropertyName = "content")]
        public AIImageGuidancePromptMessageContentCollection Content { get; set; }

        [DataMember(Name = "tool_call_id")]
        [JsonProperty(PropertyName = "tool_call_id")]
        public string ToolCallId { get; set; }

        [DataMember(Name = "tool_calls")]
        [JsonProperty(PropertyName = "tool_calls")]
        public List<OpenAIResponseToolCall> ToolCalls { get; set; }
    }
}
