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

        /// <summary>
        /// A new index with the system fields, one vector profile and one semantic configuration.
        /// </summary>
        public RagSearchIndex(string name, int dimensions) : this()
        {
            Name = name;
            Fields.Add(new Field("TA_SYSTEM_UNIQUE_ID") { Key = true, Analyzer = null, Searchable = false });
            foreach (string fieldName in new[] { "TA_SYSTEM_CHUNK_TITLE", "TA_SYSTEM_REFERENCE", "TA_SYSTEM_REFERENCE_ID", "TA_SYSTEM_CAPTURE_DOC_ID", "TA_SYSTEM_CHUNK_TEXT", "TA_SYSTEM_CHUNK_COORDINATES" })
            {
                Fields.Add(new Field(fieldName));
            }

            string profileName = name + "_vectorProfile";
            string algorithmName = name + "_algorithm";
            Fields.Add(new Field("TA_SYSTEM_CHUNK_VECTORS") { Type = "Collection(Edm.Single)", Filterable = false, Analyzer = null, Dimensions = dimensions.ToString(System.Globalization.CultureInfo.InvariantCulture), VectorSearchProfile = profileName });
            VectorSearch = new VectorSearchConfiguration();
            VectorSearch.Profiles.Add(new VectorSearchProfile { Name = profileName, Algorithm = algorithmName });
            VectorSearch.Algorithms.Add(new VectorSearchAlgorithm { Name = algorithmName, Kind = "hnsw", HnswParameters = new HnswParameters() });
            SemanticConfig semanticConfig = new SemanticConfig { Name = name + "_semanticConfig" };
            semanticConfig.PrioritizedFields.TitleField = new PrioritizedContentField { FieldName = "TA_SYSTEM_REFERENCE" };
            semanticConfig.PrioritizedFields.PrioritizedContentFields.Add(new PrioritizedContentField { FieldName = "TA_SYSTEM_CHUNK_TEXT" });
            Semantic = new SemanticSettings();
            Semantic.Configurations.Add(semanticConfig);
        }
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
