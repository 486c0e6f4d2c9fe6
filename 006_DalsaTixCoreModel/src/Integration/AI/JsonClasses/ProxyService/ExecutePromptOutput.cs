/*
 * Result of a prompt run: the result text, counts of input, cached input and output tokens, any
 * tool calls and a numeric status. ToolCalls has no initializer, so it is null when absent from
 * the JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ExecutePromptOutput
    {
      

        [JsonProperty("Result")]
        public string Result { get; set; }

        [JsonProperty("InputTokensUsed")]
        public int InputTokensUsed { get; set; }

        [JsonProperty("InputCachedTokensUsed")]
        public int InputCachedTokensUsed { get; set; } 

        [JsonProperty("OutputTokensUsed")]
        public int OutputTokensUsed { get; set; }

        [JsonProperty("ToolCalls" )]
        public List<ToolCall> ToolCalls { get; set; }

        [JsonProperty("ResultStatus")]
        public short ResultStatus { get; set; }
    }
}
