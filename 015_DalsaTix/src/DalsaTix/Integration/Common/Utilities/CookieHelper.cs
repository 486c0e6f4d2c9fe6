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
    public static class CookieHelper
    {

        private const string HeaderKey = "PasscodeCookie";
        /// <summary>
        /// Get an Cookie based on Passcode
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static HttpCookie GetPasscodeCookie()
        {
            HttpCookie cookie = new HttpCookie(HeaderKey);
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                int index = OperationContext.Current.IncomingMessageHeaders.FindHeader(HeaderKey, string.Empty);
                if (index > -1)
                {
                    string value = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(index);
                    string[] valueArray = value.Split(new string[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
                    cookie.Value = (valueArray != null && valueArray.Length > 0) ?  valueArray[0] : string.Empty;
                }
            }
            if (HttpContext.Current != null && string.IsNullOrEmpty(cookie.Value))
            {
                cookie = HttpContext.Current.Request.Cookies.Get(HeaderKey);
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
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader(HeaderKey, string.Empty, passcodeCookie + ":Expiry="+expiryTime.ToString(CultureInfo.InvariantCulture)));
                }
                catch
                { 
                }
            }
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Request.Cookies.Remove(HeaderKey);
                HttpCookie cookie = new HttpCookie(HeaderKey, passcodeCookie );
                cookie.Expires = expiryTime;
                HttpContext.Current.Response.Cookies.Add(cookie);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddPasscodeCookie(string passcodeHeader)
        {
            HttpContext.Current.Request.Cookies.Remove(HeaderKey);
            string[] valueArray = passcodeHeader.Split(new string[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
            HttpCookie cookie = new HttpCookie(HeaderKey, valueArray[0]);
            cookie.Expires = Convert.ToDateTime(valueArray[1],CultureInfo.InvariantCulture);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

    }
}
