/*
 * Names the embedding source used for vector search: its endpoint, authentication and type.
 * Authentication is not created here, so it stays null until set.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class EmbeddingDependency
    {
        [JsonProperty("endpoint")]
        public string EndPoint { get; set; }

        [JsonProperty("authentication")]
        public RagAuthentication Authentication { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
