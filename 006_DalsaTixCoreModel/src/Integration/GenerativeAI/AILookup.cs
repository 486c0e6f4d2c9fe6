/*
 * Json.NET shape for a lookup: a name, its items as an untyped JArray whose entries are not
 * checked here, and a default item string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    public class AILookup
    {
        [JsonProperty(PropertyName = "lookupname")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "lookupitems")]
        public JArray LookupItems { get; set; }

        [JsonProperty(PropertyName = "default")]
        public string DefaultItem { get; set; }
    }
}
