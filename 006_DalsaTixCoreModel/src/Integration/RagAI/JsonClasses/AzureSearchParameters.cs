/*
 * Groups the settings of one search data source: endpoint and index, authentication, query type,
 * field mapping, embedding source, semantic configuration, a filter and retrieval limits.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AzureSearchParameters
    {
        /// <summary>
        /// The three nested objects start non-null, so callers can fill their properties without
        /// creating them. Authentication therefore begins with type api_key.
        /// </summary>
        public AzureSearchParameters()
        {
            this.Authentication = new RagAuthentication();
            this.FieldsMapping = new FieldsMapping();
            this.EmbeddingDependency = new EmbeddingDependency();
        }

        [JsonProperty("endpoint")]
        public string Endpoint { get; set; }


        [JsonProperty("index_name")]
        public string IndexName { get; set; }


        [JsonProperty("authentication")]
        public RagAuthentication Authentication { get; set; }


        [JsonProperty("query_type")]
        public string QueryType { get; set; }


        [JsonProperty("fields_mapping")]
        public FieldsMapping FieldsMapping { get; set; }


        [JsonProperty("embedding_dependency")]
        public EmbeddingDependency EmbeddingDependency { get; set; }


        [JsonProperty("semantic_configuration")]
        public string SemanticConfiguration { get; set; }


        /// <summary>
        /// Strictness, TopNDocuments and InScope are value types, so they hold 0 or false until set
        /// and are never null.
        /// </summary>
        [JsonProperty("strictness")]
        public int Strictness { get; set; }


        [JsonProperty("top_n_documents")]
        public int TopNDocuments { get; set; }


        [JsonProperty("in_scope")]
        public bool InScope { get; set; }


        [JsonProperty("filter")]
        public string Filter { get; set; }
    }
}
