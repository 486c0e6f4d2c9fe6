/*
 * Runs the design-time settings upgrade steps on raw XML strings: annotations first, then
 * attachments, as the chained call shows.
 */
using System.Text.RegularExpressions;
using DalsaTix.Core.Model.Upgrade;
using Xunit;

namespace Tests.CoreModel
{
    public class DesignTimeSettingsTests
    {
        [Fact]
        public void UpgradeTakesSettingsWithoutAnnotationsAndKeepsAnAnnotationsId()
        {
            var upgrade = new DesignTimeSettings();
            string endNode = "<designtimesettings><name>End</name></designtimesettings>";
            // A node with no annotations element must pass through both steps with its name
            // intact.
            Assert.Contains("<name>End</name>", upgrade.UpgradeAttachments(upgrade.UpgradeAnnotations(endNode)));

            string annotated = upgrade.UpgradeAnnotations("<designtimesettings><annotations><annotation><height>1</height><width>2</width><id>a1</id></annotation></annotations></designtimesettings>");
            // Exactly one id element must remain after the annotation upgrade, so the id is
            // neither dropped nor written twice.
            Assert.Single(Regex.Matches(annotated, "<id>"));
        }
    }
}
