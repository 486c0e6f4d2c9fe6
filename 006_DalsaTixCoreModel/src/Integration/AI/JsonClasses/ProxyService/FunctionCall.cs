namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    using Newtonsoft.Json;

    /// <summary>
    /// a call to a function.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class FunctionCall
    {
        /// <summary>
        /// Gets or sets  the name of the function to call. 
        /// </summary>
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets  the arguments of the function to call. 
        /// </summary>
        [JsonProperty(PropertyName = "Arguments")]
        public string Arguments { get; set; }
    }
}
