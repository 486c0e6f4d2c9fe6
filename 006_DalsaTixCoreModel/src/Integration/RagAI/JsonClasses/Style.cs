using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// A text style found in the document, e.g. handwriting, and the content it applies to.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Style
    {
        public Style()
        {
            spans = new List<Span>();
        }

        [JsonProperty("isHandwritten")]
        public bool isHandwritten { get; set; }

        [JsonProperty("confidence")]
        public double confidence { get; set; }

        [JsonProperty("spans")]
        public List<Span> spans { get; set; }
    }
}
