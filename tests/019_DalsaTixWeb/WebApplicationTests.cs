using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Tests.Common;
using Xunit;

namespace Tests.DalsaTixWeb
{
    /// <summary>
    /// The web application as run-web.sh starts it: the web host (stubs/WebHost) over a copy of the site, with the
    /// test's assemblies as its bin. On start (Global.asax) and for each application instance the web application
    /// calls the core services through Web.config's client endpoints; in one application those calls would wait for
    /// the start itself, and their answers come from SQL Server, so the test points them at a stand-in for the core
    /// services that answers each call empty.
    /// </summary>
    public class WebApplicationTests
    {
        [Fact]
        public void WebApplicationServesTheMetadataOfACoreAndAnSdkService()
        {
            int port = FreePort();
            int corePort = FreePort();
            string web = Path.Combine(ProgramRunner.Root, "019_DalsaTixWeb", "web");
            string site = Path.Combine(Path.GetTempPath(), "web-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(site);
            File.Copy(Path.Combine(web, "Global.asax"), Path.Combine(site, "Global.asax"));
            File.WriteAllText(Path.Combine(site, "Web.config"), File.ReadAllText(Path.Combine(web, "Web.config"))
                .Replace("http://localhost:8080/Services/Core/", "http://localhost:" + corePort + "/Services/Core/")
                .Replace("http://localhost:8080/", "http://localhost:" + port + "/"));
            Shell("ln", "-s \"" + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "\" \"" + Path.Combine(site, "bin") + "\"");

            var calls = new ConcurrentQueue<string>();
            var core = new HttpListener();
            core.Prefixes.Add("http://localhost:" + corePort + "/Services/Core/");
            core.Start();
            Task.Run(() => AnswerEmpty(core, calls));
            var host = ProgramRunner.Start(Path.Combine(site, "bin", "WebHost.exe"), "\"" + site + "\" " + port);
            try
            {
                string coreWsdl = Get("http://localhost:" + port + "/Services/Core/AssetService.svc?wsdl");
                string sdkWsdl = Get("http://localhost:" + port + "/Services/Sdk/BusinessEventService.svc?wsdl");

                Assert.Contains("wsdl:definitions", coreWsdl);
                Assert.Contains("IAssetService", coreWsdl);
                Assert.Contains("wsdl:definitions", sdkWsdl);
                Assert.Contains("IBusinessEventService", sdkWsdl);
                Assert.Contains("ITenantService/InitializeTraceLogging", calls);
                Assert.Contains("IServerService/GetServerSettings", calls);
            }
            finally
            {
                if (!host.HasExited)
                {
                    host.Kill();
                }

                core.Stop();
                Shell("rm", "-rf \"" + site + "\" \"" + Path.Combine(Path.GetTempPath(), "webhost-" + port) + "\"");
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Gets a page, waiting for the host to listen.</summary>
        private static string Get(string url)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        return client.DownloadString(url);
                    }
                }
                catch (WebException exception) when (exception.Status == WebExceptionStatus.ConnectFailure && attempt < 120)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        /// <summary>Answers each SOAP call with an empty response of its operation, and notes the call.</summary>
        private static void AnswerEmpty(HttpListener listener, ConcurrentQueue<string> calls)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                // SOAPAction: "http://tempuri.org/IServerService/GetServerSettings"
                string action = context.Request.Headers["SOAPAction"].Trim('"');
                string operation = action.Substring(action.LastIndexOf('/') + 1);
                string contract = action.Substring(0, action.LastIndexOf('/'));
                string ns = contract.Substring(0, contract.LastIndexOf('/') + 1);
                calls.Enqueue(action.Substring(ns.Length));
                byte[] body = Encoding.UTF8.GetBytes(
                    "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation + "Response xmlns=\"" + ns + "\"><"
                    + operation + "Result/></" + operation + "Response></s:Body></s:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static void Shell(string command, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
        }
    }
}
