/*
 * Holds a document-analysis result as JSON: the full text and format plus lists of pages, tables,
 * paragraphs, styles and sections, and the document's name. Newtonsoft maps each property from the
 * key in its JsonProperty attribute, so renaming a C# property leaves the JSON keys unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// With TypeNameHandling.None for items, no $type metadata is read or written for list
    /// elements, so each list is built from its declared element type.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class MarkedDownData
    {
        [JsonProperty("apiVersion")]
        public string apiVersion { get; set; }

        [JsonProperty("modelId")]
        public string modelId { get; set; }

        [JsonProperty("stringIndexType")]
        public string stringIndexType { get; set; }

        [JsonProperty("content")]
        public string content { get; set; }

        [JsonProperty("pages")]
        public List<Page> pages { get; set; }

        [JsonProperty("tables")]
        public List<Table> tables { get; set; }

        [JsonProperty("paragraphs")]
        public List<Paragraph> paragraphs { get; set; }

        [JsonProperty("styles")]
        public List<Style> styles { get; set; }

        [JsonProperty("contentFormat")]
        public string contentFormat { get; set; }

        [JsonProperty("sections")]
        public List<Section> sections { get; set; }

        /// <summary>
        /// This key is snake_case, unlike the camelCase keys above.
        /// </summary>
        [JsonProperty("document_name")]
        public string document_name { get; set; }
    }
}
