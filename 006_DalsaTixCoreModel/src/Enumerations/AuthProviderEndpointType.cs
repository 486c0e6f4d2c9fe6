namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AuthProviderEndpointType.
    /// </summary>
    [DataContract]
    public enum AuthProviderEndpointType
    {
        /// <summary>
        /// WSFed.
        /// </summary>
        [EnumMember]
        WSFed,

        /// <summary>
        /// SAML.
        /// </summary>
        [EnumMember]
        Saml,
        [EnumMember]
        OAuth2POST,
    }
}
