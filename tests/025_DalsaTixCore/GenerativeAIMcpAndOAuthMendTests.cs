/*
 * Each test drives one integration helper directly, with repositories registered to return fixed
 * values or, for streaming, a local HTTP listener that answers a single request. The process tests
 * check that text that is not JSON yields a Failed status rather than an exception, and that an
 * empty next-steps object is filled in. The parsing tests pin edge cases: a caller's stream left
 * open after streaming, CRLF event lines, and a secret passed where a JWT is expected.
 */
using System;
using System.IO;
using System.Threading;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Integration.MCP;
using DalsaTix.Core.Integration.OAuth;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using Newtonsoft.Json.Linq;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>Generated processes, streamed model answers, MCP event streams and OAuth client assertions.</summary>
    [Collection("Repositories")]
    public class GenerativeAIMcpAndOAuthMendTests
    {
        [Fact]
        public void AModelAnswerThatIsNoProcessIsReportedAsAFailedGeneration()
        {
            Repositories.Register<IAIRepository>().On("GetGeneratedItem", a => new ItemToGenerate { Status = GeneratedItemStatus.Success, ItemJson = "Sorry, I cannot draw that process." });

            // The repository reports Success, yet the writer returns Failed with no process
            // because the answer cannot be read as a process.
            var generated = new AIWriter().GetGeneratedProcess(new WorkerTaskIdentity(), new ResourceIdentity { Id = "R1" });

            Assert.Null(generated.Process);
            Assert.Equal(GeneratedItemStatus.Failed, generated.Status);
        }

        [Fact]
        public void AGeneratedStepWithNoNextStepsGetsTheEmptyCondition()
        {
            // Step 1 sends its true path to step 2 and its false path to -1, while step 2 has an
            // empty nextsteps object.
            string reply = "{\"name\":\"Leave\",\"steps\":[" +
                "{\"id\":1,\"name\":\"Request\",\"nextsteps\":{\"condition\":\"\",\"truepath\":2,\"falsepath\":-1}}," +
                "{\"id\":2,\"name\":\"Approve\",\"nextsteps\":{}}]}";

            // BuildAndSanitizeProcess returns JSON text, which is parsed again so the steps can be
            // inspected.
            var steps = (JArray)JObject.Parse(new JsonBuilder().BuildAndSanitizeProcess(reply))["steps"];

            // The empty object becomes an array with exactly one entry.
            var last = (JObject)Assert.Single((JArray)steps[1]["nextsteps"]);
            Assert.Equal(string.Empty, (string)last["condition"]);
            Assert.Equal(-1, (int)last["truepath"]);
            Assert.Equal(-1, (int)last["falsepath"]);
            // Indexing nextsteps as an array shows step 1's single object was also turned into an
            // array, keeping its true path of 2.
            Assert.Equal(2, (int)steps[0]["nextsteps"][0]["truepath"]);
        }

        [Fact]
        public void AStreamedAnswerLeavesTheCallersStreamOpenForItsNextWrite()
        {
            // The model's server: a listener on a free local port, streaming one answer as server-sent events.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, which is read back and then released so
            // HttpListener can bind to it.
            free.Start();
            string server = "http://localhost:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var http = new System.Net.HttpListener();
            http.Prefixes.Add(server);
            http.Start();
            // A background thread serves exactly one request. GetContext throws if http.Stop runs
            // before a request arrives, and the empty catch keeps that on this thread.
            new Thread(() =>
            {
                try
                {
                    var context = http.GetContext();
                    // Two server-sent events, each ended by a blank line: one delta whose content
                    // is Hello, then the [DONE] marker.
                    byte[] body = System.Text.Encoding.UTF8.GetBytes("data: {\"choices\":[{\"delta\":{\"content\":\"Hello\"}}]}\n\ndata: [DONE]\n\n");
                    context.Response.ContentType = "text/event-stream";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();

            try
            {
                // Only the provider type is set, and it decides how the streamed choices/delta
                // shape served above is read.
                var provider = new AIProvider { Summary = new AIProviderSummary { AIProviderType = AIProviderType.ChatGPT } };
                using (var stream = new MemoryStream())
                {
                    // The call is run synchronously so the assertions follow it, and the final
                    // argument is the caller's stream that the answer is written to.
                    var output = new RequestResponse().GetResponseAsync(provider, "{}", null, true, false, null, "key", server + "v1/chat/completions", false, 30, 0, CancellationToken.None, stream).GetAwaiter().GetResult();

                    Assert.Equal("Hello", output.ResponseText);
                    // The service writes its closing line (used tokens, tool calls) after the answer, and a tool call sends the next prompt to the same stream.
                    Assert.True(stream.CanWrite);
                    // WriteByte on a closed MemoryStream throws, so this write proves the stream
                    // was not disposed.
                    stream.WriteByte(1);
                }
            }
            finally
            {
                // Stopping the listener releases the port and ends the serving thread's wait if no
                // request came.
                http.Stop();
            }
        }

        [Fact]
        public void AnMcpEventStreamWithWindowsLineEndsYieldsItsJson()
        {
            // The payload follows an event line, and every line ends in CRLF rather than a bare
            // line feed.
            string response = "event: message\r\ndata: {\"jsonrpc\":\"2.0\",\"id\":1,\"result\":{\"tools\":[]}}\r\n\r\n";

            // Only the data payload comes back, without its prefix or trailing line ends.
            Assert.Equal("{\"jsonrpc\":\"2.0\",\"id\":1,\"result\":{\"tools\":[]}}", MCPHelper.GetJsonStringFromResponse(response));
        }

        [Fact]
        public void AClientAssertionThatIsNoJwtIsRejectedAsAnOAuthError()
        {
            // A plain string with no JWT structure must surface as a UserException with the OAuth
            // code, not as a raw parsing exception.
            var error = Assert.Throws<UserException>(() => AssertionHelper.ValidateJwtAssertion(
                "client-secret-instead-of-a-token", "client", "https://server/token", 60, new string('k', 32), null, null));

            Assert.Equal(ErrorCode.OAuth, error.ErrorCode);
        }
    }
}
