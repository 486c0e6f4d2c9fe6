/*
 * Holds the context returned with a message: its citations and an intent string. Neither is
 * created by default, so both may be null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class RagContext
    {
        [JsonProperty("citations")]
        public List<Citation> Citations { get; set; }

        [JsonProperty("intent")]
        public string Intent { get; set; }
    }
}
