/*
 * JSON shape holding a prompt run's ResultId, which the constructor sets to an empty string so a
 * fresh instance has no null id.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ExecutePromptAsyncOutput
    {
        public ExecutePromptAsyncOutput()
        {
            ResultId = string.Empty;
        }

        [JsonProperty("ResultId")]
        public string ResultId { get; set; }
    }
}
