using System;
using System.Diagnostics;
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
            // The earlier release of ProductInfo.xml, as Mono's registry keeps it: the key under its
            // lower-case folder, listed under the product code's own case through a link (two folders
            // would make MONO_IOMAP write values.xml into either).
            string registry = Path.Combine(Path.GetTempPath(), "reg071-" + Guid.NewGuid().ToString("N"));
            string keys = Path.Combine(registry, "LocalMachine/software/microsoft/windows/currentversion/uninstall");
            Directory.CreateDirectory(Path.Combine(keys, "{a4aada2f-6662-4467-83e1-8b00e2974c8a}"));
            File.WriteAllText(Path.Combine(keys, "{a4aada2f-6662-4467-83e1-8b00e2974c8a}", "values.xml"),
                "<values><value name=\"InstallLocation\" type=\"string\">" + registry + "/</value>" +
                "<value name=\"DisplayVersion\" type=\"string\">6.5.0.0</value></values>");
            Process.Start("ln", "-s {a4aada2f-6662-4467-83e1-8b00e2974c8a} \"" + Path.Combine(keys, "{A4AADA2F-6662-4467-83E1-8B00E2974C8A}") + "\"").WaitForExit();

            string exe = ProgramRunner.Exe("071_GaltarixTaldeRoServerTenantManag", "Galtarix.TaldeRo.Server.TenantManagement.Install");
            using (var program = new ScreenProgram(exe, "", registry))
            {
                string windows = program.WaitForWindow("Next >");

                Assert.Contains("\"The setup upgrades TaldeRo 6.5.0.0 on this computer. Click Next to continue.\"", windows);
            }

            Directory.Delete(registry, true);
        }
    }
}
