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

        // Starts the setup's Main from its own folder's copy of ProductInfo.xml and clicks Next on the
        // five pages before the progress page (the services run as Local System).
        private const string NextDriver = @"using System.Reflection; using System.Windows.Forms;
static class Driver {
    [System.STAThread] static void Main(string[] args) {
        Assembly program = Assembly.LoadFrom(args[0]);
        int clicks = 0;
        var clicker = new Timer { Interval = 2000 };
        clicker.Tick += delegate { foreach (Form open in Application.OpenForms) if (open.Controls[""NextButton""] != null) {
            foreach (Control option in open.Controls[""contentPanel""].Controls) if (option.Text == ""Local System"") ((RadioButton)option).Checked = true;
            if (++clicks == 5) clicker.Stop();
            ((Button)open.Controls[""NextButton""]).PerformClick(); return; } };
        clicker.Start();
        program.EntryPoint.Invoke(null, new object[] { new string[0] });
    }
}";

        [Fact]
        public void TheUpgradeWizardRunsTheTenantManagementUpgradeAndEndsOnTheFinishPage()
        {
            // The earlier release in Mono's registry, as above, installed in the test's folder.
            string root = Path.Combine(Path.GetTempPath(), "upg071-" + Guid.NewGuid().ToString("N"));
            string keys = Path.Combine(root, "registry", "LocalMachine/software/microsoft/windows/currentversion/uninstall");
            Directory.CreateDirectory(Path.Combine(keys, "{a4aada2f-6662-4467-83e1-8b00e2974c8a}"));
            File.WriteAllText(Path.Combine(keys, "{a4aada2f-6662-4467-83e1-8b00e2974c8a}", "values.xml"),
                "<values><value name=\"InstallLocation\" type=\"string\">" + root + "/</value>" +
                "<value name=\"DisplayVersion\" type=\"string\">6.5.0.0</value></values>");
            Process.Start("ln", "-s {a4aada2f-6662-4467-83e1-8b00e2974c8a} \"" + Path.Combine(keys, "{A4AADA2F-6662-4467-83E1-8B00E2974C8A}") + "\"").WaitForExit();
            string exe = ProgramRunner.Exe("071_GaltarixTaldeRoServerTenantManag", "Galtarix.TaldeRo.Server.TenantManagement.Install");
            File.Copy(Path.Combine(Path.GetDirectoryName(exe), "ProductInfo.xml"), Path.Combine(root, "ProductInfo.xml"));
            var parameters = new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll" }, Path.Combine(root, "driver.exe")) { GenerateExecutable = true };
            Assert.False(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, NextDriver).Errors.HasErrors);

            using (var program = new ScreenProgram(parameters.OutputAssembly, "\"" + exe + "\"", Path.Combine(root, "registry")))
            {
                // The upgrade stops where this machine lacks the release's site files; the finish page
                // shows the installer's error.
                string windows = program.WaitForWindow("&Finish");

                Assert.Contains("\"Install error text\"", windows);
                Assert.False(program.HasExited);
            }

            Directory.Delete(root, true);
        }
    }
}
