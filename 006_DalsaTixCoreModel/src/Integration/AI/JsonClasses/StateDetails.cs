/*
 * JSON shape for one case state entry: its name, who performed it and when, all as strings.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class StateDetails
    {
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("PerformedBy")]
        public string PerformedBy { get; set; }
        [JsonProperty("PerformedOn")]
        public string PerformedOn { get; set; }
      

    }
}
