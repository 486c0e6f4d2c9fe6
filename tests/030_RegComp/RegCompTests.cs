/*
 * Runs the RegComp program through ProgramRunner and checks its exit code and output for a missing
 * version value and for a run with no components folder.
 */
using Tests.Common;
using Xunit;

namespace Tests.RegComp
{
    public class RegCompTests
    {
        private static readonly string Exe = ProgramRunner.Exe("030_RegComp", "RegComp");

        [Fact]
        public void MissingVersionValueFails()
        {
            string output;
            // /v with nothing after it must give a nonzero exit code and the missing-argument
            // message in the output.
            var code = ProgramRunner.Run(Exe, "/u /v", out output);
            Assert.NotEqual(0, code);
            Assert.Contains("Missing argument for version (/v).", output);
        }

        [Fact]
        public void WithoutTheComponentsFolderNothingIsRegistered()
        {
            string output;
            // Only the exit code is checked: a run with a version but no components folder must
            // end with 0.
            Assert.Equal(0, ProgramRunner.Run(Exe, "/v 6.0", out output));
        }
    }
}
