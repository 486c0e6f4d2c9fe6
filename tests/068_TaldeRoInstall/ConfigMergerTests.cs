using System;
using System.IO;
using System.Xml;
using Galtarix.TaldeRo.Install;
using Xunit;

namespace Tests.TaldeRoInstall
{
    public class ConfigMergerTests
    {
        [Fact]
        public void An_upgrade_adds_the_shipped_settings_and_keeps_the_installed_values()
        {
            string latest = Path.Combine(Path.GetTempPath(), "merge068-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(latest,
                "<configuration><appSettings><add key=\"A\" value=\"new\" /><add key=\"B\" value=\"2\" /></appSettings>" +
                "<system.web><compilation debug=\"false\" /></system.web></configuration>");
            var current = new XmlDocument();
            current.LoadXml("<configuration><appSettings><add key=\"A\" value=\"installed\" /></appSettings></configuration>");

            new ConfigMerger().MergeConfigurationFiles(latest, current);

            Assert.Equal("installed", current.SelectSingleNode("/configuration/appSettings/add[@key='A']/@value").Value);
            Assert.Equal("2", current.SelectSingleNode("/configuration/appSettings/add[@key='B']/@value").Value);
            Assert.NotNull(current.SelectSingleNode("/configuration/system.web/compilation"));
        }
    }
}
