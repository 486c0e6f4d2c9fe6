/*
 * Passes a passcode value either as a WCF message header or as an HTTP cookie, under the single
 * name "PasscodeCookie". Writes pack the value and its expiry into one header string joined by
 * ":Expiry=", and the string overload unpacks that form back into a response cookie. Reads look at
 * the incoming header first and fall back to the request cookie.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web;
using System.Xml.Linq;


namespace DalsaTix.Integration.Common.Utilities
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    public static partial class CookieHelper
    {

        /// <summary>
        /// One name serves as both the header name (with an empty namespace) and the cookie name,
        /// which keeps the header path and the cookie path interchangeable.
        /// </summary>
        private const string SingleHeaderKey = "PasscodeCookie";
        /// <summary>
        /// Get an Cookie based on Passcode
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static HttpCookie GetPasscodeCookie()
        {
            HttpCookie cookie = new HttpCookie(SingleHeaderKey);
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                int index = OperationContext.Current.IncomingMessageHeaders.FindHeader(SingleHeaderKey, string.Empty);
                if (index > -1)
                {
                    string value = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(index);
                    // Only the text before ":Expiry=" becomes the cookie value, so a header of
                    // "abc:Expiry=X" yields "abc".
                    string[] valueArray = value.Split(new string[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
                    cookie.Value = (valueArray != null && valueArray.Length > 0) ?  valueArray[0] : string.Empty;
                }
            }
            // The fallback replaces the constructed cookie with whatever the request collection
            // holds. When neither context is present, an empty-valued cookie is returned.
            if (HttpContext.Current != null && string.IsNullOrEmpty(cookie.Value))
            {
                cookie = HttpContext.Current.Request.Cookies.Get(SingleHeaderKey);
            }
                
            return cookie;
        }

        /// <summary>
        /// Add an Cookie based on Passcode
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddPasscodeCookie(string passcodeCookie, DateTime expiryTime)
        {
            if (OperationContext.Current != null && OperationContext.Current.OutgoingMessageHeaders != null)
            {
                try
                {
                    // The expiry is written with the invariant culture so that the string overload
                    // can parse it back with the same culture.
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader(SingleHeaderKey, string.Empty, passcodeCookie + ":Expiry="+expiryTime.ToString(CultureInfo.InvariantCulture)));
                }
                catch
                { 
                }
            }
            if (HttpContext.Current != null)
            {
                // Removing the request's copy keeps later reads of Request.Cookies in this request
                // from returning the old passcode. The new value goes out on the response.
                HttpContext.Current.Request.Cookies.Remove(SingleHeaderKey);
                HttpCookie cookie = new HttpCookie(SingleHeaderKey, passcodeCookie );
                cookie.Expires = expiryTime;
                HttpContext.Current.Response.Cookies.Add(cookie);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddPasscodeCookie(string passcodeHeader)
        {
            HttpContext.Current.Request.Cookies.Remove(SingleHeaderKey);
            // The input must follow the "value:Expiry=time" form written above, with both parts
            // present. This overload also requires HttpContext.Current.
            string[] valueArray = passcodeHeader.Split(new string[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
            HttpCookie cookie = new HttpCookie(SingleHeaderKey, valueArray[0]);
            cookie.Expires = Convert.ToDateTime(valueArray[1],CultureInfo.InvariantCulture);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

    }
}
