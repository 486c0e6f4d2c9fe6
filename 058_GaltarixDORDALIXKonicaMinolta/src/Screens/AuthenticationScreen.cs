/*
 * Drives a multifunction panel's sign-in flow: it builds the authentication screen and its input
 * controls, checks the submitted logon choice and credentials, handles single sign-on requests,
 * and supplies the help message screen. Each handler first looks up the session by the request's
 * session ID. When no session exists, AuthenticateOnly checks the credentials and, only on
 * success, creates a new session that it hands back through its ref parameter. The screen handler
 * and the items handler use the same formula to decide whether anonymous and authenticated use are
 * offered, so the title and the selections agree. After a login, the handlers store the panel node
 * and a server mapping as session parameters.
 */
using System;
using System.Globalization;
using Galtarix.Common.Logging;

using KONICAMINOLTA.OpenAPISDK.CommonLibrary;
using KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Screens;

using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Implementation;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.Common.Security;

namespace Galtarix.DORDALIX.KonicaMinolta.Screens
{
    /// <summary>
    /// Holds only static event handlers and keeps no state of its own, so everything lasting
    /// between calls lives in the SessionManager session.
    /// </summary>
    public class AuthenticationScreen
    {
        #region Local constants
        /// <summary>
        /// These IDs must match the IDs the panel sends back.
        /// HandleApplicationAuthenticateWithScreenRequest reads the submitted values by these same
        /// keys.
        /// </summary>
        public const string ScreenID = "AuthScreen";
        public const string HelpButtonID = "AuthBtnHlp";
        public const string HelpScreenID = "AuthScrnHlp";

        /// <summary>
        /// The logon-mode control's submitted value is compared against LogOnModeYesAuthSelectionID
        /// to decide whether credentials must be checked.
        /// </summary>
        public const string LogOnModeControlID = "LogonMode";
        public const string LogOnModeNoAuthSelectionID = "NoAuth";
        public const string LogOnModeYesAuthSelectionID = "YesAuth";

        public const string UsernameControlID = "UserName";
        public const string PasswordControlID = "UserPassword";
        internal const string LanguageControlID = "Language";

        /// <summary>
        /// Applied to the username, password and language controls. A minimum of zero lets empty
        /// fields be submitted, which the anonymous path needs because it requires both credentials
        /// to be blank.
        /// </summary>
        private const int InputControlMinLength = 0;
        private const int InputControlMaxLength = 40;
        #endregion

        #region Static methods
        /// <summary>
        /// Builds the first authentication screen. The title is chosen from the same two
        /// availability flags that HandleAuthenticationScreenItemsRequest computes.
        /// </summary>
        public static void HandleInitialPanelScreenRequest(object sender, InitialPanelScreenRequestEventArgs e)
        {
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);
            // With RequireUserToAuthenticate set, only authenticated use is offered. With it
            // cleared, anonymous use is always offered, and authenticated use is also offered when
            // there is no session yet or the session's AllowLogon is true.
            bool canUseWithNoAuth = !SettingsManager.Instance.KM.RequireUserToAuthenticate;
            bool canUseWithAuth = (SettingsManager.Instance.KM.RequireUserToAuthenticate)
                              || (sessionState == null || sessionState.AllowLogon);

            // Example: with the requirement cleared and an existing session whose AllowLogon is
            // false, only anonymous use is available, so the title becomes the logon-mode title, "
            // - ", and the no-auth label. Every other case uses the plain authentication title.
            string title = (canUseWithNoAuth && !canUseWithAuth)
                               ? (KonicaMinoltaResources.LogonModeButtonTitle + " - " + KonicaMinoltaResources.LogonModeButtonNoAuthSelect)
                               : KonicaMinoltaResources.AuthenticationScreenTitle;

            ApplicationAuthenticationScreen result = new ApplicationAuthenticationScreen(ScreenID, title);

            // NextScreenID points at this screen's own ID, not at HelpScreenID.
            result.LinkButton.ID = HelpButtonID;
            result.LinkButton.Name = KonicaMinoltaResources.HelpButtonLabel;
            result.LinkButton.NextScreenID = ScreenID;
            result.LinkButton.Enable = true;

