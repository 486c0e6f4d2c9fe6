/*
 * Describes one analyzed page: its number, rotation angle, width and height with their unit, and
 * the words, lines, spans and selection marks found on it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Page
    {
        /// <summary>
        /// Each list starts empty, so a page with no words or marks still gives empty lists.
        /// </summary>
        public Page()
        {
            words = new List<Word>();
            lines = new List<Line>();
            spans = new List<Span>();
            selectionMarks = new List<SelectionMark>();
        }

        /// <summary>
        /// pageNumber is a double here but an int in BoundingRegion, so comparing the two needs a
        /// conversion.
        /// </summary>
        [JsonProperty("pageNumber")]
        public double pageNumber { get; set; }

        [JsonProperty("angle")]
        public double angle { get; set; }

        [JsonProperty("width")]
        public double width { get; set; }

        [JsonProperty("height")]
        public double height { get; set; }

        [JsonProperty("unit")]
        public string unit { get; set; }

        [JsonProperty("words")]
        public List<Word> words { get; set; }

        [JsonProperty("lines")]
        public List<Line> lines { get; set; }

        [JsonProperty("spans")]
        public List<Span> spans { get; set; }

        [JsonProperty("selectionMarks")]
        public List<SelectionMark> selectionMarks { get; set; }
    }
}
