/*
 * JSON shape for one fired event, holding its name, its source and the time it fired, the time
 * carried as a string.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class EventDetails
    {
        [JsonProperty("Name")]
        public string Name { get; set; }

       

        [JsonProperty("Source")]
        public string Source { get; set; }

        [JsonProperty("EventFiredOn")]
        public string EventFiredOn { get; set; }

       


    }
}
