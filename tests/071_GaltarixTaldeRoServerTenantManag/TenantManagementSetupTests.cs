using System;
using System.IO;
using System.Threading;
using Tests.Common;
using Xunit;

namespace Tests.TenantManagementSetup
{
    public class TenantManagementSetupTests
    {
        [Fact]
        public void WithoutAnHttpsSiteAFreshInstallStopsAtAMessageBox()
        {
            // No IIS here, so no site has an HTTPS binding: the setup shows its error and no wizard.
            string exe = ProgramRunner.Exe("071_GaltarixTaldeRoServerTenantManag", "Galtarix.TaldeRo.Server.TenantManagement.Install");
            using (var program = new ScreenProgram(exe, ""))
            {
                string windows = program.WaitForWindow("OK");
                Thread.Sleep(2000);

                Assert.False(program.HasExited);
                Assert.Contains("\"Galtarix TaldeRo Setup\"", windows);
                Assert.DoesNotContain("\"Next >\"", windows);
            }
        }

        [Fact]
        public void WithAnEarlierReleaseInstalledTheUpgradeWizardReadsItsUninstallEntry()
        {
            string registry = Path.Combine(Path.GetTempPath(), "reg071-" + Guid.NewGuid().ToString("N"));
            SetupWizard.InstallEarlierRelease(registry, "{A4AADA2F-6662-4467-83E1-8B00E2974C8A}", registry);

            string exe = ProgramRunner.Exe("071_GaltarixTaldeRoServerTenantManag", "Galtarix.TaldeRo.Server.TenantManagement.Install");
            using (var program = new ScreenProgram(exe, "", registry))
            {
                string windows = program.WaitForWindow("Next >");

                Assert.Contains("\"The setup upgrades TaldeRo 6.5.0.0 on this computer. Click Next to continue.\"", windows);
            }

            Directory.Delete(registry, true);
        }

        [Fact]
        public void TheUpgradeWizardRunsTheTenantManagementUpgradeAndEndsOnTheFinishPage()
        {
            // The earlier release installed in the test's folder; Next on the five pages before the
            // progress page.
            string root = Path.Combine(Path.GetTempPath(), "upg071-" + Guid.NewGuid().ToString("N"));
            SetupWizard.InstallEarlierRelease(Path.Combine(root, "registry"), "{A4AADA2F-6662-4467-83E1-8B00E2974C8A}", root);
            string exe = ProgramRunner.Exe("071_GaltarixTaldeRoServerTenantManag", "Galtarix.TaldeRo.Server.TenantManagement.Install");
            string driver = SetupWizard.CompileNextDriver(root, exe);

            using (var program = new ScreenProgram(driver, "\"" + exe + "\" 5", Path.Combine(root, "registry")))
            {
                // The upgrade stops where this machine lacks the release's site files; the finish page
                // shows the installer's error (its banner set after the &Finish button's name).
                string windows = program.WaitForWindow("The setup ended with errors. See the log below.");

                Assert.Contains("\"&Finish\"", windows);
                Assert.Contains("\"The setup ended with errors. See the log below.\"", windows);
                // The summary page passed on the way names the install type by 069's text.
                Assert.Contains("\"Install type: Web server", windows);
                Assert.False(program.HasExited);
            }

            Directory.Delete(root, true);
        }
    }
}
