using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// Semantic ranking settings of a search index: its name and prioritized fields.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class SemanticConfig
    {
        public SemanticConfig()
        {
            PrioritizedFields = new SemanticPrioritizedFields();
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("prioritizedFields")]
        public SemanticPrioritizedFields PrioritizedFields { get; set; }
    }

    /// <summary>
    /// The fields semantic ranking looks at: a title field, content fields and keyword fields.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class SemanticPrioritizedFields
    {
        public SemanticPrioritizedFields()
        {
            PrioritizedContentFields = new List<PrioritizedContentField>();
            PrioritizedKeywordsFields = new List<PrioritizedKeywordsField>();
        }

        [JsonProperty("titleField")]
        public PrioritizedContentField TitleField { get; set; }

        [JsonProperty("prioritizedContentFields")]
        public List<PrioritizedContentField> PrioritizedContentFields { get; set; }

        [JsonProperty("prioritizedKeywordsFields")]
        public List<PrioritizedKeywordsField> PrioritizedKeywordsFields { get; set; }
    }

    /// <summary>
    /// A field of the index that semantic ranking reads as content (or as the title).
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class PrioritizedContentField
    {
        [JsonProperty("fieldName")]
        public string FieldName { get; set; }
    }

    /// <summary>
    /// A field of the index that semantic ranking reads as keywords.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class PrioritizedKeywordsField
    {
        [JsonProperty("fieldName")]
        public string FieldName { get; set; }
    }
}
