using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Search;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.Linq;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// IOAuthServerService interface
    /// </summary>
    [ServiceContract]
    public interface IOAuthServerService
    {
        /// <summary>
        /// Gets the collection of oAuth Server Summaries
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="filter">The search filter.</param>
        /// <returns>oAuth Server summary collection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OAuthServerSummaryCollection GetOAuthServers(string sessionId, SearchTextFilter filter);

        /// <summary>
        /// Deletes the oAuth Server
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="oauthServerIdentity">The oAuth Server identity.</param>
        /// <returns>void</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteOAuthServer(string sessionId, OAuthServerIdentity oauthServerIdentity);

        /// <summary>
        /// Returns the oAuth Server.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="serverIdentity">The oAuth Server Identity.</param>
        /// <param name="forRuntime">If API operation is called from runtime then set it to true. This will invokes GetFullDetailsForRuntime method</param>
        /// <returns>OAuth Server.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OAuthServer.OAuthServer GetOAuthServer(string sessionId, OAuthServerIdentity serverIdentity, bool forRuntime);

        /// <summary>
        /// Add the oAuth Server.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="oAuthServer">The oAuth Server.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddOAuthServer(string sessionId, OAuthServer.OAuthServer oAuthServer);

        /// <summary>
        /// Update the oAuth Server.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="oAuthServer">The oAuth Server.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateOAuthServer(string sessionId, OAuthServer.OAuthServer oAuthServer);

        /// <summary>
        /// Update the resource oAuth server Authorization.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="oAuthServer">The oAuth Server.</param>
        /// <param name="fetchRefreshToken">While autherization decides whether refresh
        /// Token has to be generated (Only for Server authorized),if set to true
        /// oauth server authorization will fetch refres token or else call be access token will be fetched</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateResourceGITAuthorization(string sessionId, OAuthServer.OAuthServer oAuthServer, bool fetchRefreshToken);

        /// <summary>
        /// Returns the ServerAccessToken
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="serverIdentity">oAuth Server identity.</param>
        /// <param name="minimumValidityDurationInSeconds">Minimum validity duration for access token in seconds.</param>
        /// <returns>Access Token.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AccessTokenInfo GetAccessToken(string sessionId, OAuthServerIdentity serverIdentity, int minimumValidityDurationInSeconds);

        /// <summary>
        /// Returns the authorization params used for refresh token
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <returns>Authorization Params to be used for refresh token</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthorizationParams GetAuthorizationParams(string sessionId);

        /// <summary>
        /// Renews the oAuth refresh tokens.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RenewRefreshTokens(string sessionId);

        /// <summary>
        /// Test oAuth Server
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="oAuthServer">The oAuth Server.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestOAuthServer(string sessionId, OAuthServer.OAuthServer oAuthServer);

        /// <summary>
        /// Copies oAuth Server
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="newOAuthServer">The new oAuth Server.</param>
        /// <param name="existingOAuthServer">The existing oAuth Server.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CopyOAuthServer(string sessionId, OAuthServer.OAuthServer newOAuthServer, OAuthServerIdentity existingOAuthServer);

        /// <summary>
        /// Returns the oAuth Clients
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <returns>oAuth Client collection.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OAuthClientCollection GetClients(string sessionId);

        /// <summary>
        /// Add a oAuth Client.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="client">oAuth Client identity.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddClient(string sessionId, OAuthClient client);

        /// <summary>
        /// Update a oAuth Client.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="client">oAuth Client identity.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateClient(string sessionId, OAuthClient client);

        /// <summary>
        /// Delete a oAuth Client.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="clientId">The oAuth Client identifier.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteClient(string sessionId, string clientId);

        /// <summary>
        /// Generate a oAuth Client secret.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <returns>oAuth Client secret.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GenerateClientSecret(string sessionId);

        /// <summary>
        /// Delete the expired oAuth Client Access Token.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteExpiredClientAccessTokens(string sessionId);

        /// <summary>
        /// Gets a oAuth Client.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="clientId">The oAuth Client identifier.</param>
        /// <returns>oAuth Client.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OAuthClient GetClient(string sessionId, string clientId);

        /// <summary>
        /// Add oAuth access token
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session. </param>
        /// <param name="accessToken">The access token.</param>
        /// <param name="accessTokenExpiry">The access token expiry.</param>
        /// <param name="clientId">The client id.</param>
        /// <param name="certThumbPrint">The certThumbPrint.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddClientAccessToken(string sessionId, string accessToken, DateTime accessTokenExpiry, string clientId, string certThumbPrint);
    }
}
