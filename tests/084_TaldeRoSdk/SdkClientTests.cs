/*
 * Checks that a CategoryService call goes over HTTP to the configured SDK service address. A local
 * HttpListener takes the single request, records its path, SOAPAction header and body, and answers
 * 500 so the client call throws. The test then checks what arrived.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Agility.Sdk.Model.Categories;
using TaldeRo.Sdk;
using Xunit;

namespace Tests.TaldeRoSdk
{
    public class SdkClientTests
    {
        [Fact]
        public void ClientCallLeavesForTheConfiguredSdkServiceWithTheCallersRequest()
        {
            // tests/App.config points SdkServicesLocation at this listener.
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://localhost:18484/sdk/");
                // The listener must be started before the client call, so the request has
                // somewhere to connect.
                listener.Start();
                // GetContext blocks until one request arrives, so this background task serves
                // exactly one call and hands back its details.
                Task<string[]> received = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        body = reader.ReadToEnd();
                    }

                    string[] request = { context.Request.Url.AbsolutePath, context.Request.Headers["SOAPAction"], body };
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                    return request;
                });

                var service = new CategoryService(new System.ServiceModel.BasicHttpBinding());
                // The listener answers with an empty error; Mono's client fails on reading it.
                Assert.ThrowsAny<Exception>(() => service.GetCategories("SESSION-4711", new CategoryFilter()));

                // The bounded wait makes a request that never arrives fail the test instead of
                // hanging it, and Result is read only after it.
                Assert.True(received.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal("/sdk/CategoryService.svc", received.Result[0]);
                Assert.Contains("GetCategories", received.Result[1]);
                Assert.Contains("SESSION-4711", received.Result[2]);
            }
        }
    }
}
