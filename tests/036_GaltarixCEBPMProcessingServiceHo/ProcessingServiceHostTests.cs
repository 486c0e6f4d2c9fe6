/*
 * These facts start the ProcessingService host executable through ProgramRunner and check its
 * console output. Its arguments are an endpoint URI, a data folder and a parent process id. With
 * all three, the host starts its service and stops at the named-pipe binding. Without the id, it
 * prints its usage.
 */
using System.Diagnostics;
using System.IO;
using Tests.Common;
using Xunit;

namespace Tests.ProcessingServiceHost
{
    public class ProcessingServiceHostTests
    {
        private static readonly string Exe = ProgramRunner.Exe("036_GaltarixCEBPMProcessingServiceHo", "Galtarix.CEBPM.ProcessingService.Host");

        [Fact]
        public void StartCreatesTheServiceAndReachesItsNamedPipeEndpoint()
        {
            string output;
            ProgramRunner.Run(Exe, "net.pipe://localhost/processingService-test " + Path.GetTempPath() + " " + Process.GetCurrentProcess().Id, out output);

            // The processing service (and its engine) is up; named pipes between processes are
            // Windows only, so Mono stops at the binding.
            Assert.Contains("eVRS version:", output);
            Assert.Contains("at System.ServiceModel.NetNamedPipeBinding..ctor", output);
        }

        [Fact]
        public void WithoutTheParentProcessItShowsTheUsage()
        {
            string output;
            // Only two arguments are passed here; the parent process id is left out.
            ProgramRunner.Run(Exe, "net.pipe://localhost/processingService-test /tmp", out output);

            Assert.Contains("Usage:", output);
        }
    }
}
