using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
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

        // Starts the setup's Main (args[0]) and clicks Next on the welcome page; while the progress page
        // runs (its ticks come as the run handles the window's messages) it clicks Cancel, then Next,
        // and Yes on the question box should one come.
        private const string BusyDriver = @"using System.Reflection; using System.Windows.Forms;
static class Driver {
    [System.STAThread] static void Main(string[] args) {
        Assembly program = Assembly.LoadFrom(args[0]);
        System.AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => {
            string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(args[0]), new AssemblyName(e.Name).Name + "".dll"");
            return System.IO.File.Exists(file) ? Assembly.LoadFrom(file) : null; };
        bool started = false;
        var clicker = new Timer { Interval = 1000 };
        clicker.Tick += delegate { foreach (Form open in Application.OpenForms) {
            foreach (Control button in open.Controls) if (button is Button && button.Text.Replace(""&"", """") == ""Yes"") { ((Button)button).PerformClick(); return; }
            if (open.Controls[""NextButton""] == null) continue;
            bool running = open.Controls[""contentPanel""] != null && open.Controls[""contentPanel""].Controls[""prgInstall""] != null;
            if (running) ((Button)open.Controls[""CancelButton""]).PerformClick();
            if (running || !started) ((Button)open.Controls[""NextButton""]).PerformClick();
            started = true; return; } };
        clicker.Start();
        program.EntryPoint.Invoke(null, new object[] { new string[0] });
    }
}";

        [Fact]
        public void NextAndCancelClickedWhileTheHotfixRunsLeaveTheRunToItsOwnFinishPage()
        {
            // This release installed and a hotfix build of it: the hotfix wizard, whose run stops at
            // the backup (no installed files here) and ends on the finish page with that error.
            string root = Path.Combine(Path.GetTempPath(), "hf070-" + Guid.NewGuid().ToString("N"));
            SetupWizard.InstallEarlierRelease(Path.Combine(root, "registry"), "{4EC0AD1A-2F58-47CE-A8AF-33374DC96ECE}", root);
            string exe = ProgramRunner.Exe("070_GaltarixTaldeRoServerMultiTenanc", "Galtarix.TaldeRo.Server.MultiTenancy.Install");
            string driver = SetupWizard.CompileNextDriver(root, exe, BusyDriver);
            string productInfo = Path.Combine(root, "ProductInfo.xml");
            File.WriteAllText(productInfo, File.ReadAllText(productInfo).Replace("HotFixVersion=\"0\"", "HotFixVersion=\"1\""));

            using (var program = new ScreenProgram(driver, "\"" + exe + "\"", Path.Combine(root, "registry")))
            {
                // The finish page names its button &Finish and sets the completion banner before it
                // reads the run's log and sets the error banner: the test waits for that banner.
                string windows = program.WaitForWindow("The setup ended with errors. See the log below.");

                Assert.Contains("\"&Finish\"", windows);
                Assert.Contains("\"The setup ended with errors. See the log below.\"", windows);
                Assert.Single(Regex.Matches(program.DesktopFile("GaltarixTaldeRoMultitenancyInstallErrorLog.txt"), "Started HotFixInstall"));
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
