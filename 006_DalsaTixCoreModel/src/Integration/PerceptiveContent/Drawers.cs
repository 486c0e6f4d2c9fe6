using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Model defining the response from perceptive content server while getting all drawers
    /// </summary>
    public class Drawers
    {
        /// <summary>
        /// Gets or sets the drawers.
        /// </summary>
        [JsonProperty("drawers")]
        public DrawerCollection AllDrawers { get; set; }
    }

}
