/*
 * JSON output carrying a single ApiKey string.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class GenerateKeyOutput
    {
        [JsonProperty("ApiKey")]
        public string ApiKey { get; set; }

    }
}
