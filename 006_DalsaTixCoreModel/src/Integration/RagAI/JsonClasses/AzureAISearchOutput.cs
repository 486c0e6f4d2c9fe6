/*
 * Receives a chat-completion style answer from the retrieval-augmented call: the id, model and
 * creation value, the returned choices with their messages, token usage and a total time in
 * seconds.
 */
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AzureAISearchOutput
    {
        [JsonProperty("id")]
        public string id { get; set; }

        [JsonProperty("model")]
        public string model { get; set; }

        [JsonProperty("created")]
        public int created { get; set; }

        [JsonProperty("@object")]
        public string ObjectData { get; set; }

        [JsonProperty("choices")]
        public List<Choice> Choices { get; set; }

        [JsonProperty("usage")]
        public Usage Usage { get; set; }

        [JsonProperty("TotalTimeInSeconds")]
        public double TotalTimeInSeconds { get; set; }

        /// <summary>
        /// In Newtonsoft.Json, JsonIgnore outranks JsonProperty, so this list is never written to
        /// or read from JSON by that serializer and has to be set in code.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        [JsonProperty("ToolCalls")]
        [IgnoreDataMember]
        public List<DalsaTix.Core.Model.Integration.GenerativeAI.OpenAIResponseToolCall> ToolCalls { get; set; }
    }
}
