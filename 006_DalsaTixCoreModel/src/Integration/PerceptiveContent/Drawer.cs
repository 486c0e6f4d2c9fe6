using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Contains the Id of the Drawer and Name of the Drawer.
    /// </summary>
    [DataContract]
    public class Drawer
    {
        /// <summary>
        /// Gets or sets the Id of the drawer.
        /// </summary>
        [DataMember]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the drawer.
        /// </summary>
        [DataMember]
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
