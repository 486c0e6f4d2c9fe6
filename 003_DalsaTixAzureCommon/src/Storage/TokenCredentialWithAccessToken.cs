using Agility.Common.Validation;
using Azure.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DalsaTix.Azure.Common.Storage
{
    /// <summary>
    /// This class implements calls to get the OAUTH bearer token for implicit authentication in the Azure
    /// Block Blob storage library, for our custome credential callback when we create a storage credential 
    /// class instance.
    /// </summary>
    [System.CLSCompliant(false)]
    public class TokenCredentialWithAccessToken : TokenCredential
    {
        /// <summary>
        /// Holds a fixed token supplied by the caller; this class never refreshes or replaces it.
        /// </summary>
        private readonly string accessTokenVar = null;

        /// <summary>
        /// Initializes a new instance of the TokenCredentialWithAccessToken class.
        /// </summary>
        /// <param name="accessToken"></param>
        public TokenCredentialWithAccessToken(string accessToken)
        {
            // Rejects a null or empty token here, so no credential is built without one.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("accessToken", accessToken);
            this.accessTokenVar = accessToken;
        }

        /// <summary>
        /// Gets the current OAUTH bearer token.
        /// </summary>
        /// <param name="requestContext">The token request context.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns> A new AccessToken instance.</returns>
        public override AccessToken GetToken(TokenRequestContext requestContext, CancellationToken cancellationToken)
            => Task.Run(async () => await GetTokenAsync(requestContext, cancellationToken)
            .ConfigureAwait(false)).Result;

        /// <summary>
        /// Gets the current OAUTH bearer token.
        /// </summary>
        /// <param name="requestContext">The token request context.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns> A new AccessToken instance.</returns>
        public override async ValueTask<AccessToken> GetTokenAsync(TokenRequestContext requestContext, CancellationToken cancellationToken)
        {
            // With an expiry of DateTimeOffset.MaxValue the storage client never sees the token as
            // expiring, so it keeps sending this same value.
            return new AccessToken(this.accessTokenVar, DateTimeOffset.MaxValue);
        }
    }
}
