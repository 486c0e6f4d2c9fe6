/*
 * Reads OAuth server, access token and client data through the repository from RepositoryFactory,
 * wrapping each call in a transaction scope requested with TransactionScopeOption.Suppress. That
 * option keeps these reads out of any ambient transaction the caller holds, so a read does not
 * join or hold up the caller's own writes. Most methods just return what the repository gives
 * back. GetExternalClient adds a cache lookup keyed by issuer and audience, and then fills in the
 * shared secret either by decryption or from external storage. ValidateClientAccessToken hashes
 * the token before the lookup, so the raw token is never passed to the repository.
 */
using System;
using System.Transactions;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Database;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Resources;
using StringCollection = DalsaTix.Core.Model.StringCollection;
using Agility.Common.Validation;

namespace DalsaTix.Core.OAuthServer
{
    /// <summary>
    /// Represents the manager class for OAuthServer reader.
    /// </summary>
    public class OAuthServerReader
    {
        /// <summary>
        /// Get a list of the oAuth servers.
        /// </summary>
        /// <param name="filter">filter</param>
        /// <returns>OAuthServerSummaryCollection model</returns>
        public OAuthServerSummaryCollection GetOAuthServers(SearchTextFilter filter)
        {
            OAuthServerSummaryCollection oAuthServers = new OAuthServerSummaryCollection();
            // Complete is called before the scope is disposed, as the scope pattern expects; with
            // a suppressed scope the repository read itself is not part of a transaction to
            // commit.
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IOAuthServerRepository repository = RepositoryFactory.CreateOAuthServerRepository();
                // The filter is passed through unchecked, so any handling of a null filter is up
                // to the repository.
                oAuthServers = repository.GetOAuthServers(filter);
                transact.Complete();
            }

            return oAuthServers;
        }

        /// <summary>
        /// Gets a collection of OAuthServer.
        /// </summary>
        /// <param name="oAuthServerIds">Specified OAuthServer for return.</param>
        /// <returns>OAuthServerCollection model</returns>
        public OAuthServerCollection GetOAuthServerCollection(StringCollection oAuthServerIds)
        {
            // A null id collection is rejected here, before any scope is opened or repository
            // created.
            ArgumentValidator.ValidateForNotNull("oAuthServerIds", oAuthServerIds);
            OAuthServerCollection oAuthServer = null;
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                oAuthServer = RepositoryFactory.CreateOAuthServerRepository().GetOAuthServerCollection(oAuthServerIds);
                transact.Complete();
            }

