/*
 * Json.NET shape pairing a name ("jsonObjectName") with a raw, untyped JObject ("jsonObject") that
 * is never bound to a typed class here.
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class AIDataModel
    {
        [JsonProperty(PropertyName = "jsonObjectName")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "jsonObject")]
        public JObject DataModelJson { get; set; }
    }
}
