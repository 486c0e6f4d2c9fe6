/*
 * Describes one callable function by name, description and parameters, under the same lower-case
 * names for the DataContract serializer and Json.NET; OpenAISeedInput wraps each one in an AITools
 * entry.
 */
using DalsaTix.Core.Model.Activities;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    [DataContract(Name = "AIFunction")]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIFunction
    {
        [DataMember(Name = "name")]
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Kept as a raw JObject and passed through unchanged, so its inner structure is not
        /// checked here.
        /// </summary>
        [DataMember(Name = "parameters")]
        [JsonProperty(PropertyName = "parameters")]
        public JObject Parameters { get; set; }

        /// <summary>
        /// Lets serializers create an empty instance before filling the properties.
        /// </summary>
        public AIFunction()
        { }

        public AIFunction(string name, string description, JObject parameters)
        {
            this.Name = name;
            this.Description = description;
            this.Parameters = parameters;
        }
    }
}
