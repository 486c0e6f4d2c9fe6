/*
 * Moves named values (a session id, a workspace session id, per-resource passcodes, CSRF tokens
 * and arbitrary cookies) between a WCF message and the HTTP request or response. Writers first try
 * to add an outgoing header through OperationContext, and several fall back to a response cookie
 * when that throws or when there is no operation context. Readers look for an incoming header
 * first and fall back to the request cookie of the same name. Every cookie name goes through the
 * same "__HOST-" prefix rule driven by ApplicationSettings.UseHostPrefixForCookies. Passcode
 * values travel as "value:Expiry=time" strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.ServiceModel;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Integration.Common.Utilities
{
    /// <summary>
    /// Helper methods for reading and writing cookies and cookie message headers.
    /// </summary>
    public static partial class CookieHelper
    {
        /// <summary>
        /// Prefix joined to a resource id to name each passcode header and cookie, so
        /// "PasscodeCookie_42" belongs to resource 42; GetPasscodeCookies finds all of them by this
        /// prefix.
        /// </summary>
        private const string HeaderKey = "PasscodeCookie_";

        /// <summary>
        /// Get cookies created for passcode
        /// </summary>
        /// <returns>HttpCookie object inside which the message header is wrapped.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static HttpCookie GetPasscodeCookie(string resourceId)
        {
            // Built through CreateCookie so the name gets the host prefix when enabled; the empty
            // value is what the HttpContext fallback below tests for.
            HttpCookie passcodecookie = CreateCookie(HeaderKey + resourceId, string.Empty);
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                int index = OperationContext.Current.IncomingMessageHeaders.FindHeader(HeaderKey + resourceId, string.Empty);
                if (index > -1)
                {
                    var cookies = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(index);
                    // Keeps only the passcode from "value:Expiry=time", so "abc:Expiry=X" yields
                    // "abc"; an empty header splits to no entries because of RemoveEmptyEntries,
                    // leaving the value empty.
                    string[] values = cookies.Split(new string[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
                    passcodecookie.Value = values?.Length > 0 ? values[0] : string.Empty;
                }
            }
            //incase of workspace, in case of same origin(without cors) - cookies are missing, fetch from htttpcookie
            if (HttpContext.Current != null && string.IsNullOrEmpty(passcodecookie.Value))
            {
                // Replaces the whole cookie with the request's own, which is null when the request
                // has no such cookie; the raw name is passed because GetCookie adds the prefix
                // itself.
                passcodecookie = CookieHelper.GetCookie(HeaderKey + resourceId);
            }
            return passcodecookie;
        }


        /// <summary>
        /// Gets the user session cookie
        /// </summary>
        /// <returns>The session id stored in the message header or cookie.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static string GetSessionCookie(bool workspaceSessionIdStoredAsCookie, string sessionId = "")
        {
            // Either the designer header or the "DisallowDesignerSession" sentinel switches the
            // lookup away from SESSION_ID: to WORKSPACE_SESSION_ID when the flag is set, otherwise
            // to an empty string without reading anything.
            if (WebRequestHelper.GetDisallowDesignerSessionHeaderValue() || sessionId == "DisallowDesignerSession")
            {
                //this is only if user is not starting the workspace from dashboard, probably design level
                if (workspaceSessionIdStoredAsCookie)
                    return RetrieveSessionIdFromCookie("WORKSPACE_SESSION_ID");
                return string.Empty;
            }
            return RetrieveSessionIdFromCookie("SESSION_ID");
        }

        /// <summary>
        /// use to add passcodecookie
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddPasscodeCookie(string passcodeCookie, DateTime expiryTime, string resourceId)
        {
            if (OperationContext.Current != null && null != OperationContext.Current.OutgoingMessageHeaders)
            {
                try
                {
                    // The expiry is written with the invariant culture so GetPasscodeCookie can
                    // strip it and the two-argument AddPasscodeCookie can parse it back with
                    // Convert.ToDateTime. Any failure here is swallowed.
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader(HeaderKey + resourceId, string.Empty, passcodeCookie + ":Expiry=" + expiryTime.ToString(CultureInfo.InvariantCulture)));
                }
                catch
                {
                }                
            }

            // Unlike the session writers, the cookie is written whether or not the header was
            // added, so both channels can carry the passcode.
            if (HttpContext.Current != null)
            {
                // Drops the incoming copy from Request.Cookies so later GetCookie calls in this
                // request no longer return the old value.
                RemoveCookie(HeaderKey + resourceId);
                var cookie = CreateCookie(HeaderKey + resourceId, passcodeCookie);
                cookie.Expires = expiryTime;
                HttpContext.Current.Response.Cookies.Add(cookie);
            }
        }

        /// <summary>
        /// use to add user session cookie
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public static void AddSessionCookie(string sessionCookie)
        {
            if (OperationContext.Current != null && null != OperationContext.Current.OutgoingMessageHeaders)
            {
                try
                {
                    // A response cookie is written only if adding this header throws; with no
                    // OperationContext at all, this method writes nothing.
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("SESSION_ID", string.Empty, sessionCookie));
                }
                catch
                {
                    //no multijob scenario 
                    if (HttpContext.Current != null)
                    {
                        RemoveCookie("SESSION_ID");
                        var cookie = CreateCookie("SESSION_ID", sessionCookie);
                        // HttpOnly keeps the session id out of reach of page scripts.
                        cookie.HttpOnly = true;
                        HttpContext.Current.Response.Cookies.Add(cookie);
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "required")]
        public static void AddWorkspaceSessionCookie(string sessionCookie)
        {
            if (OperationContext.Current != null && null != OperationContext.Current.OutgoingMessageHeaders)
            {
                try
                {
                    // Same header-first rule as AddSessionCookie, except that the cookie is also
                    // used when there is no operation context.
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("WORKSPACE_SESSION_ID", string.Empty, sessionCookie));
                }
                catch
                {
                    AddWorkspaceSessionCookieInResponse(sessionCookie);
                }
            }
            else
            {
                AddWorkspaceSessionCookieInResponse(sessionCookie);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public static void AddWebOrAppServerCookie(string cookieName, string cookieValue, bool isSecure)
        {
            // Rejects a null or empty value before either channel is touched.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionCookie", cookieValue);
            if (OperationContext.Current != null && null != OperationContext.Current.OutgoingMessageHeaders)
            {
                try
                {
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader(cookieName, string.Empty, cookieValue));
                }
                catch
                {
                    if (HttpContext.Current != null)
                    {
                        RemoveCookie(cookieName);
                        var cookie = CreateCookie(cookieName, cookieValue);
                        cookie.HttpOnly = true;
                        cookie.Secure = isSecure;
                        // Secure and SameSite Strict are applied only on this cookie fallback
                        // path; the header path carries the plain value.
                        cookie.SameSite = SameSiteMode.Strict;
                        HttpContext.Current.Response.Cookies.Add(cookie);
                    }
                }
            }
        }


        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddPasscodeCookie(string passcodeHeader, string cookieName)
        {
            RemoveCookie(cookieName);
            // Expects "value:Expiry=time" with both parts present; a string with no expiry part
            // leaves values[1] out of range and throws. Both this line and the Response access
            // below need a current HttpContext.
            var values = passcodeHeader.Split(new string[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
            HttpCookie cookie = CreateCookie(cookieName, values[0]);
            cookie.Expires = Convert.ToDateTime(values[1], CultureInfo.InvariantCulture);            
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// Builds every cookie this class writes. With prefixes off, the cookie is scoped to "/"
        /// plus WebsiteBaseName; with prefixes on, the path keeps its default.
        /// </summary>
        public static HttpCookie CreateCookie(string name, string value)
        {
            name = SetHostPrefixForCookie(name);
            HttpCookie httpCookie = new HttpCookie(name, value);
            if (!ApplicationSettings.UseHostPrefixForCookies)
            {
                httpCookie.Path = @"/" + ApplicationSettings.WebsiteBaseName;
            }
            return httpCookie;
        }

        /// <summary>
        /// Affects only the request collection, never the response; it needs a current HttpContext.
        /// </summary>
        public static void RemoveCookie(string name)
        {
            name = SetHostPrefixForCookie(name);
            HttpContext.Current.Request.Cookies.Remove(name);

        }

        /// <summary>
        /// Gets the request cookie with the given name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static HttpCookie GetCookie(string cookieName)
        {
            // Repeats the rule in SetHostPrefixForCookie, so the two must stay in step or reads
            // and writes will use different names.
            if (ApplicationSettings.UseHostPrefixForCookies)
            {
                cookieName = "__HOST-" + cookieName;
            }
            // A newly built cookie has no value, so with an HttpContext the request's cookie
            // (possibly null) is always returned; without one, callers get this empty, non-null
            // cookie.
            HttpCookie cookie = new HttpCookie(cookieName);
            if (System.Web.HttpContext.Current != null && string.IsNullOrEmpty(cookie.Value))
            {
                cookie = HttpContext.Current.Request.Cookies.Get(cookieName);
            }

            return cookie;
        }

        /// <summary>
        /// Get cookies created for all passcodes
        /// </summary>
        /// <returns>HttpCookieCollection object inside which the message header is wrapped.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static HttpCookieCollection GetPasscodeCookies()
        {
            // Stays empty when there is no HttpContext.
            HttpCookieCollection passcodeCookies = new HttpCookieCollection();
            if (HttpContext.Current != null)
            {
                foreach (string cookieName in HttpContext.Current.Request.Cookies.AllKeys)
                {
                    var cookie_key = CookieHelper.HeaderKey;
                    if (ApplicationSettings.UseHostPrefixForCookies)
                    {
                        // With prefixes on, "__HOST-PasscodeCookie_42" matches; the comparison
                        // ignores case.
                        cookie_key = "__HOST-" + cookie_key;
                    }
                    if (cookieName.StartsWith(cookie_key, StringComparison.OrdinalIgnoreCase))
                    {
                        // Cookies are added under their full request names, prefix included.
                        HttpCookie passcodeCookie = HttpContext.Current.Request.Cookies.Get(cookieName);
                        passcodeCookies.Add(passcodeCookie);
                    }
                }
            }
            return passcodeCookies;
        }

        /// <summary>
        /// Adding cookie in case of postmessage
        /// </summary>
        /// <returns>cookievalue</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static string GetCookieValue(string cookieName)
        {
            // Returns an empty string when neither source has a value. The cookie fallback is
            // reached only inside the OperationContext check.
            string cookieValue = string.Empty;
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                int index = OperationContext.Current.IncomingMessageHeaders.FindHeader(cookieName, string.Empty);
                if (index > -1)
                {
                    var cookie = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(index);
                    // An empty header counts as missing, so the cookie can still supply a value.
                    if (!string.IsNullOrEmpty(cookie))
                    {
                        cookieValue = cookie;
                    }
                }
                if (string.IsNullOrEmpty(cookieValue) && HttpContext.Current != null)
                {
                    HttpCookie cookie = GetCookie(cookieName);
                    if (cookie != null && !string.IsNullOrEmpty(cookie.Value))
                    {
                        cookieValue = cookie.Value;
                    }
                }
            }
            return cookieValue;           
        }

        /// <summary>
        /// for Add session and app cookie in Post Body HttpContext.Current will be null.
        /// </summary>       
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddCookie(string cookieName, string cookieValue)
        {
            // Writes only through HttpContext; without one, the call does nothing after
            // validation.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cookieValue", cookieValue);

            if (HttpContext.Current != null)
            {
                RemoveCookie(cookieName);
                // The expiry suffix is dropped and no Expires is set, so "abc:Expiry=X" becomes a
                // cookie "abc" with no expiry date.
                var values = cookieValue.Split(new string[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
                HttpCookie newCookie = CreateCookie(cookieName, values[0]);
                HttpContext.Current.Response.Cookies.Add(newCookie);
            }
        }
       
        /// <summary>
        /// Add cookie created for CSRF Token
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CSRF", Justification = "ok")]
        public static void AddCSRFTokenCookie(string name, string sessionId)
        {
            if (OperationContext.Current != null && null != OperationContext.Current.OutgoingMessageHeaders)
            {
                try
                {
                    // The header carries the given sessionId under the token name; any failure
                    // falls back to a response cookie.
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader(name, string.Empty, sessionId));
                }
                catch
                {
                    AddCSRFTokenCookieInResponse(name, sessionId);
                }
            }
            else
            {
                AddCSRFTokenCookieInResponse(name, sessionId);
            }
        }        

        /// <summary>
        /// Shared lookup for GetSessionCookie: header first, then the request cookie, and an empty
        /// header value counts as missing.
        /// </summary>
        private static string RetrieveSessionIdFromCookie(string sessionCookieIdentifier)
        {
            string sessionCookie = string.Empty;
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                int index = OperationContext.Current.IncomingMessageHeaders.FindHeader(sessionCookieIdentifier, string.Empty);
                if (index > -1)
                {
                    string str = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(index);
                    if (!string.IsNullOrEmpty(str))
                    {
                        sessionCookie = str;
                    }
                }
            }
            if (string.IsNullOrEmpty(sessionCookie) && HttpContext.Current != null)
            {
                // GetCookie applies the host prefix, so the unprefixed identifier is passed.
                HttpCookie cookie = CookieHelper.GetCookie(sessionCookieIdentifier);
                if (cookie != null && !string.IsNullOrEmpty(cookie.Value))
                {
                    sessionCookie = cookie.Value;
                }
            }

            return sessionCookie;
        }
        
        private static void AddCSRFTokenCookieInResponse(string name, string sessionId)
        {
            if (HttpContext.Current != null)
            {
                RemoveCookie(name);
                var cookie = CreateCookie(name, sessionId);
                // Only two names get special handling: CSRFGenericToken becomes HttpOnly, while
                // CSRFDesignerToken drops the passed sessionId for BinaryConverter.GenerateGuid()
                // and stays readable by scripts. Any other name keeps the cookie defaults.
                if (name == "CSRFGenericToken") cookie.HttpOnly = true;
                else if (name == "CSRFDesignerToken")
                {
                    cookie.Value = BinaryConverter.GenerateGuid();
                    cookie.HttpOnly = false;
                }
                HttpContext.Current.Response.Cookies.Add(cookie);
            }
        }
        /// <summary>
        /// Used by CreateCookie and RemoveCookie, so "SESSION_ID" becomes "__HOST-SESSION_ID" when
        /// prefixes are on. GetCookie and GetPasscodeCookies apply the same rule inline.
        /// </summary>
        private static string SetHostPrefixForCookie(string cookieName)
        {
            if (ApplicationSettings.UseHostPrefixForCookies)
            {
                cookieName = "__HOST-" + cookieName;
            }
            return cookieName;
        }

        /// <summary>
        /// Shared fallback for AddWorkspaceSessionCookie; it writes nothing without an HttpContext.
        /// </summary>
        private static void AddWorkspaceSessionCookieInResponse(string sessionCookie)
        {
            if (HttpContext.Current != null)
            {
                RemoveCookie("WORKSPACE_SESSION_ID");
                var cookie = CreateCookie("WORKSPACE_SESSION_ID", sessionCookie); 
                // Only HttpOnly is set; Secure and SameSite keep their defaults here.
                cookie.HttpOnly = true;
                HttpContext.Current.Response.Cookies.Add(cookie);
            }
        }        
    }
}
