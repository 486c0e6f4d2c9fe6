/*
 * Defines one field of a search index schema: its name, data type, capability flags, analyzer and
 * optional vector settings.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Field
    {
        public Field()
        {
            Initialise();
        }

        public Field(string name)
        {
            Initialise();
            Name = name;
        }

        /// <summary>
        /// Both constructors run this to give a searchable, filterable, retrievable string field
        /// that uses the standard Lucene analyzer and is not sortable, facetable or a key. Because
        /// the method is public, calling it later resets those eight properties. It leaves Name,
        /// Dimensions and VectorSearchProfile unchanged.
        /// </summary>
        public void Initialise()
        {
            Type = "Edm.String";
            Searchable = true;
            Filterable = true;
            Sortable = false;
            Facetable = false;
            Key = false;
            Retrievable = true;
            Analyzer = "standard.lucene";
        }

        [JsonProperty("name")]
        public string Name { set; get; }


        [JsonProperty("type")]
        public string Type { set; get; }


        [JsonProperty("searchable")]
        public bool Searchable { set; get; }


        [JsonProperty("filterable")]
        public bool Filterable { set; get; }


        [JsonProperty("sortable")]
        public bool Sortable { set; get; }


        [JsonProperty("facetable")]
        public bool Facetable { set; get; }


        /// <summary>
        /// Key starts false, so the field that identifies documents must have it set explicitly.
        /// </summary>
        [JsonProperty("key")]
        public bool Key { set; get; }

        [JsonProperty("retrievable")]
        public bool Retrievable { set; get; }


        [JsonProperty("analyzer")]
        public string Analyzer { set; get; }

        /// <summary>
        /// Dimensions and VectorSearchProfile have no defaults and stay null unless set.
        /// </summary>
        [JsonProperty("dimensions")]
        public string Dimensions { set; get; }

        [JsonProperty("vectorSearchProfile")]
        public string VectorSearchProfile { get; set; }
    }
}
