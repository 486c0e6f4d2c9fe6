/*
 * One text line on an analyzed page: its content, a polygon of flat coordinates and the spans it
 * covers. Both lists start empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Line
    {
        public Line()
        {
            polygon = new List<double>();
            spans = new List<Span>();
        }

        [JsonProperty("content")]
        public string content { get; set; }

        [JsonProperty("polygon")]
        public List<double> polygon { get; set; }

        [JsonProperty("spans")]
        public List<Span> spans { get; set; }
    }
}
