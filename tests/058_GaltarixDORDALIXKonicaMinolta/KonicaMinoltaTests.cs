using Tests.Common;
using Xunit;

namespace Tests.KonicaMinolta
{
    public class KonicaMinoltaTests
    {
        [Fact]
        public void StartsItsScanServerAndReturns()
        {
            // Main prints the message of any exception that stops StartService and still returns 0,
            // so a clean start is exit code 0 with nothing written.
            string output;
            int exitCode = ProgramRunner.Run(ProgramRunner.Exe("058_GaltarixDORDALIXKonicaMinolta", "Galtarix.DORDALIX.KonicaMinolta"), "", out output);

            Assert.Equal(0, exitCode);
            Assert.Equal("", output.Trim());
        }
    }
}