            e.Response.PanelScreen = result;
            e.Response.Result = true;
        }

        /// <summary>
        /// Supplies the controls for the authentication screen: the logon-mode selector, then
        /// username and password when login is possible, then a fixed language field.
        /// </summary>
        public static void HandleAuthenticationScreenItemsRequest(object sender, AuthenticationScreenItemsRequestEventArgs e)
        {
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);

            bool canUseWithNoAuth = !SettingsManager.Instance.KM.RequireUserToAuthenticate;
            bool canUseWithAuth = (SettingsManager.Instance.KM.RequireUserToAuthenticate) 
                              || (sessionState == null || sessionState.AllowLogon);

            StaticSelectionControl logOnMode = new StaticSelectionControl(
                                       LogOnModeControlID,
                                       KonicaMinoltaResources.LogonModeButtonTitle, 
                                       KonicaMinoltaResources.LogonModeButtonMessage);
            // The selector gets one or two entries, in the order no-auth then auth, following the
            // same availability flags as the initial screen.
            logOnMode.Selections = new SelectionCollection();
            if (canUseWithNoAuth)
            {
                logOnMode.Selections.Add(new Selection(LogOnModeNoAuthSelectionID, 
                                                       KonicaMinoltaResources.LogonModeButtonNoAuthSelect));
            }
            if (canUseWithAuth)
            {
                logOnMode.Selections.Add(new Selection(LogOnModeYesAuthSelectionID, KonicaMinoltaResources.LogonModeButtonAuthSelect));
            }
            // The user can change the selector only when both choices exist, and
            // DefaultToNoAuthentication picks which one is preselected. With a single choice the
            // control is fixed to that entry.
            if (canUseWithNoAuth && canUseWithAuth)
            {
                logOnMode.EditType = EditType.Active;
                logOnMode.DefaultID = (SettingsManager.Instance.KM.DefaultToNoAuthentication) 
                                    ? LogOnModeNoAuthSelectionID : LogOnModeYesAuthSelectionID;
            }
            else
            {
                logOnMode.EditType = EditType.LocalFix;
            }
            e.Response.InputControls.Add(logOnMode);

            // Username and password are added only when authenticated use is possible. When they
            // are absent, the submit handler sees null values and falls back to empty strings.
            if (canUseWithAuth)
            {
                StringControl username = new StringControl(
                                  UsernameControlID,
                                  KonicaMinoltaResources.AuthenticationScreenUsernameControlLabel,
                                  KonicaMinoltaResources.AuthenticationScreenUsernameControlMessage);
                username.MinLength = InputControlMinLength;
                username.MaxLength = InputControlMaxLength;
                e.Response.InputControls.Add(username);

                StringControl password = new StringControl(
                                  PasswordControlID,
                                  KonicaMinoltaResources.AuthenticationScreenPasswordControlLabel,
                                  KonicaMinoltaResources.AuthenticationScreenPasswordControlMessage);
                password.MinLength = InputControlMinLength;
                password.MaxLength = InputControlMaxLength;
                password.AsteriskDisplayType = AsteriskDisplayType.LargeParticle;
                e.Response.InputControls.Add(password);
            }

            // Sends the current UI culture name, for example "en-US", as a fixed value with no
            // label or message.
            StringControl locale = new StringControl(
                                      LanguageControlID,
                                      string.Empty,
                                      string.Empty);
            locale.MinLength = InputControlMinLength;
            locale.MaxLength = InputControlMaxLength;
            locale.EditType = EditType.LocalFix;
            locale.Text = CultureInfo.CurrentUICulture.Name;
            e.Response.InputControls.Add(locale);

