/*
 * Registers this server with a device through the device's HTTP API. Connect opens a session,
 * SetServerUri sends the browser page URL the device should use, and Disconnect closes the
 * session. Each call is a GET built from the Canon settings and the device's IP address or host
 * name, and the reply is parsed as a JSON dictionary. When the first connect asks for proof,
 * Connect answers with a hash of the password combined with a temporary id. RegisterClient returns
 * either a success message or the text of the setup failure.
 */
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils.Error;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Encryption;
using Galtarix.Common.Utils.Json;
using Galtarix.Common.Utils;
using System.Net.Security;

namespace Galtarix.DORDALIX.Services.Implementation.PushConfig
{
    public class CanonConnector
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(CanonConnector));

        public static string RegisterClient(Device device)
        {
            string msg = string.Format(AdminConsoleResources.RegisteredSuccessed, device.DeviceName);
            string devicePassword = SettingsManager.Instance.Canon.MfpPassword;

            // Errors raised by Connect propagate out of this method; an empty connection id skips
            // setup and returns the initial message.
            string connectionId = Connect(device, devicePassword);
            if (!string.IsNullOrEmpty(connectionId))
            {
                try
                {
                    SetServerUri(connectionId, device);
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                }
                // Runs whether or not setup threw, so the session is closed; an exception from
                // Disconnect itself propagates.
                Disconnect(connectionId, device);
            }

            return msg;
        }

        private static void Disconnect(string connectionId, Device device)
        {
            string method = string.Format("disconnect?connectionid={0}", connectionId);
            Dictionary<string, object> result = CallHttpGet(method, device);
            if (result != null && result.ContainsKey("result"))
            {
                string ret = (string)result["result"];
            }
        }

        private static void SetServerUri(string connectionId, Device device)
        {
            string urlForMfp = GetBrowserDevicePage(@"ScanFront.aspx");
            string method = string.Format("setbaseinfo?connectionid={0}&serverurl={1}", connectionId, urlForMfp);
            Dictionary<string, object> result = CallHttpGet(method, device);
            if (result != null && result.ContainsKey("result"))
            {
                string ret = (string)result["result"];
            }
        }

        private static string Connect(Device device, string devicePassword)
        {
            // First attempt carries no credentials.
            Dictionary<string, object> result = CallHttpGet("connect", device);
            if (result != null && result.ContainsKey("result"))
            {
                string ret = (string)result["result"];
                string connId = (string)result["connectionid"];
                // Result "0" with no connection id means the device wants password proof, and the
                // reply then carries a tempid.
                if ("0" == ret && string.IsNullOrEmpty(connId))
                {
                    string tmpId = result["tempid"].ToString();
                    // Proof is the password hashed, then concatenated with tempid and hashed
                    // again.
                    string id = HashCalculator.CalculateMd5Hash(
                        HashCalculator.CalculateMd5Hash(devicePassword, true) + tmpId, true);
                    string method = "connect?pwid=" + id;
                    result = CallHttpGet(method, device);
                    ret = (string)result["result"];
                    connId = (string)result["connectionid"];
                }

                // Any result other than "0" yields an empty id, which RegisterClient treats as not
                // connected.
                return "0" == ret ? connId : string.Empty;
            }

            // A null reply or one without a result field is treated as a failed connection.
            throw new DORDALIXException("Connect Error!");
        }

        private static Dictionary<string, object> CallHttpGet(string method, Device device)
        {
            CanonSettingsManager mfpSettings = SettingsManager.Instance.Canon;
            string ipAddress = device.IPAddress;
            // Host name is used when no IP address is stored.
            if (string.IsNullOrEmpty(device.IPAddress))
            {
                ipAddress = device.HostName;
            }
            string url = string.Format("{0}://{1}:{2}/{3}", mfpSettings.MfpProtocol, ipAddress, mfpSettings.MfpPort, method);

            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "GET";
                // KeepAlive off closes the connection after each call.
                httpWebRequest.KeepAlive = false;
                using (var customValidator = new Common.Utils.CertificateValidator.CustomCertificateValidator(httpWebRequest, delegate { return true; }))
                {
                    using (WebResponse httpResponse = httpWebRequest.GetResponse())
                    {
                        Stream respStream = httpResponse.GetResponseStream();
                        if (respStream != null)
                        {
                            using (StreamReader reader = new StreamReader(respStream))
                            {
                                string strBuffer = reader.ReadToEnd();
                    
                                object tmp = JsonSerializerUtil.FromJsonJavaScriptSerializer(strBuffer);
                                // Expects the parsed JSON to be a dictionary; any other shape
                                // makes this cast throw.
                                Dictionary<string, object> ret = (Dictionary<string, object>)tmp;
                                return ret;
                            }
                        }
                    }
                }
            }
            catch (WebException wex)
            {
                Logger.Error(wex);
                // A 401 reply becomes a registration-failed message citing a bad user or password;
                // other web errors are logged and rethrown unchanged.
                if ((wex.Status == WebExceptionStatus.ProtocolError && HttpStatusCode.Unauthorized == ((HttpWebResponse)wex.Response).StatusCode))
                {
                    throw new DORDALIXException(string.Format(AdminConsoleResources.RegisteredFailed, device.DeviceName,
                        AdminConsoleResources.ExceptionDeploymentBadUserPassword));
                }

                throw;
            }

            // Reached only when the response has no stream.
            return null;
        }

        public static string GetBrowserDevicePage(string page)
        {
            string endpoint;
            try
            {
                Uri uri = HttpContext.Current.Request.Url;

                string proxyServerPath = SettingsManager.Instance.DordalixSystem.ProxyServerPath;
                if (!string.IsNullOrEmpty(proxyServerPath))
                {
                    // The slash is added only when a path is configured, so an empty path adds
                    // nothing between the port and /Galtarix.
                    proxyServerPath = string.Format("/{0}", SettingsManager.Instance.DordalixSystem.ProxyServerPath);
                }

                endpoint = string.Format("{0}://{1}:{2}{3}/Galtarix/BrowserDevice/{4}",
                    uri.Scheme,
                    SettingsManager.Instance.DordalixSystem.ProxyServer, uri.Port,
                    proxyServerPath, page);
            }
            catch
            {
                endpoint = page;
            }

            return endpoint;
        }
    }
}
