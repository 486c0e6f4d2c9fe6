/*
 * Registers the product with HP devices so they call back to the server. RegisterClient first
 * tries the 1.6 route through HpRegister and falls back to uploading a config file over HTTP when
 * the device signals the newer route is unavailable. Both routes build the callback address from
 * SettingsManager values through GetHPBaseUrl and PushConfigUtil.AddUrl. Failed logins are turned
 * into DORDALIXException messages, and other errors are passed on.
 */
namespace Galtarix.DORDALIX.Services.Implementation.PushConfig
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.Text;
    using System.Text.RegularExpressions;

    using DataModel.Common.Setup;
    using DataStorage.Settings;
    using Common.Logging;
    using Common.Utils.CertificateValidator;
    using Utils.Error;
    using Utils.IO;
    using HpClientRegister;
    using Resources;

    public class PushConfigUtil
    {
        /// <summary>
        /// Adds additionalUrl to the end of the path, then collapses repeated slashes. For example,
        /// a path of /base joined with /x/ gives /base//x/, and the replace turns it into /base/x/.
        /// </summary>
        public static string AddUrl(string url, string additionalUrl)
        {
            var uriBuilder = new UriBuilder(url);

            if (!string.IsNullOrEmpty(additionalUrl))
            {
                uriBuilder.Path += "/" + additionalUrl;
            }

            // The character before the slashes must not be ':', so the '//' after a scheme such as
            // 'http:' is kept.
            var result = Regex.Replace(uriBuilder.ToString(), "([^:])/+", "$1/"); // remove duplicated '/' in the uri except '://'

            return result;
        }
    }

    public class HPConnector
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(HPConnector));

        /// <summary>
        /// Error code that RegisterClient16 puts on a DORDALIXException to tell RegisterClient to
        /// fall back to the 1.4 config-file upload.
        /// </summary>
        private const int Oxpd16NotSupported = -3;

        internal const string HPConfigFileName = "GaltarixHPClient.xml";

        public static string GetConfigFilePath()
        {
            return Path.Combine(DordalixPathUtil.GetInstallationDirectory(), "HP", "config", HPConfigFileName);
        }

        public static string GenerateHPUrl(string hpSuffix)
        {
            // With a null suffix the format gives /Galtarix/DORDALIX/Legacy/HP//, and AddUrl
            // collapses the double slash to end the path in /HP/.
            return PushConfigUtil.AddUrl(GetHPBaseUrl(), string.Format("/Galtarix/DORDALIX/Legacy/HP/{0}/", hpSuffix ?? string.Empty)); // hpSuffix could be null 
        }

        public static string ResolveServerProtocolName(string hpUrl)
        {
            // Replaces the placeholder text in the config file template with the callback URL
            // built with no suffix.
            return
                hpUrl.Replace("[Protocol]://[ProxyServer][HPUrlSuffix]", GenerateHPUrl(null)); // hpSuffix could be null
        }

        /// <summary>
        /// Builds the server URL from the proxy host and path plus the HP protocol setting.
        /// </summary>
        public static string GetHPBaseUrl()
        {
            var urlBuilder = new UriBuilder
            {
                Host = SettingsManager.Instance.DordalixSystem.ProxyServer,
                Path = SettingsManager.Instance.DordalixSystem.ProxyServerPath,
                Scheme = SettingsManager.Instance.HP.HPServerProtocol
            };

            int port;
            // The port is set only when the setting parses as an integer. Otherwise the builder
            // keeps its default port.
            if (int.TryParse(SettingsManager.Instance.HP.HPServerPort, out port))
            {
                urlBuilder.Port = port;
            }

            return urlBuilder.ToString();
        }

        /// <summary>
        /// Only a DORDALIXException carrying Oxpd16NotSupported leads to the fallback. Any other
        /// error from the 1.6 attempt reaches the caller.
        /// </summary>
        public static string RegisterClient(Device device, string devicePassword)
        {
            // Models whose name contains "7000n" skip the 1.6 attempt and go straight to the
            // config-file upload.
            var isFirmwareMoreThan14 = !device.Model.Contains("7000n");
           
            if (isFirmwareMoreThan14)
            {
                try
                {
                    return RegisterClient16(device, devicePassword);
                }
                catch (DORDALIXException dordalixException)
                {
                    if (dordalixException.ErrorCode != Oxpd16NotSupported)
                    {
                        throw;
                    }
                }
            }

            // The IP address is preferred, and the host name is used only when the IP address is
            // null or empty.
            string deviceAddress = string.IsNullOrEmpty(device.IPAddress) ? device.HostName : device.IPAddress;

            // The upload authenticates with the HP username and password from settings. The
            // devicePassword argument is not passed on here.
            return PutConfigFile(device, string.Format("{0}://{1}:{2}/hp/device/sdc?PutConfigFile", SettingsManager.Instance.HP.HpMfpProtocol, deviceAddress, SettingsManager.Instance.HP.HpMfpPort), GetConfigFilePath(), SettingsManager.Instance.HP.HPUsername, SettingsManager.Instance.HP.HPPassword);
        }

        /// <summary>
        /// Turns the failures of HpRegister.Register into results RegisterClient can act on. A
        /// refused connection or a 503 gets the fallback code, a 401/403 becomes a bad-credentials
        /// message, and a timeout ends without a fallback. An exception thrown inside one catch
        /// block is not caught by the blocks after it, so each of these results leaves the method
        /// directly.
        /// </summary>
        private static string RegisterClient16(Device device, string devicePassword)
        {
            string deviceAddress = string.IsNullOrEmpty(device.IPAddress) ? device.HostName : device.IPAddress;
            try
            {
                // HpRegister gets a plain flag, so any protocol other than "https" (case ignored)
                // means no SSL.
                var isSsl = SettingsManager.Instance.HP.HpMfpProtocol.Equals("https", StringComparison.InvariantCultureIgnoreCase);

                var hpBaseUrl = GetHPBaseUrl();

                HpRegister.Register(deviceAddress, isSsl, devicePassword, hpBaseUrl);
                return string.Format(AdminConsoleResources.HpRegisteredSuccessed, "1.6", device.DeviceName);

            }
            catch (WebException webEx)
            {
                // This cast assumes a protocol error always comes with an HTTP response.
                if (webEx.Status == WebExceptionStatus.ProtocolError && HttpStatusCode.Unauthorized == ((HttpWebResponse)webEx.Response).StatusCode)
                {
                    throw new DORDALIXException(string.Format(AdminConsoleResources.RegisteredFailed, device.DeviceName, AdminConsoleResources.ExceptionDeploymentBadUserPassword));
                }
                throw;
            }
            catch (System.Net.Sockets.SocketException exception)
            {
                Logger.Error(exception);
                if (exception.SocketErrorCode == System.Net.Sockets.SocketError.TimedOut)
                {
                    throw;
                }
                if (exception.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
                {
                    throw new DORDALIXException(exception.Message) { ErrorCode = Oxpd16NotSupported };
                }
                throw;
            }
            catch (EndpointNotFoundException exception)
            {
                Logger.Error(exception);
                var innerEx = exception.InnerException;
                // The socket error is looked for two levels down: the endpoint exception, then its
                // inner exception, then that one's inner exception.
                if (innerEx != null && innerEx.InnerException is System.Net.Sockets.SocketException)
                {
                    var actualException =
                        (System.Net.Sockets.SocketException)innerEx.InnerException;
                    if (actualException.SocketErrorCode ==
                        System.Net.Sockets.SocketError.TimedOut)
                    {
                        // The timeout is wrapped with no error code, so RegisterClient rethrows it
                        // rather than falling back.
                        throw new DORDALIXException(actualException.Message, actualException);
                    }
                    if (actualException.SocketErrorCode ==
                        System.Net.Sockets.SocketError.ConnectionRefused)
                    {
                        throw new DORDALIXException(actualException.Message)
                        {
                            ErrorCode = Oxpd16NotSupported
                        };
                    }
                }
                throw;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                var innerEx = exception.InnerException as WebException;
                if (innerEx != null)
                {
                    var response = (HttpWebResponse)innerEx.Response;
                    if (response != null)
                    {
                        if (HttpStatusCode.Unauthorized == response.StatusCode || HttpStatusCode.Forbidden == response.StatusCode)
                        {
                            throw new DORDALIXException(string.Format(AdminConsoleResources.RegisteredFailed, device.DeviceName, AdminConsoleResources.ExceptionDeploymentBadUserPassword));
                        }

                        if (HttpStatusCode.ServiceUnavailable == response.StatusCode)
                        {
                            throw new DORDALIXException(response.StatusDescription) { ErrorCode = Oxpd16NotSupported };
                        }
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Sends the config file as multipart/form-data. The body is written in order: the opening
        /// boundary, the part header, the file text with placeholders resolved, and the closing
        /// boundary with its trailing '--'.
        /// </summary>
        public static string PutConfigFile(Device device, string hpConfigUrl, string hpConfigFilePath, string username, string password)
        {
            try
            {
                // The current tick count in hex keeps the boundary unlikely to appear in the file
                // content.
                string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
                byte[] boundaryBytes = Encoding.UTF8.GetBytes(Environment.NewLine + "--" + boundary + Environment.NewLine);

                var request = (HttpWebRequest)WebRequest.Create(hpConfigUrl);
                var networkCredential = new NetworkCredential(username, password);

                request.Credentials = networkCredential;

                request.ContentType = "multipart/form-data; boundary=" + boundary; // SDK 2, version 1.4 enable
                request.Method = "POST";
                request.KeepAlive = false;
                string buf;
                // The whole file is read and resolved before the request stream is opened, so a
                // missing file fails before anything is sent.
                using (StreamReader streamOptionsInput = new StreamReader(hpConfigFilePath))
                {
                    buf = ResolveServerProtocolName(streamOptionsInput.ReadToEnd());
                }

                using (new CustomCertificateValidator(request, new RemoteCertificateValidationCallback((sender, certificate, chain, sslPolicyErrors) => true)))
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);

                    var headerTemplate =
                        "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\nContent-Transfer-Encoding: binary\r\n\r\n";
                    // The filename field carries the full local path passed in, not just the file
                    // name.
                    var header = string.Format(headerTemplate, "ConfigurationFile", hpConfigFilePath,
                        "application/octet-stream");
                    var headerBytes = Encoding.UTF8.GetBytes(header);
                    requestStream.Write(headerBytes, 0, headerBytes.Length);

                    using (var fileInputStream = new MemoryStream(Encoding.UTF8.GetBytes(buf)))
                    {
                        fileInputStream.CopyTo(requestStream);
                        var trailer = Encoding.UTF8.GetBytes(Environment.NewLine + "--" + boundary + "--" + Environment.NewLine);
                        requestStream.Write(trailer, 0, trailer.Length);
                        // The body has to be complete before GetResponse. Any HTTP error status
                        // shows up as a WebException from that call.
                        requestStream.Close();
                    }

                    // Only the success of the call matters. The response is disposed without being
                    // read.
                    using (request.GetResponse())
                    {
                    }
                }

                return string.Format(AdminConsoleResources.HpRegisteredSuccessed, "1.4", device.DeviceName);
            }
            catch (WebException e)
            {
                // Only a 401 is turned into the bad-credentials message. Other web errors reach
                // RegisterClient's caller as they are.
                if (e.Status == WebExceptionStatus.ProtocolError && HttpStatusCode.Unauthorized == ((HttpWebResponse)e.Response).StatusCode)
                {
                    throw new DORDALIXException(string.Format(AdminConsoleResources.RegisteredFailed, device.DeviceName, AdminConsoleResources.ExceptionDeploymentBadUserPassword));
                }
                throw;
            }
        }
    }
}
