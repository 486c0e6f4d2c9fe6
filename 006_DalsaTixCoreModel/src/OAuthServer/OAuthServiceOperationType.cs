namespace DalsaTix.Core.Model.OAuthServer
{
    /// <summary>
    /// What a caller asks of the OAuth server service.
    /// </summary>
    public enum OAuthServiceOperationType
    {
        /// <summary>An access token, with no minimum remaining validity.</summary>
        AccessToken,
    }
}
