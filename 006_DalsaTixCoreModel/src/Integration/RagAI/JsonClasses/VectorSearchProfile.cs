using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// A vector search profile of a search index: its name and the algorithm it uses.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class VectorSearchProfile
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("algorithm")]
        public string Algorithm { get; set; }
    }
}
