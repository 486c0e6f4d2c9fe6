/*
 * Keeps the MFP server's state for each device session, plus a static registry that finds that
 * state by the device-provided session ID. SessionManager.CreateSessionState fetches the device
 * configuration, builds a SessionState from the request and response, and stores it under that ID.
 * The state holds on to its original request and reuses it. Signing in writes the user's ID into
 * that request and fetches the configuration again, and Apply rebuilds the button list while
 * keeping existing wrappers whose ButtonID matches. Session parameters live in a concurrent
 * dictionary that SaveSessionState merges into the stored device session. Logout signs the user
 * off and drops the state from the registry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galtarix.Common.Security;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.Services.Implementation;

namespace Galtarix.DORDALIX.MFP.Server.Common.DataModel
{
    /// <summary>
    /// What the MFP server keeps for one device session: the device, the signed-in user, the buttons
    /// (shortcuts and destinations) shown to them, the selected button and the session parameters.
    /// </summary>
    public class SessionState
    {
        /// <summary>
        /// Keys use the default ordinal comparison. A value may be stored as null;
        /// GetSessionParameter reports null as an empty string.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _parameters = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// This is the same request object on every reconfiguration. AfterLogin and
        /// RetrieveDeviceConfiguration change its UserID and Language before it is sent again.
        /// </summary>
        private readonly DeviceConfigurationRequest _request;
        /// <summary>
        /// Apply replaces this list rather than changing it, so a reference taken from Buttons
        /// before a refresh still points at the old list.
        /// </summary>
        private List<ClientButtonWrapper> _buttons = new List<ClientButtonWrapper>();
        /// <summary>
        /// Starts as the anonymous token, so IsAuthenticated can always be read without a null
        /// check.
        /// </summary>
        private IAuthenticationToken _token = new SessionToken();
        /// <summary>
        /// Null means the history has not been loaded yet. AfterLogin clears it so the next read is
        /// for the new user.
        /// </summary>
        private GetJobHistoryLogsResponse _jobHistoryLogs;

        /// <summary>
        /// Apply throws InvalidOperationException when the response carries an error code and no
        /// buttons, so construction fails in that case.
        /// </summary>
        internal SessionState(DeviceConfigurationRequest request, DeviceConfigurationResponse response)
        {
            _request = request;
            DeviceProvidedSessionID = request.DeviceSessionID;
            Language = request.Language;
            Apply(response);
        }

        public string DeviceProvidedSessionID { get; private set; }
        public string DeviceID { get { return DeviceInformation == null ? null : DeviceInformation.DeviceID; } }
        public ClientDevice DeviceInformation { get; private set; }
        public string Language { get; set; }
        /// <summary>
        /// For a set Language, GetCultureInfo throws CultureNotFoundException when the name is not
        /// a known culture.
        /// </summary>
        public CultureInfo Culture { get { return string.IsNullOrEmpty(Language) ? CultureInfo.CurrentUICulture : CultureInfo.GetCultureInfo(Language); } }
        public bool AllowLogon { get; private set; }
        public IList<ClientButtonWrapper> Buttons { get { return _buttons; } }
        public ClientButtonWrapper SelectedButton { get; private set; }
        public IAuthenticationToken SessionAuthenticationToken { get { return _token; } }
        public string CurrentUserPassword { get; private set; }
        public ButtonConfigurationRequestUserCredential ButtonConfigurationRequestCredential { get; set; }
        public JobHistoryLogItem SelectedJobHistoryLogItem { get; set; }

        /// <summary>The scan history of the signed-in user (or of the device without one), read once per session.</summary>
        public GetJobHistoryLogsResponse JobHistoryLogs
        {
            get
            {
                // Only the first read calls the scan job service. Without a signed-in user the
                // query is per device and the User field is null.
                if (_jobHistoryLogs == null)
                {
                    var request = new GetJobHistoryLogsRequest
                    {
                        User = _token.IsAuthenticated ? _token.UserID : null,
                        QueryType = _token.IsAuthenticated ? JobHistoryLogQuery.PER_USER : JobHistoryLogQuery.PER_DEVICE,
                        DeviceID = DeviceID,
                        Language = Language,
                        Locale = Language
                    };
                    _jobHistoryLogs = new ScanJobService().GetJobHistoryLogs(request);
                    // An empty list replaces a null Logs, so GetLogItem can enumerate it without a
                    // check.
                    if (_jobHistoryLogs.Logs == null)
                        _jobHistoryLogs.Logs = new List<JobHistoryLogItem>();
                }
                return _jobHistoryLogs;
            }
        }

        public void AddSessionParameter(string key, string value)
        {
            // Assigning through the indexer adds a new key or overwrites an existing one, so the
            // last value written wins.
            _parameters[key] = value;
        }

        /// <summary>The parameter's value, or an empty string when it was never set.</summary>
        public string GetSessionParameter(string key)
        {
            string value;
            // A missing key and a null value both give an empty string. ExistsSessionParameter
            // tells them apart, and it is true for a key that was set to null.
            return _parameters.TryGetValue(key, out value) && value != null ? value : string.Empty;
        }

        public bool ExistsSessionParameter(string key)
        {
            return _parameters.ContainsKey(key);
        }

        /// <summary>
        /// Exposed internally so SessionManager.SaveSessionState can copy the entries into the
        /// stored device session.
        /// </summary>
        internal IDictionary<string, string> Parameters { get { return _parameters; } }

        public void Login(string userName, string password)
        {
            Login(userName, password, false);
        }

        /// <summary>Signs the user in; with <paramref name="bypassPassword"/> (single sign-on) the device has checked the password.</summary>
        public void Login(string userName, string password, bool bypassPassword)
        {
            IAuthenticator auth = SecurityFactory.GetAuthenticator();
            // With bypassPassword the user is only resolved by ID, with AuthenticateOnly set and
            // no password. Otherwise the password is checked.
            IAuthenticationToken token = bypassPassword
                ? auth.ResolveUser(new AuthCredential { UserId = userName, AuthenticateOnly = true })
                : auth.Authenticate(new AuthCredential { UserId = userName, Password = password, AuthenticateOnly = false });
            AfterLogin(token, password);
        }

        /// <summary>Keeps the token; a signed-in user gets their own buttons.</summary>
        public void AfterLogin(IAuthenticationToken token, string password)
        {
            // A null token becomes the anonymous token. An unauthenticated token still replaces
            // the current one, but only an authenticated token causes the buttons to be refetched.
            _token = token ?? new SessionToken();
            if (_token.IsAuthenticated)
            {
                CurrentUserPassword = password;
                // The user's ID goes into the shared request, so RetrieveDeviceConfiguration
                // returns that user's buttons.
                _request.UserID = _token.UserID;
                _jobHistoryLogs = null;
                RetrieveDeviceConfiguration();
            }
        }

        public void Logout()
        {
            // LogOff is called only for an authenticated token that has a session ID.
            if (_token.IsAuthenticated && !string.IsNullOrEmpty(_token.SessionID))
                SecurityFactory.GetAuthenticator().LogOff(_token.SessionID);
            _token = new SessionToken();
            CurrentUserPassword = null;
            SelectedButton = null;
            // After this, GetSessionState no longer finds the session, although callers that still
            // hold this object can use it.
            SessionManager.RemoveSessionState(DeviceProvidedSessionID);
        }

        /// <summary>Reads the device's configuration and buttons again from the device service.</summary>
        public void RetrieveDeviceConfiguration()
        {
            // Language is copied here because it can be changed after the session is created.
            _request.Language = Language;
            Apply(new DeviceService().GetDeviceConfiguration(_request));
        }

        private void Apply(DeviceConfigurationResponse response)
        {
            // Throws only when there is an error code and no buttons. A response that has both an
            // error code and buttons is still applied.
            if (response.ErrorCode != 0 && response.Buttons == null)
                throw new InvalidOperationException(response.ErrorMessage);
            // Falls back to the device information that was sent in the request.
            DeviceInformation = response.DeviceInfo ?? _request.DeviceInfo;
            AllowLogon = response.AllowLogon;
            var buttons = new List<ClientButtonWrapper>();
            foreach (ClientButton button in response.Buttons ?? new List<ClientButton>())
            {
                // A wrapper from the previous list is reused when its ButtonID matches, so
                // SelectedButton and any state inside the wrapper survive a refresh. For example,
                // old buttons [A, B] and new buttons [B, C] give [old B wrapper, new C wrapper],
                // in the response's order.
                ClientButtonWrapper existing = _buttons.FirstOrDefault(b => b.Button.ButtonID == button.ButtonID);
                buttons.Add(existing ?? new ClientButtonWrapper(button, this));
            }
            _buttons = buttons;
        }

        public string GetControlIDForButton(ClientButtonWrapper button)
        {
            // The ID comes from the button's position: the third button gives "Btn2". A button not
            // in the list gives "Btn-1", and IDs change whenever a refresh reorders the buttons.
            return "Btn" + _buttons.IndexOf(button);
        }

        public ClientButtonWrapper GetButtonFromButtonControlID(string controlID)
        {
            int index;
            // Reverses GetControlIDForButton: "Btn2" returns the button at index 2. "Btn-1",
            // "BtnX", null and out-of-range indexes all throw ArgumentException.
            if (controlID == null || !controlID.StartsWith("Btn") || !int.TryParse(controlID.Substring(3), out index) || index < 0 || index >= _buttons.Count)
                throw new ArgumentException("No button has the control ID " + controlID + ".", "controlID");
            return _buttons[index];
        }

        public void SelectButton(ClientButtonWrapper button)
        {
            // The button is not checked against Buttons.
            SelectedButton = button;
        }

        /// <summary>The scan history entry with that control ID (its ID).</summary>
        public JobHistoryLogItem GetLogItem(string controlID)
        {
            // Reading JobHistoryLogs loads the history if needed. Each log ID is compared as a
            // string, and the result is the first match or null.
            return JobHistoryLogs.Logs.FirstOrDefault(l => l.ID.ToString() == controlID);
        }

        /// <summary>The server's stored device session of that device session ID.</summary>
        public static DeviceSession GetExistingDeviceSession(string deviceProvidedSessionID)
        {
            // Queries the device session store on every call, with no caching.
            return DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO().GetDeviceSessionByUniqueID(deviceProvidedSessionID);
        }

        /// <summary>The token of a session where no user is signed in.</summary>
        private sealed class SessionToken : IAuthenticationToken
        {
            public string UserID { get { return null; } }
            public string Identity { get { return null; } }
            public string Name { get { return null; } }
            public string EmailAddress { get { return null; } }
            public string SessionID { get { return null; } }
            public bool IsAuthenticated { get { return false; } }
            public bool IsLockedOut { get { return false; } }
            public string AuthenticationError { get { return null; } }
            /// <summary>
            /// A new empty list is returned on each read.
            /// </summary>
            public List<IGroupToken> Groups { get { return new List<IGroupToken>(); } }

            public void Dispose()
            {
            }
        }
    }

    /// <summary>
    /// The device sessions of this server, by device session ID. SaveSessionState writes the session's parameters
    /// to the stored device session, so that the server's other services see them.
    /// </summary>
    public static class SessionManager
    {
        /// <summary>
        /// The registry is shared by all device sessions on the server and is keyed by the
        /// device-provided session ID.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SessionState> Sessions = new ConcurrentDictionary<string, SessionState>();

        /// <summary>Registers the device session with the device service and keeps its state.</summary>
        public static SessionState CreateSessionState(DeviceConfigurationRequest request)
        {
            DeviceConfigurationResponse response = new DeviceService().GetDeviceConfiguration(request);
            // Throws only when the device is unlicensed and the response also has a nonzero error
            // code.
            if (!response.IsLicensed && response.ErrorCode != 0)
                throw new InvalidOperationException(response.ErrorMessage);
            var state = new SessionState(request, response);
            // A second create with the same device session ID replaces the earlier state.
            Sessions[request.DeviceSessionID] = state;
            return state;
        }

        public static SessionState GetSessionState(string deviceSessionID)
        {
            SessionState state;
            // A null ID returns null, because ConcurrentDictionary would throw on a null key.
            return deviceSessionID != null && Sessions.TryGetValue(deviceSessionID, out state) ? state : null;
        }

        public static void SaveSessionState(string deviceSessionID)
        {
            SessionState state = GetSessionState(deviceSessionID);
            if (state == null)
                return;
            var dao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
            DeviceSession deviceSession = dao.GetDeviceSessionByUniqueID(deviceSessionID);
            // Returns without writing anything when there is no in-memory state or no stored
            // device session.
            if (deviceSession == null)
                return;
            Dictionary<string, string> parameters = deviceSession.GetParameters() ?? new Dictionary<string, string>();
            foreach (var parameter in state.Parameters)
                parameters[parameter.Key] = parameter.Value;
            deviceSession.SetParameters(parameters);
            dao.UpdateTimestamp(deviceSession);
        }

        internal static void RemoveSessionState(string deviceSessionID)
        {
            SessionState state;
            Sessions.TryRemove(deviceSessionID, out state);
        }

        /// <summary>The server's ID of the session's device, or null.</summary>
        public static string GetDeviceGuid(SessionState session)
        {
            DeviceSession deviceSession = SessionState.GetExistingDeviceSession(session.DeviceProvidedSessionID);
            // Null when the device session ID has no stored device session.
            return deviceSession == null ? null : deviceSession.DeviceID.ToString();
        }
    }
}
