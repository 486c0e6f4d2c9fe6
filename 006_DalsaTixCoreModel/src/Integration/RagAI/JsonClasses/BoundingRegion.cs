/*
 * Locates an element on a page by its page number and a polygon. The polygon is stored as a flat
 * coordinate list that starts empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class BoundingRegion
    {
        public BoundingRegion()
        {
            polygon = new List<double>();
        }

        [JsonProperty("pageNumber")]
        public int pageNumber { get; set; }

        [JsonProperty("polygon")]
        public List<double> polygon { get; set; }
    }
}
