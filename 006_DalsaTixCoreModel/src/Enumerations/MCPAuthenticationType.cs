namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Authentication Types available to contact MCP
    /// </summary>
    [DataContract]
    public enum MCPAuthenticationType
    {
        /// <summary>
        /// Use OAuth Authentication to contact MCP
        /// </summary>
        [EnumMember]
        OAuth,

        /// <summary>
        /// User APIKey Authentication to contact MCP
        /// </summary>
        [EnumMember]
        APIKey,

        /// <summary>
        /// Use Session ID to contact MCP
        /// </summary>
        [EnumMember]
        SessionID,

        /// <summary>
        /// Use APIKey External to contact MCP
        /// </summary>
        [EnumMember]
        APIKeyExternal,

        /// <summary>
        /// None comes last and is 4. The default value 0 is OAuth, not None.
        /// </summary>
        [EnumMember]
        None,
        [EnumMember]
        CustomAuth,
        [EnumMember]
        SecureCredentials,
        [EnumMember]
        ApiKey = APIKey,
        [EnumMember]
        OAuthClientCredentials,
    }
}
