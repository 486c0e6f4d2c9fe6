/*
 * Holds one function name, which both the data contract serializer and Json.NET read and write
 * under the key "name".
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIFunctionCall")]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIFunctionCall
    {
        [DataMember(Name = "name")]
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }      
       
        /// <summary>
        /// Leaves Name null until it is set.
        /// </summary>
        public AIFunctionCall() { }

        public AIFunctionCall(string name)
        {
            Name = name;
        }
    }
}
