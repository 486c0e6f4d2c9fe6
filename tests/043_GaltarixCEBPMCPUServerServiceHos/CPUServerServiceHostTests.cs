/*
 * Runs the service host program with -requestStopServer while no server is running, and expects
 * exit code 1 and output saying that no server is running.
 */
using Tests.Common;
using Xunit;

namespace Tests.CPUServerServiceHost
{
    public class CPUServerServiceHostTests
    {
        private static readonly string Exe = ProgramRunner.Exe("043_GaltarixCEBPMCPUServerServiceHos", "Galtarix.CEBPM.CPUServer.ServiceHost");

        [Fact]
        public void StopRequestWithoutARunningServerSaysSoAndFails()
        {
            string output;
            int exitCode = ProgramRunner.Run(Exe, "-requestStopServer", out output);

            Assert.Equal(1, exitCode);
            Assert.Contains("no server is running", output);
        }
    }
}
