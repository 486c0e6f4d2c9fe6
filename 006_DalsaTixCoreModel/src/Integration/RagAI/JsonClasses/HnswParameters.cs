/*
 * Holds settings for an HNSW vector index, with m defaulting to 4 and cosine as the default
 * metric.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class HnswParameters
    {
        public HnswParameters()
        {
            M = 4;
            Metric = "cosine";
        }

        [JsonProperty("m")]
        public int M { set; get; }


        [JsonProperty("metric")]
        public string Metric { set; get; }

    }
}
