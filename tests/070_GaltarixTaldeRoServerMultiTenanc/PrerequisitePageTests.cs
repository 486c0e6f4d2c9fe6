using System;
using System.IO;
using Tests.Common;
using Xunit;

namespace Tests.MultiTenancySetup
{
    public class PrerequisitePageTests
    {
        [Fact]
        public void TheFreshInstallGoesPastThePrerequisitePageBeforeTheServiceAccountIsAsked()
        {
            // A server with .NET Framework 4.8 and IIS; the service account is asked on the identity
            // page, after the prerequisite page: Next on welcome, licence, install type, deployment,
            // services and prerequisites reaches the install folder page.
            string root = Path.Combine(Path.GetTempPath(), "pre070-" + Guid.NewGuid().ToString("N"));
            SetupWizard.InstallHostPrerequisites(Path.Combine(root, "registry"));
            string exe = ProgramRunner.Exe("070_GaltarixTaldeRoServerMultiTenanc", "Galtarix.TaldeRo.Server.MultiTenancy.Install");
            string driver = SetupWizard.CompileNextDriver(root, exe);

            using (var program = new ScreenProgram(driver, "\"" + exe + "\" 6 \"I accept the terms of the license agreement\" \"Core Worker Service\"", Path.Combine(root, "registry")))
            {
                string windows = program.WaitForWindow("Select the installation folder.");

                Assert.Contains("\"Select the installation folder.\"", windows);
                // The install type list passed on the way shows the type by 069's text.
                Assert.Contains("\"Web server\"", windows);
            }

            Directory.Delete(root, true);
        }
    }
}
