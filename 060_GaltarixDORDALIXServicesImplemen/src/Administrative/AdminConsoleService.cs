/*
 * Serves the administrative web console. It returns the main page or starts a login, handles form
 * logins and logouts by writing or expiring the admin session cookie, and serves static files,
 * session details, translations and a diagnostic page. Under TaldeRo the root page skips the login
 * flow: it takes a session ID from a cookie or a posted form, verifies it and sends it back as the
 * cookie. Elsewhere the base class checks the cookie. When the cookie is missing, it either
 * redirects to login.html or calls VerifyIwaHost for Windows authentication, which ends in a 302
 * after authorizing the IIS user. Successful and failed logons are written to the audit reporting
 * client.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Text;
using System.Web;
using Galtarix.Common.Utils.Parsing.Http;
using Galtarix.Common.Utils.Wcf;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.DataModel.WCF.Security;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts.Administrative;
using System.Web.UI;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.DORDALIX.WCF;

#endregion

namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    /// <summary>
    /// Admin console endpoints: pages, login and logout, session lookup, translations and the
    /// diagnostic page. TaldeRo hosts pass the session ID in instead of using the login flow.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AdminConsoleService : WebPageServiceBase, IAdminConsoleService
    {
        /// <summary>
        /// Static, so it is shared by every instance and request, and only one VerifyIwaHost
        /// negotiation or IWA authorization runs at a time.
        /// </summary>
        private static readonly object StaticLock = new object();

        #region IAdminConsoleService Members
        /// <summary>
        /// Folder name combined with page names for static content and, in GenerateLoginPage,
        /// placed under the installation directory.
        /// </summary>
        private const string WebFolder = "Administrative";
        private const string RootHtml = "main.html";
        private const string LoginHtml = "login.html";
        /// <summary>
        /// Placeholder value written into the expiring cookie on logout; the past expiry makes the
        /// browser discard it anyway.
        /// </summary>
        private const string CookieDordalixAuthForAdminDeleted = "deleted";
        /// <summary>
        /// Session cookie with no Expires, so it lasts as long as the browser session; {0} is the
        /// cookie name and {1} the session ID.
        /// </summary>
        private const string CookieFormat = "{0}={1}; Path=/; HttpOnly";
        /// <summary>
        /// Same cookie with an expiry in the past, which tells the browser to delete it.
        /// </summary>
        private const string CookieExpiredFormat = "{0}={1}; Path=/; HttpOnly; Expires=Thu, 01-Jan-1970 00:00:01 GMT";

        /// <summary>
        /// Root page entry read from the cookie. Under TaldeRo the cookie value goes straight to
        /// GetKTAMainPage, which returns the main page whether or not it verifies. Elsewhere the
        /// base flow chooses between the main page and the login.
        /// </summary>
        public Stream GetRootPageWithSessionIdCookie()
        {
            if (DordalixEnvironment.IsTaldeRo)
            {
                string sessionID = GetCookie(CookieDordalixAuthForAdmin);
                return GetKTAMainPage(sessionID);
            }

            return GetRootPageBase(CookieDordalixAuthForAdmin);
        }

        /// <summary>
        /// Root page entry for posted form data. Under TaldeRo the body is parsed like a query
        /// string, and the field named by KeySessionID is taken as the session ID.
        /// </summary>
        public Stream GetRootPageWithSessionIdFormData(Stream formData)
        {
            if (DordalixEnvironment.IsTaldeRo)
            {
                string sessionID = string.Empty;
                using (var reader = new StreamReader(formData, true))
                {
                    // Any read or parse failure leaves sessionID empty, so GetKTAMainPage sets an
                    // empty cookie instead of failing the request.
                    try
                    {
                        string rawRequestBody = reader.ReadToEnd();
                        NameValueCollection parsedForm = HttpUtility.ParseQueryString(rawRequestBody);
                        sessionID = parsedForm[KeySessionID];
                    }
                    catch
                    {
                    }
                }

                return GetKTAMainPage(sessionID);
            }

            return GetRootPageBase(CookieDordalixAuthForAdmin);
        }

        /// <summary>
        /// Hook the base class calls once a valid cookie session is found; serves main.html with no
        /// version string.
        /// </summary>
        protected override Stream GetMainPage()
        {
            return GetStaticContentInternal(WebFolder, RootHtml, null);
        }

        public virtual LocalizeResponse GetLocalizationPackage()
        {
            // The culture is chosen from the request's Accept-Language header, and every string of
            // the admin console resources is returned in it.
            IList<KeyValuePair<string, string>> localizedValues = GetLocalizationPackage(AdminConsoleResources.ResourceManager);
            return new LocalizeResponse { localizedData = localizedValues };
        }

        public AuthenticateResponse Authenticate(AuthenticateRequest request)
        {
            AuthenticateResponse response;

            try
            {
                string sessionID;
                // Module None. An empty sessionID on return is the only test for a failed logon
                // used below.
                response = AuthenticateInternal(request.UserID, request.Password, DordalixSession.ModuleName.None, out sessionID);
                // The Set-Cookie header is sent on failure too, then with an empty value, which
                // replaces any earlier admin cookie in the browser.
                var sessionIDCookie = string.Format(CookieFormat, CookieDordalixAuthForAdmin, sessionID);
                WebOperationContext.Current.OutgoingResponse.Headers.Add(HttpResponseHeader.SetCookie, sessionIDCookie);
                if (!string.IsNullOrEmpty(sessionID))
                {
                    // Success
                    RPReporting.Reporting.CreateAdminAudit().Logon(
                        DordalixSession.CurrentSession.CurrentUserID,
                        DordalixSession.CurrentSession.CurrentUserName,
                        true);
                }
                else
                {
                    // Failure
                    GenerateFailedLogonAudit(GetRemoteIPAddress(), request.UserID);
                    // Failure is reported as ErrorCode -1. A message from AuthenticateInternal is
                    // kept; otherwise the generic text below is used.
                    response.ErrorCode = -1;
                    if (string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        response.ErrorMessage = "Invalid User ID or password";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a fresh response with ErrorCode -1 and the exception
                // message. Whether the cookie header was already added depends on where the
                // exception occurred.
                response = new AuthenticateResponse();
                response.ErrorCode = -1;
                response.ErrorMessage = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Audits a failed logon for the typed user ID with an empty user name, attributed to a
        /// host name derived from the remote IP, which is also passed as GetHostName's second
        /// argument.
        /// </summary>
        private void GenerateFailedLogonAudit(string remoteIPAddress, string userID)
        {
            IRPReportingClient admin = RPReporting.Reporting.CreateAdminAudit(
                DordalixSession.ModuleName.None, GetHostName(remoteIPAddress, remoteIPAddress), string.Empty, string.Empty);
            admin.Logon(userID, string.Empty, false);
        }

        public Stream GetStaticContent(string path, string version)
        {
            // User maintenance is hidden under TaldeRo and answers 404 with an empty body.
            if (DordalixEnvironment.IsTaldeRo && path.EndsWith("userMaintenance.html", StringComparison.OrdinalIgnoreCase))
            {
                WebOperationContext.Current.OutgoingResponse.SetStatusAsNotFound();
                return new MemoryStream();
            }

            // Every other path, and every path outside TaldeRo, is read by the shared
            // static-content helper with the version string.
            return GetStaticContentInternal(WebFolder, path, version);
        }

        public Stream UploadFile(Stream formData)
        {
            // The uploaded body is not read here; the reply is an empty text/html document.
            SetContentType("text/html");
            // return data should be empty. We do not want the browser to try parse this content
            return new MemoryStream();
        }

        public SessionIDResponse GetWebSessionID()
        {
            var response = new SessionIDResponse();

            // sessionID and UserName are filled only from a verified admin cookie; the environment
            // flags below are set in every case.
            UserSession userSession = VerifyCookieSession(CookieDordalixAuthForAdmin);
            if (userSession != null)
            {
                response.sessionID = userSession.Session.SessionID.ToString();
                response.UserName = userSession.Name;
            }

            response.IsTaldeRoEnvironment = DordalixEnvironment.IsTaldeRo;
            response.TaldeRoDeviceOnlineHelp = DordalixEnvironment.TaldeRoDeviceOnlineHelp;
            // Azure is reported only inside TaldeRo: IsAzure true with IsTaldeRo false gives
            // AzureEnv false.
            response.AzureEnv = response.IsTaldeRoEnvironment && DordalixEnvironment.IsAzure;

            return response;
        }

        /// <summary>
        /// Expires the browser cookie, audits the logoff, deletes the server session named by the
        /// admin cookie and points the client at login.html.
        /// </summary>
        public GenericResponse Logout()
        {
            WebOperationContext.Current.OutgoingResponse.Headers.Add(HttpResponseHeader.SetCookie,
                string.Format(CookieExpiredFormat, CookieDordalixAuthForAdmin, CookieDordalixAuthForAdminDeleted));
            // Clear user's web client session off of server, if exist
            RPReporting.Reporting.CreateAdminAudit().Logoff();
            UserSessionHelper.Delete(GetCookie(CookieDordalixAuthForAdmin));
            var response = new GenericResponse();
            response.ErrorCode = (int)DordalixRestErrorCodes.GenericSuccess;
            response.RedirectURL = LoginHtml;
            return response;
        }

        #endregion

        #region Web Login Stuff

        /// <summary>
        /// Relative path the base class redirects to when IWA is off; RedirectRelative resolves it
        /// below the service address.
        /// </summary>
        protected override string GetFormLoginPagePath()
        {
            return LoginHtml;
        }

        /// <summary>
        /// Called by the base class when IWA is on and the cookie holds no valid session.
        /// </summary>
        protected override void VerifyIwaHost(Stream retStream)
        {
            lock (StaticLock)
            {
                HttpContext context = HttpContext.Current;
                // If HttpContext.Current.User is an instance of an IPrincipal,
                // we assume that the user is already authenticated (by IIS) and is ONLY requesting for resources (POST or GET)
                // so the IWA authentication needs to be skipped here when requesting web resources.
                // You may wonder when it is applicable.
                // In IIS when both Windows Authentication and Anonymous are enabled, the following IIS steps:
                //   1) User requests webSevice.svc/GetRootPageWithSessionIdCookie to IIS
                //   2) IIS returns "Found" error, redirecting to webSErvice.svc/GetRootPageWithSessionIdFormData
                //   3) User then issues a GET request named "GetRootPageWithSessionIdFormData" to IIS
                //      and <deny users="?"/> (Anonymous) is configured in DORDALIX application's web.config file.
                //      So 401.2 error code is return.
                //   4) IIS "401.2" error handling. The listener is asked to reauthenticate 
                //      then DordalixService ("NTLM token") will NOT be re-invoked. It works in this way
                //   Be noted that
                //      IIS is the entrance where the actual authentication happens
                //      Anything entering the host is authenticated(verified by IIS) first 
                if (context.Request.IsAuthenticated)
                {
                    // The user was already authenticated by IIS.
                    // AuthorizeIntegratedWindowsAuthentication sets a 302 to the same URL or to
                    // login.html, so nothing is written to retStream on this path.
                    AuthorizeIntegratedWindowsAuthentication(context.User, context);
                }
                else
                {
                    var listener = new IntegratedWindowsAuthenticationListener(Path.Combine(WebFolder, LoginHtml), 
                        "../login.html", true);
                    // BufferOutput is set before Negotiate, and the login page is then written
                    // into retStream as the body of this same response.
                    context.Response.BufferOutput = true;
                    listener.Negotiate(context);
                    SetContentType("text/html");
                    GenerateLoginPage(retStream, WebFolder, LoginHtml);
                }
            }
        }
        #endregion

        #region Diagnostic

        public Stream GetSystemDiagnostic()
        {
            var streamToWriteTo = new MemoryStream();
            UserSession userSession = VerifyCookieSession(CookieDordalixAuthForAdmin);
            // The page is generated even when the cookie does not verify; userSession is then null
            // and is passed on as it is.
            DiagnosticUtil.GenerateDiagnosticPage(streamToWriteTo, userSession);
            SetContentType("text/html");
            return streamToWriteTo;
        }
        #endregion

        #region Authorization

        /// <summary>
        /// Turns an IIS-authenticated principal into a DORDALIX admin session. The identity must be
        /// authenticated and not anonymous, guest or system, and AuthenticateInternalStatic must
        /// accept it with no password. The resulting session must also hold Admin permission. On
        /// success the cookie is added and the client is sent back to the same URL; otherwise a
        /// failed logon is audited and the redirect goes to login.html. The response is always a
        /// 302, and the transaction is committed before returning.
        /// </summary>
        private static bool AuthorizeIntegratedWindowsAuthentication(IPrincipal principal, HttpContext context)
        {
            bool authorized;
            using (ITransactionContext transactionContext = TransactionContextFactory.CreateTransactionContext())
            {
                Uri originalUri = context.Request.Url;
                // Build request URI to redirect the client to the login page
                // Remove the leading path derived from the virtual directory
                var newUri = new UriBuilder(originalUri.Scheme, originalUri.Host, originalUri.Port);
                Uri rUri = newUri.Uri;
                string[] segments = originalUri.Segments;
                foreach (string s in segments)
                {
                    rUri = new Uri(rUri, s);
                }

                var identity = principal.Identity as WindowsIdentity;
                authorized = identity.IsAuthenticated && !identity.IsAnonymous && !identity.IsGuest && !identity.IsSystem;
                if (authorized)
                {
                    string sessionID;
                    var authenticationResponse = AuthenticateInternalStatic(principal.Identity.Name, null, DordalixSession.ModuleName.None, true, out sessionID);
                    // A valid Windows logon whose session lacks Admin permission is handled
                    // exactly like a rejected logon.
                    if(!string.IsNullOrEmpty(sessionID) && DordalixSession.CurrentSession.Permissions.Contains(DordalixPermissions.Admin))
                    {
                        var cookie = new HttpCookie(CookieDordalixAuthForAdmin, sessionID)
                        {
                            Path = "/",
                            HttpOnly = true
                            // Expires should not be set so as to restore the cookie when the browser page restarts.
                        };
                        context.Response.Cookies.Add(cookie);
                        // Success
                        RPReporting.Reporting.CreateOperationAudit().Logon(
                            DordalixSession.CurrentSession.CurrentUserID,
                            DordalixSession.CurrentSession.CurrentUserName,
                            true);
                    }
                    else
                    {
                        authorized = false;
                        string remoteIPAddress = GetRemoteIPAddressStatic();
                        IRPReportingClient operation = RPReporting.Reporting.CreateOperationAudit(
                            DordalixSession.ModuleName.None, 
                            GetHostNameStatic(remoteIPAddress, remoteIPAddress), 
                            string.Empty, 
                            string.Empty);
                        operation.Logon(principal.Identity.Name, string.Empty, false);
                        authenticationResponse.ErrorCode = -1;
                        authenticationResponse.ErrorMessage = "Invalid User ID or password";
                    }
                }

                // The original query string is carried over to either target, e.g. '?profile=1'.
                string redirectionQueryString = string.Empty;
                if (context.Request.QueryString.Count > 0)
                {
                    redirectionQueryString = "?" + context.Request.QueryString.ToString();
                }

                if (!authorized)
                {
                    // Relative resolution replaces the last segment, so .../app/Admin.svc/root
                    // becomes .../app/Admin.svc/login.html?profile=1.
                    rUri = new Uri(rUri, LoginHtml + redirectionQueryString);
                }
                else
                {
                    // PathAndQuery is an absolute path, so the result is the same URL plus the
                    // query, e.g. .../app/Admin.svc/root?profile=1, which the browser now requests
                    // with the new cookie.
                    rUri = new Uri(rUri, rUri.PathAndQuery + redirectionQueryString);
                }

                WebOperationContext.Current.OutgoingResponse.Location = rUri.AbsoluteUri;
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Found;
                // Committed whether or not authorization succeeded.
                transactionContext.Commit();
                return authorized;
            }
        }
        #endregion
        public string GetCurrentVersion()
        {
            return DordalixUpdateService.GetARPVersion();
        }
        
        public static DordalixThreadCultureSwitch PushCulture()
        {
            // Switches the thread to en-US; the caller disposes the returned switch to end it.
            return DordalixThreadCultureSwitch.PushCulture("en-US");
        }

        /// <summary>
        /// Sorts a list using the culture listed in the browsers info list.
        /// </summary>
        public static List<T> SortInCulture<T, TKey>(IList<T> list, Func<T, TKey> sorter)
        {
            // ToList runs inside the using block, so the ordering and its comparisons happen while
            // the browser's culture is active.
            using (DordalixThreadCultureSwitch.PushCulture(GetBrowserAcceptLanguages(), false))
            {
                return list.OrderBy(sorter).ToList();
            }
        }

        /// <summary>
        /// Drops every character ASCII cannot encode: the UTF-8 bytes are re-encoded with an empty
        /// replacement fallback, so 'Zoë 1' becomes 'Zo 1'.
        /// </summary>
        internal static string StripNonASCIICharacters(string s)
        {
            return Encoding.ASCII.GetString(Encoding.Convert(
                    Encoding.UTF8,
                    Encoding.GetEncoding(
                        Encoding.ASCII.EncodingName,
                        new EncoderReplacementFallback(string.Empty),
                        new DecoderExceptionFallback()),
                        Encoding.UTF8.GetBytes(s)));
        }
        
        internal static IEnumerable<HttpAcceptLanguage> GetBrowserAcceptLanguages()
        {
            var parser = new HttpAcceptLanguageParser();
            // Parses the Accept-Language header of the current WCF request.
            IList<HttpAcceptLanguage> languages = parser.ParseAcceptLanguages(
                WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.AcceptLanguage]);
            return languages;
        }

        /// <summary>
        /// Only a session ID that VerifySession accepts is written back. Otherwise the cookie is
        /// set to an empty value, and main.html is returned in both cases.
        /// </summary>
        private Stream GetKTAMainPage(string sessionID)
        {
            UserSession userSession = VerifySession(sessionID);
            if (userSession != null)
            {
                var sessionIDCookie = string.Format(CookieFormat, CookieDordalixAuthForAdmin, userSession.Session.SessionID);
                WebOperationContext.Current.OutgoingResponse.Headers.Add(HttpResponseHeader.SetCookie, sessionIDCookie);
            }
            else
            {
                var sessionIDCookie = string.Format(CookieFormat, CookieDordalixAuthForAdmin, "");
                WebOperationContext.Current.OutgoingResponse.Headers.Add(HttpResponseHeader.SetCookie, sessionIDCookie);
            }

            return GetMainPage();
        }
    }
}
