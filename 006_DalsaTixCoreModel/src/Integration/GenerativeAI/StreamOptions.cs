/*
 * Holds the include_usage flag that OpenAISeedInput sets to true for streaming requests.
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class StreamOptions
    {
        [JsonProperty(PropertyName = "include_usage")]
        public bool IncludeUsage { get; set; }
    }
}
