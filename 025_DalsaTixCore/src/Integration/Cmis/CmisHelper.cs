/*
 * Builds the WCF client settings that CMIS service proxies need from the name/value settings of an
 * IntegrationSite. GetUserCredentials resolves the user name and password, pulling them from
 * secure storage when a secret reference is configured. GetServiceBinding picks the binding
 * security from the numeric "Authentication" setting. SetServiceCredentials places the credentials
 * on a proxy's ClientCredentials. AddEndpointBehavior, which reads those credentials back from the
 * proxy, must therefore run after SetServiceCredentials. Every lookup goes through
 * GetIntegrationSettingsValue, and the Get*ServiceUrl methods only map a fixed setting name to its
 * value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;

using Agility.Common.Validation;
using DalsaTix.Common.Security;
using DalsaTix.Core.Integration.Cmis.DiscoveryService;
using DalsaTix.Core.Integration.Cmis.NavigationService;
using DalsaTix.Core.Integration.Cmis.ObjectService;
using DalsaTix.Core.Integration.Cmis.RepositoryService;
using DalsaTix.Core.Integration.Cmis.VersionService;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.SecureStorage;

namespace DalsaTix.Core.Integration.Cmis
{
    /// <summary>
    /// Helper class for the CMIS integration.
    /// </summary>
    public static class CmisHelper
    {
        #region public methods

        /// <summary>
        /// Configures authentication for client proxy to be used to consume CMIS services.
        /// </summary>
        /// <param name="user">The user name.</param>
        /// <param name="password">The password.</param>
        /// <param name="clientCredentials">The client credentials.</param>
        /// <param name="integrationSite">integration site record</param>
        public static void SetServiceCredentials(string user, string password, ClientCredentials clientCredentials, IntegrationSite integrationSite)
        {
            // Both checks run before anything is written, so a null argument leaves the
            // credentials object untouched.
            ArgumentValidator.ValidateForNotNull("clientCredentials", clientCredentials);
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);


            // An empty or null user name selects integrated Windows authentication with the
            // process's network credentials, and the password argument is then ignored.
            if (string.IsNullOrEmpty(user))
            {
                clientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;
                // Impersonation lets the service act as the calling Windows identity, which NTLM
                // or Negotiate transport security needs.
                clientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
            }
            else
            {
                // Only the explicit user-name path calls CertificateHelper.ApplyCertificateCheck;
                // the Windows path above does not.
                CertificateHelper.ApplyCertificateCheck();
                clientCredentials.UserName.UserName = user;

                // A site with no identity id has nothing to decrypt against, so the password is
                // used exactly as passed.
                if (string.IsNullOrEmpty(integrationSite.Identity.Id))
                {
                    clientCredentials.UserName.Password = password;
                }
                else
                {
                    // Every matching setting overwrites the password, so if both
                    // "EncryptedPassword" and "Password" exist, the one later in the list wins. If
                    // neither exists, Password is left unchanged. Names match here ignoring case,
                    // unlike the exact match in GetIntegrationSettingsValue.
                    foreach (IntegrationSiteSetting setting in integrationSite.IntegrationSiteSettings)
                    {
                        if (setting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
                        {
                            // The site id is passed to DecryptPassword, which uses it to obtain
                            // the salt, so the same ciphertext decrypts only under the id it was
                            // encrypted for.
                            clientCredentials.UserName.Password = CmisHelper.DecryptPassword(password, integrationSite.Identity.Id);
                        }

                        else if (setting.Name.Equals("Password", StringComparison.OrdinalIgnoreCase))
                        {
                            clientCredentials.UserName.Password = password;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Configures binding for client proxy to be used to consume CMIS services.
        /// </summary>
        /// <param name="integrationSite">The integration Site</param>
        /// <returns>object that represents binding.</returns>
        public static BasicHttpBinding GetServiceBinding(IntegrationSite integrationSite)
        {
            var binding = new BasicHttpBinding();
            // MTOM sends binary content as raw attachments rather than base64 text, which suits
            // CMIS document streams.
            binding.MessageEncoding = WSMessageEncoding.Mtom;
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            bool isHttpsBinding = false;
            // HTTPS is inferred only from the repository service URL, and the result is applied to
            // every service that uses this binding.
            if (integrationSite.IntegrationSiteSettings != null && integrationSite.IntegrationSiteSettings.Count > 0)
            {
                var setting = integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "RepositoryService");
                isHttpsBinding = setting != null ? setting.Value.StartsWith("https", StringComparison.OrdinalIgnoreCase) : false;
            }

            string authenticationSetting = CmisHelper.GetIntegrationSettingsValue(integrationSite, "Authentication");
            // An empty setting becomes -1, matches no case, and leaves the binding's default
            // security mode (None). A non-numeric value throws FormatException, and a value
            // outside the Int16 range throws OverflowException.
            switch (string.IsNullOrEmpty(authenticationSetting) ? -1 : Convert.ToInt16(authenticationSetting, CultureInfo.InvariantCulture.NumberFormat))
            {
                case (0):
                    // Mode 0 relies on HTTPS for transport and sends the credentials in the SOAP
                    // message, so the transport itself carries no HTTP or proxy authentication.
                    binding.Security.Mode = BasicHttpSecurityMode.TransportWithMessageCredential;
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                    binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
                    break;
                case (1):
                    binding.Security.Mode = isHttpsBinding ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.TransportCredentialOnly;
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                    binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
                    break;
                case (2):
                    binding.Security.Mode = isHttpsBinding ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.TransportCredentialOnly;
                    // Mode 2 follows the same HTTP/HTTPS choice as mode 1 but negotiates NTLM,
                    // which pairs with the Windows credentials that SetServiceCredentials sets for
                    // an empty user name.
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
                    binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
                    break;
                case (3):
                    // Http mode with WS-Security
                    binding.Security.Mode = isHttpsBinding ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
                    // The WS-Security user-name header is added separately by AddEndpointBehavior
                    // when the same setting is 3.
                    binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
                    binding.MessageEncoding = WSMessageEncoding.Mtom;
                    break;
            }

            // Both limits are about 50 million bytes. In WCF's default buffered transfer mode the
            // two must be equal, so change them together.
            binding.MaxBufferSize = 50000000;
            binding.MaxReceivedMessageSize = 50000000L;

            return binding;
        }


        /// <summary>
        /// Decrypts the password using a secret phrase and salt value.
        /// </summary>
        /// <param name="encryptedPasswordWithSalt">The encrypted password with salt.</param>
        /// <param name="siteId">The site identifier.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "OK")]
        public static string DecryptPassword(string encryptedPasswordWithSalt, string siteId)
        {
            // Empty or null input returns an empty string without touching the salt or the
            // security key.
            if (string.IsNullOrEmpty(encryptedPasswordWithSalt))
            {
                return string.Empty;
            }

            // The salt comes from the site id and is combined with the global
            // GlobalSettings.SecurityKey, so decryption needs both the same id and the same key as
            // encryption.
            string saltValue = DalsaTix.Common.Security.PasswordEncryption.GetAesSaltValue(siteId);
            return DalsaTix.Common.Security.PasswordEncryption.Decrypt(encryptedPasswordWithSalt, saltValue, GlobalSettings.SecurityKey);
        }

        /// <summary>
        /// Gets value of the CMIS setting by specified setting name.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="settingName">The setting name.</param>
        /// <returns>Setting value.</returns>
        public static string GetIntegrationSettingsValue(IntegrationSite integrationSite, string settingName)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            // Matching is exact and case-sensitive, and the first setting with that name wins.
            foreach (IntegrationSiteSetting setting in integrationSite.IntegrationSiteSettings)
            {
                if (setting.Name == settingName)
                {
                    return setting.Value;
                }
            }

            // A missing setting gives an empty string, not null, so callers test with
            // IsNullOrEmpty.
            return string.Empty;
        }

        /// <summary>
        /// Access User name and Password from integration settings
        /// </summary>
        /// <param name="integrationSite">integrationSite value</param>
        /// <param name="userName">User Name</param>
        /// <param name="password">Password</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "As in 5.5")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "As in 5.5")]
        public static void GetUserCredentials(IntegrationSite integrationSite, ref string userName, ref string password)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            // Secure storage is used only when a "PasswordSecret" setting exists and has a
            // non-empty value; otherwise the credentials stored in the settings are used as they
            // are.
            if (integrationSite.IntegrationSiteSettings.Count > 0 && integrationSite.IntegrationSiteSettings.Find(x => x.Name == "PasswordSecret") != null)
            {
                if (!String.IsNullOrEmpty(integrationSite.IntegrationSiteSettings.Find(x => x.Name == "PasswordSecret").Value))
                {
                    RetrieveSecureStorageHelper _secureStorageHelper = new RetrieveSecureStorageHelper();
                    // The two secret references are resolved in one call. Below, values[0] is used
                    // as the user name and values[1] as the password.
                    var values = _secureStorageHelper.GetTwoValuesFromExternalStorage(integrationSite.IntegrationSiteSettings.Find(x => x.Name == "UserNameSecret").Value.ToString(), integrationSite.IntegrationSiteSettings.Find(x => x.Name == "PasswordSecret").Value.ToString());
                    if (integrationSite.IntegrationSiteSettings.Find(x => x.Name == "EncryptedPassword") != null)
                    {
                        // Renaming "EncryptedPassword" to "Password" marks the fetched value as
                        // plain text. The EncryptedPassword lookup below then finds nothing and
                        // falls back to "Password", and SetServiceCredentials assigns it without
                        // decrypting.
                        integrationSite.IntegrationSiteSettings.Find(x => x.Name == "EncryptedPassword").Name = "Password";
                    }
                    // The fetched values are written into the caller's IntegrationSite settings,
                    // so later lookups on the same object see them rather than the stored ones.
                    integrationSite.IntegrationSiteSettings.Find(x => x.Name == "User Credentials").Value = values[0];
                    integrationSite.IntegrationSiteSettings.Find(x => x.Name == "Password").Value = values[1];
                }
            }

            userName = CmisHelper.GetIntegrationSettingsValue(integrationSite, "User Credentials");
            // The password setting depends on the site id in the same way as in
            // SetServiceCredentials: without an id only "Password" is read.
            if (string.IsNullOrEmpty(integrationSite.Identity.Id))
            {
                password = CmisHelper.GetIntegrationSettingsValue(integrationSite, "Password");
            }
            else
            {
                password = CmisHelper.GetIntegrationSettingsValue(integrationSite, "EncryptedPassword");
                // A blank "EncryptedPassword" falls back to "Password". For example, after the
                // rename above, "EncryptedPassword" is absent, so the value fetched from secure
                // storage is returned.
                if (string.IsNullOrWhiteSpace(password))
                {
                    password = CmisHelper.GetIntegrationSettingsValue(integrationSite, "Password");
                }
            }
        }

        /// <summary>
        /// Gets object service URL from integration settings.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>The object service URL.</returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "Ported as in 5.5")]
        public static string GetObjectServiceUrl(IntegrationSite integrationSite)
        {
            // Returns an empty string when "ObjectService" is not configured.
            return GetIntegrationSettingsValue(integrationSite, "ObjectService");
        }

        /// <summary>
        /// Gets repository service URL from integration settings.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>The repository service URL.</returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "Ported as in 5.5")]
        public static string GetRepositoryServiceUrl(IntegrationSite integrationSite)
        {
            // The same "RepositoryService" value also decides HTTPS in GetServiceBinding.
            return GetIntegrationSettingsValue(integrationSite, "RepositoryService");
        }

        /// <summary>
        /// Gets navigation service URL from integration settings.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>The navigation service URL.</returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "Ported as in 5.5")]
        public static string GetNavigationServiceUrl(IntegrationSite integrationSite)
        {
            // The setting key is "NavigationalService", not "NavigationService", and is matched
            // exactly.
            return GetIntegrationSettingsValue(integrationSite, "NavigationalService");
        }

        /// <summary>
        /// Gets versioning service URL from integration settings.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>The versioning service URL.</returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "Ported as in 5.5")]
        public static string GetVersioningServiceUrl(IntegrationSite integrationSite)
        {
            // The key "VersionService" is matched exactly and case-sensitively.
            return GetIntegrationSettingsValue(integrationSite, "VersionService");
        }

        /// <summary>
        /// Gets discovery service URL from integration settings.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>The discovery service URL.</returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "Ported as in 5.5")]
        public static string GetDiscoveryServiceUrl(IntegrationSite integrationSite)
        {
            // Returns an empty string when "DiscoveryService" is not configured.
            return CmisHelper.GetIntegrationSettingsValue(integrationSite, "DiscoveryService");
        }

        /// <summary>
        /// Add the endpoint behavior for user token.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="cmisService">The CMIS service object.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "cmis", Justification = "This is required")]
        public static void AddEndpointBehavior(IntegrationSite integrationSite, object cmisService)
        {
            string authenticationSetting = CmisHelper.GetIntegrationSettingsValue(integrationSite, "Authentication");
            // This parse matches the one in GetServiceBinding, so a non-numeric or out-of-range
            // value throws here as well.
            int authentication = string.IsNullOrEmpty(authenticationSetting) ? -1 : Convert.ToInt16(authenticationSetting, CultureInfo.InvariantCulture);
            // Only mode 3 adds a behavior; for any other value the proxy is left unchanged.
            if (authentication == 3)
            {
                RepositoryServicePortClient repository = cmisService as RepositoryServicePortClient;
                if (repository != null)
                {
                    // The token uses whatever user name and password are already on the proxy, so
                    // SetServiceCredentials must run first or the header carries empty values.
                    // PasswordText sends the password as plain text in the header.
                    IEndpointBehavior endpointBehavior = new UserNameTokenBehavior(repository.ClientCredentials.UserName.UserName, repository.ClientCredentials.UserName.Password, PasswordType.PasswordText);
                    repository.Endpoint.EndpointBehaviors.Add(endpointBehavior);
                    // Each branch returns after the first type that matches. Calling this twice on
                    // one proxy adds a second behavior.
                    return;
                }

                ObjectServicePortClient objectService = cmisService as ObjectServicePortClient;
                if (objectService != null)
                {
                    IEndpointBehavior endpointBehavior = new UserNameTokenBehavior(objectService.ClientCredentials.UserName.UserName, objectService.ClientCredentials.UserName.Password, PasswordType.PasswordText);
                    objectService.Endpoint.EndpointBehaviors.Add(endpointBehavior);
                    return;
                }

                NavigationServicePortClient navigationService = cmisService as NavigationServicePortClient;
                if (navigationService != null)
                {
                    IEndpointBehavior endpointBehavior = new UserNameTokenBehavior(navigationService.ClientCredentials.UserName.UserName, navigationService.ClientCredentials.UserName.Password, PasswordType.PasswordText);
                    navigationService.Endpoint.EndpointBehaviors.Add(endpointBehavior);
                    return;
                }

                VersioningServicePortClient versionService = cmisService as VersioningServicePortClient;
                if (versionService != null)
                {
                    IEndpointBehavior endpointBehavior = new UserNameTokenBehavior(versionService.ClientCredentials.UserName.UserName, versionService.ClientCredentials.UserName.Password, PasswordType.PasswordText);
                    versionService.Endpoint.EndpointBehaviors.Add(endpointBehavior);
                    return;
                }

                // An object that is none of the five proxy types falls through every cast, and
                // nothing is added.
                DiscoveryServicePortClient discoveryService = cmisService as DiscoveryServicePortClient;
                if (discoveryService != null)
                {
                    IEndpointBehavior endpointBehavior = new UserNameTokenBehavior(discoveryService.ClientCredentials.UserName.UserName, discoveryService.ClientCredentials.UserName.Password, PasswordType.PasswordText);
                    discoveryService.Endpoint.EndpointBehaviors.Add(endpointBehavior);
                    return;
                }
            }
        }

        #endregion
    }
}
