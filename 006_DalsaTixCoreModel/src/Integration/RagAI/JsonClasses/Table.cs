using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// A table found in the document; its cells, where it stands and the content it covers.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Table
    {
        public Table()
        {
            cells = new List<Cell>();
            boundingRegions = new List<BoundingRegion>();
            spans = new List<Span>();
        }

        [JsonProperty("rowCount")]
        public int rowCount { get; set; }

        [JsonProperty("columnCount")]
        public int columnCount { get; set; }

        [JsonProperty("cells")]
        public List<Cell> cells { get; set; }

        [JsonProperty("boundingRegions")]
        public List<BoundingRegion> boundingRegions { get; set; }

        [JsonProperty("spans")]
        public List<Span> spans { get; set; }
    }
}
