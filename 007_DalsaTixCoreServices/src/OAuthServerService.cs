/*
 * Exposes OAuth server and OAuth client administration, plus access-token retrieval, as service
 * operations. Each public method validates the session against an ACL and funnels failures through
 * ExceptionHandler.ProcessExceptionAsFault. Server credentials (client id, client secret,
 * certificate private key) and tokens are held encrypted, keyed on the server's Identity.Id and a
 * security key. Before a token call they are decrypted into the same object by
 * UpdateAuthDataForTokenGeneration, then encrypted again by UpdateAuthDataForSave before a write,
 * so the object's state flips between encrypted and plain across the helper calls. Client secrets
 * are keyed on the client's ClientId instead.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using OAuthServer = DalsaTix.Core.Model.OAuthServer.OAuthServer;

    /// <summary>
    /// WCF service class that can run with or without ASP.NET compatibility mode, as
    /// AspNetCompatibilityRequirementsMode.Allowed permits.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class OAuthServerService : DefaultServiceBehavior, IOAuthServerService
    {
        public Model.OAuthServer.OAuthServerSummaryCollection GetOAuthServers(string sessionId, SearchTextFilter filter)
        {
            try
            {
                // Every browse or edit operation on servers and clients uses the OAuthServers ACL
                // with BrowseContent. The token and runtime methods below use AllPermissions with
                // PermissionType.None instead.
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                OAuthServerReader reader = new OAuthServerReader();
                
                return reader.GetOAuthServers(filter);
            }
            catch (Exception ex)
            {
                // Any exception, including user exceptions raised in the try block, leaves as a
                // fault produced by the exception handler.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void DeleteOAuthServer(string sessionId, OAuthServerIdentity oauthServerIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("oauthServerIdentity", oauthServerIdentity);

                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                OAuthServerWriter writer = new OAuthServerWriter();

                // A server that an integration still references by name, with reference type
                // OAuthServer, cannot be removed. The check runs before the writer is called, so
                // nothing is deleted in that case.
                if (new Core.Integration.IntegrationReader().IsIntegrationReferenceInUse(new Core.Model.References.Integration.IntegrationReference() { ReferenceName = oauthServerIdentity.Name, ReferenceType = IntegrationReferenceType.OAuthServer }))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.IS_BEING_REFERENCED, null);
                }

                writer.DeleteOAuthServer(oauthServerIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        public Model.OAuthServer.AuthorizationParams GetAuthorizationParams(string sessionId)
        {
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                // Builds PKCS-style authorization parameters: a random state value, from
                // GenerateRandomString(32), and a random code verifier, from
                // GenerateRandomString(64).
                Model.OAuthServer.AuthorizationParams authParams = new Model.OAuthServer.AuthorizationParams
                {
                    State = CryptoHelper.GenerateRandomString((short)32),
                    CodeVerifier = CryptoHelper.GenerateRandomString((short)64)
                };
                // The challenge is the base64url encoding of the SHA-256 hash of the verifier. The
                // caller keeps the verifier and later sends it with the authorization code, so
                // both values come from the same object.
                authParams.CodeChallange = HttpUtilities.EncodeToBase64Url(CryptoHelper.GenerateSHA256Hash(authParams.CodeVerifier));

                return authParams;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void RenewRefreshTokens(string sessionId)
        {
            try
            {
                Users.SessionValidator.Validate(ref sessionId, false, AclType.AllPermissions, PermissionType.None);

                // Only servers the reader selects as needing renewal are processed, one after
                // another, sharing one generator instance.
                OAuthServerCollection oauthServers = new OAuthServerReader().GetServersWithRefreshTokensToRenew();

                AccessTokenGenerator accessTokenGenerator = new AccessTokenGenerator();
                foreach (OAuthServer oauthServer in oauthServers)
                {
                    // Stored credentials and the refresh token are encrypted under the server id
                    // and the global key, so they are decrypted in place before the generator uses
                    // them.
                    UpdateAuthDataForTokenGeneration(oauthServer, GlobalSettings.SecurityKey);
                    oauthServer.AccessTokenInfo.RefreshToken = CryptoHelper.Decrypt(oauthServer.AccessTokenInfo.RefreshToken, oauthServer.Identity.Id, GlobalSettings.SecurityKey);
                    try
                    {
                        accessTokenGenerator.RenewRefreshToken(sessionId, oauthServer);
                    }
                    catch (UserException uex)
                    {
                        // A disabled server is handed to the exception handler and the loop moves
                        // on to the next server. Any other user exception ends the whole run and
                        // is turned into a fault below.
                        if (uex.ErrorCode == ErrorCode.OAuthServerDisabled)
                        {
                            ExceptionHandler.ProcessException(true, uex);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void TestOAuthServer(string sessionId, Model.OAuthServer.OAuthServer oAuthServer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

				// isUpdate has to be read before an id is assigned, because the next line makes
				// every id non-empty. An empty id means a server that was never saved.
				bool isUpdate = !string.IsNullOrEmpty(oAuthServer.Identity.Id);
				// A fresh GUID gives a new server an id to key its encryption on. Without it,
				// UpdateOAuthData and the later decryption would use an empty id.
				oAuthServer.Identity.Id = string.IsNullOrEmpty(oAuthServer.Identity.Id) ? BinaryConverter.GenerateGuid() : oAuthServer.Identity.Id;
                // Encrypts the submitted values, merging stored secrets when updating, then
                // decrypts them straight away. This way the test sees the same credentials a save
                // would produce. Nothing is written here.
                UpdateOAuthData(oAuthServer, isUpdate);

                UpdateAuthDataForTokenGeneration(oAuthServer, GlobalSettings.SecurityKey);

                new AccessTokenGenerator().TestOAuthServer(sessionId, oAuthServer);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public Model.OAuthServer.OAuthServer GetOAuthServer(string sessionId, OAuthServerIdentity serverIdentity, bool forRuntime)
        {
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                OAuthServerReader reader = new OAuthServerReader();
                OAuthServer result = reader.GetOAuthServer(serverIdentity);

                // For display, secrets are masked rather than returned. ClientSecret becomes an
                // empty string when none is stored or it lives in external storage, and a row of
                // asterisks otherwise. The certificate password is always masked. Only the client
                // id is decrypted.
                if (!forRuntime)
                {
                    result.Settings.ClientSecret = string.IsNullOrEmpty(result.Settings.ClientSecret) || result.Settings.UseExternalClientSecret ? string.Empty : "***************";
                    result.Settings.AssertionSettings.CertificatePassword = "***************";
                    result.Settings.ClientId = CryptoHelper.Decrypt(result.Settings.ClientId, result.Identity.Id, GlobalSettings.SecurityKey);
                }
                else
                {
                    // Runtime callers get the fully decrypted credentials, including values
                    // fetched from external secure storage.
                    UpdateAuthDataForTokenGeneration(result, GlobalSettings.SecurityKey);
                }

                return result;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void UpdateOAuthServer(string sessionId, OAuthServer oAuthServer)
        {
            // This check sits outside the try block, so its exception reaches the caller without
            // passing through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            try
            {
                string userId = Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent).Id;

                OAuthServerWriter writer = new OAuthServerWriter();
                // Must run before PopulateAccessTokenInfoForSave. That helper decrypts ClientId,
                // ClientSecret and PrivateKeyXml, so they have to be in their encrypted form
                // first.
                UpdateOAuthData(oAuthServer, true);

                Exception tokenEx;
                PopulateAccessTokenInfoForSave(sessionId, oAuthServer, false, out tokenEx);

                // Clearing happens after token generation, because the generator may still need
                // the resource owner credentials or the certificate data.
                ClearSensitiveDataBeforeSave(oAuthServer);

                writer.UpdateOAuthServer(oAuthServer, userId);
                // A disabled-server exception is raised only after the write. The server is
                // therefore still saved, with the enabled flag and disabled reason it arrived
                // with.
                if (tokenEx != null)
                {
                    throw tokenEx;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void UpdateResourceGITAuthorization(string sessionId, OAuthServer oAuthServer, bool fetchRefreshToken)
        {
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            try
            {
                string userId = Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent).Id;

                Exception tokenEx;
                ResourceIdentity resourceIdentity;

                // With fetchRefreshToken set, the stored server replaces the submitted one. The
                // submitted tokens arrive encrypted under the user id, and are decrypted into the
                // stored copy with the server security key.
                if (fetchRefreshToken)
                {
                    OAuthServerReader reader = new OAuthServerReader();
                    OAuthServer existingServer = reader.GetOAuthServer(oAuthServer.Identity);
                    ServerReader srvReader = new ServerReader();
                    string securityKey = srvReader.GetSecurityKey();
                    existingServer.AccessTokenInfo.AccessToken = CryptoHelper.Decrypt(oAuthServer.AccessTokenInfo.AccessToken, userId, securityKey);
                    existingServer.AccessTokenInfo.RefreshToken = CryptoHelper.Decrypt(oAuthServer.AccessTokenInfo.RefreshToken, userId, securityKey);
                    oAuthServer = existingServer;
                }
                else
                {
                    // Otherwise the submitted settings are encrypted and merged with the stored
                    // server, just as in an update.
                    UpdateOAuthData(oAuthServer, true);
                }

                PopulateAccessTokenInfoForResource(sessionId, oAuthServer, userId, fetchRefreshToken, out tokenEx);
                // Unlike in the add and update paths, a disabled-server exception here is thrown
                // before any write, so no authorization is stored.
                if (tokenEx != null)
                {
                    throw tokenEx;
                }

                ResourceWriter writer = new ResourceWriter();

                resourceIdentity = new ResourceIdentity();
                // The resource row is identified by the user id, which is also the id the tokens
                // were encrypted under in PopulateAccessTokenInfoForResource.
                resourceIdentity.Id = userId; 
                writer.UpdateResourceGITAuthorization(resourceIdentity, oAuthServer.AccessTokenInfo);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void AddOAuthServer(string sessionId, OAuthServer oAuthServer)
        {
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            try
            {
                string userId = Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent).Id;

                OAuthServerWriter writer = new OAuthServerWriter();
				// Callers may supply their own id; only an empty one is replaced with a new GUID.
				oAuthServer.Identity.Id = string.IsNullOrEmpty(oAuthServer.Identity.Id) ? BinaryConverter.GenerateGuid() : oAuthServer.Identity.Id;
                // isUpdate is false, so there is no lookup of a stored server and only the
                // submitted secrets and certificate are used.
                UpdateOAuthData(oAuthServer, false);

                Exception tokenEx;

                PopulateAccessTokenInfoForSave(sessionId, oAuthServer, true, out tokenEx);
                ClearSensitiveDataBeforeSave(oAuthServer);
                // The server is written even when token generation reported a disabled server.
                // That exception is rethrown only afterwards.
                writer.AddOAuthServer(oAuthServer, userId, false, false);
                if (tokenEx != null)
                {
                    throw tokenEx;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public AccessTokenInfo GetAccessToken(string sessionId, OAuthServerIdentity serverIdentity, int minimumValidityDurationInSeconds)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

                Users.SessionValidator.Validate(ref sessionId, false, AclType.AllPermissions, PermissionType.None);

                // first check to see we have an access token
                OAuthServerReader reader = new OAuthServerReader();
                // The reader returns only token information, which is enough to decide whether a
                // refresh is needed without loading and decrypting the full server.
                AccessTokenInfo tokenInfo = reader.GetAccessTokenInfo(serverIdentity);

                AccessTokenGenerator generator = new AccessTokenGenerator();

                // now check to see if we can use it for the validity period that is passed in
                if (generator.CanUseExistingAccessToken(tokenInfo, minimumValidityDurationInSeconds))
                {
                    // Stored access tokens are encrypted under the server id, so they are
                    // decrypted before being returned.
                    tokenInfo.AccessToken = CryptoHelper.Decrypt(tokenInfo.AccessToken, serverIdentity.Id, GlobalSettings.SecurityKey);
                    return tokenInfo;
                }

                // The full server is loaded only when a new or refreshed token is needed. Its
                // credentials and refresh token are decrypted for the generator.
                OAuthServer server = new OAuthServerReader().GetOAuthServer(serverIdentity);
                UpdateAuthDataForTokenGeneration(server, GlobalSettings.SecurityKey);
                server.AccessTokenInfo.RefreshToken = CryptoHelper.Decrypt(server.AccessTokenInfo.RefreshToken, server.Identity.Id, GlobalSettings.SecurityKey);

                // refresh and ensure validity
                tokenInfo = generator.GetExistingOrRefreshedToken(sessionId, server, minimumValidityDurationInSeconds);

                // do not return refresh token
                tokenInfo.RefreshToken = string.Empty;

                return tokenInfo;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void CopyOAuthServer(string sessionId, OAuthServer newOAuthServer, OAuthServerIdentity existingOAuthServer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("newOAuthServer", newOAuthServer);
                ArgumentValidator.ValidateForNotNull("sourceServer", existingOAuthServer);

                string userId = Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent).Id;

                // The new server temporarily takes the source's identity. Then UpdateOAuthData
                // merges the source's stored secret, private key and certificate hash, and
                // encrypts the submitted values under the source id.
                OAuthServerIdentity tempId = newOAuthServer.Identity;
                newOAuthServer.Identity = existingOAuthServer;
                UpdateOAuthData(newOAuthServer, true);

                ServerReader srvReader = new ServerReader();
                string securityKey = srvReader.GetSecurityKey();
                // Decrypts with the source id, which is the id every field is currently encrypted
                // under.
                UpdateAuthDataForTokenGeneration(newOAuthServer, securityKey);

                // With the new identity restored, the plain values are encrypted again under the
                // new id. PopulateAccessTokenInfoForSave can then decrypt them with that id.
                newOAuthServer.Identity = tempId;
                UpdateAuthDataForSave(newOAuthServer, securityKey);

                Exception tokenEx;
                PopulateAccessTokenInfoForSave(sessionId, newOAuthServer, true, out tokenEx);
                ClearSensitiveDataBeforeSave(newOAuthServer);
                OAuthServerWriter writer = new OAuthServerWriter();
                writer.AddOAuthServer(newOAuthServer, userId, false, false);
                if (tokenEx != null)
                {
                    throw tokenEx;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public OAuthClientCollection GetClients(string sessionId)
        {
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                OAuthServerReader reader = new OAuthServerReader();

                OAuthClientCollection clients = reader.GetClients();

                ServerReader srvReader = new ServerReader();
                string securityKey = srvReader.GetSecurityKey();

                foreach (OAuthClient oAuthClient in clients)
                {
                    if (!string.IsNullOrEmpty(oAuthClient.ClientSecret))
                    {
                        // Client secrets are encrypted under the client id, not a server id.
                        oAuthClient.ClientSecret = CryptoHelper.Decrypt(oAuthClient.ClientSecret, oAuthClient.ClientId, securityKey);
                        // Only the first four characters survive, followed by asterisks. For
                        // example, "abcdef123" becomes "abcd***************". A secret shorter
                        // than four characters shows asterisks only.
                        oAuthClient.ClientSecret = (oAuthClient.ClientSecret.Length >= 4 ? oAuthClient.ClientSecret.Substring(0, 4) : string.Empty) + "***************";
                    }
                }

                return clients;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void AddClient(string sessionId, OAuthClient client)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("client", client);

                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                string secKey = string.Empty;
                // The security key is fetched once here and reused below when a shared secret also
                // needs encrypting.
                if (!string.IsNullOrEmpty(client.ClientSecret))
                {
                    ServerReader srvReader = new ServerReader();
                    secKey = srvReader.GetSecurityKey();

                    client.ClientSecret = CryptoHelper.Encrypt(client.ClientSecret, client.ClientId, secKey);
                }

                // When the shared secret lives in external storage it is saved as given, without
                // encryption.
                if (!client.Settings.AssertionSettings.UseExternalSharedSecret)
                {
                    // secKey is still empty if there was no client secret, so the key is fetched
                    // here.
                    secKey = string.IsNullOrEmpty(secKey) ? new ServerReader().GetSecurityKey() : secKey;
                    client.Settings.AssertionSettings.SharedSecret = CryptoHelper.Encrypt(client.Settings.AssertionSettings.SharedSecret, client.ClientId, secKey);
                }

                OAuthServerWriter writer = new OAuthServerWriter();
                writer.AddClient(client);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void UpdateClient(string sessionId, OAuthClient client)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("client", client);

                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                // Any non-empty ClientSecret is encrypted, so callers must send either a new plain
                // secret or an empty value.
                if (!string.IsNullOrEmpty(client.ClientSecret))
                {
                    ServerReader srvReader = new ServerReader();
                    string secKey = srvReader.GetSecurityKey();

                    client.ClientSecret = CryptoHelper.Encrypt(client.ClientSecret, client.ClientId, secKey);
                }

                // The shared secret is encrypted only when it is stored locally and flagged as
                // changed. An unchanged value is passed to the writer as received.
                if (!client.Settings.AssertionSettings.UseExternalSharedSecret && client.Settings.AssertionSettings.SharedSecretChanged)
                {
                    ServerReader srvReader = new ServerReader();
                    string secKey = srvReader.GetSecurityKey();

                    client.Settings.AssertionSettings.SharedSecret = CryptoHelper.Encrypt(client.Settings.AssertionSettings.SharedSecret, client.ClientId, secKey);
                }

                OAuthServerWriter writer = new OAuthServerWriter();
                writer.UpdateClient(client);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void DeleteClient(string sessionId, string clientId)
        {
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                OAuthServerWriter writer = new OAuthServerWriter();
                writer.DeleteClient(clientId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public string GenerateClientSecret(string sessionId)
        {
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.OAuthServers, PermissionType.BrowseContent);

                // Returns a new random value from CryptoHelper for the caller to use as a client
                // secret. It is not stored here.
                return CryptoHelper.GenerateSecurityKey();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void AddClientAccessToken(string sessionId, string accessToken, DateTime accessTokenExpiry, string clientId, string certThumbPrint)
        {
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.AllPermissions, PermissionType.None);

                OAuthServerWriter writer = new OAuthServerWriter();

                // Only a hash identifier of the access token is stored, together with its expiry,
                // client id and certificate thumbprint.
                string id = CryptoHelper.GenerateHashIdentifier(accessToken);

                writer.AddClientAccessToken(id, accessTokenExpiry, clientId, certThumbPrint);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public OAuthClient GetClient(string sessionId, string clientId)
        {
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.AllPermissions, PermissionType.None);

                OAuthServerReader reader = new OAuthServerReader();

                OAuthClient client = reader.GetClient(clientId);

                ServerReader srvReader = new ServerReader();
                // Returns the client with secrets decrypted, for runtime use, under the
                // AllPermissions ACL.
                client.ClientSecret = CryptoHelper.Decrypt(client.ClientSecret, client.ClientId, srvReader.GetSecurityKey());

                if (!client.Settings.AssertionSettings.UseExternalSharedSecret)
                {
                    client.Settings.AssertionSettings.SharedSecret = CryptoHelper.Decrypt(client.Settings.AssertionSettings.SharedSecret, client.ClientId, srvReader.GetSecurityKey());
                }
                else
                {
                    // An external shared secret is looked up by its SharedSecretSecret reference
                    // instead of being decrypted.
                    RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
                    client.Settings.AssertionSettings.SharedSecret = secureStorageHelper.GetSingleValueFromExternalStorage(client.Settings.AssertionSettings.SharedSecretSecret);
                }

                return client;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void DeleteExpiredClientAccessTokens(string sessionId)
        {
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, Core.Model.Enumerations.AclType.AllPermissions, PermissionType.None);

                OAuthServerWriter writer = new OAuthServerWriter();

                writer.DeleteExpiredClientAccessTokens();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        
        /// <summary>
        /// Generates a token for a server about to be saved and leaves the server's token and
        /// credential fields encrypted under its id. The client id, secret and private key must be
        /// encrypted on entry. A disabled-server error is handed back through tokenException rather
        /// than thrown, so callers can save first and throw afterwards.
        /// </summary>
        private void PopulateAccessTokenInfoForSave(string sessionId, OAuthServer oAuthServer, bool isAdd, out Exception tokenException)
        {
            tokenException = null;
            AccessTokenInfo info = new AccessTokenInfo();

            ServerReader srvReader = new ServerReader();
            string securityKey = srvReader.GetSecurityKey();
            UpdateAuthDataForTokenGeneration(oAuthServer, securityKey);
            try
            {
                info = new AccessTokenGenerator(isAdd).GenerateNewAccessToken(sessionId, oAuthServer);
            }
            catch (UserException uex)
            {
                if (uex.ErrorCode == ErrorCode.OAuthServerDisabled)
                {
                    tokenException = uex;
                    // The fresh info object carries no tokens here. It keeps the enabled flag and
                    // disabled reason from the incoming server, so those are what gets persisted.
                    info.IsServerEnabled = oAuthServer.AccessTokenInfo.IsServerEnabled;
                    info.DisabledReason = oAuthServer.AccessTokenInfo.DisabledReason;
                }
                else
                {
                    throw;
                }
            }
            oAuthServer.AccessTokenInfo = info;
            // Both tokens are encrypted under the server id with the same key used for the
            // credentials.
            oAuthServer.AccessTokenInfo.AccessToken = CryptoHelper.Encrypt(info.AccessToken, oAuthServer.Identity.Id, securityKey);
            oAuthServer.AccessTokenInfo.RefreshToken = CryptoHelper.Encrypt(info.RefreshToken, oAuthServer.Identity.Id, securityKey);

            // Restores the encrypted form of the credentials that UpdateAuthDataForTokenGeneration
            // decrypted above.
            UpdateAuthDataForSave(oAuthServer, securityKey);
        }

        /// <summary>
        /// Like PopulateAccessTokenInfoForSave, but the tokens are encrypted under resourceId, the
        /// user id. The server credentials are left decrypted because the server itself is not
        /// saved.
        /// </summary>
        private void PopulateAccessTokenInfoForResource(string sessionId, OAuthServer oAuthServer, string resourceId, bool fetchRefreshToken, out Exception tokenException)
        {
            tokenException = null;
            AccessTokenInfo info = new AccessTokenInfo();

            ServerReader srvReader = new ServerReader();
            string securityKey = srvReader.GetSecurityKey();
            UpdateAuthDataForTokenGeneration(oAuthServer, securityKey);
            try
            {
                AccessTokenGenerator accGen = new AccessTokenGenerator();
                info = accGen.GenerateNewAccessTokenForResource(sessionId, oAuthServer, fetchRefreshToken);
            }
            catch (UserException uex)
            {
                if (uex.ErrorCode == ErrorCode.OAuthServerDisabled)
                {
                    tokenException = uex;
                }
                else
                {
                    throw;
                }
            }
            oAuthServer.AccessTokenInfo = info;
            oAuthServer.AccessTokenInfo.AccessToken = CryptoHelper.Encrypt(info.AccessToken, resourceId, securityKey);
            oAuthServer.AccessTokenInfo.RefreshToken = CryptoHelper.Encrypt(info.RefreshToken, resourceId, securityKey);
        }

        private void ExtractDataFromJWTCertificate(OAuthServer oAuthServer)
        {
            OAuthAssertionSettings settings = oAuthServer.Settings.AssertionSettings;
            // Without uploaded certificate data the stored private key and hash are kept.
            // UpdateOAuthData copies them from the existing record on updates.
            if (string.IsNullOrEmpty(settings.Base64CertificateRawData))
            {
                return;
            }

            // The certificate data is loaded with its password. The Exportable flag is needed for
            // ToXmlString(true) to export the private key parameters.
            using (X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(settings.Base64CertificateRawData), settings.CertificatePassword, X509KeyStorageFlags.Exportable))
            {
                ServerReader srvReader = new ServerReader();
                string key = srvReader.GetSecurityKey();

                // The private key is kept as XML encrypted under the server id. Only the key and
                // the certificate hash are kept; the raw data and password are cleared before
                // saving.
                settings.PrivateKeyXml = cert.PrivateKey.ToXmlString(true);
                settings.PrivateKeyXml = CryptoHelper.Encrypt(settings.PrivateKeyXml, oAuthServer.Identity.Id, key);
                settings.Base64CertificateHash = Convert.ToBase64String(cert.GetCertHash());
            }
        }

        private void ClearSensitiveDataBeforeSave(Model.OAuthServer.OAuthServer oAuthServer)
        {
            // Resource owner credentials, raw certificate data, certificate password,
            // authorization code and code verifier are all blanked so they are not written with
            // the server.
            oAuthServer.Settings.ResourceOwnerName = oAuthServer.Settings.ResourceOwnerPassword = null;
            oAuthServer.Settings.AssertionSettings.Base64CertificateRawData = oAuthServer.Settings.AssertionSettings.CertificatePassword = null;

            oAuthServer.AuthorizationCode = oAuthServer.CodeVerifier = string.Empty;
        }

        private void UpdateOAuthData(OAuthServer oAuthServer, bool isUpdate)
        {
            // Runs first, while Base64CertificateRawData and CertificatePassword are still set;
            // ClearSensitiveDataBeforeSave removes them later.
            ExtractDataFromJWTCertificate(oAuthServer);

            ServerReader srvReader = new ServerReader();
            string key = srvReader.GetSecurityKey();

            // The secret is encrypted only when the user changed it and it is kept locally. An
            // unchanged secret arrives as a masked display value and is replaced below on updates.
            if (oAuthServer.Settings.ClientSecretChanged && !oAuthServer.Settings.UseExternalClientSecret)
            {
                oAuthServer.Settings.ClientSecret = PasswordEncryption.EncryptBasedOnId(oAuthServer.Settings.ClientSecret, oAuthServer.Identity.Id, key);
            }
            // ClientId is encrypted on every call, so the incoming value must be in plain form.
            oAuthServer.Settings.ClientId = CryptoHelper.Encrypt(oAuthServer.Settings.ClientId, oAuthServer.Identity.Id, key);

            if (isUpdate)
            {
                OAuthServer existing = new OAuthServerReader().GetOAuthServer(oAuthServer.Identity);

                // No new certificate was uploaded, so the stored encrypted private key and
                // certificate hash are carried over.
                if (string.IsNullOrEmpty(oAuthServer.Settings.AssertionSettings.Base64CertificateRawData))
                {
                    oAuthServer.Settings.AssertionSettings.PrivateKeyXml = existing.Settings.AssertionSettings.PrivateKeyXml;
                    oAuthServer.Settings.AssertionSettings.Base64CertificateHash = existing.Settings.AssertionSettings.Base64CertificateHash;
                }

                // Replaces the unchanged, masked secret with the stored encrypted one.
                if (!oAuthServer.Settings.ClientSecretChanged && !oAuthServer.Settings.UseExternalClientSecret)
                {
                    oAuthServer.Settings.ClientSecret = existing.Settings.ClientSecret;
                }
            }

            // The flag is reset so that a later pass over the same object does not encrypt the
            // secret a second time.
            oAuthServer.Settings.ClientSecretChanged = false;
        }

        /// <summary>
        /// Inverse of UpdateAuthDataForSave. It decrypts the three credential fields in place, then
        /// overwrites them with values from external secure storage where the server is configured
        /// for it.
        /// </summary>
        private void UpdateAuthDataForTokenGeneration(OAuthServer oAuthServer, string key)
        {
            oAuthServer.Settings.ClientId = CryptoHelper.Decrypt(oAuthServer.Settings.ClientId, oAuthServer.Identity.Id, key);
            oAuthServer.Settings.ClientSecret = CryptoHelper.Decrypt(oAuthServer.Settings.ClientSecret, oAuthServer.Identity.Id, key);
            oAuthServer.Settings.AssertionSettings.PrivateKeyXml = CryptoHelper.Decrypt(oAuthServer.Settings.AssertionSettings.PrivateKeyXml, oAuthServer.Identity.Id, key);

            // An external client secret replaces whatever the decrypted field held.
            if (oAuthServer.Settings.UseExternalClientSecret)
            {
                RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
                oAuthServer.Settings.ClientSecret = secureStorageHelper.GetSingleValueFromExternalStorage(oAuthServer.Settings.ClientSecretSecret);
            }

            if (oAuthServer.Settings.UseExternalROPCCredentials)
            {
                RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
                // Resource owner credentials come back as a pair: index 0 is the user name and
                // index 1 the password.
                StringCollection credentials = secureStorageHelper.GetTwoValuesFromExternalStorage(oAuthServer.Settings.ResourceOwnerNameSecret, oAuthServer.Settings.ResourceOwnerPasswordSecret);
                oAuthServer.Settings.ResourceOwnerName = credentials[0];
                oAuthServer.Settings.ResourceOwnerPassword = credentials[1];
            }
        }

        /// <summary>
        /// Encrypts the client id, client secret and private key under the server id. The resource
        /// owner fields are not encrypted here; ClearSensitiveDataBeforeSave blanks them before a
        /// write.
        /// </summary>
        private void UpdateAuthDataForSave(OAuthServer oAuthServer, string key)
        {
            oAuthServer.Settings.ClientId = CryptoHelper.Encrypt(oAuthServer.Settings.ClientId, oAuthServer.Identity.Id, key);
            oAuthServer.Settings.ClientSecret = CryptoHelper.Encrypt(oAuthServer.Settings.ClientSecret, oAuthServer.Identity.Id, key);
            oAuthServer.Settings.AssertionSettings.PrivateKeyXml = CryptoHelper.Encrypt(oAuthServer.Settings.AssertionSettings.PrivateKeyXml, oAuthServer.Identity.Id, key);
        }
    }
}
