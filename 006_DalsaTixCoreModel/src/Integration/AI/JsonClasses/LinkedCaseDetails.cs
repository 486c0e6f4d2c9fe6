/*
 * JSON shape for one linked case, with its reference, process name, process description and the
 * description of the link.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class LinkedCaseDetails
    {
        [JsonProperty("CaseRef")]
        public string CaseRef { get; set; }
        [JsonProperty("ProcessName")]
        public string ProcessName { get; set; }
        /// <summary>
        /// ProcessId is left out of the JSON both ways, so it stays null after deserializing.
        /// </summary>
        [JsonIgnore]
        public string ProcessId { get; set; }
        [JsonProperty("ProcessDescription")]
        public string ProcessDescription { get; set; }
        [JsonProperty("LinkDescription")]
        public string LinkDescription { get; set; }

    }
}
