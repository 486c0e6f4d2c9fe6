/*
 * Tests the SDK's REST layer in memory: a test controller echoes the key taken from the
 * Authorization header, and each fact starts a Web API server in-process through StartApi and
 * calls it with an HttpClient. StartApi registers the library's Web API configuration, replaces
 * the controller type resolver so unloadable types are skipped, and only then initializes the
 * configuration. One fact checks the echoed key and the refusal of a call without the header; the
 * other checks that the Swagger document lists the route and its header parameter.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;
using Agility.Sdk.Services;
using Agility.Sdk.Services.Rest;
using Xunit;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// A REST controller of the SDK kind: it answers with the key its caller sends.
    /// </summary>
    public class KeyEchoController : BaseApiController
    {
        [HttpGet]
        [Route("services/sdk/v1/tests/key")]
        public HttpResponseMessage GetKey()
        {
            try
            {
                // Without the header this call ends in the catch, where the test expects a 403
                // carrying the invalid-session error code.
                return this.CreateResponse(this.RetrieveApiKeyFromHeader("Authorization"));
            }
            catch (Exception ex)
            {
                return this.CreateErrorResponse(ex);
            }
        }
    }

    public class SdkRestApiTests
    {
        private static bool IsController(Type type)
        {
            try
            {
                // Any of these checks may throw TypeLoadException for a type that can't load,
                // which is then treated as no controller.
                return type.IsClass && type.IsVisible && !type.IsAbstract && typeof(IHttpController).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        internal static HttpClient StartApi()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            // Under Mono some types of the library can't be loaded (their fields are WPF types);
            // they are no controllers.
            config.Services.Replace(typeof(IHttpControllerTypeResolver), new DefaultHttpControllerTypeResolver(IsController));
            // This follows Replace so that attribute routes are discovered through the replacing
            // resolver.
            config.EnsureInitialized();
            // HttpServer answers requests in memory; the base address only resolves the relative
            // paths, with no socket opened.
            return new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
        }

        [Fact]
        public void RestCallAnswersWithTheCallersKeyAndForbidsACallWithoutOne()
        {
            using (HttpClient client = StartApi())
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "services/sdk/v1/tests/key");
                request.Headers.TryAddWithoutValidation("Authorization", "Bearer 7E1C9A0F5B");
                HttpResponseMessage answer = client.SendAsync(request).Result;
                Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
                // The string comes back serialized as JSON, hence the quotes.
                Assert.Equal("\"7E1C9A0F5B\"", answer.Content.ReadAsStringAsync().Result);

                HttpResponseMessage refused = client.GetAsync("services/sdk/v1/tests/key").Result;
                Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
                Assert.Contains("\"ErrorCode\":" + (int)DalsaTix.Common.ErrorHandling.ErrorCode.InvalidSessionId, refused.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void SwaggerDocumentListsTheActionsWithTheAuthorizationHeader()
        {
            using (HttpClient client = StartApi())
            {
                string document = client.GetStringAsync("swagger/docs/v1").Result;
                Assert.Contains("\"/services/sdk/v1/tests/key\"", document);
                Assert.Contains("\"name\":\"Authorization\",\"in\":\"header\"", document);
            }
        }
    }
}
