/*
 * Describes one table cell from document analysis: its kind, row and column index, text, page
 * regions, spans, element references and an optional row span. All three lists start empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Cell
    {
        public Cell()
        {
            boundingRegions = new List<BoundingRegion>();
            spans = new List<Span>();
            elements = new List<string>();
        }

        [JsonProperty("kind")]
        public string kind { get; set; }

        [JsonProperty("rowIndex")]
        public int rowIndex { get; set; }

        [JsonProperty("columnIndex")]
        public int columnIndex { get; set; }

        /// <summary>
        /// The members from here on have no JsonProperty attribute, so Newtonsoft.Json matches them
        /// by their own names. rowSpan stays null when the payload omits it.
        /// </summary>
        public string content { get; set; }

        public List<BoundingRegion> boundingRegions { get; set; }

        public List<Span> spans { get; set; }

        public List<string> elements { get; set; }

        public int? rowSpan { get; set; }
    }
}
