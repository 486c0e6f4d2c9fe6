using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using DalsaTix.Core.Model.OAuthServer;
using Tests.Common;
using Xunit;

namespace Tests.DalsaTixWeb
{
    /// <summary>
    /// The web application as run-web.sh starts it: the web host (stubs/WebHost) over a copy of the site, with the
    /// test's assemblies as its bin. On start (Global.asax) and for each application instance the web application
    /// calls the core services through Web.config's client endpoints; in one application those calls would wait for
    /// the start itself, and their answers come from SQL Server, so the test points them at a stand-in for the core
    /// services that answers each call empty and notes it.
    /// </summary>
    public class WebApplicationTests : IClassFixture<WebApplicationTests.Site>
    {
        private readonly Site site;

        public WebApplicationTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void EveryServiceOfWebConfigExportsItsMetadata()
        {
            // Mono's WSDL exporter compiles the whole schema set again for each message, so the metadata page of the
            // largest services takes a quarter of an hour: the data contracts of every service are exported here at
            // once, as that exporter does, and the page is asked for where the site itself had to serve them.
            var failed = new List<string>();
            XDocument config = XDocument.Load(Path.Combine(this.site.Folder, "Web.config"));
            foreach (XElement service in config.Descendants("services").Elements("service"))
            {
                Type contract = typeof(DalsaTix.Web.OwinStartup).Assembly.GetType(service.Element("endpoint").Attribute("contract").Value, true);
                var types = new List<Type>();
                foreach (OperationDescription operation in ContractDescription.GetContract(contract).Operations)
                {
                    types.AddRange(operation.KnownTypes);
                    types.AddRange(operation.Faults.Select(fault => fault.DetailType));
                    foreach (MessageDescription message in operation.Messages)
                    {
                        types.AddRange(message.Body.Parts.Concat(new[] { message.Body.ReturnValue }).Where(part => part != null).Select(part => part.Type));
                    }
                }

                try
                {
                    var exporter = new XsdDataContractExporter();
                    exporter.Export(types.Where(type => type != typeof(void) && type != typeof(Stream) && type != typeof(Message)).Distinct().ToList());
                    Assert.NotEmpty(exporter.Schemas.Schemas());
                }
                catch (Exception exception) when (exception is InvalidDataContractException || exception is InvalidOperationException || exception is System.Xml.Schema.XmlSchemaException)
                {
                    failed.Add(service.Attribute("name").Value + ": " + exception.Message);
                }
            }

            // Their schemas hold an element without a namespace (DataSet, DeploymentConnectionStrings).
            foreach (string address in new[] { "Services/Core/TenantService.svc", "Services/Sdk/DataAccessService.svc" })
            {
                Assert.Contains("wsdl:definitions", this.site.Get(address + "?wsdl"));
            }

            Assert.Empty(failed);
            Assert.Contains("ITenantService/InitializeTraceLogging", this.site.Calls);
            Assert.Contains("IServerService/GetServerSettings", this.site.Calls);
        }

        [Fact]
        public void AnSdkLogOnReachesTheCoreUserService()
        {
            string answer = this.site.Post(
                "Services/Sdk/UserService.svc",
                "text/xml; charset=utf-8",
                "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><LogOnWithPassword xmlns=\"http://www.galtarix.com/agility/services/sdk\"><userIdentityWithPassword/></LogOnWithPassword></s:Body></s:Envelope>",
                "\"http://www.galtarix.com/agility/services/sdk/IUserService/LogOnWithPassword\"");

            Assert.Contains("LogOnWithPasswordResponse", answer);
            Assert.Contains("IUserService/LogOnWithPassword", this.site.Calls);
        }

        [Fact]
        public void TheTokenEndpointChecksTheClientWithTheCoreOAuthServiceAndRecordsTheToken()
        {
            string answer = this.site.Post("oauth/token", "application/x-www-form-urlencoded", "grant_type=client_credentials&client_id=client-1&client_secret=secret-1", null);

            Assert.Contains("\"access_token\":", answer);
            Assert.Contains("IOAuthServerService/GetClient", this.site.Calls);
            Assert.Contains("IOAuthServerService/AddClientAccessToken", this.site.Calls);
        }

        [Fact]
        public void ThePagesAndTheHandlersAnswerAtTheirAddresses()
        {
            Assert.Contains("LogOnButton", this.site.Get("FederatedLogin.aspx"));
            Assert.Contains("ShowRequestTerminated", this.site.Get("RuntimeError.aspx"));
            // file: session (base64) __ document __ previous document __ delete cleared files __ content requested
            Assert.Contains("\"pageCount\":0", this.site.Get("Services/DocumentViewer/WebDocViewerHandler.ashx?request=docinfo&file=UzE%3D__D1__D1__false__None"));
            // another document after D1, its cached files cleared first
            Assert.Contains("\"pageCount\":0", this.site.Get("Services/DocumentViewer/WebDocViewerHandler.ashx?request=docinfo&file=UzE%3D__D2__D1__true__None"));

            string boundary = "----scan";
            string scan = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"page.tif\"\r\nContent-Type: image/tiff\r\n\r\nII*\r\n--" + boundary + "--\r\n";
            Assert.Contains("\"success\":true", this.site.Post("Services/DocumentViewer/ScanningHandler.ashx", "multipart/form-data; boundary=" + boundary, scan, null));
        }