            return oAuthServer;
        }

        /// <summary>
        /// Gets the specified OAuthServer.
        /// </summary>
        /// <param name="oAuthServerIdentity">OAuthServer identity.</param>
        /// <returns>OAuthServer model</returns>
        public Model.OAuthServer.OAuthServer GetOAuthServer(OAuthServerIdentity oAuthServerIdentity)
        {
            Model.OAuthServer.OAuthServer oAuthServer = new Model.OAuthServer.OAuthServer();
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result is whatever the repository returns for the identity; the instance
                // built on the line above is replaced by it.
                oAuthServer = RepositoryFactory.CreateOAuthServerRepository().GetOAuthServer(oAuthServerIdentity);
                transact.Complete();
            }

            return oAuthServer;
        }

        /// <summary>
        /// Gets the access token information.
        /// </summary>
        /// <param name="oAuthServerIdentity">OAuthServer Identity</param>
        /// <returns>AccessToken info</returns>
        public AccessTokenInfo GetAccessTokenInfo(OAuthServerIdentity oAuthServerIdentity)
        {
            AccessTokenInfo accessTokenInfo = new AccessTokenInfo();
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The token details come straight from the repository; the writer's
                // LockAccessToken and UnlockAndUpdateAccessToken are the calls that change them.
                accessTokenInfo = RepositoryFactory.CreateOAuthServerRepository().GetAccessTokenInfo(oAuthServerIdentity);
                transact.Complete();
            }

            return accessTokenInfo;
        }

        /// <summary>
        /// Gets the oAuth server identity.
        /// </summary>
        /// <param name="oAuthServerIdentity">OAuthServer Identity</param>        
        /// <returns>OAuth server identity</returns>
        public OAuthServerIdentity GetOAuthServerIdentity(OAuthServerIdentity oAuthServerIdentity)
        {
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The parameter is reassigned to the repository's result, so the returned identity
                // is the stored one rather than the caller's input object.
                oAuthServerIdentity = RepositoryFactory.CreateOAuthServerRepository().GetOAuthServerIdentity(oAuthServerIdentity);
                transact.Complete();
            }

            return oAuthServerIdentity;
        }

        /// <summary>
        /// Gets the servers with refresh tokens to renew.
        /// </summary>
        /// <returns>Oauth server collection</returns>
        public OAuthServerCollection GetServersWithRefreshTokensToRenew()
        {
            OAuthServerCollection serverList = new OAuthServerCollection();
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository decides which servers count as needing renewal; this method adds
                // no filtering of its own.
                serverList = RepositoryFactory.CreateOAuthServerRepository().GetServersWithRefreshTokensToRenew();
                transact.Complete();
            }

            return serverList;
        }

        /// <summary>
        /// Gets the collection of OAuth clients.
        /// </summary>
        /// <returns>OAuthClientCollection model</returns>
        public OAuthClientCollection GetClients()
        {
            OAuthClientCollection oAuthClientCollection = new OAuthClientCollection();
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                oAuthClientCollection = RepositoryFactory.CreateOAuthServerRepository().GetClients();
                transact.Complete();
            }

            return oAuthClientCollection;
        }

        /// <summary>
        /// Gets the OAuth client.
        /// </summary>
        /// <param name="clientId">Client identifier</param>
        /// <returns>OAuthClient model.</returns>
        public OAuthClient GetClient(string clientId)
        {
            OAuthClient oAuthClient = new OAuthClient();
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // A client id with no match gives whatever the repository returns, which replaces
                // the new OAuthClient created above.
                oAuthClient = RepositoryFactory.CreateOAuthServerRepository().GetClient(clientId);
                transact.Complete();
            }

            return oAuthClient;
        }

        /// <param name="issuer">issuer</param>
        /// <param name="audiences">audiences</param>
        /// <returns>External client</returns>
        public OAuthClient GetExternalClient(string issuer, StringCollection audiences)
        {
            // Audiences are required because they are both the cache key suffix and part of the
            // repository lookup; the issuer is not checked.
            ArgumentValidator.ValidateForNotNull("audiences", audiences);

            OAuthClient oAuthClient = null;
            // Sorting fixes the order of the cache probes. For issuer "iss" and audiences "b",
            // "a", the key "iss_a" is tried before "iss_b", and the first hit wins.
            audiences.Sort();
            foreach (string audience in audiences)
            {
                oAuthClient = OAuthClientCache.GetItem<OAuthClient>(issuer + "_" + audience);
                if (oAuthClient != null)
                {
                    // The cached item is passed through CreateCopy and the loop stops, so later
                    // audiences are not probed.
                    oAuthClient = DataContractXmlSerializer.CreateCopy(oAuthClient);
                    break;
                }
            }

            // Only when no audience key hits does the repository get queried, with the issuer and
            // the whole audience list.
            if (oAuthClient == null)
            {
                using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    oAuthClient = RepositoryFactory.CreateOAuthServerRepository().GetExternalClient(issuer, audiences);
                    transact.Complete();
                }

                // The cache key comes from the stored client's own assertion issuer and audience,
                // not from the probed keys. A later call whose sorted audiences include that
                // audience for the same issuer will hit. The item is cached before the secret step
                // below, so the cache keeps the secret as the repository returned it.
                OAuthClientCache.AddItem(oAuthClient.Settings.AssertionSettings.Issuer + "_" + oAuthClient.Settings.AssertionSettings.Audience, DataContractXmlSerializer.CreateCopy(oAuthClient));
            }

            // The flag picks the secret's source. When it is false, the stored value is decrypted
            // with the client id and the server security key. When it is true, the stored
            // SharedSecretSecret is used to fetch the value from external storage. Both paths run
            // on every call, cache hit or miss.
            if (!oAuthClient.Settings.AssertionSettings.UseExternalSharedSecret)
            {
                oAuthClient.Settings.AssertionSettings.SharedSecret = CryptoHelper.Decrypt(oAuthClient.Settings.AssertionSettings.SharedSecret, oAuthClient.ClientId, new ServerReader().GetSecurityKey());
            }
            else
            {
                oAuthClient.Settings.AssertionSettings.SharedSecret = new Model.SecureStorage.RetrieveSecureStorageHelper().GetSingleValueFromExternalStorage(oAuthClient.Settings.AssertionSettings.SharedSecretSecret);
            }

            return oAuthClient;
        }

        /// <summary>
        /// Returns the client if its found and the given access token is valid
        /// </summary>
        /// <param name="accessToken">Access token that belongs to one of the clients</param>
        /// <param name="certThumbprint">Thumbprint of the certifcate used to verify the token</param>
        /// <returns>Id of the client that the token belongs to or null if access token is invalid or has expired</returns>
        public ResourceIdentity ValidateClientAccessToken(string accessToken, string certThumbprint)
        {
            // Stays null unless the repository returns an identity.
            ResourceIdentity resourceIdentity = null;
            using (TransactionScope transact = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Only the hash from GenerateHashIdentifier is sent for the lookup, so tokens must
                // have been stored under the same hash form. The thumbprint is passed unchanged.
                resourceIdentity = RepositoryFactory.CreateOAuthServerRepository().ValidateClientAccessToken(CryptoHelper.GenerateHashIdentifier(accessToken), certThumbprint);
                transact.Complete();
            }
            return resourceIdentity;
        }
    }
}
