using System.Globalization;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Model defining property information for a document object
    /// </summary>
    [DataContract]
    public class DocumentTypeIdentity
    {
        /// <summary>
        /// Gets or Sets Id of the document type
        /// </summary>
        [DataMember]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or Sets Name of the document type
        /// </summary>
        [DataMember]
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Writes information about object in a readable format
        /// Overriden base class method
        /// </summary>
        /// <returns>String with object information in a readable format</returns>
        public override string ToString()
        {
            // The invariant culture keeps the text the same on every server locale; null Id or
            // Name shows as empty.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }
    }
}
