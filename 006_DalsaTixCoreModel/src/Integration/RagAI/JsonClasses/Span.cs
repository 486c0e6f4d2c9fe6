using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// A stretch of the analyzed content: start offset and length in characters.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Span
    {
        [JsonProperty("offset")]
        public int offset { get; set; }

        [JsonProperty("length")]
        public int length { get; set; }
    }
}
