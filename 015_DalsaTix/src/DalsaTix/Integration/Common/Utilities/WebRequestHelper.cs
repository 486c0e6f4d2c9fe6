using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common;

namespace DalsaTix.Integration.Common.Utilities
{
    /// <summary>
    /// This is primarily responsible for removing the migration specific logic from using the initiation context. 
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    public static class WebRequestHelper
    {
        private const string HeaderKey = "PasscodeCookie";

        /// <summary>
        /// Gets the current Passcode Cookie
        /// </summary>
        /// <returns>returns the passcode cookie</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static HttpCookie GetPasscodeCookie()
        {
            //first try to get it from the wcf header context
            HttpCookie passcodeCookie = new HttpCookie(HeaderKey);

            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                int headerPosition = OperationContext.Current.IncomingMessageHeaders.FindHeader(HeaderKey, string.Empty);
                if (headerPosition > -1)
                {
                    string passcodeHeader = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(headerPosition);
                    string[] splitString = passcodeHeader.Split(new[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
                    passcodeCookie.Value = splitString != null && splitString.Length > 0 ? splitString[0] : string.Empty;
                }
            }

            //  this "old" code will not work under https  (https/wcf) (SECURE)
            //    instead, set batch token into request header
            if (HttpContext.Current != null && string.IsNullOrEmpty(passcodeCookie.Value))
            {
                passcodeCookie = HttpContext.Current.Request.Cookies.Get(HeaderKey);
            }

            return passcodeCookie;
        }

        /// <summary>
        /// Add a passcode cookie if there is a current context
        /// </summary>
        /// <param name="passcodeCookie">cookie value</param>
        /// <param name="expiryTime">cookie expiry time</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddPasscodeCookie(string passcodeCookie, DateTime expiryTime)
        {
            //WCF
            if (OperationContext.Current != null && OperationContext.Current.OutgoingMessageHeaders != null)
            {
                try
                {
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader(HeaderKey, string.Empty, passcodeCookie + ":Expiry=" + expiryTime.ToString(CultureInfo.InvariantCulture)));
                }
                catch
                {
                }
            }

            if (HttpContext.Current != null)
            {
                //clear any existing cookie. When changing it to a global cookie of "/" from a site specific cookie (i.e. "WebApp") it didn't remove the existing one 
                HttpContext.Current.Request.Cookies.Remove(HeaderKey);
                var cookie = new HttpCookie(HeaderKey, passcodeCookie);
                cookie.Expires = expiryTime;
                HttpContext.Current.Response.Cookies.Add(cookie);
            }
        }

        /// <summary>
        /// Add a passcode cookie if there is a current context
        /// </summary>
        /// <param name="passcodeHeader">passcode header</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddPasscodeCookie(string passcodeHeader)
        {
            HttpContext.Current.Request.Cookies.Remove(HeaderKey);
            string[] splitString = passcodeHeader.Split(new[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
            var cookie = new HttpCookie(HeaderKey, splitString[0]);
            cookie.Expires = Convert.ToDateTime(splitString[1], CultureInfo.InvariantCulture);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// Gets the Current Batch Id from a Global Property
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static string GetBatchId()
        {
            return (string)GetRequestStringPropertyByHeader("BatchId", () => TenantWorkerSettings.BatchId);
        }

        /// <summary>
        /// Clears the stored batch id
        /// </summary>
        public static void ClearBatchId()
        {
            void SetBatchId(object o) => TenantWorkerSettings.BatchId = (string)o;
            SetRequestStringPropertyByHeader("BatchId", SetBatchId, null);
        }

        /// <summary>
        /// Sets batch in memory mode
        /// </summary>
        /// <param name="batchInMemoryMode"></param>
        public static void SetBatchInMemoryMode(bool batchInMemoryMode)
        {
            void SetBatchInMemoryCacheMode(object o) => TenantWorkerSettings.BatchInMemoryCacheMode = (bool?)o;
            SetRequestStringPropertyByHeader("BatchInMemoryCacheMode", SetBatchInMemoryCacheMode, batchInMemoryMode);
        }
        /// <summary>
        /// Gets batch in memory mode
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static bool GetBatchInMemoryCacheMode()
        {
            bool batchInMemoryMode = false;

            var inMemory = GetRequestStringPropertyByHeader("BatchInMemoryCacheMode", () => TenantWorkerSettings.BatchInMemoryCacheMode);
            if (inMemory is string)
            {
                batchInMemoryMode = Convert.ToBoolean(inMemory, CultureInfo.InvariantCulture);
            }
            else
            {
                batchInMemoryMode = (inMemory as bool?) ?? batchInMemoryMode;
            }
            return batchInMemoryMode;
        }
        /// <summary>
        /// Gets JSON response format header
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static bool GetJsonEndpointMode()
        {
            bool jsonEndpointMode = false;

            object jsonEndpoint = GetRequestStringPropertyByHeader("JsonEndpoint", () => TenantWorkerSettings.JsonEndpointHeader);
            if (jsonEndpoint is string)
            {
                jsonEndpointMode = Convert.ToBoolean(jsonEndpoint, CultureInfo.InvariantCulture);
            }
            else
            {
                jsonEndpointMode = (jsonEndpoint as bool?) ?? jsonEndpointMode;
            }
            return jsonEndpointMode;
        }

        /// <summary>
        /// Whether the request asks not to use the designer session (the "DisallowDesignerSession"
        /// header is "true").
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static bool GetDisallowDesignerSessionHeaderValue()
        {
            object disallowDesignerSession = GetRequestStringPropertyByHeader("DisallowDesignerSession", () => null);
            return disallowDesignerSession is string && Convert.ToBoolean(disallowDesignerSession, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whether the request comes from the designer (the "DesignerMode" header is "true").
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static bool GetDesignerMode()
        {
            object designerMode = GetRequestStringPropertyByHeader("DesignerMode", () => null);
            return designerMode is string && Convert.ToBoolean(designerMode, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the form target device of the current web request.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static FormTargetDevice GetTargetDeviceType()
        {
            return DalsaTix.Common.Http.HttpUtilities.GetTargetDevice(HttpContext.Current);
        }

        /// <summary>
        /// Sets the ValidationContext property header
        /// </summary>

        public static void SetValidationContextComponent(short validationContextComponent)
        {
            void SetValidationExecutionContextComponent(object o) => TenantWorkerSettings.ValidationExecutionContextComponent = (short?)o;
            SetRequestStringPropertyByHeader("ValidationContext", SetValidationExecutionContextComponent, validationContextComponent);
        }

        /// <summary>
        /// Sets the Capture Data Context Storage Key
        /// </summary>
        /// <param name="captureDataContextStorageKey">New Capture Data Context Storage Key</param>
        public static void SetCaptureDataContextStorageKey(short captureDataContextStorageKey)
        {
            void SetCaptureDataContextStorageKey(object o) => TenantWorkerSettings.CaptureDataContextStorageKey = o as string ?? Convert.ToString(o, CultureInfo.InvariantCulture);
            SetRequestStringPropertyByHeader("CaptureDataContextStorageKey", SetCaptureDataContextStorageKey, captureDataContextStorageKey);
        }

        /// <summary>
        /// Gets the Capture Data Context Storage Key
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static string GetCaptureDataContextStorageKey()
        {
            var key = GetRequestStringPropertyByHeader("CaptureDataContextStorageKey", () => TenantWorkerSettings.CaptureDataContextStorageKey);
            return key as string;
        }

        /// <summary>
        /// Gets the ValidationContext property by Header
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static short GetValidationContextComponent()
        {
            short validationContext = (short)0;
            object validationExecutionContextComponent = GetRequestStringPropertyByHeader("ValidationContext", () => TenantWorkerSettings.ValidationExecutionContextComponent);
            string batchId = WebRequestHelper.GetBatchId();

            if (!string.IsNullOrEmpty(batchId) && validationExecutionContextComponent == null)
                validationContext = 1; //for batch mode, default to persisted mode and let it later get to valid if this function gets called with the value
            else
            {
                if (validationExecutionContextComponent is string)
                {
                    validationContext = Convert.ToInt16(validationExecutionContextComponent, CultureInfo.InvariantCulture);
                }
                else
                {
                    validationContext = (validationExecutionContextComponent as short?) ?? validationContext;
                }
            }
            return validationContext;
        }

        /// <summary>
        /// Clears the current ValidationContext value.
        /// </summary>
        public static void ClearValidationContextComponent()
        {
            void SetValidationExecutionContextComponent(object o) => TenantWorkerSettings.ValidationExecutionContextComponent = (short?)o;
            SetRequestStringPropertyByHeader("ValidationContext", SetValidationExecutionContextComponent, null);
        }

        /// <summary>
        /// Gets the cookie registered on Web request or Request header
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static HttpCookie GetCookie(string cookieName)
        {
            HttpCookie cookie = new HttpCookie(cookieName);

            if (HttpContext.Current != null && string.IsNullOrEmpty(cookie.Value))
            {
                cookie = HttpContext.Current.Request.Cookies.Get(cookieName);
            }

            return cookie;
        }

        /// <summary>
        /// Add a cookie if there is a current context
        /// </summary>
        /// <param name="cookieName">cookie name</param>
        /// <param name="cookieValue">cookie value</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public static void AddCookie(string cookieName, string cookieValue)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("cookieValue", cookieValue);

            HttpContext.Current.Request.Cookies.Remove(cookieName);
            string[] splitString = cookieValue.Split(new[] { ":Expiry=" }, StringSplitOptions.RemoveEmptyEntries);
            var cookie = new HttpCookie(cookieName, splitString[0]);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// Get Remote LocalAddress/IP
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static string GetIPAddress()
        {
            var fromService = false;

            string ipAddress = string.Empty;
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                var reqPosition = OperationContext.Current.IncomingMessageHeaders.FindHeader("RequestIpAddress", string.Empty);
                if (reqPosition > -1)
                {
                    fromService = true;
                    ipAddress = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(reqPosition);
                }
            }

            if (!fromService && HttpContext.Current != null)
            {
                try
                {
                    ipAddress = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                }
                catch (ArgumentException)
                {
                    //Apply Try/Catch because sometimes HttpContext.Current is not null but is invalid when parsing REMOTE_ADDR key. 
                }
            }

            return ipAddress;
        }

        #region Private Methods

        private static object GetRequestStringPropertyByHeader(string headerName, Func<object> getter)
        {
            var val = getter();

            if (val == null)
            {
                if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
                {
                    int batchIdPosition = OperationContext.Current.IncomingMessageHeaders.FindHeader(headerName, string.Empty);
                    if (batchIdPosition > -1)
                    {
                        val = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(batchIdPosition);
                    }
                }

                if (val == null && WebOperationContext.Current != null && WebOperationContext.Current.IncomingRequest != null)
                {
                    try
                    {
                        if (WebOperationContext.Current.IncomingRequest.Headers[headerName] != null)
                        {
                            val = WebOperationContext.Current.IncomingRequest.Headers[headerName];
                        }
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }

            return val;
        }

        private static void SetRequestStringPropertyByHeader(string headerName, Action<object> setter, object value)
        {
            setter(value);

            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                if (value == null)
                {
                    OperationContext.Current.IncomingMessageHeaders.RemoveAll(headerName, string.Empty);
                }
            }

            if (WebOperationContext.Current != null && WebOperationContext.Current.IncomingRequest != null)
            {
                if (value == null)
                {
                    WebOperationContext.Current.IncomingRequest.Headers.Remove(headerName);
                }
                else
                {
                    WebOperationContext.Current.IncomingRequest.Headers[headerName] = Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
        }

        #endregion

    }
}
