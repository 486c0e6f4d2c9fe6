/*
 * A selection mark found on a page, with its state, polygon, confidence and the single span it
 * covers. The constructor creates an empty polygon list and a new Span, so span is non-null until
 * replaced.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class SelectionMark
    {
        public SelectionMark()
        {
            polygon = new List<double>();
            span = new Span();
        }
        [JsonProperty("state")]
        public string state { get; set; }

        [JsonProperty("polygon")]
        public List<double> polygon { get; set; }

        [JsonProperty("confidence")]
        public double confidence { get; set; }

        [JsonProperty("span")]
        public Span span { get; set; }
    }
}
