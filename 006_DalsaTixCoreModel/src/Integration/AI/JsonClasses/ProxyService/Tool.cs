using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// A tool offered to the AI; only Type carries a DataMember, so data-contract serialisation
    /// skips Function.
    /// </summary>
    [DataContract(Name = "Tool")]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Tool
    {
        /// <summary>
        /// Gets or sets the tool type.
        /// </summary> 
        [DataMember(Name = "Type")]
        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the function.
        /// </summary> 
        [JsonProperty(PropertyName = "Function")]
        public Function Function { get; set; }
    }
}
