using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// A word of a page, its outline and recognition confidence.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Word
    {
        public Word()
        {
            polygon = new List<double>();
        }

        [JsonProperty("content")]
        public string content { get; set; }

        [JsonProperty("polygon")]
        public List<double> polygon { get; set; }

        [JsonProperty("confidence")]
        public double confidence { get; set; }

        [JsonProperty("span")]
        public Span span { get; set; }
    }
}
