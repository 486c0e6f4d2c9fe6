/*
 * One section of an analyzed document: the spans it covers and string references to its elements.
 * Both lists start empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Section
    {
        public Section()
        {
            spans = new List<Span>();
            elements = new List<string>();
        }

        [JsonProperty("spans")]
        public List<Span> spans { get; set; }

        [JsonProperty("elements")]
        public List<string> elements { get; set; }
    }
}