        [Fact]
        public void AFileNamedByItsPathIsLookedForOnlyAfterTheCoreHasValidatedTheSession()
        {
            int validations = this.site.Calls.Count(call => call == "IUserService/ValidateSession");

            // file: session (base64) __ document __ previous document __ delete cleared files __ content requested __ path; no such file here
            Assert.ThrowsAny<WebException>(() => this.site.Get("Services/DocumentViewer/WebDocViewerHandler.ashx?request=docinfo&file=UzE%3D__D3__D3__false__FileFromExternalSource__C%3A%5CScans%5Cpage.tif"));
            Assert.Equal(validations + 1, this.site.Calls.Count(call => call == "IUserService/ValidateSession"));
        }

        /// <summary>The site, its host and the stand-in for the core services, started once for the tests.</summary>
        public sealed class Site : IDisposable
        {
            private readonly int port = FreePort();
            private readonly HttpListener core = new HttpListener();
            private readonly Process host;

            public Site()
            {
                int corePort = FreePort();
                while (corePort == this.port)
                {
                    corePort = FreePort(); // the system may hand out the port it just gave; the host could then not listen
                }

                string web = Path.Combine(ProgramRunner.Root, "019_DalsaTixWeb", "web");
                this.Folder = Path.Combine(Path.GetTempPath(), "web-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(this.Folder);
                foreach (string file in Directory.GetFiles(web, "*.as?x"))
                {
                    File.Copy(file, Path.Combine(this.Folder, Path.GetFileName(file)));
                }

                File.WriteAllText(Path.Combine(this.Folder, "Web.config"), File.ReadAllText(Path.Combine(web, "Web.config"))
                    .Replace("http://localhost:8080/Services/Core/", "http://localhost:" + corePort + "/Services/Core/")
                    .Replace("http://localhost:8080/", "http://localhost:" + this.port + "/"));
                Shell("ln", "-s \"" + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "\" \"" + Path.Combine(this.Folder, "bin") + "\"");

                this.core.Prefixes.Add("http://localhost:" + corePort + "/Services/Core/");
                this.core.Start();
                Task.Run(() => this.AnswerEmpty());
                this.host = ProgramRunner.Start(Path.Combine(this.Folder, "bin", "WebHost.exe"), "\"" + this.Folder + "\" " + this.port);
            }

            public string Folder { get; }

            /// <summary>The calls the core services were asked, as "IServerService/GetServerSettings".</summary>
            public ConcurrentQueue<string> Calls { get; } = new ConcurrentQueue<string>();

            /// <summary>Gets a page, waiting for the host to listen.</summary>
            public string Get(string path)
            {
                for (int attempt = 0; ; attempt++)
                {
                    try
                    {
                        var request = (HttpWebRequest)WebRequest.Create("http://localhost:" + this.port + "/" + path);
                        request.Timeout = 900000;
                        request.ServicePoint.ConnectionLimit = 4;
                        using (var response = request.GetResponse())
                        using (var reader = new StreamReader(response.GetResponseStream()))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                    catch (WebException exception) when (exception.Status == WebExceptionStatus.ConnectFailure && attempt < 120)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }

            public string Post(string path, string contentType, string body, string soapAction)
            {
                this.Get("RuntimeError.aspx"); // waits for the host
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = contentType;
                    if (soapAction != null)
                    {
                        client.Headers["SOAPAction"] = soapAction;
                    }

                    return client.UploadString("http://localhost:" + this.port + "/" + path, body);
                }
            }

            public void Dispose()
            {
                if (!this.host.HasExited)
                {
                    this.host.Kill();
                }

                this.core.Stop();
                Shell("rm", "-rf \"" + this.Folder + "\" \"" + Path.Combine(Path.GetTempPath(), "webhost-" + this.port) + "\"");
            }

            /// <summary>Answers each SOAP call with an empty response of its operation (GetClient with a client), and notes the call.</summary>
            private void AnswerEmpty()
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = this.core.GetContext();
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
                    this.Calls.Enqueue(action.Substring(ns.Length));
                    var result = new StringBuilder("<" + operation + "Result/>");
                    if (operation == "GetClient")
                    {
                        result.Clear();
                        using (var writer = System.Xml.XmlWriter.Create(result, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
                        {
                            new DataContractSerializer(typeof(OAuthClient), "GetClientResult", ns).WriteObject(writer, new OAuthClient { ClientId = "client-1", ClientSecret = "secret-1" });
                        }
                    }

                    byte[] body = Encoding.UTF8.GetBytes(
                        "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation + "Response xmlns=\"" + ns + "\">"
                        + result + "</" + operation + "Response></s:Body></s:Envelope>");
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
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

            private static void Shell(string command, string arguments)
            {
                using (var process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false }))
                {
                    process.WaitForExit();
                }
            }
        }
    }
}
