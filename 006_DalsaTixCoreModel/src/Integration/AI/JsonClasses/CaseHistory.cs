/*
 * JSON shape for the history of one process in a case: its name and description plus a collection
 * of per-node NodeHistory entries, which stays null until assigned.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None )]
    public class CaseHistory
    {
        [JsonProperty("ProcessName" )]
        public string ProcessName { get; set; }
        [JsonProperty("ProcessDescription" )]
        public string ProcessDescription { get; set; }
        [JsonProperty("NodesHistory" )]
        public BaseCollection<NodeHistory> NodesHistory { get; set; }
    }
}
