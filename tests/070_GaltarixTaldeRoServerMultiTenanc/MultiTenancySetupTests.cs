using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Tests.Common;
using Xunit;

namespace Tests.MultiTenancySetup
{
    public class MultiTenancySetupTests
    {
        [Fact]
        public void WithNothingInstalledTheInstallWizardOpensAndStaysUp()
        {
            string exe = ProgramRunner.Exe("070_GaltarixTaldeRoServerMultiTenanc", "Galtarix.TaldeRo.Server.MultiTenancy.Install");
            using (var program = new ScreenProgram(exe, ""))
            {
                string windows = program.WaitForWindow("Next >");
                Thread.Sleep(2000);

                Assert.False(program.HasExited);
                Assert.Contains("\"The setup installs TaldeRo on this computer. Click Next to continue.\"", windows);
                Assert.Contains("\"Cancel\"", windows);
            }
        }

        [Fact]
        public void WithAnEarlierReleaseInstalledTheUpgradeWizardGoesOnToTheMasterTenantDatabasePage()
        {
            string root = Path.Combine(Path.GetTempPath(), "upg070-" + Guid.NewGuid().ToString("N"));
            SetupWizard.InstallEarlierRelease(Path.Combine(root, "registry"), "{1B4D8462-C8BE-469F-98F6-A6629B6EC62C}", root);
            string exe = ProgramRunner.Exe("070_GaltarixTaldeRoServerMultiTenanc", "Galtarix.TaldeRo.Server.MultiTenancy.Install");
            string driver = SetupWizard.CompileNextDriver(root, exe);

            using (var program = new ScreenProgram(driver, "\"" + exe + "\" 1", Path.Combine(root, "registry")))
            {
                // The second page, set up as it is shown: the master tenant database on its default server.
                string windows = program.WaitForWindow("(local)");

                Assert.Contains("\"(local)\"", windows);
                Assert.False(program.HasExited);
            }

            Directory.Delete(root, true);
        }

        [Fact]
        public void SilentModeEndsWithTheMultiTenancyInstallersCheckAndLog()
        {
            // With the settings shipped beside the setup, the multi-tenancy installer's HTTPS binding
            // check fails (no IIS here), is logged in the temp folder, and ends the run with 1.
            string root = Path.Combine(Path.GetTempPath(), "silent070-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Desktop"));
            string exe = ProgramRunner.Exe("070_GaltarixTaldeRoServerMultiTenanc", "Galtarix.TaldeRo.Server.MultiTenancy.Install");
            var info = new ProcessStartInfo("xvfb-run", "-a mono \"" + exe + "\" /silent") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe) };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["HOME"] = root;
            info.EnvironmentVariables["TMPDIR"] = root;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            using (var process = Process.Start(info))
            {
                process.WaitForExit();
                Assert.Equal(1, process.ExitCode);
            }

            Assert.Contains("HTTPS binding", File.ReadAllText(Path.Combine(root, "ContosoTaldeRoMultiTenancySilentInstall.txt")));
            Directory.Delete(root, true);
        }
    }
}
