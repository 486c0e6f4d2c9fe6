using System.IO;
using Tests.Common;
using Xunit;

namespace Tests.ServiceRunner
{
    public class ServiceRunnerTests
    {
        private static readonly string Exe = ProgramRunner.Exe("089_ServiceRunner", "ServiceRunner");

        [Fact]
        public void StartReachesTheServiceManagerAndReportsThroughItsErrorPath()
        {
            var log = Path.GetTempFileName();
            string output;
            var code = ProgramRunner.Run(Exe, "start TS_STARTSERVICE=TRUE LOG_FILE=" + log, out output);

            // There is no service manager here, so the call to it fails and the program says so.
            var lines = File.ReadAllText(log);
            Assert.Equal(1, code);
            Assert.Contains("Starting the Transformation Server service", lines);
            Assert.Contains("Error while starting", lines);
        }

        [Fact]
        public void StopGoesOnToTheCurrentServiceAfterTheLegacyOne()
        {
            var log = Path.GetTempFileName();
            string output;
            var code = ProgramRunner.Run(Exe, "stop LOG_FILE=" + log, out output);

            Assert.Equal(1, code);
            Assert.Contains("Error while stopping", File.ReadAllText(log));
        }

        [Theory]
        [InlineData("", 1)]
        [InlineData("start", 1)]
        [InlineData("restart TS_STARTSERVICE=TRUE", 1)]
        [InlineData("start TS_STARTSERVICE=true", 0)]
        public void VerbAndStartOptionAreChecked(string arguments, int expected)
        {
            string output;
            Assert.Equal(expected, ProgramRunner.Run(Exe, arguments, out output));
        }
    }
}
