/*
 * One message in a response: its role, text content, an end-of-turn flag and an optional
 * RagContext that holds citations.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class RagMessage
    {
        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }


        [JsonProperty("end_turn")]
        public bool EndTurn { get; set; }

        [JsonProperty("context")]
        public RagContext Context { get; set; }
    }
}
