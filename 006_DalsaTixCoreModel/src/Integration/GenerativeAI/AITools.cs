/*
 * One tools entry pairing a type string with an AIFunction; as in AIToolChoice, Function is
 * written only by Json.NET, not by DataContract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;

    [DataContract(Name = "Tools")]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AITools
    {
        [DataMember(Name = "type")]
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "function")]
        public AIFunction Function { get; set; }
    }
}
