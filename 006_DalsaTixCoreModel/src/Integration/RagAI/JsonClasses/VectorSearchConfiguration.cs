using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// The vector search settings of a search index: its profiles and algorithms.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class VectorSearchConfiguration
    {
        public VectorSearchConfiguration()
        {
            Profiles = new List<VectorSearchProfile>();
            Algorithms = new List<VectorSearchAlgorithm>();
        }

        [JsonProperty("profiles")]
        public List<VectorSearchProfile> Profiles { get; set; }

        [JsonProperty("algorithms")]
        public List<VectorSearchAlgorithm> Algorithms { get; set; }
    }
}
