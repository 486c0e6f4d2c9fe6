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
    }
}
