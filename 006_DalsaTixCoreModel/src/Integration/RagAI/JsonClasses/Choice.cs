/*
 * One returned choice with its index and finish reason, plus a message and a delta. Both are
 * RagMessage objects and either may be absent.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Choice
    {
        [JsonProperty("index")]
        public int Index { get; set; }

        [JsonProperty("finish_reason")]
        public string FinishReason { get; set; }

        [JsonProperty("message")]
        public RagMessage Message { get; set; }

        [JsonProperty("delta")]
        public RagMessage Delta { get; set; }
    }
}
