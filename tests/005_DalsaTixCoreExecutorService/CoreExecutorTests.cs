using Tests.Common;
using Xunit;

namespace Tests.CoreExecutor
{
    public class CoreExecutorTests
    {
        private static readonly string Exe = ProgramRunner.Exe("005_DalsaTixCoreExecutorService", "DalsaTix.Core.Executor");

        [Fact]
        public void StartOpensTheExecutorEndpointUpToItsNamedPipe()
        {
            string output;
            int exitCode = ProgramRunner.Run(Exe, "TENANT executor-test-event DalsaTix.Core.Executor.exe Test executor-test-wait", out output);

            // The host is built with its named-pipe binding; named pipes between processes are
            // Windows only, so under Mono the start ends there with UnknwonError (-7).
            Assert.Contains("NetNamedPipeBinding", output);
            Assert.Equal(249, exitCode); // -7 as a process exit code
        }

        [Fact]
        public void WithFewerThanFiveArgumentsItExitsAtOnce()
        {
            string output;
            int exitCode = ProgramRunner.Run(Exe, "TENANT event", out output);

            Assert.Equal(255, exitCode);
        }
    }
}
