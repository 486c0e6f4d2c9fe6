/*
 * Describes one figure found by document analysis. It holds the figure's id, the page regions it
 * covers, its spans and references to its elements. Each list starts empty, so a figure without
 * regions or elements still gives empty lists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Figure    {
        public Figure()
        {
            boundingRegions = new List<BoundingRegion>();
            spans = new List<Span>();
            elements = new List<string>();
        }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("boundingRegions")]
        public List<BoundingRegion> boundingRegions { get; set; }

        [JsonProperty("spans")]
        public List<Span> spans { get; set; }

        [JsonProperty("elements")]
        public List<string> elements { get; set; }
    }
}
