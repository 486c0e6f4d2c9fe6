namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains information about the response returned along with package id and message
    /// </summary>
    [DataContract]
    public class RestResponse
    {
        /// <summary>
        /// Gets or sets package id.
        /// </summary>
        [DataMember(Name = "id", IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets message
        /// </summary>
        [DataMember(Name = "message", IsRequired = false)]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets value to indicate if the request is successful or not.
        /// </summary>
        public bool Success { get; set; }
    }
}
