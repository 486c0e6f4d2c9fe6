/*
 * One entry of an index batch request: an action key paired with the unique id of the document it
 * targets.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AzureRagDeleteQuery
    {
        [JsonProperty("@search.action")]
        public string SearchAction { get; set; }

        [JsonProperty("TA_SYSTEM_Unique_Id")]
        public string UniqueId { get; set; }
    }
}
