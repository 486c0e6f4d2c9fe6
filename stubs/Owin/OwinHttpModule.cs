// Stands in for Katana's ASP.NET host of OWIN (Microsoft.Owin.Host.SystemWeb), which no registry serves: the HTTP
// module builds the application's pipeline once, from the startup class that the appSettings key "owin:AppStartup"
// names ("Namespace.Class, Assembly"; its Configuration(IAppBuilder) method), and runs each request through it. A
// request that no middleware answers (the pipeline runs to its end) goes on through ASP.NET; an answered one is
// written to the response and the request ends there. Registered in the site's Web.config (system.web/httpModules).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using Owin;

namespace Microsoft.Owin.Host.SystemWeb
{
    public class OwinHttpModule : IHttpModule
    {
        private const string PassedThrough = "stub.PassedThrough";

        private static readonly object Lock = new object();

        private static AppBuilder pipeline;

        public void Init(HttpApplication context)
        {
            lock (Lock)
            {
                if (pipeline == null)
                {
                    pipeline = Build(ConfigurationManager.AppSettings["owin:AppStartup"]);
                }
            }

            context.PostAuthorizeRequest += (sender, e) => Run(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }

        /// <summary>The pipeline of the startup class, ending in a step that marks the request as not answered.</summary>
        private static AppBuilder Build(string startupTypeName)
        {
            var app = new AppBuilder();
            if (!string.IsNullOrEmpty(startupTypeName))
            {
                Type startupType = Type.GetType(startupTypeName, true);
                startupType.GetMethod("Configuration", new[] { typeof(IAppBuilder) }).Invoke(Activator.CreateInstance(startupType), new object[] { app });
            }

            app.Use(new Func<IDictionary<string, object>, Func<Task>, Task>((environment, next) =>
            {
                environment[PassedThrough] = true;
                return Task.FromResult(0);
            }));
            return app;
        }

        private static void Run(HttpContext context)
        {
            HttpRequest request = context.Request;
            var requestHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string name in request.Headers.AllKeys)
            {
                requestHeaders[name] = request.Headers.GetValues(name);
            }

            string pathBase = request.ApplicationPath == "/" ? string.Empty : request.ApplicationPath;
            var responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            var responseBody = new MemoryStream();
            var environment = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                { "owin.RequestMethod", request.HttpMethod },
                { "owin.RequestScheme", request.Url.Scheme },
                { "owin.RequestPathBase", pathBase },
                { "owin.RequestPath", request.Path.Substring(pathBase.Length) },
                { "owin.RequestQueryString", request.Url.Query.TrimStart('?') },
                { "owin.RequestHeaders", requestHeaders },
                { "owin.RequestBody", request.InputStream },
                { "owin.ResponseHeaders", responseHeaders },
                { "owin.ResponseBody", responseBody },
                { "owin.ResponseStatusCode", 200 },
            };

            pipeline.Invoke(environment).GetAwaiter().GetResult();
            if (environment.ContainsKey(PassedThrough))
            {
                return;
            }

            HttpResponse response = context.Response;
            response.StatusCode = (int)environment["owin.ResponseStatusCode"];
            foreach (var header in responseHeaders)
            {
                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    response.ContentType = header.Value[0];
                }
                else
                {
                    response.AppendHeader(header.Key, string.Join(",", header.Value));
                }
            }

            responseBody.WriteTo(response.OutputStream);
            context.ApplicationInstance.CompleteRequest();
        }
    }
}
