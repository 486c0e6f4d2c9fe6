/*
 * Carries the parameters of a direct index search: query type, search text, semantic
 * configuration, selected fields, a filter, a request for the match count, and paging through Top
 * and Skip.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AzureRagSearchQuery
    {
        [JsonProperty("queryType")]
        public string QueryType { get; set; }

        [JsonProperty("search")]
        public string Search { get; set; }

        [JsonProperty("semanticConfiguration")]
        public string SemanticConfiguration { get; set; }

        [JsonProperty("select")]
        public string Select { get; set; }

        [JsonProperty("count")]
        public bool Count { get; set; }

        [JsonProperty("filter")]
        public string Filter { get; set; }

        /// <summary>
        /// Top and Skip page through hits. For example, Top 10 with Skip 20 asks for matches 21 to
        /// 30.
        /// </summary>
        [JsonProperty("top")]
        public int Top { get; set; }

        [JsonProperty("skip")]
        public int Skip { get; set; }
    }
}
