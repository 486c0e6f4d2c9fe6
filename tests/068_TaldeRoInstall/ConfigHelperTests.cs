/*
 * Runs the installer's ConfigHelper on a tenant management web.config from a release before 7.4.
 * The test then checks that the saved file has an httpsTransport in the core service binding, with
 * the Negotiate scheme and the old maxReceivedMessageSize. The helper is driven in order: it
 * builds its list of configs from the install folder, loads them into memory as DOM, then saves
 * them.
 */
using System;
using System.IO;
using System.Xml;
using Galtarix.TaldeRo.Install;
using Galtarix.TaldeRo.Install.Common;
using Xunit;

namespace Tests.TaldeRoInstall
{
    public class ConfigHelperTests
    {
        [Fact]
        public void An_upgrade_from_before_7_4_moves_the_core_service_binding_to_the_chosen_transport()
        {
            // The trailing separator matters because the installer appends folder names straight
            // onto the install directory, as the next line does.
            string installDirectory = Path.Combine(Path.GetTempPath(), "cfg068-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(installDirectory);
            // The installer joins folders with backslashes: file calls here take them as part of the
            // name, XML loads (through a URI) as folder separators, so the file stands under both.
            string webConfig = installDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile;
            // Only the slash form needs its folders made; the backslash form is a single file name
            // in the install directory.
            Directory.CreateDirectory(Path.GetDirectoryName(webConfig.Replace('\\', '/')));
            string content =
                "<configuration><appSettings><add key=\"A\" value=\"1\" /></appSettings><system.serviceModel><bindings><customBinding>" +
                "<binding name=\"CustomBinding_CoreService\"><httpTransport maxReceivedMessageSize=\"65536\" /></binding>" +
                "</customBinding></bindings></system.serviceModel></configuration>";
            File.WriteAllText(webConfig, content);
            File.WriteAllText(webConfig.Replace('\\', '/'), content);
            var helper = new ConfigHelper();
            helper.ConstructTenantMgmtConfigsList(installDirectory);
            var log = new LoggingEntity();
            // Loading takes only the log, so it works on the list that
            // ConstructTenantMgmtConfigsList stored in the helper.
            helper.LoadConfigsToInMemoryAsDOM(log);

            helper.SaveConfigstoDiskfromMemory(log, "7.3.0.0", AgilityConstants.InstallAction.Install, true, AgilityConstants.AuthType.Windows);

            var saved = new XmlDocument();
            saved.LoadXml(File.ReadAllText(webConfig));
            // The XPath looks for the new https element inside the same named binding.
            XmlNode transport = saved.SelectSingleNode("//customBinding/binding[@name='CustomBinding_CoreService']/httpsTransport");
            // Neither the load nor the save logged an error.
            Assert.False(log.ErrorsOccurred);
            Assert.Equal("Negotiate", transport.Attributes["authenticationScheme"].Value);
            // The size comes over from the old transport element.
            Assert.Equal("65536", transport.Attributes["maxReceivedMessageSize"].Value);
        }
    }
}
