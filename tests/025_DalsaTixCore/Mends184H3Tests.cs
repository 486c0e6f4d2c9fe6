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
    /// <summary>Cases for the mends of issue 184 checked by helper 3.</summary>
    [Collection("Repositories")]
    public class Mends184H3Tests
    {
        [Fact]
        public void AModelAnswerThatIsNoProcessIsReportedAsAFailedGeneration()
        {
            Repositories.Register<IAIRepository>().On("GetGeneratedItem", a => new ItemToGenerate { Status = GeneratedItemStatus.Success, ItemJson = "Sorry, I cannot draw that process." });

            var generated = new AIWriter().GetGeneratedProcess(new WorkerTaskIdentity(), new ResourceIdentity { Id = "R1" });

            Assert.Null(generated.Process);
            Assert.Equal(GeneratedItemStatus.Failed, generated.Status);
        }

        [Fact]
        public void AGeneratedStepWithNoNextStepsGetsTheEmptyCondition()
        {
            string reply = "{\"name\":\"Leave\",\"steps\":[" +
                "{\"id\":1,\"name\":\"Request\",\"nextsteps\":{\"condition\":\"\",\"truepath\":2,\"falsepath\":-1}}," +
                "{\"id\":2,\"name\":\"Approve\",\"nextsteps\":{}}]}";

            var steps = (JArray)JObject.Parse(new JsonBuilder().BuildAndSanitizeProcess(reply))["steps"];

            var last = (JObject)Assert.Single((JArray)steps[1]["nextsteps"]);
            Assert.Equal(string.Empty, (string)last["condition"]);
            Assert.Equal(-1, (int)last["truepath"]);
            Assert.Equal(-1, (int)last["falsepath"]);
            Assert.Equal(2, (int)steps[0]["nextsteps"][0]["truepath"]);
        }

        [Fact]
        public void AnMcpEventStreamWithWindowsLineEndsYieldsItsJson()
        {
            string response = "event: message\r\ndata: {\"jsonrpc\":\"2.0\",\"id\":1,\"result\":{\"tools\":[]}}\r\n\r\n";

            Assert.Equal("{\"jsonrpc\":\"2.0\",\"id\":1,\"result\":{\"tools\":[]}}", MCPHelper.GetJsonStringFromResponse(response));
        }

        [Fact]
        public void AClientAssertionThatIsNoJwtIsRejectedAsAnOAuthError()
        {
            var error = Assert.Throws<UserException>(() => AssertionHelper.ValidateJwtAssertion(
                "client-secret-instead-of-a-token", "client", "https://server/token", 60, new string('k', 32), null, null));

            Assert.Equal(ErrorCode.OAuth, error.ErrorCode);
        }
    }
}
