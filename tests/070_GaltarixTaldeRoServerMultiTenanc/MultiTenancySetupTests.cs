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

        // Starts the setup's Main from its own folder's copy of ProductInfo.xml (the driver's folder
        // is the start-up path) and clicks Next once the wizard is up.
        private const string NextDriver = @"using System.Reflection; using System.Windows.Forms;
static class Driver {
    [System.STAThread] static void Main(string[] args) {
        Assembly program = Assembly.LoadFrom(args[0]);
        var clicker = new Timer { Interval = 2000 };
        clicker.Tick += delegate { foreach (Form open in Application.OpenForms) if (open.Controls[""NextButton""] != null) { clicker.Stop(); ((Button)open.Controls[""NextButton""]).PerformClick(); } };
        clicker.Start();
        program.EntryPoint.Invoke(null, new object[] { new string[0] });
    }
}";

        [Fact]
        public void WithAnEarlierReleaseInstalledTheUpgradeWizardGoesOnToTheMasterTenantDatabasePage()
        {
            // The earlier release of ProductInfo.xml in Mono's registry: the key under its lower-case
            // folder, listed under the product code's own case through a link (as 001's test makes it).
            string root = Path.Combine(Path.GetTempPath(), "upg070-" + Guid.NewGuid().ToString("N"));
            string keys = Path.Combine(root, "registry", "LocalMachine/software/microsoft/windows/currentversion/uninstall");
            Directory.CreateDirectory(Path.Combine(keys, "{1b4d8462-c8be-469f-98f6-a6629b6ec62c}"));
            File.WriteAllText(Path.Combine(keys, "{1b4d8462-c8be-469f-98f6-a6629b6ec62c}", "values.xml"),
                "<values><value name=\"InstallLocation\" type=\"string\">" + root + "/</value>" +
                "<value name=\"DisplayVersion\" type=\"string\">6.5.0.0</value></values>");
            Process.Start("ln", "-s {1b4d8462-c8be-469f-98f6-a6629b6ec62c} \"" + Path.Combine(keys, "{1B4D8462-C8BE-469F-98F6-A6629B6EC62C}") + "\"").WaitForExit();
            string exe = ProgramRunner.Exe("070_GaltarixTaldeRoServerMultiTenanc", "Galtarix.TaldeRo.Server.MultiTenancy.Install");
            File.Copy(Path.Combine(Path.GetDirectoryName(exe), "ProductInfo.xml"), Path.Combine(root, "ProductInfo.xml"));
            var parameters = new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll" }, Path.Combine(root, "driver.exe")) { GenerateExecutable = true };
            Assert.False(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, NextDriver).Errors.HasErrors);

            using (var program = new ScreenProgram(parameters.OutputAssembly, "\"" + exe + "\"", Path.Combine(root, "registry")))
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
