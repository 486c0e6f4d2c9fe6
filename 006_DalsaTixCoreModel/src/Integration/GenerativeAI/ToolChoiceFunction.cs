/*
 * Names the function inside a tool choice, written as "name" by both the DataContract serializer
 * and Json.NET.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;

    [DataContract(Name = "ToolChoiceFunction")]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ToolChoiceFunction
    {
        [DataMember(Name = "name")]
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
