using System;
using Tests.Common;
using Xunit;

namespace Tests.ExtractionProcess
{
    /// <summary>
    /// ExtractionProcess.exe as the scheduler starts it, on a named-pipe address. Mono opens the
    /// service's endpoint, but its clients cannot call over named pipes, so the tasks are not run here.
    /// </summary>
    public class ExtractionProcessTests
    {
        private static readonly string Exe = ProgramRunner.Exe("023_GaltarixServerExtractionProcess", "ExtractionProcess");

        [Fact]
        public void StartedProcessOpensItsEndpointAndWaitsForTheScheduler()
        {
            var address = "net.pipe://localhost/extraction-" + Guid.NewGuid().ToString("N");
            using (var process = ProgramRunner.Start(Exe, address))
            {
                try
                {
                    // It ends at once ("Terminating...") when the host does not open.
                    Assert.False(process.WaitForExit(5000));
                }
                finally
                {
                    process.Kill();
                }
            }
        }

        [Fact]
        public void WithoutAnAddressItEnds()
        {
            string output;
            ProgramRunner.Run(Exe, "", out output);

            Assert.Contains("Error in Main", output);
            Assert.Contains("Terminating...", output);
        }
    }
}
