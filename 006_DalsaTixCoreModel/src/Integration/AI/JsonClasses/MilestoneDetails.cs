/*
 * JSON shape for one case milestone: its name with target and actual dates, both kept as strings
 * rather than parsed dates.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class MilestoneDetails
    {
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("TargetDate")]
        public string TargetDate { get; set; }
        [JsonProperty("ActualDate")]
        public string ActualDate { get; set; }
    }
}
