/*
 * Tests the generative AI worker program two ways. One test starts it as a process and expects
 * exit code 3 when its parent is gone. Two tests load ChatImpl from the executable by reflection
 * and call it against a local ChatCompletionsServer stub. With the ChatGPT provider the stub's
 * completion becomes the field results, and ExitProcess signals the wait handle given to the
 * constructor. With the AiProxy provider the call throws.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using Galtarix.GenerativeAI.Interfaces.Dtos;
using Stubs.ModelServer;
using Tests.Common;
using Tests.GenerativeAICompletions;
using Xunit;

namespace Tests.GenerativeAI
{
    public class WorkerProgramTests
    {
        [Fact]
        public void WorkerEndsWithExitCodeThreeWhenItsParentIsGone()
        {
            // The program's output is captured, but only the exit code is checked.
            int exitCode = ProgramRunner.Run(ProgramRunner.Exe("086_GaltarixGenerativeAI", "Galtarix.GenerativeAI"), "net.pipe://localhost/GenerativeAI 2147483646", out string output);

            Assert.Equal(3, exitCode);
        }

        [Fact]
        public void WorkerServiceRunsACompletion()
        {
            // The service object that the worker's host dispatches to, loaded from the program.
            var chatType = Assembly.LoadFrom(ProgramRunner.Exe("086_GaltarixGenerativeAI", "Galtarix.GenerativeAI")).GetType("Galtarix.GenerativeAI.ChatImpl");
            using (var exit = new EventWaitHandle(false, EventResetMode.AutoReset))
            using (var server = new ChatCompletionsServer())
            {
                // The wait handle is the constructor's one argument; it is how ExitProcess reports
                // back to the host, and the test checks it afterwards.
                var chat = (Galtarix.GenerativeAI.Interfaces.IChatService)System.Activator.CreateInstance(chatType, exit);
                var configuration = new Configuration { Provider = Provider.ChatGPT, ApiUrl = server.Url, Model = "gpt", AuthenticationType = AuthenticationType.ApiKey, ApiKey = "key" };

                // new byte[2][] is an array of two null byte arrays; the regions, pairs and
                // definitions are shared with the completion tests.
                var result = chat.RunCompletion(new byte[2][], CompletionsTests.Regions, CompletionsTests.Pairs, CompletionsTests.Definitions, configuration);
                chat.ExitProcess();

                // The values come in field order, and the third field is expected to be empty.
                Assert.Equal(new[] { "INV-4711", "99.50", "" }, result.FieldResults.Select(f => f.Value));
                // WaitOne(0) only checks, without waiting, that ExitProcess has already set the
                // handle.
                Assert.True(exit.WaitOne(0));
            }
        }

        [Fact]
        public void WorkerServiceReachesTheAiProxy()
        {
            // The AI proxy lets only the worker's service call it (else TypeInitializationException); the model server
            // refuses the proxy's prompt as no chat completion, which the proxy raises as a plain Exception.
            var chatType = Assembly.LoadFrom(ProgramRunner.Exe("086_GaltarixGenerativeAI", "Galtarix.GenerativeAI")).GetType("Galtarix.GenerativeAI.ChatImpl");
            using (var server = new ChatCompletionsServer())
            {
                var chat = (Galtarix.GenerativeAI.Interfaces.IChatService)System.Activator.CreateInstance(chatType, new EventWaitHandle(false, EventResetMode.AutoReset));
                // The AiProxy provider adds a serial number and product code to the configuration,
                // and the stub serves again as the endpoint.
                var configuration = new Configuration { Provider = Provider.AiProxy, ApiUrl = server.Url, Model = "gpt", ApiKey = "key", SerialNumber = "SN-1", ProductCode = "TALDERO" };

                Assert.Throws<System.Exception>(() => chat.RunCompletion(new byte[2][], CompletionsTests.Regions, CompletionsTests.Pairs, CompletionsTests.Definitions, configuration));
            }
        }
    }
}
