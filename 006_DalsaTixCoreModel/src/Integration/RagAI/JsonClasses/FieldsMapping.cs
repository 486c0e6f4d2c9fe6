/*
 * Maps index fields onto retrieval roles: which fields supply content and what separator joins
 * them, plus the title, file path, URL and vector fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class FieldsMapping
    {
        /// <summary>
        /// The two lists start empty so that field names can be added directly. The separator and
        /// the single-field names stay null until set.
        /// </summary>
        public FieldsMapping()
        {
            ContentFields = new List<string>();
            VectorFields = new List<string>();
        }

        [JsonProperty("content_fields_separator")]
        public string ContentFieldsSeparator { get; set; }

        [JsonProperty("content_fields")]
        public List<string> ContentFields { set; get; }


        [JsonProperty("title_field")]
        public string TitleField { set; get; }


        [JsonProperty("filepath_field")]
        public string FilePathField { set; get; }


        [JsonProperty("url_field")]
        public string URLField { set; get; }


        [JsonProperty("vector_fields")]
        public List<string> VectorFields { set; get; }
    }
}
