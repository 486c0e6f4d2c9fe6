/*
 * One hit from an index search. It holds the search score, kept as text, and the unique id of the
 * matched entry.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class DocumentChunk
    {

        /// <summary>
        /// Gets or sets the search score
        /// </summary>
        [JsonProperty("@search.score")]
        public string Score { get; set; }

        [JsonProperty("TA_SYSTEM_Unique_Id")]
        public string UniqueId { get; set; }
    }
}
