/*
 * Signs users in through the authenticator and keeps each sign-in as a Session row plus a
 * UserSession row, whose options are stored as encrypted XML. Later requests find that session
 * again by its id, from a parameter or a cookie. AuthenticateInternalStatic creates the session.
 * VerifySessionStatic expires it after SessionTimeoutSeconds without use, or else refreshes it.
 * Both paths end in SetCurrentSession, which installs DordalixSession.CurrentSession for the
 * running request. Static files are served only from inside a folder under the installation
 * directory; any other path gets a not found status.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Text;
using System.Web;
using Galtarix.Common.Logging;
using Galtarix.Common.Security;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Security;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Utils.IO;

namespace Galtarix.DORDALIX.WCF
{
    /// <summary>
    /// Base of the web services: sign-in and user sessions, cookies, the caller's address, and
    /// static web content.
    /// </summary>
    public class WCFServiceBase
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(WCFServiceBase));

        public const string CookieDordalixAuthForAdmin = "DORDALIX_AUTH_ADMIN";
        public const string KeySessionID = "sessionID";

        /// <summary>
        /// Sessions expire after this many seconds without use ("kfsportal.properties" /
        /// "client.session.timeout").
        /// </summary>
        private static int SessionTimeoutSeconds
        {
            get
            {
                // The setting is queried on every access, so a changed timeout applies from the
                // next session check. 1800 seconds is 30 minutes.
                return SettingsManager.Instance.GetIntSetting(new DataModel.Common.Setup.GlobalSettingsKey(
                    SystemSettings.KfsportalPropertiesNamespace, SystemSettings.DordalixPortalClientSestimeoutsionTimeout), 1800);
            }
        }

        public static string CalculateHash(string salt, string password)
        {
            using (var sha = SHA512.Create())
            {
                // The salt is put in front of the password before hashing, and null counts as
                // empty. SHA-512 gives 64 bytes, which Base64 turns into 88 characters. Because
                // the two strings are joined first, ("ab", "c") and ("a", "bc") give the same
                // hash.
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes((salt ?? string.Empty) + (password ?? string.Empty))));
            }
        }

        /// <summary>
        /// The ASP.NET request cookies are tried first. If there is no match there, the raw Cookie
        /// header of the WCF web request is parsed. The result is null when neither has the cookie.
        /// </summary>
        protected string GetCookie(string name)
        {
            if (HttpContext.Current != null && HttpContext.Current.Request.Cookies[name] != null)
            {
                return HttpContext.Current.Request.Cookies[name].Value;
            }

            var header = WebOperationContext.Current != null ? WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.Cookie] : null;
            if (string.IsNullOrEmpty(header))
            {
                return null;
            }

            // Each pair is split at its first '=' only, so "sessionID=x=y" gives "x=y". Names are
            // compared case-sensitively, entries without '=' are skipped, and the first match wins
            // over later duplicates.
            return header.Split(';').Select(c => c.Trim().Split(new[] { '=' }, 2))
                .Where(p => p.Length == 2 && p[0] == name).Select(p => p[1]).FirstOrDefault();
        }

        protected void SetContentType(string contentType)
        {
            WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
        }

        protected static string GetContentType(string extension)
        {
            // GetStaticContentInternal passes the extension with its leading dot, as
            // Path.GetExtension returns it.
            return MimeType.Get(extension);
        }

        /// <summary>
        /// A file of the web folder of the installation, with its content type.
        /// </summary>
        protected Stream GetStaticContentInternal(string webFolder, string path, string version = null)
        {
            // The root is made absolute so that it can be compared with the resolved file path by
            // prefix.
            var root = Path.GetFullPath(Path.Combine(DordalixPathUtil.GetInstallationDirectory(), webFolder));
            // Leading slashes are trimmed so that Path.Combine keeps the root, and GetFullPath
            // resolves "..". For example, "/css/../site.css" becomes root\site.css, while
            // "../../x" resolves outside the root and fails the next check.
            var file = Path.GetFullPath(Path.Combine(root, (path ?? string.Empty).TrimStart('/', '\\')));
            // A path outside the root, or a missing file, gives a not found status and an empty
            // stream rather than an exception.
            if (!file.StartsWith(root, StringComparison.OrdinalIgnoreCase) || !File.Exists(file))
            {
                WebOperationContext.Current.OutgoingResponse.SetStatusAsNotFound();
                return new MemoryStream();
            }

            SetContentType(GetContentType(Path.GetExtension(file)));
            // The content type is set before the open file stream is handed to the caller.
            return File.OpenRead(file);
        }

        public static string GetRemoteIPAddressStatic()
        {
            // The WCF remote endpoint property is preferred. The ASP.NET request address is used
            // next, and an empty string when there is neither context.
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name))
            {
                return ((RemoteEndpointMessageProperty)OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name]).Address;
            }

            return HttpContext.Current != null ? HttpContext.Current.Request.UserHostAddress : string.Empty;
        }

        public static string GetClientIPAddress()
        {
            return GetRemoteIPAddressStatic();
        }

        protected string GetRemoteIPAddress()
        {
            return GetRemoteIPAddressStatic();
        }

        public static string GetHostNameStatic(string ipAddress, string defaultName)
        {
            try
            {
                // An empty address, or any lookup failure, yields defaultName instead of throwing.
                return string.IsNullOrEmpty(ipAddress) ? defaultName : Dns.GetHostEntry(ipAddress).HostName;
            }
            catch (Exception)
            {
                return defaultName;
            }
        }

        protected string GetHostName(string ipAddress, string defaultName)
        {
            return GetHostNameStatic(ipAddress, defaultName);
        }

        /// <summary>
        /// Stores a new session of the user with the given options.
        /// </summary>
        public static UserSession CreateSession(UserInfo userInfo, UserSessionOptionsXml options)
        {
            // The Session row is inserted first with a new GUID. That GUID becomes the session id
            // the client sends back.
            var session = DAOClassFactory.DefaultClassFactory.GetSessionDAO().Insert(new Session { SessionID = Guid.NewGuid() });
            var userInfoXml = UserInfoXml.FromXml(userInfo.Options);
            var userSession = new UserSession
            {
                Session = session,
                UserID = userInfo.UserID,
                Identity = userInfo.UserIdentity,
                Name = string.IsNullOrEmpty(userInfoXml.UserName) ? userInfo.UserID : userInfoXml.UserName,
                Created = DateTime.UtcNow,
                Updated = DateTime.UtcNow,
                Options = SecureDataHelper.EncryptXmlData(options.ToXml()),
            };
            return DAOClassFactory.DefaultClassFactory.GetUserSessionDAO().Insert(userSession);
        }

        /// <summary>
        /// Signs the user in (negotiate: already authenticated by Windows, no password), opens a
        /// session and makes it the current one. The session id is null when sign-in fails.
        /// </summary>
        public static AuthenticateResponse AuthenticateInternalStatic(string userId, string password, DordalixSession.ModuleName module, bool negotiate,
            out string sessionId, bool checkLicense = false)
        {
            // Set first, so every failure path leaves the id null.
            sessionId = null;
            var authenticator = SecurityFactory.GetAuthenticator();
            // negotiate is passed on as AuthenticateOnly, and the token is disposed when the block
            // ends.
            using (var token = authenticator.Authenticate(new AuthCredential { UserId = userId, Password = password, AuthenticateOnly = negotiate }))
            {
                if (!token.IsAuthenticated)
                {
                    Logger.Info("Sign-in of {0} failed: {1}", userId, token.AuthenticationError);
                    // A failed sign-in returns ErrorCode -1 with the authenticator's message and
                    // creates no session.
                    return new AuthenticateResponse { ErrorCode = -1, ErrorMessage = token.AuthenticationError };
                }

                var userInfoDao = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
                // The user record is found by identity, and inserted on that identity's first
                // sign-in.
                var userInfo = userInfoDao.GetByIdentity(token.Identity) ?? userInfoDao.Insert(new UserInfo { UserID = token.UserID, UserIdentity = token.Identity });
                var groups = token.Groups.Select(g => g.Identity).ToList();
                var options = new UserSessionOptionsXml
                {
                    UserPassword = password,
                    UserEmailAddress = token.EmailAddress,
                    SessionIdFromToken = token.SessionID,
                    Application = module,
                    Permissions = PermissionsResolver.GetUserPermissions(token.Identity, groups),
                };
                var userSession = CreateSession(userInfo, options);
                sessionId = userSession.Session.SessionID.ToString();
                // The freshly built options are used directly, rather than read back and
                // decrypted.
                SetCurrentSession(userSession, options);
                return new AuthenticateResponse { ErrorCode = 0, SessionID = sessionId };
            }
        }

        protected AuthenticateResponse AuthenticateInternal(string userId, string password, DordalixSession.ModuleName module, out string sessionID)
        {
            // Password sign-in only: negotiate is false and checkLicense keeps its default.
            return AuthenticateInternalStatic(userId, password, module, false, out sessionID);
        }

        /// <summary>
        /// Keeps the given session when it is still valid for the user, else signs the user in.
        /// A failure is also reported in localResponse.
        /// </summary>
        public static AuthenticateResponse AuthenticateInternalStaticExistingSession(AuthCredential credential, DordalixSession.ModuleName module, bool negotiate,
            ref string sessionId, ref LocalAuthenticateResponse localResponse)
        {
            // VerifySessionStatic already extends the session and makes it current before the user
            // check. The user ids are compared ignoring case.
            var existing = VerifySessionStatic(sessionId);
            if (existing != null && string.Equals(existing.UserID, credential.UserId, StringComparison.OrdinalIgnoreCase))
            {
                return new AuthenticateResponse { ErrorCode = 0, SessionID = sessionId };
            }

            // Negotiation applies if either flag is set. sessionId is overwritten with the new id,
            // or with null on failure.
            var response = AuthenticateInternalStatic(credential.UserId, credential.Password, module, negotiate || credential.AuthenticateOnly, out sessionId);
            if (response.ErrorCode != 0)
            {
                // localResponse is assigned only on failure; on success it keeps whatever the
                // caller passed.
                localResponse = new LocalAuthenticateResponse { ErrorCode = response.ErrorCode, ErrorMessage = response.ErrorMessage };
            }

            return response;
        }

        /// <summary>
        /// The user session when it exists and has not expired; it becomes the current session and
        /// is extended.
        /// </summary>
        public static UserSession VerifySessionStatic(string sessionId)
        {
            // A null or empty id returns null without touching the store.
            if (string.IsNullOrEmpty(sessionId))
            {
                return null;
            }

            var dao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
            var userSession = dao.GetUserSessionByUniqueID(sessionId);
            if (userSession == null)
            {
                return null;
            }

            // For example, with Updated at 10:00:00 and a timeout of 1800, a check at 10:30:01
            // sees 1801 seconds and deletes the session. At exactly 10:30:00 the elapsed time
            // equals the timeout and the session is kept.
            if (DateTime.UtcNow - userSession.Updated > TimeSpan.FromSeconds(SessionTimeoutSeconds))
            {
                dao.Delete(userSession);
                return null;
            }

            // Refreshing the timestamp makes the timeout a sliding window that restarts with each
            // successful check.
            dao.UpdateTimestamp(userSession);
            SetCurrentSession(userSession, UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(userSession.Options)));
            return userSession;
        }

        public UserSession VerifySession(string sessionId)
        {
            return VerifySessionStatic(sessionId);
        }

        protected UserSession VerifyCookieSession(string cookieName)
        {
            // A missing cookie gives null, which VerifySessionStatic turns into a null session.
            return VerifySessionStatic(GetCookie(cookieName));
        }

        private static void SetCurrentSession(UserSession userSession, UserSessionOptionsXml options)
        {
            var ip = GetRemoteIPAddressStatic();
            // The caller's address fills both address arguments.
            DordalixSession.CurrentSession = new DordalixSession(userSession.Name, userSession.UserID, userSession.Identity, options.UserPassword,
                options.UserEmailAddress, ip, ip, options.Application)
            {
                Permissions = options.Permissions ?? new System.Collections.Generic.List<string>(),
            };
        }
    }
}
