/*
 * JSON shape for one note on a case, holding the resource name, creation time and note text, all
 * as strings.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class NoteDetails
    {
        [JsonProperty("ResourceName")]
        public string ResourceName { get; set; }
        [JsonProperty("CreatedOn")]
        public string CreatedOn { get; set; }
        [JsonProperty("Note")]
        public string Note { get; set; }
    }
}
