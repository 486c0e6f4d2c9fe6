// Stand-in for the xsp4 web server (Mono's ASP.NET host): the mono-xsp4 package of this machine fails on start
// (its TLS types are missing from Mono.Security), so this plain host runs the web application of 019 instead.
// It creates the ASP.NET application domain over the site folder and hands each HTTP request of an HttpListener
// to HttpRuntime. Mono's WCF reads each service from a .svc file, so the host writes one, outside the site, for each
// file-less activation of the site's Web.config (serviceHostingEnvironment/serviceActivations), as IIS serves them. Usage: mono WebHost.exe <site folder> <port>; the site's bin folder must hold WebHost.exe.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;
using System.Xml;

namespace WebHost
{
    public class Host : MarshalByRefObject
    {
        public static void Main(string[] args)
        {
            string site = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
            host.Serve(port);
        }

        /// <summary>The folder of the .svc files written for the activations.</summary>
        public static string ActivationFolder;

        public override object InitializeLifetimeService() { return null; }

        public void Serve(int port)
        {
            ActivationFolder = Path.Combine(Path.GetTempPath(), "webhost-" + port);
            var config = new XmlDocument();
            config.Load(Path.Combine(HttpRuntime.AppDomainAppPath, "Web.config"));
            foreach (XmlElement activation in config.SelectNodes("//serviceHostingEnvironment/serviceActivations/add"))
            {
                string file = Path.Combine(ActivationFolder, activation.GetAttribute("relativeAddress").TrimStart('~', '/'));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "<%@ ServiceHost Service=\"" + activation.GetAttribute("service") + "\" %>");
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("Listening on http://localhost:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context)));
            }
        }
    }

    /// <summary>One request of the listener, as ASP.NET reads and answers it.</summary>
    public class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private readonly HttpListenerContext context;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public ListenerWorkerRequest(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), TextWriter.Null)
        {
            this.context = context;
        }

        public override string GetUriPath() { return context.Request.Url.AbsolutePath; }

        public override string GetFilePath() { return context.Request.Url.AbsolutePath; }

        public override string GetPathInfo() { return string.Empty; }

        public override string GetRawUrl() { return context.Request.Url.PathAndQuery; }

        public override string GetFilePathTranslated() { return MapPath(Uri.UnescapeDataString(GetFilePath())); }

        public override string MapPath(string virtualPath)
        {
            string path = virtualPath.TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar);
            string file = Path.Combine(HttpRuntime.AppDomainAppPath, path);
            string activation = Path.Combine(Host.ActivationFolder, path);
            return !File.Exists(file) && File.Exists(activation) ? activation : file;
        }

        public override string GetHttpVerbName() { return context.Request.HttpMethod; }

        public override string GetKnownRequestHeader(int index) { return context.Request.Headers[GetKnownRequestHeaderName(index)]; }

        public override string GetUnknownRequestHeader(string name) { return context.Request.Headers[name]; }

        public override string[][] GetUnknownRequestHeaders()
        {
            var result = new List<string[]>();
            foreach (string name in context.Request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0) result.Add(new[] { name, context.Request.Headers[name] });
            }
            return result.ToArray();
        }

        public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }

        public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }

        public override bool IsEntireEntityBodyIsPreloaded() { return false; }

        public override int ReadEntityBody(byte[] buffer, int size) { return context.Request.InputStream.Read(buffer, 0, size); }

        public override void SendStatus(int statusCode, string statusDescription) { context.Response.StatusCode = statusCode; }

        public override void SendKnownResponseHeader(int index, string value) { headers.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value)); }

        public override void SendUnknownResponseHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            WriteHeaders();
            context.Response.OutputStream.Write(data, 0, length);
        }

        public override void FlushResponse(bool finalFlush) { WriteHeaders(); }

        public override void EndOfRequest() { WriteHeaders(); context.Response.Close(); }

        private void WriteHeaders()
        {
            foreach (var header in headers)
            {
                if (header.Key == "Content-Length") continue;
                if (header.Key == "Content-Type") context.Response.ContentType = header.Value;
                else context.Response.AddHeader(header.Key, header.Value);
            }
            headers.Clear();
        }
    }
}
