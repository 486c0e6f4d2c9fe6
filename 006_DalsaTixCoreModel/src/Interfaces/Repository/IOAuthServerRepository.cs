using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Search;
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Encapsulated Repository Interface to encapsulate persistence mechanism
    /// </summary>
    public interface IOAuthServerRepository
    {
        /// <summary>
        /// Returns all oAuthServers of Core
        /// </summary>
        /// <param name="filter">SearchTextFilter instance that contains information on how to return the requested
        /// data.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this is fine")]
        OAuthServerSummaryCollection GetOAuthServers(SearchTextFilter filter);

        /// <summary>
        /// Returns all OAuthServers of Core with sensitive properties
        /// </summary>
        /// <returns></returns>
        OAuthServerCollection GetOAuthServers();

        /// <summary>
        /// Encrypts the oAuthServers of Core with new security key.
        /// </summary>
        /// <param name="oldSecurityKey"></param>
        /// <param name="newSecurityKey"></param>
        void EncryptOAuthServers(string oldSecurityKey, string newSecurityKey);

        /// <summary>
        /// Encrypts and updates the client secret of OAuthClients with the new security key.
        /// </summary>
        /// <param name="oldSecurityKey"></param>
        /// <param name="newSecurityKey"></param>
        void EncryptOAuthClients(string oldSecurityKey, string newSecurityKey);

        /// <summary>
        /// Deletes the oAuthServer from the Core.
        /// </summary>
        /// <param name="oAuthServerIdentity"></param>
        void DeleteOAuthServer(OAuthServerIdentity oAuthServerIdentity);

        /// <summary>
        /// Gets the complete properties of the oAuthServer identified by the provided identity instance.
        /// </summary>
        /// <param name="oAuthServerIdentity"></param>
        /// <returns></returns>
        OAuthServer.OAuthServer GetOAuthServer(OAuthServerIdentity oAuthServerIdentity);

        /// <summary>
        /// Adds the oAuthServer to the Core.
        /// </summary>
        /// <param name="oAuthServer"></param>
        /// <param name="resourceId">The resource Id.</param>
        /// <param name="overwrite">Overwrite if already exists.</param>
        /// <param name="isImport">Flag to indicate if its imported</param>
        /// <returns>Updated oAuth instance.</returns>
        OAuthServer.OAuthServer AddOAuthServer(OAuthServer.OAuthServer oAuthServer, string resourceId, bool overwrite, bool isImport);

        /// <summary>
        /// Updates the oAuthServer to the Core.
        /// </summary>
        /// <param name="oAuthServer"></param>
        /// <param name="resourceId"></param>
        /// /// <param name="getRollbackLogData"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "o", Justification = "This is required.")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "getRollbackLogData to be passed with default value")]
        OAuthServer.OAuthServer UpdateOAuthServer(OAuthServer.OAuthServer oAuthServer, string resourceId, bool getRollbackLogData = false);

        /// <summary>
        /// Gets the collection of oauth servers
        /// </summary>
        /// <param name="oAuthServerIds"></param>
        /// <returns></returns>
        OAuthServerCollection GetOAuthServerCollection(StringCollection oAuthServerIds);

        /// <summary>
        /// Updates the access token status to being updated.
        /// </summary>
        /// <param name="serverIdentity"></param>
        /// <param name="timeoutPeriodInMin">Timeout period for access token lock</param>
        /// <returns>True if access token was locked; false if access token is already locked</returns>
        bool LockAccessToken(OAuthServerIdentity serverIdentity, short timeoutPeriodInMin);

        /// <summary>
        /// Updates the access token information in OAuthServers table. 
        /// </summary>
        /// <param name="accessTokenInfo">Access token information</param>
        /// <param name="updateAccessTokenInfo">Indicates whether access token info like access token, expiry date, refresh token and refresh token expiry should be updated or not</param>
        /// <param name="serverIdentity">Server identity, should be non-null value in case of save settings</param>
        void UnlockAndUpdateAccessToken(AccessTokenInfo accessTokenInfo, bool updateAccessTokenInfo, OAuthServerIdentity serverIdentity);

        /// <summary>
        /// Returns the access token information
        /// </summary>
        /// <param name="serverIdentity">OAuthServerIdentity</param>
        /// <returns></returns>
        AccessTokenInfo GetAccessTokenInfo(OAuthServerIdentity serverIdentity);

        /// <summary>
        /// Return all the servers whose refresh tokens are valid however access tokens are expired.
        /// Also the access of the servers should not be already renewed by another user or another core worker 
        /// at the same time
        /// </summary>
        /// <returns></returns>
        OAuthServerCollection GetServersWithRefreshTokensToRenew();

        /// <summary>
        /// Gets the OAuthServer identity for the provided oAuthServer identity instance.
        /// </summary>
        /// <param name="oAuthServerIdentity"></param>
        /// <returns></returns>
        OAuthServerIdentity GetOAuthServerIdentity(OAuthServerIdentity oAuthServerIdentity);

        /// <summary>
        /// Gets OAuthClients details from database.
        /// </summary>
        /// <returns></returns>
        OAuthClientCollection GetClients();

        /// <summary>
        /// Gets OAuthClient identified by the given Id.
        /// </summary>
        /// <param name="clientId"></param>
        /// <returns></returns>
        OAuthClient GetClient(string clientId);

        /// <summary>
        /// Gets OAuthClient identified by the given issuer and audiences.
        /// </summary>
        /// <param name="issuer"></param>
        /// <param name="audiences"></param>
        /// <returns></returns>
        OAuthClient GetExternalClient(string issuer, StringCollection audiences);

        /// <summary>
        /// Adds OAuthClient to the database.
        /// </summary>
        /// <param name="client"></param>
        void AddClient(OAuthClient client);

        /// <summary>
        /// Updates OAuthClients in the database.
        /// </summary>
        /// <param name="client"></param>
        void UpdateClient(OAuthClient client);

        /// <summary>
        /// Deletes OAuthClient from the database.
        /// </summary>
        /// <param name="clientId"></param>
        void DeleteClient(string clientId);
        
        /// <summary>
        /// Adds an access token issued using JWT certificates for a client.
        /// </summary>
        /// <param name="accessTokenId"></param>
        /// <param name="accessTokenExpiry"></param>
        /// <param name="clientId"></param>
        /// <param name="certThumbPrint"></param>
        void AddClientAccessToken(string accessTokenId, DateTime accessTokenExpiry, string clientId, string certThumbPrint);

        /// <summary>
        /// Validates if the access token exists and is not expired. Also, it validates that the access token was
        /// issued using the same certificate as the current one used to authenticate client.
        /// </summary>
        /// <param name="accessTokenId"></param>
        /// <param name="certThumbprint"></param>
        /// <returns></returns>
        Resources.ResourceIdentity ValidateClientAccessToken(string accessTokenId, string certThumbprint);

        /// <summary>
        /// Deletes client access tokens for a client that have expired.
        /// </summary>
        void DeleteExpiredClientAccessTokens();

        /// <summary>
        /// Deletes client access tokens when a client is updated or deleted.
        /// </summary>
        /// <param name="clientId"></param>
        void DeleteClientAccessTokens(string clientId);

        /// <summary>
        /// Checks if client certificate settings are modified.
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="oAuthClientCertificates"></param>
        /// <returns></returns>
        bool CheckIfClientCertificateSettingsAreModified(string clientId, OAuthClientCertificateSettingsCollection oAuthClientCertificates);
    }
}
