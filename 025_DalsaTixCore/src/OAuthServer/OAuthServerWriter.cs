using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.OAuthServer;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common.Security;

namespace DalsaTix.Core.OAuthServer
{
    /// <summary>
    /// Represents the manager class for OAuthServer writer.
    /// </summary>
    public class OAuthServerWriter
    {
        /// <summary>
        /// Deletes the specified OAuthServer.
        /// </summary>
        /// <param name="oAuthServerIdentity">OAuthServer identity.</param>
        public void DeleteOAuthServer(Model.OAuthServer.OAuthServerIdentity oAuthServerIdentity)
        {
            // Writes use a normal transaction scope, so they join any ambient transaction and
            // commit only when the outermost scope completes.
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateOAuthServerRepository().DeleteOAuthServer(oAuthServerIdentity);
                transact.Complete();
            }
        }

        /// <summary>
        /// Add an oAuth server.
        /// </summary>
        /// <param name="server">OAuthServer.</param>
        /// <param name="resourceId">ResourceId.</param>
        /// <param name="overwrite">Overwrite</param>
        /// <param name="isImport">If true overrideedit check will be overridden</param>      
        /// <returns>OAuthServer model</returns>
        public Model.OAuthServer.OAuthServer AddOAuthServer(Model.OAuthServer.OAuthServer server, string resourceId, bool overwrite, bool isImport)
        {
            Model.OAuthServer.OAuthServer addedServer = null;
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                addedServer = RepositoryFactory.CreateOAuthServerRepository().AddOAuthServer(server, resourceId, overwrite, isImport);
                transact.Complete();
            }

            return addedServer;
        }

        /// <summary>
        /// Update an OAuth server.
        /// </summary>
        /// <param name="server">OAuthServer.</param>
        /// <param name="resourceId">ResourceId</param>      
        public void UpdateOAuthServer(Model.OAuthServer.OAuthServer server, string resourceId)
        {
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                // The third argument is always false here, unlike AddOAuthServer, which passes the
                // caller's overwrite and import flags through.
                RepositoryFactory.CreateOAuthServerRepository().UpdateOAuthServer(server, resourceId, false);
                transact.Complete();
            }
        }

        /// <summary>
        /// Locks the access token.
        /// </summary>
        /// <param name="serverIdentity">Server Identity</param>
        /// <param name="timeoutPeriodInMin">Time (in minutes) for which server should wait for lock to be available if lock is present already. It should be zero or positive number</param>
        /// <returns>Status indicates whether lock is available</returns>
        public bool LockAccessToken(OAuthServerIdentity serverIdentity, short timeoutPeriodInMin)
        {
            bool isLockAvailable = false;
            // The lock is taken inside its own transaction; a caller must pair a successful lock
            // with UnlockAndUpdateAccessToken or the lock stays held until timeoutPeriodInMin lets
            // others through.
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                isLockAvailable = RepositoryFactory.CreateOAuthServerRepository().LockAccessToken(serverIdentity, timeoutPeriodInMin);
                transact.Complete();
            }

            return isLockAvailable;
        }

        /// <summary>
        /// Unlocks the and update access token info.
        /// </summary>
        /// <param name="accessTokenInfo">Accesstoken  Information</param>
        /// <param name="updateAccessTokenInfo">Whether access token info should be updated as well</param>
        /// <param name="serverIdentity">Server Identity</param>
        public void UnlockAndUpdateAccessToken(AccessTokenInfo accessTokenInfo, bool updateAccessTokenInfo, OAuthServerIdentity serverIdentity)
        {
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateOAuthServerRepository().UnlockAndUpdateAccessToken(accessTokenInfo, updateAccessTokenInfo, serverIdentity);
                transact.Complete();
            }
        }

        /// <param name="client">client</param>
        public void AddClient(OAuthClient client)
        {
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateOAuthServerRepository().AddClient(client);
                transact.Complete();
            }
        }

        /// <param name="client">client</param>
        public void UpdateClient(OAuthClient client)
        {
            ArgumentValidator.ValidateForNotNull("client", client);

            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                IOAuthServerRepository repo = RepositoryFactory.CreateOAuthServerRepository();
                // The certificate comparison must run before UpdateClient, because afterwards the
                // stored settings already equal the new ones and no change would be detected.
                bool clientCertSettingsChanged = repo.CheckIfClientCertificateSettingsAreModified(client.ClientId, client.Settings.Certificates);

                repo.UpdateClient(client);

                // A non-empty ClientSecret means a new secret was supplied; in that case, or when
                // certificates changed, all issued tokens are revoked so old credentials stop
                // working.
                if ((!string.IsNullOrEmpty(client.ClientSecret)) || clientCertSettingsChanged)
                {
                    // This opens a nested scope that joins the outer transaction, so the update
                    // and token deletion commit or roll back together.
                    DeleteClientAccessTokens(client.ClientId);
                }

                transact.Complete();
            }
        }

        /// <param name="clientId">clientId</param>
        public void DeleteClient(string clientId)
        {
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateOAuthServerRepository().DeleteClient(clientId);
                // Tokens are deleted in the same transaction as the client, so a failure leaves
                // neither deleted.
                DeleteClientAccessTokens(clientId);
                transact.Complete();
            }
        }

        /// <summary>
        /// Adds OAuth client access token
        /// </summary>
        /// <param name="accessTokenId">Access toked id</param>
        /// <param name="accessTokenExpiry">Access token expiry</param>
        /// <param name="clientId">OAuth client Id</param>
        /// <param name="certThumbPrint">The thumb print of the certificate used to verify the client</param>
        public void AddClientAccessToken(string accessTokenId, System.DateTime accessTokenExpiry, string clientId, string certThumbPrint)
        {
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateOAuthServerRepository().AddClientAccessToken(accessTokenId, accessTokenExpiry, clientId, certThumbPrint);
                transact.Complete();
            }
        }

        /// <summary>
        /// Deletes OAuth client expired access tokens
        /// </summary>        
        public void DeleteExpiredClientAccessTokens()
        {
            // Expired tokens are removed in bulk; ValidateClientAccessToken does not depend on
            // this having run.
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateOAuthServerRepository().DeleteExpiredClientAccessTokens();
                transact.Complete();
            }
        }

        /// <summary>
        /// Deletes OAuth client access tokens
        /// </summary>       
        /// <param name="clientId">OAuth client Id</param>
        public void DeleteClientAccessTokens(string clientId)
        {
            using (TransactionScope transact = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateOAuthServerRepository().DeleteClientAccessTokens(clientId);
                transact.Complete();
            }
        }
    }
}
