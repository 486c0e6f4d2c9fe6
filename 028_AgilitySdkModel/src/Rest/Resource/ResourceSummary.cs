namespace Agility.Sdk.Model.Rest.Resource
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a DataContract for a Web Service response.
    /// </summary>
    public class ResourceSummary
    {
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
