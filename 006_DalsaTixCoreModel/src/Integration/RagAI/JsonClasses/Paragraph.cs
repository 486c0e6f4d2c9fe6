/*
 * One analyzed paragraph with its text, an optional role, its spans, its page regions and an
 * integer Id. Both lists start empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// Represents a Paragraph
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Paragraph
    {
        public Paragraph()
        {
            spans = new List<Span>();
            boundingRegions = new List<BoundingRegion>();
        }
        [JsonProperty("spans")]
        public List<Span> spans { get; set; }

        [JsonProperty("boundingRegions")]
        public List<BoundingRegion> boundingRegions { get; set; }

        [JsonProperty("role")]
        public string role { get; set; }

        [JsonProperty("content")]
        public string content { get; set; }

        /// <summary>
        /// Id is an int, so it is 0 when the payload has none. Paragraphs without an id all share
        /// 0.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