            e.Response.Result = true;
        }

        /// <summary>
        /// Handles the submitted authentication screen. If a session exists, it logs in to that
        /// session; if not, it creates a session through AuthenticateOnly. It then sets the
        /// response and saves the session.
        /// </summary>
        internal static void HandleApplicationAuthenticateWithScreenRequest(object sender, ApplicationAuthenticateWithScreenEventArgs e)
        {
            bool authenticationMode = e.Request.AuthenticationScreen.InputControlValues[LogOnModeControlID].Value.Equals(LogOnModeYesAuthSelectionID);
            InputControlValue username = e.Request.AuthenticationScreen.InputControlValues[UsernameControlID];
            InputControlValue password = e.Request.AuthenticationScreen.InputControlValues[PasswordControlID];

            // The username and password controls are missing when only anonymous use was offered,
            // so each defaults to an empty string.
            string User = (username != null) ? username.Value : string.Empty;
            string Password = (password != null) ? password.Value : string.Empty;

            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);
            // With an existing session, credentials are checked only in authenticated mode. In
            // anonymous mode the session is used as it is.
            if (sessionState != null)
            {
                if (authenticationMode)
                {
                    sessionState.Login(User, Password);
                }
            }
            else
            {
                // With no session, AuthenticateOnly writes its own error into the response and
                // leaves sessionState null when the mode is anonymous or authentication fails.
                // Returning at that point keeps that error and skips the save.
                AuthenticateOnly(e.Response, e, ref sessionState, e.Request.SessionID, User, Password, authenticationMode, false);
                if (sessionState == null)
                {
                    return;
                }
            }

            if (authenticationMode)
            {
                if (sessionState.SessionAuthenticationToken.IsAuthenticated)
                {
                    // The user ID reported back is the constant "1" whatever the user; only the
                    // name comes from the token.
                    e.Response.UserID = "1";
                    e.Response.UserName = sessionState.SessionAuthenticationToken.Name;
                    e.Response.Result = true;
                }
                else
                {
                    e.Response.ErrorMessage = string.IsNullOrEmpty(sessionState.SessionAuthenticationToken.AuthenticationError) ?
                        KonicaMinoltaResources.AuthenticationScreenLoginFailureMessage : sessionState.SessionAuthenticationToken.AuthenticationError;
                    e.Response.Result = false;
                }
            }
            else if (!string.IsNullOrEmpty(User) || !string.IsNullOrEmpty(Password))
            {
                e.Response.ErrorMessage = KonicaMinoltaResources.ErrorNoUserNameOrPassword;
                e.Response.Result = false;
            }
            else
            {
                // Anonymous success is reported with empty user ID and name.
                e.Response.UserID = string.Empty;
                e.Response.UserName = string.Empty;
                e.Response.Result = true;
            }

            if (sessionState != null)
            {
                sessionState.AddSessionParameter("SessionParameterKonicaMinoltaApplicationNode", e.Request.MfpNode);
                // The server mapping for the device's MAC address is stored only once, so later
                // logins on the same session keep the first mapping.
                if (!sessionState.ExistsSessionParameter("SessionParameterKonicaMinoltaAffiliatedDORDALIXServer"))
                {
                    sessionState.AddSessionParameter("SessionParameterKonicaMinoltaAffiliatedDORDALIXServer",
                        SettingsManager.Instance.KM.GetServerMapping(e.MacAddress));
                }
            }

            //update the session state
            Galtarix.DORDALIX.MFP.Server.Common.DataModel.SessionManager.SaveSessionState(e.Request.SessionID);
        }

        /// <summary>
        /// Authenticates and, on success only, creates and returns a new session through the ref
        /// parameter; in every other case sessionState stays untouched. Anonymous mode always fails
        /// here, and the message depends on whether MFP registration requires authentication.
        /// </summary>
        private static void AuthenticateOnly(ApplicationAuthenticateResponse response, ScanDevRequestEventArgs e, 
            ref SessionState sessionState, string sessionID, string username, string password, bool authenticationMode, bool bypassPassword)
        {
            if (authenticationMode == false)
            {
                if (SettingsManager.Instance.DordalixSystem.IsAuthenticationRequiredForMfpRegistrationEnabled)
                {
                    response.ErrorMessage = KonicaMinoltaResources.ResourceManager.GetString("AuthenticationRequiredForRegistration", CultureInfo.CurrentUICulture);
                }
                else
                {
                    response.ErrorMessage = KonicaMinoltaResources.ResourceManager.GetString("ErrorMsgDeviceNotLicensed", CultureInfo.CurrentUICulture);
                }
                response.Result = false;
                return;
            }
            IAuthenticator auth = SecurityFactory.GetAuthenticator();
            // When bypassPassword is set, the user is resolved by ID alone and no password is
            // sent; otherwise a full authentication with the password is done.
            IAuthenticationToken token = (bypassPassword) ?
                auth.ResolveUser(new AuthCredential() { UserId = username, AuthenticateOnly = true }) :
                auth.Authenticate(new AuthCredential() { UserId = username, Password = password, AuthenticateOnly = false });

            if (token.IsAuthenticated == false)
            {
                // The authenticator's own error text is used when it has one, and a generic
                // localized login-failure message when it does not.
                response.ErrorMessage = (string.IsNullOrEmpty(token.AuthenticationError)) ?
                    KonicaMinoltaResources.ResourceManager.GetString("AuthenticationScreenLoginFailureMessage", CultureInfo.CurrentUICulture) :
                    token.AuthenticationError;
                response.Result = false;
                return;
            }

            // Create new session
            DeviceConfigurationRequest sessionRequest = new DeviceConfigurationRequest();
            // The device's MAC address serves as device ID, MAC and name. IP, model and hostname
            // are left empty, and the license model is Named with auto-registration allowed.
            sessionRequest.DeviceInfo = new ClientDevice();
            sessionRequest.DeviceInfo.ClientVersion = e.FunctionVersion.ToString();
            sessionRequest.DeviceInfo.DeviceID = e.MacAddress;
            sessionRequest.DeviceInfo.DeviceIP = string.Empty;
            sessionRequest.DeviceInfo.DeviceModel = string.Empty;
            sessionRequest.DeviceInfo.DeviceVendor = "Konica Minolta";
            sessionRequest.DeviceInfo.LicenseModel = DeviceLicenseType.Named;
            sessionRequest.DeviceInfo.DeviceHostname = string.Empty;
            sessionRequest.DeviceInfo.DeviceMac = e.MacAddress;
            sessionRequest.DeviceInfo.DeviceName = e.MacAddress;
            sessionRequest.DeviceSessionID = sessionID;
            sessionRequest.SessionToken = sessionID;
            sessionRequest.Language = CultureInfo.CurrentUICulture.Name;
            sessionRequest.AllowAutoRegistration = true;

            sessionState = SessionManager.CreateSessionState(sessionRequest);
            // The new session receives the already-checked token and the password, so no second
            // login is needed.
            sessionState.AfterLogin(token, password);
        }

        /// <summary>
        /// Handles single sign-on. It qualifies the user name with the configured domain, then logs
        /// in to the existing session or creates a new one with a password-free user lookup.
        /// </summary>
        internal static void HandleApplicationAuthenticationRequest(object sender, ApplicationAuthenticateEventArgs e)
        {
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);
            // The requested user name is logged before any parsing.
            KMUtil.LogMessage(GaltarixLogLevel.Information, "SSO: user = " + e.Request.UserName, sessionState);

            //Get the Single Sign On domain value
            string domain = SettingsManager.Instance.KM.KmSsoDomainSetting;

            //Strip out the domain out of the userID
            string userName;
            string fullDomain;
            // The parsed domain in fullDomain is not used later; only the stripped userName
            // continues.
            SingleSignOnHelper.ParseDomain(e.Request.UserName, out fullDomain, out userName);

            //Formulate the domain\userID for authentication
            if (!string.IsNullOrEmpty(domain) && !string.IsNullOrEmpty(userName))
            {
                // Example: if parsing yields "alice" and a domain is configured, the result is the
                // trimmed domain, a backslash, then "alice". With no domain configured, or an
                // empty parsed name, userName is left as parsed.
                userName = string.Format(@"{0}\{1}"
                    , SingleSignOnHelper.TrimDomain(domain)
                    , userName
                    );
            }

            if (sessionState != null)
            {
                // The session's language is pushed for the duration of the login, so messages
                // produced during it use that culture. It is restored when the using block ends.
                using (DordalixThreadCultureSwitch.PushCulture(sessionState.Language))
                {
                    sessionState.Login(userName, e.Request.UserPassword, true);
                    if (sessionState.SessionAuthenticationToken.IsAuthenticated == false)
                    {
                        e.Response.Result = false;
                        e.Response.ErrorMessage = (String.IsNullOrEmpty(sessionState.SessionAuthenticationToken.AuthenticationError))
                            ? KonicaMinoltaResources.AuthenticationSingleSignOnFailureMessage
                            : sessionState.SessionAuthenticationToken.AuthenticationError;
                    }
                    else
                    {
                        // On success the reported ID is the request's LoginID and the name is the
                        // domain-qualified user name.
                        e.Response.UserID = e.Request.LoginID;
                        e.Response.UserName = userName;
                        e.Response.Result = true;
                    }
                }
            }
            else
            {
                // Authenticated mode and bypassPassword are both true, so the user is only
                // resolved and the supplied password is not verified.
                AuthenticateOnly(e.Response, e, ref sessionState, e.Request.SessionID, userName, e.Request.UserPassword, true, true);
                // There are three outcomes: a session with an authenticated token, a session whose
                // token failed, or no session at all, which means the lookup failed before a
                // session was created.
                if (sessionState != null && sessionState.SessionAuthenticationToken.IsAuthenticated)
                {
                    e.Response.UserID = e.Request.LoginID;
                    e.Response.UserName = userName;
                    e.Response.Result = true;
                }
                else if (sessionState != null)
                {
                    e.Response.ErrorMessage = string.IsNullOrEmpty(sessionState.SessionAuthenticationToken.AuthenticationError) ?
                        KonicaMinoltaResources.ResourceManager.GetString("AuthenticationSingleSignOnFailureMessage", CultureInfo.CurrentUICulture) : sessionState.SessionAuthenticationToken.AuthenticationError;
                    e.Response.Result = false;
                }
                else
                {
                    e.Response.ErrorMessage = KonicaMinoltaResources.ResourceManager.GetString("AuthenticationSingleSignOnFailureMessage", CultureInfo.CurrentUICulture);
                    e.Response.Result = false;
                }

                // Session parameters are set only on this new-session path; an existing session's
                // node and mapping are not changed by single sign-on.
                if (sessionState != null)
                {
                    sessionState.AddSessionParameter("SessionParameterKonicaMinoltaApplicationNode", e.Request.MfpNode);
                    if (!sessionState.ExistsSessionParameter("SessionParameterKonicaMinoltaAffiliatedDORDALIXServer"))
                    {
                        sessionState.AddSessionParameter("SessionParameterKonicaMinoltaAffiliatedDORDALIXServer",
                            SettingsManager.Instance.KM.GetServerMapping(e.MacAddress));
                    }
                }
            }
        }

        /// <summary>
        /// Fills the help message screen with the localized help text.
        /// </summary>
        public static void HandleMessageScreenItemsRequest(object sender, MessageScreenItemsRequestEventArgs e)
        {
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);

            // The help text embeds the installed version in place of the {dordalix.version}
            // placeholder.
            e.Response.Text = KonicaMinoltaResources.AuthenticationScreenHelpScreenContent.Replace("{dordalix.version}",
                                                        DordalixUpdateService.GetARPVersion());

            e.Response.Result = true;
        }

        /// <summary>
        /// Returns a MessageScreen under HelpScreenID, titled with the help title and with no other
        /// content set here.
        /// </summary>
        public static void HandlePanelScreenRequest(object sender, PanelScreenRequestEventArgs e)
        {
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);

            MessageScreen result = new MessageScreen(HelpScreenID, KonicaMinoltaResources.HelpScreenTitle);
            
            e.Response.PanelScreen = result;
            e.Response.Result = true;
        }
        #endregion
    }
}
