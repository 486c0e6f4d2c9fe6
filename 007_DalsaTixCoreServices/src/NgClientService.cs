/*
 * Exposes a WCF client service that handles logon, logoff, recovery logon, session checks and the
 * loading of worker resource and form data. Most of the work is forwarded to core client, user,
 * resource, server, security and tenant services through channel factories that are created and
 * disposed inside each call. The three logon methods send a client identity to the core client
 * service and pass the returned session to PopulateSessionData, which maps it to an
 * NgClientSession and writes the session cookie that LogOff later reads back. ValidateSession
 * builds a similar session object from user service results and global settings. Most public
 * methods wrap their work in a try block whose catch turns any exception into a fault through
 * ProcessExceptionAsFault.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.BusinessIntelligenceService;
    using DalsaTix.Core.Client;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Client;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Users;
    using DalsaTix.Integration.Common.Utilities;

    /// <summary>
    /// Implementation of NGDE Client service interface.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ng", Justification = "name should start with Ng")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class NgClientService : DefaultServiceBehavior, INgClientService
    {
        /// <summary>
        /// Implements the interface method for logging on using windows credentials
        /// </summary>
        /// <param name="clientIdentity">the client identity to use to log on</param>
        /// <param name="windowsAuthenticationFailed">the POST request was not authenticated</param>
        /// <returns>client session</returns>
        public NgClientSession LogOnUsingWindowsAuthentication(ClientIdentity clientIdentity, bool windowsAuthenticationFailed)
        {
            // Replaced by the result of PopulateSessionData on success; every failure path throws,
            // so this initial value is not what a caller receives.
            NgClientSession result = new NgClientSession();
            try
            {
                // Integrated Windows logon is refused when federated security is on; the exception
                // is thrown inside the try, so the catch below turns it into a fault like any
                // other error.
                if (GlobalSettings.ServerSettings.UseFederatedSecurity == true)
                {
                    throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InvalidLoginWithIntegratedUser, null);
                }

                // Checked after the federated setting, so a federated server reports
                // InvalidLoginWithIntegratedUser even when the request was also unauthenticated.
                if (windowsAuthenticationFailed == true)
                {
                    throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.AnonymousIntegratedProcessRequest, null);
                }

                // The factory is created for this call only and disposed when the using block
                // ends.
                using (var factory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    // The core client service performs the logon for the given identity; its
                    // ClientSession is mapped by PopulateSessionData, which also sets the session
                    // cookie.
                    var sessionClient = factory.CreateChannel().LogOn(clientIdentity, null, null);
                    result = this.PopulateSessionData(sessionClient);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the two user exceptions raised above, leaves this
                // method as the fault produced here.
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Implements the interface method for logging on with username and password
        /// </summary>
        /// <param name="userIdentityWithPassword">Identity of the user with password</param>
        /// <returns>client session</returns>
        public NgClientSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
        {
            try
            {
                NgClientSession result = new NgClientSession();
                // A null argument is rejected inside the try, so this validation error is also
                // converted to a fault.
                ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);
                using (var factory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    // ClientIdentity must supply its UserIdentity in its constructor, because the
                    // lines below write to it without creating it; the user id, protocol and
                    // unconditional flag are copied there in addition to attaching the whole
                    // password identity.
                    ClientIdentity clientIdentity = new ClientIdentity();
                    clientIdentity.UserIdentityWithPassword = userIdentityWithPassword;
                    clientIdentity.UserIdentity.UserId = userIdentityWithPassword.UserId;
                    clientIdentity.UserIdentity.LogOnProtocol = userIdentityWithPassword.LogOnProtocol;
                    clientIdentity.UserIdentity.UnconditionalLogOn = userIdentityWithPassword.UnconditionalLogOn;

                    // logon is done here
                    var sessionClient = factory.CreateChannel().LogOnWithPassword(clientIdentity);
                    // The same mapping as for Windows logon, so this path also writes the session
                    // cookie.
                    result = this.PopulateSessionData(sessionClient);
                }

                return result;
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Implements the interface method for logging off.
        /// </summary>
        /// <returns>global local/scan location</returns>
        public string LogOff()
        {
            // Stays empty on the non-federated path, whose core LogOff returns nothing; only the
            // federated path yields a storage path.
            string globalLocalStoragePath = string.Empty;
            try
            {
                // Federated sessions are ended through the core user service, others through the
                // core client service; both read the session id from the cookie named by
                // SessionIdStoredAsCookie, with an empty string as the fallback.
                if (GlobalSettings.ServerSettings.UseFederatedSecurity == true)
                {
                    using (var factory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                    {
                        globalLocalStoragePath = factory.CreateChannel().FederatedLogOff(CookieHelper.GetSessionCookie(GlobalSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie, string.Empty));
                    }
                }
                else
                {
                    using (var factory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                    {
                        factory.CreateChannel().LogOff(CookieHelper.GetSessionCookie(GlobalSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie, string.Empty));
                    }
                }
            }
            catch (FaultException ex)
            {
                // A fault carrying a code is checked so that an InvalidSession error is swallowed
                // and LogOff returns normally; a fault without a code is always rethrown.
                if (ex.Code != null)
                {
                    // Ignore Deleted Session error
                    if (Common.ErrorHandling.ExceptionHandler.GetErrorCode(ex) != Common.ErrorHandling.ErrorCode.InvalidSession)
                    {
                        throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
                    }
                }
                else
                {
                    throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
            catch (Exception ex)
            {
                // Reached only for exceptions that are not a FaultException; the more specific
                // catch has to come first for both to apply.
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Example: on the non-federated path, or when an InvalidSession fault was swallowed
            // before a path was assigned, this returns string.Empty.
            return globalLocalStoragePath;
        }

        /// <summary>
        /// Implements the interface method for recovery logon
        /// </summary>
        /// <param name="userIdentityWithPassword">Identity of the user with password</param>
        /// <returns>client session object containing recovery mode session id, resource id etc</returns>
        public NgClientSession RecoveryLogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
        {
            try
            {
                NgClientSession result = new NgClientSession();
                ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);
                using (var factory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    // Built the same way as in LogOnWithPassword, and only the core method called
                    // below differs, so a change to the identity mapping belongs in both methods.
                    ClientIdentity clientIdentity = new ClientIdentity();
                    clientIdentity.UserIdentityWithPassword = userIdentityWithPassword;
                    clientIdentity.UserIdentity.UserId = userIdentityWithPassword.UserId;
                    clientIdentity.UserIdentity.LogOnProtocol = userIdentityWithPassword.LogOnProtocol;
                    clientIdentity.UserIdentity.UnconditionalLogOn = userIdentityWithPassword.UnconditionalLogOn;

                    var sessionClient = factory.CreateChannel().RecoveryLogOnWithPassword(clientIdentity);
                    // The recovery session goes through the same PopulateSessionData mapping, so
                    // it also writes the session cookie.
                    result = this.PopulateSessionData(sessionClient);
                }

                return result;
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Implements the interface method for validating recovery mode session id.
        /// </summary>
        /// <param name="recoveryModeSessionId">recovery mode session id </param>
        public void ValidateRecoveryModeSession(string recoveryModeSessionId)
        {
            // Validation runs before the try, so a null or empty id leaves as the validator's own
            // exception rather than through ProcessExceptionAsFault.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("recoveryModeSessionId", recoveryModeSessionId);

            try
            {
                // The comparison ignores case, so "abc" matches "ABC"; if
                // GlobalSettings.RecoveryModeSessionId is null, string.Equals is false for any
                // non-empty input and the call fails.
                if (string.Equals(GlobalSettings.RecoveryModeSessionId, recoveryModeSessionId, StringComparison.OrdinalIgnoreCase) == false)
                {
                    throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InvalidRecoveryModeSessionId, null);
                }
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Implements the interface method for validating client session.
        /// </summary>
        /// <param name="aclTypes">list of ACLs to validate session against</param>
        /// <param name="permissionType">permission type to be validated</param>
        /// <returns>client session</returns>
        public NgClientSession ValidateSession(AclTypeCollection aclTypes, PermissionType permissionType)
        {
            // Unlike most methods here, the body has no outer try, so exceptions from argument
            // validation, factory creation and the data loading after the loop propagate as they
            // are.
            NgClientSession result = new NgClientSession();

            ArgumentValidator.ValidateForNotNull("AclTypeCollection", aclTypes);

            using (var factory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                var userService = factory.CreateChannel();
                Session session = new Session();

                //// Assume the session to be valid. Modify it in case of any exception
                result.IsValid = true;

                // Each ACL type is validated in its own call, and the result is valid only if
                // every check passes, because a failure sets IsValid to false and nothing sets it
                // back. Example: User passes and WorkerUser returns IsValid false, so the result
                // is false.
                foreach (AclType aclType in aclTypes)
                {
                    try
                    {
                        // Called with an empty session id and the Integrated protocol. session is
                        // reassigned on each pass, so after the loop it holds the session from the
                        // last call that returned, and the details copied below come from it.
                        session = userService.ValidateSession(string.Empty, false, aclType, permissionType, LogOnProtocol.Integrated, true);
                    }
                    catch (Exception ex)
                    {
                        // An InvalidSession error is not rethrown; it marks the result as not
                        // valid. Any other error is turned into a fault.
                        if (Common.ErrorHandling.ExceptionHandler.GetErrorCode(ex) != Common.ErrorHandling.ErrorCode.InvalidSession)
                        {
                            throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
                        }

                        result.IsValid = false;
                    }

                    // This check also runs after a caught InvalidSession and then reads the
                    // session from an earlier pass; result is already false in that case.
                    if (session.IsValid == false)
                    {
                        result.IsValid = session.IsValid;
                    }
                }

                // Profile and client settings are loaded only for a valid result; an invalid
                // result carries IsValid false and nothing else.
                if (result.IsValid == true)
                {
                    // GetResourceProfile returns null for a null or empty ResourceId, so
                    // ResourceProfile can be null even when the session is valid.
                    result.ResourceProfile = this.GetResourceProfile(session.ResourceId);
                    result.LogonState = session.LogonState;
                    result.ReserveLicenseUsed = session.ReserveLicenseUsed;
                    result.EnvironmentProperties = this.PopulateEnvironmentProperties();
                    // These values match what PopulateSessionData supplies at logon, except
                    // Modules and IsGITConfigured, which are read again here instead of being
                    // taken from a core session.
                    result.CopyrightInformation = GetCopyrightInfo();
                    result.Help = GetHelpURL();
                    result.Modules = GetModules();
                    result.IsGITConfigured = GetIsGITConfigured();
                    result.CoPilotUIRetryIntervalInMilliseconds = Common.Configuration.ApplicationSettings.CoPilotUIRetryIntervalInMilliseconds;

                    // Notification text is fetched only on Azure for integrated logons, using the
                    // tenants system session id, and copied only when the notification is set to
                    // display for all tenants; otherwise both fields stay unset.
                    if (Common.Configuration.ConfigSettings.IsAzure() && session.LogOnProtocol == LogOnProtocol.Integrated)
                    {
                        using (var tenantFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                        {
                            var notification = tenantFactory.CreateChannel().GetNotificationSettings(GlobalSettings.TenantsSystemSessionId);
                            if (notification.DisplayForAllTenants)
                            {
                                result.NotificationText = notification.Description;
                                result.NotificationTitle = notification.Title;
                            }
                        }
                    }

                    // InsightServerUrl and EnableWordCloudControl are set only on this path; the
                    // logon mapping in PopulateSessionData does not fill them.
                    result.InsightServerUrl = BusinessIntelligenceHelper.GetInsightServerUrl();
                    result.MaximumDirectIngestThreads = GlobalSettings.GetMaximumDirectIngestThreads();
                    result.LicenseTier = GlobalSettings.LicenseTier;
                    result.UpgradeLicenseURL = Common.Configuration.ApplicationSettings.UpgradeLicenseURL;

                    result.EnableWordCloudControl = GlobalSettings.ServerSettings.ServerEntity.EnableWordCloudControl;
                }
            }

            return result;
        }

        /// <summary>
        /// Implements the interface method for getting client worker resource.
        /// </summary>
        /// <param name="resourceIdentity">resource identity</param>
        /// <returns>client worker resource</returns>
        public ClientWorkerResource GetClientWorkerResource(ResourceIdentity resourceIdentity)
        {
            ClientWorkerResource result = new ClientWorkerResource();
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

            try
            {
                string sessionId = string.Empty;
                // The caller's session is checked before any data is read; sessionId starts empty
                // and is passed by reference to the validator.
                SessionValidator.Validate(ref sessionId);
                ResourceReader resourceReader = new ResourceReader();
                result.WorkerResource = resourceReader.GetWorkerResource(resourceIdentity, false);

                // Git user settings are copied up only when ExtraSettings, SourceControlSettings
                // and GITSettings all exist; otherwise GitUserSettings is left as it was read.
                if (result.WorkerResource.ExtraSettings != null && result.WorkerResource.ExtraSettings.SourceControlSettings != null && result.WorkerResource.ExtraSettings.SourceControlSettings.GITSettings != null)
                {
                    result.WorkerResource.GitUserSettings = result.WorkerResource.ExtraSettings.SourceControlSettings.GITSettings.UserSettings;
                }

                using (var factory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    var resourceService = factory.CreateChannel();
                    // Groups and subordinates are looked up with an empty session id by the
                    // requested resource identity; the subordinate lookup uses a
                    // default-constructed SubordinateFilter.
                    result.AssociatedGroups = resourceService.GetDirectAssociatedGroups(string.Empty, resourceIdentity.Id);
                    SubordinateFilter filter = new SubordinateFilter();
                    result.Subordinates = resourceService.GetSubordinates(string.Empty, resourceIdentity, filter);
                }
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Implements the interface method for getting Form supporting data.
        /// </summary>
        /// <param name="securityTokenFilter">the filter criteria for security tokens</param>
        /// <returns>form supporting data</returns>
        public FormSupportingData GetFormSupportingData(SecurityTokenFilter securityTokenFilter)
        {
            FormSupportingData result = new FormSupportingData();
            ArgumentValidator.ValidateForNotNull("SecurityTokenFilter", securityTokenFilter);

            try
            {
                string sessionId = string.Empty;
                // The same session check as in GetClientWorkerResource, done before any settings
                // are returned.
                SessionValidator.Validate(ref sessionId);
                // Display settings come straight from the global server settings, without a
                // service call.
                result.BaseImageUrl = GlobalSettings.ServerSettings.ServerEntity.BaseImageUrl;
                result.FormLayout = GlobalSettings.ServerSettings.ServerEntity.FormWidthMode;
                result.DefaultDesktopTheme = GlobalSettings.ServerSettings.ServerEntity.DefaultDesktopTheme;
                result.DefaultTouchTheme = GlobalSettings.ServerSettings.ServerEntity.DefaultTouchTheme;
                result.FormControlSettings = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings;

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    result.CurrencyCodes = serverService.GetCurrencyCodes(string.Empty);
                    result.RegularExpressions = serverService.GetRegularExpressions(string.Empty);
                    SessionVariableFilter sessionVariableFilter = new SessionVariableFilter();
                    // The token filter's category also limits the session variables, so both lists
                    // reflect the same category.
                    sessionVariableFilter.Category = securityTokenFilter.Category;
                    result.GlobalVariables = serverService.GetSessionVariables(string.Empty, sessionVariableFilter);
                    foreach (SessionVariable variable in result.GlobalVariables)
                    {
                        // Secure variables get their value replaced by a fixed mask before being
                        // returned, so the client sees the variable but not its value.
                        if (variable.IsSecure == true)
                        {
                            variable.Value = "***************";
                        }
                    }
                }

                using (var factory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    var securityService = factory.CreateChannel();

                    result.SecurityTokens = securityService.GetSecurityTokens(string.Empty, securityTokenFilter);
                }
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Reports whether at least one integration site exists for the fixed add-in id set below;
        /// ValidateSession uses it to fill IsGITConfigured.
        /// </summary>
        public bool GetIsGITConfigured()
        {
            try
            {
                IntegrationReader integrationReader = new IntegrationReader();
                IntegrationAddInIdentity addIn = new IntegrationAddInIdentity();
                addIn.Id = "CF209CF8EFCB458491D3535AB640CE30";

                // Zero sites gives false, one or more gives true.
                return integrationReader.GetIntegrationSites(addIn, string.Empty).Count > 0;
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Requires Write permission for both the User and WorkerUser ACL types; the value is saved
        /// for the resource identity in the SessionData returned by Validate7, not for an id
        /// supplied by the caller.
        /// </summary>
        public void SaveDefaultDesigner(string sessionId, short defaultDesigner)
        {
            try
            {
                AclTypeCollection requiredAclTypes = new AclTypeCollection();
                requiredAclTypes.Add(AclType.User);
                requiredAclTypes.Add(AclType.WorkerUser);
                SessionData sessionData = SessionValidator.Validate7(ref sessionId, requiredAclTypes, PermissionType.Write);

                ResourceWriter resourceWriter = new ResourceWriter();
                resourceWriter.SaveDefaultDesigner(sessionData.ResourceIdentity, defaultDesigner);
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the copyright info.
        /// </summary>
        /// <returns>copyright info string</returns>
        private string GetCopyrightInfo()
        {
            // Reads the version resource from the file of the assembly that contains this code.
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return string.Join(" ", info.ProductVersion, info.LegalCopyright);
        }

        /// <summary>
        /// Gets the URL for the online help.
        /// </summary>
        /// <returns>the URL for the online help</returns>
        private string GetHelpURL()
        {
            // When OnlineHelpURL is null, empty or whitespace, the help URL is an empty string.
            string helpURL = string.Empty;
            string helpURLBase = Common.Configuration.ApplicationSettings.OnlineHelpURL;
            if (!string.IsNullOrWhiteSpace(helpURLBase))
            {
                string[] productVersionArray = GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion.Split('.');
                string shortProductVersion = OnlineHelp.GetProductVersionForURL(productVersionArray[0] + "." + productVersionArray[1]);
                helpURL = helpURLBase + "/" + shortProductVersion;
            }

            return helpURL;
        }

        /// <summary>
        /// Gets the resource profile.
        /// </summary>
        /// <param name="resourceId">resource identity</param>
        /// <returns>resource profile</returns>
        private ResourceProfile2 GetResourceProfile(string resourceId)
        {
            // A null or empty id returns null without a resource read.
            if (string.IsNullOrEmpty(resourceId))
            {
                return null;
            }

            ResourceReader resourceReader = new ResourceReader();
            return resourceReader.GetResourceProfile(resourceId);
        }

        /// <summary>
        /// Populates client session data from core session object.
        /// </summary>
        /// <param name="clientSession">core session object</param>
        /// <returns>client session object</returns>
        private NgClientSession PopulateSessionData(ClientSession clientSession)
        {
            // The profile is built here from the core session and resource, with only its
            // identity, display name and working category filled.
            NgClientSession result = new NgClientSession();
            result.ResourceProfile = new ResourceProfile2();
            result.ResourceProfile.DisplayName = clientSession.Session.DisplayName;
            result.LogonState = clientSession.Session.LogonState;
            result.ReserveLicenseUsed = clientSession.Session.ReserveLicenseUsed;
            result.ResourceProfile.WorkingCategory = clientSession.Resource.WorkingCategory;
            result.EnvironmentProperties = this.PopulateEnvironmentProperties();
            result.Modules = clientSession.Modules;
            result.ResourceProfile.Identity = new ResourceIdentity();
            result.ResourceProfile.Identity.Id = clientSession.Session.ResourceId;
            result.ResourceProfile.Identity.Name = clientSession.Session.ResourceName;

            // Writes the session cookie that LogOff later reads; each logon path in this class
            // passes through here.
            CookieHelper.AddSessionCookie(clientSession.Session.SessionId);
            result.CopyrightInformation = GetCopyrightInfo();
            result.Help = GetHelpURL();
            result.AuthorizeForGIT = clientSession.AuthorizeForGIT;
            // Taken from the core session, unlike ValidateSession, which calls GetIsGITConfigured
            // itself.
            result.IsGITConfigured = clientSession.IsGITConfigured;
            result.CoPilotUIRetryIntervalInMilliseconds = Common.Configuration.ApplicationSettings.CoPilotUIRetryIntervalInMilliseconds;

            result.MaximumDirectIngestThreads = GlobalSettings.GetMaximumDirectIngestThreads();
            result.LicenseTier = GlobalSettings.LicenseTier;
            result.UpgradeLicenseURL = Common.Configuration.ApplicationSettings.UpgradeLicenseURL;

            return result;
        }

        /// <summary>
        /// Gets the environment properties.
        /// </summary>
        /// <returns>environment properties</returns>
        private EnvironmentProperties PopulateEnvironmentProperties()
        {
            EnvironmentProperties environmentProperties = new EnvironmentProperties();
            // Shared by both the logon mapping and ValidateSession, so both report the same
            // environment flags.
            environmentProperties.IsAzure = Common.Configuration.ConfigSettings.IsAzure();
            environmentProperties.IsMultitenantDeployment = Common.Configuration.ApplicationSettings.IsMultitenantDeployment;

            return environmentProperties;
        }

        /// <summary>
        /// Gets the modules.
        /// </summary>
        /// <returns>IModule collection </returns>
        private ModuleInfoCollection GetModules()
        {
            ClientReader clientReader = new ClientReader();
            // Modules are requested for ClientPlatform.Unknown.
            return clientReader.RetrieveModules(ClientPlatform.Unknown);
        }
    }
}
