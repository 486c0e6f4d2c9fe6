/*
 * Carries ASP.NET request state across WCF calls in both directions. When an HttpContext exists,
 * BeforeSendRequest copies passcode, session, workspace-session and TMS-session cookies, the
 * request URL, the referrer's site name and the client IP into outgoing message headers. It then
 * adds capture-context data and two mode headers to any non-null request. AfterReceiveReply
 * reverses this by reading known headers from the reply and writing them back as cookies through
 * CookieHelper. The dispatch-side methods do nothing, and no correlation state passes between the
 * paired client calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.Http;
using DalsaTix.Integration.Common.Utilities;
using Cookie = System.Web.HttpCookie;

namespace DalsaTix.Common.Security
{
    /// <summary>
    /// Adds passcode cookie to wcf call
    /// </summary>
    public class WebRequestMessageInspector : IClientMessageInspector, IDispatchMessageInspector
    {
        // Methods
        #region Constants
        private const string HeaderKey = "PasscodeCookie_";
        #endregion

        /// <summary>
        /// Returns null on every path, so AfterReceiveReply always receives a null
        /// correlationState.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // Only HttpException is caught. A session-state-server failure ends header injection
            // for this request, but headers already added stay on the message.
            try
            {
                // some web services re called asynchronously after send out the initial respond in which case the httpcontext would be null and an exception will be  thrown
                if (System.Web.HttpContext.Current != null)
                {
                    // Names from GetPasscodeCookies may carry the __HOST- prefix. Both the cookie
                    // lookup and the header name use the name without it.
                    var passcodeCookies = CookieHelper.GetPasscodeCookies();
                    foreach (string cookie in passcodeCookies)
                    {
                        var passcodeCookieName = cookie;
                        // The test matches anywhere in the name, ignoring case, while Remove drops
                        // the first seven characters. For example, '__HOST-PasscodeCookie_12'
                        // becomes 'PasscodeCookie_12'.
                        if (cookie.IndexOf("__HOST-", StringComparison.OrdinalIgnoreCase) > -1)
                        {
                            passcodeCookieName = cookie.Remove(0, "__HOST-".Length);
                        }

                        // A cookie that is not found adds no header for that name.
                        Cookie passcodeCookie = CookieHelper.GetCookie(passcodeCookieName);
                        if (passcodeCookie != null)
                        {
                            // The header has an empty namespace, which matches the string.Empty
                            // namespace that AfterReceiveReply passes to FindHeader.
                            request.Headers.Add(MessageHeader.CreateHeader(passcodeCookieName, string.Empty, passcodeCookie.Value));
                        }
                    }

                    //SessionID
                    Cookie cookieSessionID = CookieHelper.GetCookie("SESSION_ID");
                    // The header is added whenever the cookie exists, even if its value is empty.
                    if (cookieSessionID != null)
                    {
                        request.Headers.Add(MessageHeader.CreateHeader("SESSION_ID", string.Empty, cookieSessionID.Value));
                    }

                    //Workspace Session ID
                    Cookie cookieWorkspaceSessionID = CookieHelper.GetCookie("WORKSPACE_SESSION_ID");
                    // Same rule as SESSION_ID: cookie present means header sent.
                    if (cookieWorkspaceSessionID != null)
                    {
                        request.Headers.Add(MessageHeader.CreateHeader("WORKSPACE_SESSION_ID", string.Empty, cookieWorkspaceSessionID.Value));
                    }

                    //TMSSessionID
                    var tmsSessionCookieValue = CookieHelper.GetCookieValue("TMS_SESSION_ID");
                    // This one reads the value directly, so an empty value is skipped as well as a
                    // missing cookie.
                    if (!string.IsNullOrEmpty(tmsSessionCookieValue))
                    {
                        request.Headers.Add(MessageHeader.CreateHeader("TMS_SESSION_ID", string.Empty, tmsSessionCookieValue));
                    }

                    // request url
                    request.Headers.Add(MessageHeader.CreateHeader("RequestUrlHeader", string.Empty, System.Web.HttpContext.Current.Request.Url.ToString()));

                    // The referrer is optional. Without it the site-name header is omitted, while
                    // the request-URL header above is always sent in this branch.
                    if (System.Web.HttpContext.Current.Request.UrlReferrer != null)
                    {
                        var webSiteName = HttpUtilities.GetSiteNameFromUrl(System.Web.HttpContext.Current.Request.UrlReferrer, true, false);
                        request.Headers.Add(MessageHeader.CreateHeader("SiteNameFromRequestUrlReferrerHeader", string.Empty, webSiteName));
                    }

                    // The IP header is added in every HttpContext case, with no check on the
                    // returned value.
                    string ipAddress = WebRequestHelper.GetIPAddress();
                    request.Headers.Add(MessageHeader.CreateHeader("RequestIpAddress", string.Empty, ipAddress));
                }

                // This block runs even without an HttpContext, for example on asynchronous calls
                // made after the response, so those calls still carry capture context and mode
                // headers.
                if (request != null)
                {
                    var captureContextData = CaptureContextData.Current;
                    captureContextData.InjectToWcfRequest(request);
                    // Both mode header values come from WebRequestHelper on each call and are not
                    // cached here.
                    request.Headers.Add(MessageHeader.CreateHeader("JsonEndpoint", string.Empty, WebRequestHelper.GetJsonEndpointMode()));
                    request.Headers.Add(MessageHeader.CreateHeader("DisallowDesignerSession", string.Empty, WebRequestHelper.GetDisallowDesignerSessionHeaderValue()));
                }
            }
            catch (System.Web.HttpException e)
            {
                // Skip System.Web.HttpException with HttpException (0x80004005): Unable to make the session state request to the session state server. Please ensure that the ASP.NET State service is started and that the client and server ports are the same. If the server is on a remote machine, please check that it accepts remote connections.
                if (e.ErrorCode.Equals(unchecked((int)0x80004005))
                    && e.Message.IndexOf("Unable to make the session state request", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // Returning null skips the capture-context and mode headers for this request,
                    // but the call still goes out.
                    return null;
                }

                // Any other HttpException is rethrown with its original stack to the code that
                // made the WCF call.
                throw;
            }

            return null;
        }

        /// <summary>
        /// A no-op that returns null, so the dispatch side adds no correlation state.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "culture", Justification = "It is required for debugging purpose")]
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
        {
            return null;
        }

        /// <summary>
        /// A null reply leaves all cookies untouched.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            // The first time reply is not null
            if (reply != null)
            {
                // retrieve passcode saved on service level
                if (System.Web.HttpContext.Current != null)
                {
                    // Every reply header whose name starts with PasscodeCookie_, ignoring case,
                    // becomes a passcode cookie named after the full header name.
                    foreach (MessageHeaderInfo headerInfo in reply.Headers)
                    {
                        if (headerInfo.Name.StartsWith(HeaderKey, StringComparison.OrdinalIgnoreCase))
                        {
                            // The index is looked up by name and empty namespace, then used to
                            // read the value as a string.
                            int headerIndex = reply.Headers.FindHeader(headerInfo.Name, string.Empty);
                            // A header with an empty value creates no cookie.
                            string headerResult = reply.Headers.GetHeader<string>(headerIndex);
                            // header name could be sent without prefix
                            if (!string.IsNullOrEmpty(headerResult))
                            {
                                // passcode cookie to client
                                CookieHelper.AddPasscodeCookie(headerResult, headerInfo.Name);
                            }
                        }
                    }
                }

                // retrieve SessionID saved on service level
                int sessionIdIndex = reply.Headers.FindHeader("SESSION_ID", string.Empty);
                // Each session-style header is applied only when an HttpContext exists and
                // FindHeader found it; -1 means the header is absent. An empty value leaves the
                // existing cookie as it is.
                if ((System.Web.HttpContext.Current != null) && (sessionIdIndex > -1))
                {
                    var sessionID = reply.Headers.GetHeader<string>(sessionIdIndex);
                    if (!string.IsNullOrEmpty(sessionID))
                    {
                        // add SessionID cookie to client
                        CookieHelper.AddSessionCookie(sessionID);
                    }
                }

                // retrieve Workspace SessionID saved on service level
                int workspaceSessionIdIndex = reply.Headers.FindHeader("WORKSPACE_SESSION_ID", string.Empty);
                // Same pattern as SESSION_ID, but the cookie is set through
                // AddWorkspaceSessionCookie.
                if (System.Web.HttpContext.Current != null && (workspaceSessionIdIndex > -1))
                {
                    var workspaceSessionID = reply.Headers.GetHeader<string>(workspaceSessionIdIndex);
                    if (!string.IsNullOrEmpty(workspaceSessionID))
                    {
                        // add Workspace SessionID cookie to client
                        CookieHelper.AddWorkspaceSessionCookie(workspaceSessionID);
                    }
                }

                // retrieve TMSSessionID saved on service level
                int tmsSessionIdIndex = reply.Headers.FindHeader("TMS_SESSION_ID", string.Empty);
                // The TMS value goes through the generic AddWebOrAppServerCookie with the flag set
                // to true, not a dedicated helper.
                if (System.Web.HttpContext.Current != null && (tmsSessionIdIndex > -1))
                {
                    var tmsSessionID = reply.Headers.GetHeader<string>(tmsSessionIdIndex);
                    if (!string.IsNullOrEmpty(tmsSessionID))
                    {
                        // add TMSSessionID cookie to client
                        CookieHelper.AddWebOrAppServerCookie("TMS_SESSION_ID", tmsSessionID, true);
                    }
                }

                // retrieve Designer CSRF token saved on service level
                int CSRFdesignerTokenIndex = reply.Headers.FindHeader("CSRFDesignerToken", string.Empty);
                // The designer CSRF token is written as a cookie under the same name as its
                // header.
                if (System.Web.HttpContext.Current != null && (CSRFdesignerTokenIndex > -1))
                {
                    var CSRFDesignerToken = reply.Headers.GetHeader<string>(CSRFdesignerTokenIndex);
                    if (!string.IsNullOrEmpty(CSRFDesignerToken))
                    {
                        // add CSRFDesignerToken cookie to client
                        CookieHelper.AddCSRFTokenCookie("CSRFDesignerToken", CSRFDesignerToken);
                    }
                }

                // retrieve Client CSRF token saved on service level
                CSRFdesignerTokenIndex = reply.Headers.FindHeader("CSRFGenericToken", string.Empty);
                // The index variable from the designer lookup is reused here for the generic
                // token.
                if (System.Web.HttpContext.Current != null && (CSRFdesignerTokenIndex > -1))
                {
                    var CSRFGenericToken = reply.Headers.GetHeader<string>(CSRFdesignerTokenIndex);
                    if (!string.IsNullOrEmpty(CSRFGenericToken))
                    {
                        // add CSRFGenericToken cookie to client
                        CookieHelper.AddCSRFTokenCookie("CSRFGenericToken", CSRFGenericToken);
                    }
                }
            }
        }

        /// <summary>
        /// A no-op: the service side adds nothing to outgoing replies through this inspector.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }
    }
}
