/*
 * Checks how ConfigMerger merges a shipped config file into an installed XmlDocument. Installed
 * appSettings values win, and keys and sections found only in the shipped file are added. A unity
 * container with interception is reordered so that its extension and interception nodes come ahead
 * of register. A registration for the report service repository is dropped when the unity section
 * opens with a sectionExtension. Merge writes a nearly empty shipped file, so in those tests the
 * changes come from how the installed unity section is handled.
 */
using System;
using System.IO;
using System.Linq;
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
            // A GUID in the name keeps each test's shipped file apart.
            string latest = Path.Combine(Path.GetTempPath(), "merge068-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(latest,
                "<configuration><appSettings><add key=\"A\" value=\"new\" /><add key=\"B\" value=\"2\" /></appSettings>" +
                "<system.web><compilation debug=\"false\" /></system.web></configuration>");
            var current = new XmlDocument();
            current.LoadXml("<configuration><appSettings><add key=\"A\" value=\"installed\" /></appSettings></configuration>");

            // The results are read from current afterwards, so the merge edits the passed document
            // in place.
            new ConfigMerger().MergeConfigurationFiles(latest, current);

            // A key present in both files keeps the installed value, not the shipped "new".
            Assert.Equal("installed", current.SelectSingleNode("/configuration/appSettings/add[@key='A']/@value").Value);
            // A key found only in the shipped file arrives with its shipped value.
            Assert.Equal("2", current.SelectSingleNode("/configuration/appSettings/add[@key='B']/@value").Value);
            Assert.NotNull(current.SelectSingleNode("/configuration/system.web/compilation"));
        }

        [Fact]
        public void An_interception_container_without_a_matching_rule_is_merged_with_its_interception_nodes_first()
        {
            var current = Merge("<configuration><unity><container><register type=\"IFoo\" mapTo=\"Foo\" />" +
                "<extension type=\"Interception\" /><interception><policy name=\"p\" /></interception></container></unity></configuration>");

            // Before the merge register came first; afterwards extension and interception lead, in
            // their original order.
            Assert.Equal(new[] { "extension", "interception", "register" },
                current.SelectNodes("//container/*").Cast<XmlNode>().Select(node => node.Name).ToArray());
        }

        [Fact]
        public void An_upgrade_removes_obsolete_registrations_when_the_unity_section_starts_with_a_section_extension()
        {
            var current = Merge("<configuration><unity><sectionExtension type=\"Interception\" /><container>" +
                "<register type=\"" + Constants.ReportServiceRepository + "\" mapTo=\"Old\" /><register type=\"IFoo\" mapTo=\"Foo\" /><interception /></container></unity></configuration>");

            // The register for Constants.ReportServiceRepository is removed while the unrelated
            // IFoo registration stays.
            Assert.Equal(new[] { "IFoo" }, current.SelectNodes("//container/register/@type").Cast<XmlNode>().Select(node => node.Value).ToArray());
        }

        private static XmlDocument Merge(string currentXml)
        {
            string latest = Path.Combine(Path.GetTempPath(), "merge068-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(latest, "<configuration><appSettings /></configuration>");
            var current = new XmlDocument();
            current.LoadXml(currentXml);
            new ConfigMerger().MergeConfigurationFiles(latest, current);
            return current;
        }
    }
}
