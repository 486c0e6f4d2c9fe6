namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The security settings for a <see cref="Resource"/>
    /// </summary>
    [DataContract]
    public class ResourceFederatedSecuritySettings
    {
        /// <summary>
        /// The claim rules hash for resource
        /// </summary>
        [DataMember]
        public string ClaimRulesHash { get; set; }
        /// <summary>
        /// Gets or sets the security provider last modified date.
        /// </summary>
        /// <value>The security provider last modified date.</value>
        [DataMember]
        public DateTime ProviderLastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the security provider identifier.
        /// </summary>
        /// <value>The security provider identifier.</value>
        [DataMember]
        public string ProviderId { get; set; }
    }
}
