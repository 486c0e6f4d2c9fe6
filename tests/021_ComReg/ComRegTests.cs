/*
 * Runs ComReg with bad arguments and checks that it prints help or stops on a missing folder.
 */
using System.IO;
using Tests.Common;
using Xunit;

namespace Tests.ComReg
{
    public class ComRegTests
    {
        private static readonly string Exe = ProgramRunner.Exe("021_ComReg", "ComReg");

        [Fact]
        public void WrongArgumentCountShowsHelp()
        {
            string output;
            // "/path" with no value is a wrong argument count, so help is printed.
            ProgramRunner.Run(Exe, "/path", out output);
            Assert.Contains("/path - required path where the dlls are", output);
        }

        [Fact]
        public void MissingFolderStopsBeforeRegistering()
        {
            string output;
            var missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            ProgramRunner.Run(Exe, "/path \"" + missing + "\" /pre Csc /u", out output);
            Assert.Contains("Directory does not exist: " + missing, output);
            // With no "Process exit" text in the output, the run ended right after the directory
            // check.
            Assert.DoesNotContain("Process exit", output);
        }
    }
}
