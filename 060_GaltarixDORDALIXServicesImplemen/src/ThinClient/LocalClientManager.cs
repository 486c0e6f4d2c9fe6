/*
 * Routes thin-client destination calls on a local client to the parent server and keeps the shared
 * DordalixEnvironment.IsParentSiteReachable flag current. A lazily created singleton starts a
 * background thread that pings the parent at a configured interval. GetDestinationServiceProxy
 * builds a remote proxy and a local DestinationService and returns a separate manager that holds
 * them. The button and field methods call the remote proxy only while the flag is set, clear the
 * flag on communication or timeout failures and, for calls made through a shortcut, answer from
 * the local service instead. Login accepts either the parent server's answer or, when the server
 * cannot be asked, a cached salted-hash match that also passes the license check. After login it
 * syncs, creates a session and sets an auth cookie.
 */
using System;
using System.Net.Security;
using System.ServiceModel;
using System.Web;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.CertificateValidator;
using Galtarix.Common.Utils.Wcf;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.Security;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.Coordinator;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Contracts.ThinClient;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Error;
using Galtarix.DORDALIX.Utils.Globalization;

namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    public class LocalClientManager : IDestinationService, IDisposable
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(LocalClientManager));

        #region Singleton pattern

        /// <summary>
        /// Created only inside the lock in Instance, so construction happens at most once even when
        /// several threads read Instance at the same moment.
        /// </summary>
        private static LocalClientManager _instance;
        private static readonly object _instanceLock = new object();

        /// <summary>
        /// The ping thread may read Instance before _instance is assigned. In that case it finds
        /// null, blocks on _instanceLock, which the constructing thread still holds, and then sees
        /// the finished singleton.
        /// </summary>
        private LocalClientManager()
        {
            // Start ping thread
            _pingThread = new System.Threading.Thread(StartPing);
            // A background thread does not keep the process alive, so the endless ping loop cannot
            // block shutdown.
            _pingThread.IsBackground = true;
            _pingThread.Start();
        }

        /// <summary>
        /// Holds the settings of one GetDestinationServiceProxy call and starts no ping thread.
        /// </summary>
        private LocalClientManager(DestinationServiceProxy proxy, DestinationService fallbackService, bool usedShortcut)
        {
            // The ping thread is started only by the parameterless constructor, so managers built
            // here never ping on their own.
            _proxy = proxy;
            _fallbackService = fallbackService;
            _wasThisInvokedUsingShortcut = usedShortcut;
        }

        public static LocalClientManager Instance
        {
            get
            {
                // double checking lock
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new LocalClientManager();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion
        
        #region Ping related

        /// <summary>
        /// On the singleton, _proxy, _fallbackService and _wasThisInvokedUsingShortcut always hold
        /// whatever the most recent GetDestinationServiceProxy call set. The forwarding methods use
        /// _proxy without a null check, so they need an object that has been through
        /// GetDestinationServiceProxy.
        /// </summary>
        System.Threading.Thread _pingThread;
        bool _stopPing = false;
        DestinationServiceProxy _proxy;
        DestinationService _fallbackService;
        bool _wasThisInvokedUsingShortcut = false;

        /// <summary>
        /// Does nothing unless this is a local client. The loop keeps
        /// DordalixEnvironment.IsParentSiteReachable current by calling Ping on this same instance,
        /// which catches communication and timeout failures itself.
        /// </summary>
        void StartPing()
        {
            if (DordalixEnvironment.IsLocalClient)
            {
                // This call also replaces the singleton's shared proxy fields. The returned
                // manager carries its own proxy, and the loop pings through that.
                IDestinationService proxy = Instance.GetDestinationServiceProxy(DordalixEnvironment.ParentUri, false);
                string interval = DordalixSettings.Settings.LocalClientPingInterval;
                int nInterval;

                // A missing or non-numeric setting falls back to 10 seconds. For example, "abc"
                // fails to parse, so nInterval is 10 and each pause is 1000 * 10 = 10000 ms.
                if (!int.TryParse(interval, out nInterval))
                {
                    nInterval = 10;
                }

                while (true)
                {
                    // The stop flag is read only at the top of each pass. After StopPing, the
                    // thread can still finish one ping and one full sleep before it returns.
                    if (_stopPing)
                    {
                        return;
                    }

                    // The result is discarded because Ping writes IsParentSiteReachable itself.
                    proxy.Ping();

                    System.Threading.Thread.Sleep(1000 * nInterval);
                }
            }
        }

        public void StopPing()
        {
            _stopPing = true;
        }

        #endregion

        #region IDestinationService Members

        // The following methods are technically part of IDestinationService but are
        // Thinclient-specific. Since it would require breaking service interface versioning
        // to move them to a Thinclient service, we are faking it here.
        public ButtonConfigurationResponse GetButtonConfiguration(ButtonConfigurationRequest request)
        {
            try
            {
                // When the flag is already clear, throwing CommunicationException sends the
                // known-offline case through the same catch as a real network failure.
                if (DordalixEnvironment.IsParentSiteReachable)
                {
                    return _proxy.GetButtonConfiguration(request);
                }
                throw new CommunicationException();
            }
            catch (CommunicationException e)
            {
                // Any communication failure marks the parent unreachable for every caller. Calls
                // stay offline until Ping, LoginEnabled or another writer sets the flag back.
                DordalixEnvironment.IsParentSiteReachable = false;
                if (_wasThisInvokedUsingShortcut)
                {
                    // Only callers that asked for the shortcut path get the local answer. All
                    // other callers get a DORDALIXException wrapping the original failure.
                    return _fallbackService.GetButtonConfiguration(request);
                }
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, e);
            }
            catch (System.TimeoutException ex)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
                if (_wasThisInvokedUsingShortcut)
                {
                    return _fallbackService.GetButtonConfiguration(request);
                }
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, ex);
            }
        }

        /// <summary>
        /// Follows the same pattern as GetButtonConfiguration: remote while reachable, otherwise
        /// the local service for shortcut calls or Server_Not_Connected for the rest.
        /// </summary>
        public ButtonConfigurationResponse GetButtonConfigurationOnValueChange(ButtonOnValueChangeRequest request)
        {
            try
            {
                if (DordalixEnvironment.IsParentSiteReachable)
                {
                    return _proxy.GetButtonConfigurationOnValueChange(request);
                }
                throw new CommunicationException();
            }
            catch (CommunicationException e)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
                if (_wasThisInvokedUsingShortcut)
                {
                    return _fallbackService.GetButtonConfigurationOnValueChange(request);
                }
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, e);
            }
            catch (System.TimeoutException ex)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
                if (_wasThisInvokedUsingShortcut)
                {
                    return _fallbackService.GetButtonConfigurationOnValueChange(request);
                }
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, ex);
            }
        }

        /// <summary>
        /// Offline shortcut submits get one more gate. CanSubmitInOfflineMode must approve the
        /// request before the local service validates it.
        /// </summary>
        public ButtonConfigurationResponse ValidateBeforeSubmit(ButtonOnValueChangeRequest request)
        {
            try
            {
                if (DordalixEnvironment.IsParentSiteReachable)
                {
                    return _proxy.ValidateBeforeSubmit(request);
                }
                throw new CommunicationException();
            }
            catch (CommunicationException e)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
                if (_wasThisInvokedUsingShortcut)
                {
                    // The flag was cleared just above, so on a local client CanSubmitInOfflineMode
                    // always runs its offline checks here.
                    if (!CanSubmitInOfflineMode(request))
                    {
                        throw new DORDALIXException(ThinClientResources.Error_Submitting_While_Disconnected, e);
                    }
                    return _fallbackService.ValidateBeforeSubmit(request);
                }
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, e);
            }
            catch (System.TimeoutException ex)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
                if (_wasThisInvokedUsingShortcut)
                {
                    if (!CanSubmitInOfflineMode(request))
                    {
                        throw new DORDALIXException(ThinClientResources.Error_Submitting_While_Disconnected, ex);
                    }
                    return _fallbackService.ValidateBeforeSubmit(request);
                }
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, ex);
            }
        }

        /// <summary>
        /// Follows the same reachable, fallback or wrap rules as the other button methods.
        /// </summary>
        public FieldValidationResponse ValidateField(FieldValidationRequest request)
        {
            try
            {
                if (DordalixEnvironment.IsParentSiteReachable)
                {
                    return _proxy.ValidateField(request);
                }
                throw new CommunicationException();
            }
            catch (CommunicationException e)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
                if (_wasThisInvokedUsingShortcut)
                {
                    return _fallbackService.ValidateField(request);
                }
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, e);
            }
            catch (System.TimeoutException ex)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
                if (_wasThisInvokedUsingShortcut)
                {
                    return _fallbackService.ValidateField(request);
                }
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, ex);
            }
        }

        public bool Ping()
        {
            try
            {
                // The server's own answer becomes the flag, so a false reply also marks the parent
                // unreachable. Exceptions other than communication and timeout failures propagate
                // and leave the flag unchanged.
                DordalixEnvironment.IsParentSiteReachable = _proxy.Ping();
            }
            catch (CommunicationException ce)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
            }
            catch (System.TimeoutException te)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
            }
            return DordalixEnvironment.IsParentSiteReachable;
        }

        /// <summary>
        /// Only a reachable server that answers false disables login. When the parent is offline or
        /// any exception is thrown, the method reports that login is enabled and, on an exception,
        /// clears the reachability flag.
        /// </summary>
        public bool LoginEnabled()
        {
            bool retVal;
            try
            {
                if (DordalixEnvironment.IsParentSiteReachable)
                {
                    retVal = _proxy.LoginEnabled();
                    DordalixEnvironment.IsParentSiteReachable = true;
                }
                else
                {
                    retVal = true;
                }
            }
            catch (Exception ce)
            {
                DordalixEnvironment.IsParentSiteReachable = false;
                retVal = true;
            }
            return retVal;
        }

        #endregion

        #region Static/Instance proxy methods

        /// <summary>
        /// Logs a user into the local client. It tries the parent server first and falls back to
        /// the cached salted password hash when the server cannot be reached. On success it creates
        /// a local session and sets the DORDALIX_AUTH_THINCLIENT cookie.
        /// </summary>
        internal static AuthenticateResponse AuthenticateLocalClientStatic(AuthenticateRequest request,
            HttpContext httpContext)
        {
            // When the parent is already marked unreachable, LoginEnabled returns true without
            // contacting it, so offline login can proceed.
            IDestinationService destinationService = Instance.GetDestinationServiceProxy(DordalixEnvironment.ParentUri, false);
            if (!destinationService.LoginEnabled())
            {
                return new AuthenticateResponse
                {
                    ErrorCode = -1,
                    ErrorMessage = ThinClientResources.LocalClient_OracleError
                };
            }

            // This flag ends up deciding whether a local session is created. The cached check may
            // set it, a server answer overwrites it, and a successful server login forces it to
            // true.
            bool passwordFreshchangeNeeded = false;
            UserInfo userInfo = ThinClientService.GetUserInfo(request.UserID, string.Empty);

            string userServerSessionID = string.Empty;
            string userScanSettingsPreference = string.Empty;
            string userDisplaySettings = string.Empty;
            string userGridDisplaySettings = string.Empty;

            if (userInfo != null)
            {
                UserInfoXml userXml = UserInfoXml.FromXml(userInfo.Options);
                string userPasswordSalt = userXml.PasswordSalt;
                string userPasswordHash = userXml.PasswordHash;
                // Because ?? binds looser than +, a null password hashes the literal joined with
                // the user ID, and a non-null password is hashed as given.
                string calculatedUserHash =
                    Galtarix.DORDALIX.WCF.WCFServiceBase.CalculateHash(userPasswordSalt, request.Password ?? "foobar" + request.UserID);

                if (userPasswordHash == calculatedUserHash)
                {
                    if (userXml.LastLoginTime != null)
                    {
                        // The cached match counts only when the license validator returns true for
                        // the stored last login time. A null LastLoginTime leaves the flag false.
                        if (ThinClientLicenseValidator.UserSessionRequiresLicense(
                            DordalixSession.ModuleName.LocalClient, userXml.LastLoginTime.Value))
                        {
                            passwordFreshchangeNeeded = true;
                        }
                    }
                }

                // The stored preferences and server session ID are copied even when the password
                // did not match, so a later server login keeps the user's display and scan
                // settings.
                userServerSessionID = userXml.ServerSessionID;
                userScanSettingsPreference = userXml.ScanSettingsPreference;
                userDisplaySettings = userXml.DisplaySettings;
                userGridDisplaySettings = userXml.GridDisplaySettings;
            }

            bool authenticateSuccesfull = false;

            //Local authentictae
            AuthenticateResponse localAuthenticateResponse = null;

            Uri servicePath = DordalixEnvironment.ParentUri;
            try
            {
                using (WcfClient<ILocalClientService> client = new WcfClient<ILocalClientService>("RemoteLocalService", servicePath))
                {

                    // The parent is contacted when it is reachable, or when the cached check did
                    // not succeed and a server session ID is cached. In every other case the
                    // cached result stands.
                    LocalAuthenticateRequest localAuthenticateRequest = new LocalAuthenticateRequest()
                    {
                        UserID = request.UserID,
                        Password = request.Password,
                        SessionToken = request.SessionToken,
                        ServerSessionID = userServerSessionID
                    };
                    // even if there is a communication access connect to the server to verify 
                    // that a valid user is accessing the server
                    if (DordalixEnvironment.IsParentSiteReachable || (!passwordFreshchangeNeeded && !string.IsNullOrEmpty(userServerSessionID)))
                    {
                        using (new CustomCertificateValidator(null, (senderr, crt, chain, errors) =>
                        {
                            // accept the server's certificate only when it passes validation
                            return errors == SslPolicyErrors.None;
                        }))
                        {
                            // The custom certificate validator is in effect only around this call,
                            // and it accepts the parent's certificate only when there are no SSL
                            // policy errors.
                            localAuthenticateResponse = client.OpenChannel().Authenticate(localAuthenticateRequest);
                        }
                    }
                    else
                    {
                        // This exception is swallowed by the empty catches below, so
                        // authenticateSuccesfull stays false and the cached result decides.
                        throw new CommunicationException();
                    }

                    // A server answer replaces the cached result. A server rejection therefore
                    // denies login even when the cached hash matched.
                    authenticateSuccesfull = localAuthenticateResponse.IsAuthenticated;
                    passwordFreshchangeNeeded = authenticateSuccesfull;
                }
            }
            catch (CommunicationException)
            {

            }
            catch (System.TimeoutException)
            {

            }
            // Reached only after the server confirmed the credentials. The cached record is
            // rebuilt so the next offline login can check against this password.
            if (authenticateSuccesfull)
            {
                // A new GUID salt on each server login means the stored hash changes every time,
                // even when the password stays the same.
                string passwordSalt = Guid.NewGuid().ToString();
                string passwordHash = Galtarix.DORDALIX.WCF.WCFServiceBase.CalculateHash(passwordSalt, request.Password ?? "foobar" + request.UserID);
                
                // getting user
                IUserInfoDAO userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
                if (userInfo != null)
                {
                    // delete user if already existed
                    using (ITransactionContext txn = TransactionContextFactory.CreateTransactionContext())
                    {
                        // The old cached record is removed and committed in its own transaction
                        // before a replacement is created. The insert below runs outside that
                        // transaction.
                        userInfoDAO.Delete(userInfo);
                        txn.Flush();
                        txn.Commit();
                    }
                }
                //Create a new user with password hash. 
                userInfo = userInfoDAO.CreateNewModelObject();
                // Identity, name, groups, email and server session ID come from the server
                // response. The three display and scan preferences come from the old record, or
                // stay empty for a first login.
                userInfo.UserID = localAuthenticateResponse.UserID;
                userInfo.UserIdentity = localAuthenticateResponse.Identity;

                UserInfoXml userXml = new UserInfoXml()
                {
                    UserName = localAuthenticateResponse.Name,
                    GroupIdentities = localAuthenticateResponse.GroupIdentities,
                    PasswordHash = passwordHash,
                    PasswordSalt = passwordSalt,
                    UserEmailAddress = localAuthenticateResponse.EmailAddress,
                    LastLoginTime = DateTime.UtcNow,
                    ServerSessionID = localAuthenticateResponse.ServerSessionID,
                    ScanSettingsPreference = userScanSettingsPreference,
                    DisplaySettings = userDisplaySettings,
                    GridDisplaySettings = userGridDisplaySettings
                };
                userInfo.Options = userXml.ToXml();

                userInfoDAO.Insert(userInfo);
                // Forced to true so the session branch runs even when the cached check had left
                // the flag false.
                passwordFreshchangeNeeded = true;
            }
            // local authenticate is done, either software authenticate 
            if (passwordFreshchangeNeeded)
            {
                // With no local key yet, the sync must finish before the user is added. When a key
                // exists, the user is added first and the sync is only started.
                bool fetchKeys = (SecureDataHelper.ReadKey2() == null);
                using (LocalSyncServiceProxy proxy = new LocalSyncServiceProxy())
                {
                    if (fetchKeys)
                    {
                        proxy.SyncAndWait(userInfo.UserIdentity);
                        proxy.AddUser(userInfo.UserIdentity);
                    }
                    else
                    {
                        proxy.AddUser(userInfo.UserIdentity);
                        proxy.Sync();
                    }
                }

                // Options are parsed again because userInfo is either the record just inserted or
                // the cached one that passed the offline check.
                UserInfoXml userXml = UserInfoXml.FromXml(userInfo.Options);

                // Get user account from cache, after sync.
                // Create a new session
                UserSessionOptionsXml options = new UserSessionOptionsXml()
                {
                    UserPassword = request.Password,
                    UserEmailAddress = userXml.UserEmailAddress,
                    Permissions = PermissionsResolver.GetUserPermissions(userInfo.UserIdentity, userXml.GroupIdentities),
                    Application = DordalixSession.ModuleName.ThinClient
                };

                // The ID of the created session is what the client receives and what the cookie
                // carries. DordalixSession.CurrentSession is set for the rest of this request's
                // work.
                UserSession userSession = Galtarix.DORDALIX.WCF.WCFServiceBase.CreateSession(userInfo, options);
                Guid sessionID = userSession.Session.SessionID;
                DordalixSession.CurrentSession = new DordalixSession(
                    userXml.UserName,
                    userInfo.UserID, 
                    userInfo.UserIdentity,
                    request.Password,
                    userXml.UserEmailAddress, 
                    string.Empty, // ServerBuildMajor,
                    Galtarix.DORDALIX.WCF.WCFServiceBase.GetRemoteIPAddressStatic(),
                    DordalixSession.ModuleName.ThinClient);

                DordalixSession.CurrentSession.Permissions = options.Permissions;

                // set a cookie to allow changing the URL w/o having to supply the session token on the url
                string authCookie = string.Format("{0}={1}; Path=/; HttpOnly", "DORDALIX_AUTH_THINCLIENT", sessionID);

                // With an HttpContext the cookie goes through ASP.NET. Otherwise a raw Set-Cookie
                // header is added, which needs a current WCF web operation context.
                if (httpContext != null)
                {
                    var c = new HttpCookie("DORDALIX_AUTH_THINCLIENT", sessionID.ToString()) {Path = "/", HttpOnly = true };
                    httpContext.Response.Cookies.Add(c);
                }
                else
                {
                    System.ServiceModel.Web.WebOperationContext.Current.OutgoingResponse.Headers.Add(
                        System.Net.HttpResponseHeader.SetCookie, authCookie);
                }

                // Records a successful logon under the identity of the session just created.
                Galtarix.DORDALIX.Reporting.RPReporting.Reporting.CreateOperationAudit().Logon(DordalixSession.CurrentSession.CurrentUserID, DordalixSession.CurrentSession.CurrentUserName, true);

                return new AuthenticateResponse
                {
                    SessionID = sessionID.ToString()
                };
            }
            else
            {
                // Failed logons are audited with the request's user ID and the caller's host name,
                // because no session exists at this point.
                string clientIp = Galtarix.DORDALIX.WCF.WCFServiceBase.GetRemoteIPAddressStatic();
                Galtarix.DORDALIX.Reporting.RPReporting.Reporting.CreateOperationAudit(DordalixSession.ModuleName.ThinClient, Galtarix.DORDALIX.WCF.WCFServiceBase.GetHostNameStatic(clientIp, clientIp), string.Empty, string.Empty)
                    .Logon(request.UserID, string.Empty, false);

                AuthenticateResponse retVal = new AuthenticateResponse();

                // Switching to the browser's accepted languages makes the resource messages below
                // come out localized.
                using (DordalixThreadCultureSwitch.PushCulture(ThinClientService.GetBrowserAcceptLanguages(), false))
                {
                    if (localAuthenticateResponse != null)
                    {
                        retVal.ErrorCode = localAuthenticateResponse.ErrorCode;
                        // Only this one server message is mapped to a local resource string. Any
                        // other server message is passed through unchanged.
                        if ("InvalidUserIdPassword".Equals(localAuthenticateResponse.ErrorMessage))
                        {
                            retVal.ErrorMessage = ThinClientResources.InvalidUserIdPassword;
                        }
                        else
                        {
                            retVal.ErrorMessage = localAuthenticateResponse.ErrorMessage;
                        }
                    }
                    else
                    {
                        // Reached when the server never answered, for example when it was offline
                        // and the cached check failed.
                        retVal.ErrorCode = (int)ResponseStatus.CouldNotAuthenticateUser;
                        retVal.ErrorMessage = ThinClientResources.AuthenticationFailed;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Has no offline fallback: when the parent is unreachable or fails, the error is logged
        /// and rethrown as Server_Not_Connected.
        /// </summary>
        internal static LookupResponse LookupDestination(string sessionID, LookupRequest request)
        {
            Uri servicePath = DordalixEnvironment.ParentUri;
            try
            {
                using (WcfClient<ILocalClientService> client = new WcfClient<ILocalClientService>("RemoteLocalService", servicePath))
                {
                    if (DordalixEnvironment.IsParentSiteReachable)
                    {
                        using (new CustomCertificateValidator(null, (sender, crt, chain, errors) =>
                            {
                                // accept the server's certificate only when it passes validation
                                return errors == SslPolicyErrors.None;
                            }))
                        {
                            return client.OpenChannel().LookupDestination(sessionID, request);
                        }
                    }
                    else
                    {
                        throw new CommunicationException();
                    }
                }
            }
            catch (CommunicationException ce)
            {
                Logger.Error(ce);
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, ce);
            }
            catch (System.TimeoutException te)
            {
                Logger.Error(te);
                throw new DORDALIXException(ThinClientResources.Server_Not_Connected, te);
            }
        }

        /// <summary>
        /// Pings only while the flag is set, so once the flag is false this method keeps returning
        /// false until another writer sets it back. Building the proxy here also replaces the
        /// singleton's shared fields.
        /// </summary>
        public bool IsServerConnected()
        {
            if (DordalixEnvironment.IsParentSiteReachable)
            {
                IDestinationService proxy = GetDestinationServiceProxy(DordalixEnvironment.ParentUri, false);
                DordalixEnvironment.IsParentSiteReachable = proxy.Ping();
            }
            return DordalixEnvironment.IsParentSiteReachable;
        }

        public VerifyConnectionResponse VerifyConnection(ThinclientButton button)
        {
            VerifyConnectionResponse verifyConnectionResponse = new VerifyConnectionResponse();
            // Only destination buttons on a local client depend on the parent. Every other
            // combination is reported as connected.
            if (DordalixEnvironment.IsLocalClient && button.ButtonContext == (int)ButtonContext.Destination)
            {
                if (DordalixEnvironment.IsParentSiteReachable)
                {
                    IDestinationService proxy = GetDestinationServiceProxy(DordalixEnvironment.ParentUri, false);
                    DordalixEnvironment.IsParentSiteReachable = proxy.Ping();
                }
                verifyConnectionResponse.IsConnected = DordalixEnvironment.IsParentSiteReachable;
                Logger.Debug("Result Of ping" + verifyConnectionResponse.IsConnected);
            }
            else
            {
                verifyConnectionResponse.IsConnected = true;
            }
            return verifyConnectionResponse;
        }

        /// <summary>
        /// Only a reachable parent that answers false returns false. Offline state and any
        /// exception both count as resources available.
        /// </summary>
        public bool AreServerResourcesAvailable()
        {
            try
            {
                using (WcfClient<ILocalClientService> client = new WcfClient<ILocalClientService>("RemoteLocalService", DordalixEnvironment.ParentUri))
                {
                    if (DordalixEnvironment.IsParentSiteReachable)
                    {
                        using (new CustomCertificateValidator(null, (sender, crt, chain, errors) =>
                        {
                            // accept the server's certificate only when it passes validation
                            return errors == SslPolicyErrors.None;
                        }))
                        {
                            return client.OpenChannel().AreServerResourcesAvailable();
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return true;
            }
        }

        #endregion

        #region Service proxy

        /// <summary>
        /// Replaces the singleton's shared proxy, fallback service and shortcut flag for every
        /// caller and returns a separate object that keeps this call's settings, so concurrent
        /// calls cannot overwrite them.
        /// </summary>
        public IDestinationService GetDestinationServiceProxy(Uri parentUri, bool usedShortcutToInvokeProxy)
        {
            // For example, a call with usedShortcutToInvokeProxy true makes the singleton fall
            // back to the local service for every caller until the next call passes false. The
            // returned object keeps true regardless.
            DestinationServiceProxy proxy = new DestinationServiceProxy(parentUri, usedShortcutToInvokeProxy);
            DestinationService fallbackService = new DestinationService();
            Instance._proxy = proxy;
            Instance._fallbackService = fallbackService;
            Instance._wasThisInvokedUsingShortcut = usedShortcutToInvokeProxy;
            return new LocalClientManager(proxy, fallbackService, usedShortcutToInvokeProxy);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Stopping the ping only sets the flag, and the loop sees it on its next pass. Calling
        /// Dispose on a manager that did not start a thread only sets its own flag.
        /// </summary>
        public void Dispose()
        {
            StopPing();
        }

        #endregion

        /// <summary>
        /// Online, and on any non-local client, submitting is always allowed. The checks below
        /// apply only when a local client has lost its parent.
        /// </summary>
        public static bool CanSubmitInOfflineMode(ButtonOnValueChangeRequest request)
        {
            bool retVal = true;
            if (DordalixEnvironment.IsLocalClient && !DordalixEnvironment.IsParentSiteReachable)
            {
                if (request.Button.ButtonContext == (int)ButtonContext.Shortcut)
                {
                    // A derived shortcut takes its options from its parent shortcut, so a
                    // validation script defined on the parent blocks offline submits for every
                    // child.
                    Shortcut shortcut = DAOClassFactory.DefaultClassFactory.GetShortcutDAO().Get(request.Button.ButtonID);
                    ShortcutOptionsXml shortcutOptions = null;
                    if (shortcut.ParentShortcut != null)
                        shortcutOptions = Common.Utils.Xml.XmlSerializerUtil.FromXmlDataContract<ShortcutOptionsXml>(shortcut.ParentShortcut.Options);
                    else
                        shortcutOptions = Common.Utils.Xml.XmlSerializerUtil.FromXmlDataContract<ShortcutOptionsXml>(shortcut.Options);
                    retVal = !shortcutOptions.HasValidationScript;
                }
                // For example, an offline shortcut without a validation script whose destination
                // allows credential setup yields false, and ValidateBeforeSubmit then throws
                // Error_Submitting_While_Disconnected.
                if (retVal)
                {
                    // The following if condition is to check if destination configurations exists for the destination
                    Destination destination = DestinationServiceHelper.GetDestination(request.Button);
                    DestinationCoordinator destinationCoordinator = new DestinationCoordinator();
                    retVal = !destinationCoordinator.AvailableDestinations[destination.UniqueTypeName].AllowSetupCredentials;
                }
            }           

            return retVal;
        }
    }
}
