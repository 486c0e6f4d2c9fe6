using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// The definition of a knowledge base search index: its fields, vector search settings and
    /// optional semantic ranking settings.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class RagSearchIndex
    {
        public RagSearchIndex()
        {
            Fields = new List<Field>();
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("fields")]
        public List<Field> Fields { get; set; }

        [JsonProperty("vectorSearch")]
        public VectorSearchConfiguration VectorSearch { get; set; }

        [JsonProperty("semantic")]
        public SemanticSettings Semantic { get; set; }
    }

    /// <summary>
    /// The semantic ranking configurations of a search index.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class SemanticSettings
    {
        public SemanticSettings()
        {
            Configurations = new List<SemanticConfig>();
        }

        [JsonProperty("configurations")]
        public List<SemanticConfig> Configurations { get; set; }
    }
}
