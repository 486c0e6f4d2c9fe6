/*
 * Describes one data source entry of a search request: a type string plus its connection and
 * retrieval parameters.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
 [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
 public class AzureRagDataSource
    {
        /// <summary>
        /// Parameters starts non-null so callers can set nested values directly.
        /// </summary>
        public AzureRagDataSource()
        {
            Parameters = new AzureSearchParameters();
        }

        [JsonProperty("type")]
        public string Type { get; set; }


        [JsonProperty("parameters")]
        public AzureSearchParameters Parameters { get; set; }
    }
}
