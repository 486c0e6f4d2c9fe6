using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Information about the GIT Repo
    /// </summary>
    [DataContract]
    public class GITRepositoryInfo
    {
        /// <summary>
        /// Bound to the JSON key "size" so Newtonsoft.Json can read it.
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "size")]
        public int Size { get; set; }
    }
}
