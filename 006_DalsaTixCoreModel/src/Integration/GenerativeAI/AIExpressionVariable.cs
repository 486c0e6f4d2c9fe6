/*
 * Json.NET shape for one variable: id, data type, value and expression, all kept as strings, so no
 * conversion or evaluation happens in this class; TypeNameHandling.None keeps type names out of
 * the JSON for its items.
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Diagnostics.CodeAnalysis;
    using Newtonsoft.Json;

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIExpressionVariable
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "datatype")]
        public string VariableType { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "expression")]
        public string Expression { get; set; }
    }
}
