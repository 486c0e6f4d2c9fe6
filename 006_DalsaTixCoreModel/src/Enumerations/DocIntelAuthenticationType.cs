namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies authentication type of Document Intelligence API
    /// </summary>
    public enum DocIntelAuthenticationType
    {
        /// <summary>
        /// Authentication type is API key
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        APIKey = 0,

        /// <summary>
        /// Authentication type is OAuth
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OAuth = 1,
        OAuth2 = OAuth,
    }
}
