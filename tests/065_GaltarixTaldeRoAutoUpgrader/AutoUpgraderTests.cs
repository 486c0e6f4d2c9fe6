using System.Threading;
using Tests.Common;
using Xunit;

namespace Tests.AutoUpgrader
{
    public class AutoUpgraderTests
    {
        [Fact]
        public void TransformationDesignerUpgradeWithoutItsServerReportsTheErrorAndWaits()
        {
            // Nothing listens on port 9: the call for the pending upgrade fails, is logged on the
            // desktop, and a message box waits for OK.
            string exe = ProgramRunner.Exe("065_GaltarixTaldeRoAutoUpgrader", "Galtarix.TaldeRo.AutoUpgrader");
            using (var program = new ScreenProgram(exe, "TransformationDesigner http://127.0.0.1:9/TaldeRo 0123456789abcdef"))
            {
                string windows = program.WaitForWindow("OK");
                Thread.Sleep(2000);

                Assert.False(program.HasExited);
                Assert.Contains("\"Tungsten TaldeRo Upgrade\"", windows);
                string log = program.DesktopFile("TungstenAutoUpgradeErrorLog.txt");
                Assert.Contains("Error getting Pending upgrade details : System.ServiceModel.EndpointNotFoundException", log);
                Assert.Contains("GetPendingUpgradeConfigurationForTD", log);
            }
        }

        [Fact]
        public void IntegrationServerSilentUpgradeWithoutTheWorkerServiceConfigurationLogsWhyAndEnds()
        {
            // No worker service is installed beside the upgrader: the error the box shows in interactive mode, with
            // the failure's message, goes to the silent log on the desktop, and the upgrader ends.
            string exe = ProgramRunner.Exe("065_GaltarixTaldeRoAutoUpgrader", "Galtarix.TaldeRo.AutoUpgrader");
            using (var program = new ScreenProgram(exe, "IntegrationServer /SILENT"))
            {
                program.WaitForWindow("OK");

                Assert.True(program.HasExited);
                Assert.Contains("Error: Error getting upgrade configuration: Error getting SystemSessionId from ", program.DesktopFile("TungstenAutoUpgradeSilentLog.txt"));
            }
        }
    }
}
