/*
 * JSON shape for one step in a process history: the node's name and description, who performed it,
 * when, and the time spent, all as strings.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class NodeHistory
    {
        [JsonProperty("NodeName")]
        public string NodeName { get; set; }
        [JsonProperty("NodeDescription")]
        public string NodeDescription { get; set; }
        [JsonProperty("PerformedBy")]
        public string PerformedBy { get; set; }
        [JsonProperty("PerformedOn")]
        public string PerformedOn { get; set; }
        [JsonProperty("TimeSpent")]
        public string TimeSpent { get; set; }

    }
}
