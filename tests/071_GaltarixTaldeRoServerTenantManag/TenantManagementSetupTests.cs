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
    }
}
