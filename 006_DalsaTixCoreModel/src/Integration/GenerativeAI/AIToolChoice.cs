/*
 * Tool choice object with a type and a named function; only Type is a DataMember, so DataContract
 * serialization drops Function while Json.NET writes both.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;

    [DataContract(Name = "AIToolChoice")]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIToolChoice
    {
        [DataMember(Name = "type")]
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "function")]
        public ToolChoiceFunction Function { get; set; }
    }
}
