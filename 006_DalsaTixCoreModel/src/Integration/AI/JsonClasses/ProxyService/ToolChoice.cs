using Newtonsoft.Json;
using System;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// Names the one function the AI is asked to call.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ToolChoice
    {
        /// <summary>
        /// Gets or sets the tool type. Should be set to function
        /// </summary> 
        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the function name.
        /// </summary> 
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
      
    }
}
