/*
 * Runs the BugFix627021 program with a temporary folder tree passed in place of the registry. One
 * test checks that the program overwrites Newtonsoft.Json.dll under the recorded install location,
 * and the other that it reports when no install location is recorded.
 */
using System.IO;
using Tests.Common;
using Xunit;

namespace Tests.BugFix627021
{
    public class BugFix627021Tests
    {
        private static readonly string Exe = ProgramRunner.Exe("020_BugFix627021", "BugFix627021");

        [Fact]
        public void ReplacesTheLibraryInTheInstalledServer()
        {
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var install = Path.Combine(root, "server");
            // The registry key path is mirrored as nested folders, and the values.xml inside holds
            // the InstallLocation value the program reads.
            var key = Path.Combine(root, "registry", "LocalMachine", "software", "galtarix", "transformationserver");
            Directory.CreateDirectory(install);
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values><value name=\"InstallLocation\" type=\"string\">" + install + "</value></values>");
            // Placeholder text, so the checks below can tell whether the file was rewritten.
            File.WriteAllText(Path.Combine(install, "Newtonsoft.Json.dll"), "broken");

            string output;
            ProgramRunner.Run(Exe, string.Empty, out output, null, Path.Combine(root, "registry"));

            var replaced = File.ReadAllBytes(Path.Combine(install, "Newtonsoft.Json.dll"));
            Assert.Contains("Try #1: Replace the file: " + Path.Combine(install, "Newtonsoft.Json.dll"), output);
            // A replaced library begins with the "MZ" header of a Windows executable, which the
            // text "broken" does not.
            Assert.Equal((byte)'M', replaced[0]);
            Assert.Equal((byte)'Z', replaced[1]);
        }

        [Fact]
        public void WithoutAnInstalledServerNothingIsReplaced()
        {
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            string output;
            // An empty folder as the registry root means the key is absent.
            ProgramRunner.Run(Exe, string.Empty, out output, null, root);
            Assert.Contains("TransformationServer is not installed.", output);
        }
    }
}
