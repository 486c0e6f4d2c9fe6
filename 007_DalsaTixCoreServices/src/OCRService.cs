/*
 * Exposes a WCF service that adds, updates, deletes, lists and reads OCR provider records. Each
 * operation first checks the caller's session against resource ACLs, then hands the record to
 * OCRWriter or OCRReader. For non-system-volume providers of type TaldeRo, the API key is
 * encrypted on write with the provider id and the server security key, and InternalGetOCRProvider
 * decrypts it on read and can mask it. Every public method turns any exception into a fault
 * through ExceptionHandler. The extraction read also admits the system session and attaches an
 * OAuth access token fetched from the OAuth server service.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.OCR;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.OCR;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// These behaviours apply error logging, session id inspection, validation and productivity
    /// metering to every operation, and the host must run with ASP.NET compatibility enabled.
    /// </summary>
    [ServiceBehavior(Namespace = CommonDefinitions.CoreServicesContractsNamespace)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ErrorLoggingBehaviorAttribute]
    [SessionIdParameterInspector]
    [ServiceValidationBehavior]
    [ProductivityMeterServiceBehaviorAttribute]
    public class OCRService : DefaultServiceBehavior, IOCRService
    {
        #region AddOCRProvider

        /// <summary>
        /// Adds a OCR provider.
        /// </summary>
        public void AddOCRProvider(string sessionId, OCRProvider OCRProvider)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("OCRProvider", OCRProvider);
                // The identity must exist because its Id is read, and may be filled in, before the
                // key is encrypted.
                ArgumentValidator.ValidateForNotNull("Provider Identity", OCRProvider.Identity);

                AclTypeCollection secureForAcls = new AclTypeCollection() { AclType.ModifyResource, AclType.AddResource };
                // The caller passes if it holds either ModifyResource or AddResource; the returned
                // identity becomes the record's last modifier.
                ResourceIdentity session = SessionValidator.Validate(ref sessionId, secureForAcls, PermissionType.Create, false);
                OCRProvider.LastModifiedBy = session;

                // An id is generated only when none was sent. It has to be in place before
                // encryption, because the encrypted key is bound to this id.
                if (string.IsNullOrEmpty(OCRProvider.Identity.Id))
                {
                    OCRProvider.Identity.Id = BinaryConverter.GenerateGuid();
                }
                // Only TaldeRo engines that do not use the system volume carry their own API
                // key, so only they get it encrypted. Other engines are stored as received.
                if (!OCRProvider.Settings.UseSystemVolume && OCRProvider.ProviderType == OCRProviderType.TaldeRo)
                {
                    var encryptedKey = GetEncryptedAPIKey(OCRProvider.Settings.APIKey, OCRProvider.Identity.Id);
                    OCRProvider.Settings.APIKey = encryptedKey;
                }
                OCRWriter writer = new OCRWriter();
                // The record is written with the key already encrypted, so storage never receives
                // the plain key for these engines.
                writer.AddOCRProvider(OCRProvider);
            }
            catch (Exception e)
            {
                // Any failure, from validation, encryption or the write, reaches the client as a
                // fault rather than a raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        #endregion

        #region UpdateOCRProvider

        /// <summary>
        /// Updates a OCR provider.
        /// </summary>
        public void UpdateOCRProvider(string sessionId, OCRProvider OCRProvider)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("OCR Provider", OCRProvider);
                ArgumentValidator.ValidateForNotNull("Provider Identity", OCRProvider.Identity);

                // Unlike add, only ModifyResource is accepted here.
                ResourceIdentity session = SessionValidator.Validate(ref sessionId, false, AclType.ModifyResource, PermissionType.Create);
                OCRProvider.LastModifiedBy = session;

                if (!OCRProvider.Settings.UseSystemVolume && OCRProvider.ProviderType == OCRProviderType.TaldeRo)
                {
                    // A non-empty key from the client is taken as a new plain key and encrypted
                    // with the existing provider id.
                    if (!string.IsNullOrEmpty(OCRProvider.Settings.APIKey))
                    {
                        var encryptedKey = GetEncryptedAPIKey(OCRProvider.Settings.APIKey, OCRProvider.Identity.Id);
                        OCRProvider.Settings.APIKey = encryptedKey;
                    }
                    else
                    {
                        // An empty key means "keep the current one". The stored value is copied
                        // back unchanged rather than re-encrypted, so the update does not erase
                        // the key.
                        OCRReader reader = new OCRReader();
                        var provider = reader.GetOCRProvider(OCRProvider.Identity);
                        OCRProvider.Settings.APIKey = provider.Settings.APIKey;
                    }
                }
                OCRWriter writer = new OCRWriter();
                writer.UpdateOCRProvider(OCRProvider);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        #endregion

        #region DeleteOCRProvider

        /// <summary>
        /// Deletes the OCR provider.
        /// </summary>
        public void DeleteOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("providerIdentity", OCRProviderIdentity);
                // The returned identity is not needed here. The call only authorizes the session
                // before the delete.
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyResource, PermissionType.Create);

                OCRWriter writer = new OCRWriter();
                writer.DeleteOCRProvider(OCRProviderIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        #endregion

        #region GetOCRProvider
        /// <summary>
        /// Gets the OCR provider.
        /// </summary>
        /// <param name="OCRProviderIdentity">The OCR provider identity.</param>
        /// <param name="maskPasword">if set to <c>true</c> [mask password].</param>
        public OCRProvider GetOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity, bool maskPasword)
        {
            OCRProvider result = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("OCRProviderIdentity", OCRProviderIdentity);
                // The session's LogOnProtocol decides in InternalGetOCRProvider whether a license
                // check runs.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.ModifyResource, PermissionType.Create);
                // The license check is not skipped here, so a non-system session reading a Vreader
                // provider needs the LLM license.
                result = InternalGetOCRProvider(OCRProviderIdentity, maskPasword, sessionData.LogOnProtocol, false);
                // Fixed marker tokens in the stored name are removed or replaced with a display
                // label. Only this single-provider read does so; the list read returns names as
                // stored.
                result.Identity.Name = result.Identity.Name.Replace("452D39DCDD7B411ABAD4618D633C71F8", "");
                result.Identity.Name = result.Identity.Name.Replace("Tungsten69ABF8C27ABD4E958FF91ACF3390BCBD", "Tungsten with Layout"); // Tungsten with Layout
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return result;
        }
        #endregion

        #region GetOCRProviders
        /// <summary>
        /// Gets a list with all defined OCR providers.
        /// </summary>
        public OCRProviderCollection GetOCRProviders(string sessionId)
        {
            OCRProviderCollection collection = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyResource, PermissionType.Create);
                OCRReader reader = new OCRReader();
                // The list comes straight from the reader, with no decryption, masking or name
                // cleanup applied.
                collection = reader.GetOCRProviders();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return collection;
        }
        #endregion

        #region GetOCRProviderForExtraction

        /// <summary>
        /// Gets the OCR provider for extraction. This method can be called by the system session or by sessions logged on with user credentials.
        /// </summary>
        /// <param name="providerIdentity">The provider identity.</param>
        public OCRProvider GetOCRProviderForExtraction(string sessionId, OCRProviderIdentity providerIdentity)
        {
            OCRProvider result = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("OCRProviderIdentity", providerIdentity);
                AclTypeCollection secureForAcls = new AclTypeCollection() { AclType.ModifyResource };

                // Only ModifyResource is required. The protocol check below narrows which logons
                // may proceed.
                Session session = SessionValidator.Validate6(ref sessionId, secureForAcls, false, PermissionType.Create);

                // Either condition is enough to pass: the system session passes whatever its
                // protocol, and any other session passes only if it logged on with user
                // credentials. All others get SessionIdNotAuthorized.
                if (!SessionValidator.IsSystemSession(sessionId) && session.LogOnProtocol != LogOnProtocol.UserCredentials)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SessionIdNotAuthorized);
                }
                // The key is left unmasked because the extraction caller needs the real value, and
                // the license check is skipped for every caller.
                result = InternalGetOCRProvider(providerIdentity, false, session.LogOnProtocol, true);
                if (result.Settings.AuthenticationType == OCRProviderAuthenticationType.OAuth)
                {
                    // A token is fetched on each call and set on the returned object only, not
                    // stored with the provider.
                    result.AccessToken = GetAccessToken(result.Settings.OAuthServerIdentity).AccessToken;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return result;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds the stored form of a key. The result can be reversed only with the same provider
        /// id and security key, which is why InternalGetOCRProvider decrypts with
        /// result.Identity.Id.
        /// </summary>
        private static string GetEncryptedAPIKey(string apiKey, string providerId)
        {
            ServerReader serverReader = new ServerReader();
            string securityKey = serverReader.GetSecurityKey();
            string encryptedKey = PasswordEncryption.EncryptBasedOnId(apiKey, providerId, securityKey);

            return encryptedKey;
        }

        private OCRProvider InternalGetOCRProvider(OCRProviderIdentity OCRProviderIdentity, bool maskPasword, LogOnProtocol logOnProtocol, bool ignoreLicenseCheck)
        {
            OCRProvider result = null;

            OCRReader reader = new OCRReader();
            result = reader.GetOCRProvider(OCRProviderIdentity);
            if (!result.Settings.UseSystemVolume && result.ProviderType == OCRProviderType.TaldeRo)
            {
                // Decryption uses GlobalSettings.SecurityKey and the provider id. These must yield
                // the same key and id that GetEncryptedAPIKey used, or the decrypted value will
                // not match the original.
                string decryptedKey = PasswordEncryption.DecryptBasedOnId(result.Settings.APIKey, result.Identity.Id, GlobalSettings.SecurityKey);
                result.Settings.APIKey = decryptedKey;

                // Masking keeps at most the last five characters behind fifteen asterisks. For
                // example, "abcdefgh" (8 characters) becomes fifteen asterisks plus "defgh", while
                // a key of five characters or fewer, such as "abc", is appended whole.
                if (maskPasword)
                {
                    if (decryptedKey.Length > 5)
                    {
                        result.Settings.APIKey = "***************" + decryptedKey.Substring(decryptedKey.Length - 5);
                    }
                    else
                    {
                        result.Settings.APIKey = "***************" + decryptedKey;
                    }
                }
            }

            // Vreader providers are checked for the LLM license unless the session is the system
            // one or the caller chose to skip the check. The check is expected to throw when the
            // license is missing.
            if (result.ProviderType == OCRProviderType.Vreader)
            {
                if (logOnProtocol != LogOnProtocol.System && !ignoreLicenseCheck)
                {
                    ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                    productLicenseHelper.CheckForLLMLicense();
                }
                // When an AI proxy service is configured, its URL replaces the stored endpoint in
                // the returned object. Otherwise the stored endpoint is kept.
                AIProxyService aiProxyService = GlobalSettings.GetAIProxyService();
                if (aiProxyService != null)
                {
                    result.Settings.Endpoint = aiProxyService.URL;
                }
            }
            return result;
        }

        private AccessTokenInfo GetAccessToken(OAuthServerIdentity serverIdentity)
        {
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            // The channel factory is disposed when the call returns, so each token request opens
            // and closes its own channel.
            using (CoreServiceChannelFactory<IOAuthServerService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
            {
                IOAuthServerService oAuthServerService = serviceChannelFactory.CreateChannel();
                // The request runs under the system session, not the caller's, so the caller needs
                // no rights on the OAuth server.
                return oAuthServerService.GetAccessToken(GlobalSettings.SystemSessionId, serverIdentity, 0);
            }
        }
        #endregion
    }
}
