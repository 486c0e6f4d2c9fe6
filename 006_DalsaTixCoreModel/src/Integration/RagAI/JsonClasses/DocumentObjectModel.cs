/*
 * Mirrors the result of a document layout analysis. It holds the full text and its format, the
 * pages, tables, paragraphs, styles, sections and figures found, the version and model
 * identifiers, and a document name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class DocumentObjectModel
    {
        /// <summary>
        /// All six lists start empty. A payload missing any of them therefore leaves an empty list,
        /// and code can iterate without null checks. An explicit JSON null would still replace the
        /// list.
        /// </summary>
        public DocumentObjectModel()
        {
            pages = new List<Page>();
            tables = new List<Table>();
            paragraphs = new List<Paragraph>();
            styles = new List<Style>();
            sections = new List<Section>();
            figures = new List<Figure>();
        }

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

        [JsonProperty("document_name")]
        public string document_name { get; set; }

        [JsonProperty("figures")]
        public List<Figure> figures { get; set; }
    }
}
