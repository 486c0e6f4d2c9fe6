/*
 * Tests that a device registered by MAC address is found from a client's DeviceID, that the
 * licence check refuses without a licence, and that fetching the server certificate for the
 * connector's keystore gives nothing when the server's certificate does not validate. The
 * certificate test serves one TLS connection on loopback from a background task. It then points
 * the proxy server setting at that port and calls a private static method by reflection. The
 * setting is restored and the listener stopped in finally, because both are shared with other code
 * in the process.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Services.Implementation;
using Galtarix.DORDALIX.Services.Implementation.PushConfig;
using Xunit;

namespace Tests.GaltarixDORDALIXServicesImplementation
{
    public class DeviceServiceTests
    {
        [Fact]
        public void DeviceRegisteredByMacIsFoundWhenTheClientSendsTheMacAsItsDeviceId()
        {
            // Twelve uppercase hex characters from a new Guid give a MAC-shaped value that is
            // unique per run, so rows left by earlier runs cannot match.
            var mac = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
            var dao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            var device = dao.CreateNewModelObject();
            device.MacAddress = mac;
            device.DeviceName = "test mfp";
            dao.Insert(device);

            // The client sends the MAC as its DeviceID, and the lookup must match it against the
            // device's MacAddress.
            var found = new DeviceService().DeviceLookup(new ClientDevice { DeviceID = mac });

            Assert.NotNull(found);
            Assert.Equal(device.GlobalID, found.GlobalID);
            // A random 32-character id matches no stored device, so the lookup returns null rather
            // than throwing.
            Assert.Null(new DeviceService().DeviceLookup(new ClientDevice { DeviceID = Guid.NewGuid().ToString("N") }));
        }

        [Fact]
        public void ThinClientLoginLicenceCheckIsRefusedWithoutALicence()
        {
            var response = new DeviceService().CheckLicense();

            // With no licence installed, the check answers with error code 5.
            Assert.Equal(5, response.ErrorCode);
        }

        /// <summary>
        /// The Ricoh client's keystore takes the server's certificate only when it validates: a server on localhost with a
        /// self-signed certificate that this machine does not trust gives none.
        /// </summary>
        [Fact]
        public void AnUntrustedServerCertificateIsNotTakenForTheRicohKeystore()
        {
            // The certificate and its key are loaded from an embedded base64 blob with an empty
            // password, and they are used only by the local TLS server below.
            var certificate = new X509Certificate2(Convert.FromBase64String("MIIDggIBAzCCA0gGCSqGSIb3DQEHAaCCAzkEggM1MIIDMTCCAicGCSqGSIb3DQEHBqCCAhgwggIUAgEAMIICDQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQIE15B1oQDWUECAggAgIIB4KZcPyeMJL6zQkog9FzCAsZN7Drn14PQ3ao3e1O9pEQkopQCTSCtFDp2y2e+VbFiwj32ta9slfJOJCtudDPQWrv+SYbbr4U/Qgvz6lP5JSzECOtzTTMBsLV3w0Rdv+ap1gKgEqY4ipqGeEXNGvz0Bfi6aISDBo2pF/OxlO5cw+tqraX+l21mq+rIMu15pUXWJMRrAij468ISEw0WVrQLe5o/bSpezD2GIAFAOd/3jnVJq3bDCX4gIhgodeD1cV4Rlu6oqNPk2iQD020TPNAAWtiQeuq7YJTCTp115aaIQQU2Z4AqqyZLoP2j2W77XY7dwxb71iV+jYBRu55ZDiGjEXLXWA1UFJCkRyl8DBGQ3XLepJbN0cAzcK0p+5NF7BM7qV/zfLGR7Vx2by9x8bNgGrwbT5wNdAiX962oMgRBxZ47jDwFx7N5XSWVfE/sQzqyMDV9uQKp0UtXiQm2k42ygnnbH/38oRm1cJu59rXEzUl/4J4oE8O6RHGUGIJq2VVEhy3TJNXNIuPWnO69LEw/uIxvM44qHdAwBa2OD3eJMakweZ4K65cquNViHTSxJM9j8NKP4dkzHrhOoEsWROBp5NEpr7/97vC196vciEs4VkWigdaAVrdEUweknsbqTH+r+zCCAQIGCSqGSIb3DQEHAaCB9ASB8TCB7jCB6wYLKoZIhvcNAQwKAQKggbQwgbEwHAYKKoZIhvcNAQwBAzAOBAi+JtyioSuqtgICCAAEgZATXGS+8YHEJ/3quIUeZCRRqIP3S5R3o0LUtWCKYJ9+wLMLRxScaFK5765QaG1kV9c8jPhgnKNgIHiPTaN9x46i4U1pqbwNZwjV2R1c/jAuczoZh0xLFxn5MmexnJIu3UpsXRQfMZYBL8ty0U7GBKzRrjYJ8s/fIjyvf4AzGqzDEI9iYkfrk9pqXD97yvhh96sxJTAjBgkqhkiG9w0BCRUxFgQUnPlFlmyLOMeTOFiE/6/hEg59LuAwMTAhMAkGBSsOAwIaBQAEFCysfthhindWmuufDK1T90UkJIzkBAjsIFHgSwJ1lAICCAA="), string.Empty);
            // Port 0 lets the operating system pick a free port, which is read back from
            // LocalEndpoint when building the setting.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The listener serves one connection: the TLS handshake, one read of the request, and
            // an empty 200 reply with Connection: close. If the client rejects the certificate,
            // the handshake throws, and the catch lets the task end quietly.
            Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var tls = new SslStream(client.GetStream()))
                {
                    try
                    {
                        tls.AuthenticateAsServer(certificate);
                        // A single read of up to 4096 bytes is taken as the whole request; its
                        // content is not inspected.
                        tls.Read(new byte[4096], 0, 4096);
                        var reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        tls.Write(reply, 0, reply.Length);
                    }
                    catch (Exception)
                    {
                        // The client refused the certificate.
                    }
                }
            });
            var settings = SettingsManager.Instance;
            var server = new GlobalSettingsKey(SystemSettings.DordalixPropertiesNamespace, SystemSettings.SettingProxyServer);
            // The current value is kept so the finally block can write it back.
            string previous = settings.GetSetting(server, string.Empty);
            // The setting becomes "localhost:<port>", so the certificate fetch connects to the
            // test server instead of a real proxy.
            settings.Insert(server, SettingsManager.CategoryCustom, "test", "localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                // The method is private and static, so it is invoked by reflection with a null
                // target and false as its only argument.
                var pem = typeof(RicohConnector).GetMethod("getPemServerCertificate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { false });

                // An empty string is how the method reports that no certificate was taken.
                Assert.Equal(string.Empty, pem);
            }
            finally
            {
                // The setting is restored even when the assertion fails, so other tests see the
                // original proxy server value.
                settings.Insert(server, SettingsManager.CategoryCustom, "test", previous);
                listener.Stop();
            }
        }
    }
}
