/*
 * Runs the EncryptConfig console program as a separate process against a throwaway config folder,
 * then checks its exit code and printed text. A successful run returns 0, each argument or file
 * mistake returns 255 with its own message, and running with no arguments prints help. Each run
 * gets a fresh folder from MakeConfig, holding one plain appSettings entry, so no run sees a file
 * that another run encrypted.
 */
using System.IO;
using Tests.Common;
using Xunit;

namespace Tests.EncryptConfig
{
    public class EncryptConfigTests
    {
        private static readonly string Exe = ProgramRunner.Exe("026_GaltarixCEBPMEncryptConfig", "EncryptConfig");

        /// <summary>
        /// Creates a new random folder under the temp path, holding an empty app.exe and its
        /// app.exe.config with one appSettings entry. The folder becomes the run's working
        /// directory, so the relative -f path resolves inside it.
        /// </summary>
        private static string MakeConfig()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "app.exe"), string.Empty);
            File.WriteAllText(Path.Combine(dir, "app.exe.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings><add key=\"Secret\" value=\"abc123\" /></appSettings></configuration>");
            return dir;
        }

        [Fact]
        public void EncryptsASection()
        {
            var dir = MakeConfig();
            var config = Path.Combine(dir, "app.exe.config");
            string output;

            // Mono's RSA provider encrypts; reading the encrypted section back needs the Windows key container.
            Assert.Equal(0, ProgramRunner.Run(Exe, "-f app.exe.config -s appSettings -p RsaProtectedConfigurationProvider -enc", out output, dir));
            Assert.Contains("Processed section appSettings.", output);
            // After encryption the plain value must be gone from the file, and the section must
            // name the RSA provider that protected it.
            Assert.DoesNotContain("abc123", File.ReadAllText(config));
            Assert.Contains("configProtectionProvider=\"RsaProtectedConfigurationProvider\"", File.ReadAllText(config));
        }

        [Theory]
        [InlineData("-f app.exe.config -s appSettings -enc", "There is no required argument <i>-p <protectProvider></i>")]
        [InlineData("-f app.exe.config -s -p RsaProtectedConfigurationProvider", "Missed value for parameter")]
        [InlineData("-f app.txt -s appSettings -p RsaProtectedConfigurationProvider -enc", "Configuration file was not found")]
        [InlineData("-f app.exe.config -s appSettings -p RsaProtectedConfigurationProvider -enc -dec", "It cannot use decryption switch")]
        [InlineData("-f app.exe.config -s missing -p RsaProtectedConfigurationProvider -enc", "Section missing has not been found")]
        [InlineData("-f app.exe.config -s appSettings -p RsaProtectedConfigurationProvider -dec", "Cannot decrypt section appSettings.")]
        public void ArgumentMistakesGiveTheirOwnError(string arguments, string message)
        {
            string output;
            // Each case gets a fresh folder; the -dec case expects a decryption failure because
            // its appSettings section was never encrypted.
            Assert.Equal(255, ProgramRunner.Run(Exe, arguments, out output, MakeConfig()));
            Assert.Contains(message, output);
        }

        [Fact]
        public void NoArgumentsShowsHelp()
        {
            string output;
            // No working directory is given, since printing help reads no file.
            Assert.Equal(0, ProgramRunner.Run(Exe, string.Empty, out output));
            Assert.Contains("Encrypts or decrypts a section of a .config file.", output);
        }
    }
}
