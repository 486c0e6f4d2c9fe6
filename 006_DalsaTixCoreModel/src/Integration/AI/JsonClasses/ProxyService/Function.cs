using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// A function that the AI may call, described by name, description and a JSON schema string.
    /// </summary>
    [DataContract(Name = "Function")]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Function
    {
        /// <summary>
        /// Create a new instance of this object.       
        /// </summary>
        public Function()
        {

        }
        /// <summary>
        /// Create a new instance of this object.       
        /// </summary>
        /// <param name="name">Function name.</param>
        /// <param name="description">Function properties description.</param>
        /// <param name="parameters">Function parameters as json string.</param>

        public Function(string name, string description, string parameters )
        {
            // All three values are stored as given, with no check for null or empty.
            Name = name;
            Description = description;
            // The parameters are kept as raw JSON text, not as a parsed object, so a bad schema is
            // only caught by whatever reads it.
            ParametersJson = parameters;
        }

        /// <summary>
        /// Gets or sets function name.
        /// </summary> 
        [DataMember(Name = "Name")]
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets function properties description.
        /// </summary>
        [DataMember(Name = "Description")]
        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }


        /// <summary>
        /// Gets or sets Parameters as json string..
        /// </summary>
        [DataMember(Name = "ParametersJson")]
        [JsonProperty(PropertyName = "ParametersJson")]
        public string ParametersJson { get; set; }
    }
}
