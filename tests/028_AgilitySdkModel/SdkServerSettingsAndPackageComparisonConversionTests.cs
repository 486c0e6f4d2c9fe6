/*
 * Checks a note type and a failed tasks count that have members left out. It also covers
 * comparison summaries with only one side filled, a comparison summary copied over the wire, and
 * package data made with the copy constructor and then filled from the core.
 */
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.SpaPackages;
using Xunit;

namespace Tests.SdkModel
{
    /// <summary>SDK server settings carriers and package comparisons as they convert.</summary>
    public class SdkServerSettingsAndPackageComparisonConversionTests
    {
        /// <summary>
        /// Namespace put on the root element of each message built from it in this class.
        /// </summary>
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        [Fact]
        public void ANoteTypeSentWithoutItsLastModifiedResourceConverts()
        {
            var noteType = SdkCaptureCarrierConversionTests.Read<NoteType>("<NoteType xmlns=\"" + Sdk + "\"><Id>N1</Id><Description>Call back</Description></NoteType>");

            var core = noteType.ConvertToCoreModel();

            // Id and Description are joined to check both in one assertion, with no last modified
            // resource in the message.
            Assert.Equal("N1 Call back", core.Id + " " + core.Description);
        }

        [Fact]
        public void ANewFailedTasksCountConvertsWithoutATaskType()
        {
            // Only Count is set, with no task type, and the count 3 must reach the core.
            Assert.Equal(3, new FailedNonSystemTasks { Count = 3 }.ConvertToCoreModel().Count);
        }

        [Fact]
        public void AnItemOnlyOnTheRightSideConverts()
        {
            // Only RightItem is set, so the left side's last modified date must convert as null.
            var summary = new PackageComparisonSummary<Agility.Sdk.Model.Processes.ProcessIdentity> { RightItem = new Agility.Sdk.Model.Processes.ProcessIdentity { Id = "P1" } };

            var core = summary.ConvertToCoreModel();

            Assert.Null(core.LeftItemLastModifiedDate);
            Assert.Equal("P1", core.RightItem.Id);
        }

        [Fact]
        public void AComparisonSummarySentOverTheWireConverts()
        {
            var sent = new SpaPackageComparisonSummary();
            sent.Processes.Add(new PackageComparisonSummary<Agility.Sdk.Model.Processes.ProcessIdentity> { LeftItem = new Agility.Sdk.Model.Processes.ProcessIdentity { Id = "P1" } });
            // One process comparison with only LeftItem set is sent through OverTheWire, and the
            // received copy must convert it to the core.
            var received = SdkFormActionAndCcmPackConversionTests.OverTheWire(sent);

            Assert.Equal("P1", Assert.Single(received.ConvertToCoreModel().Processes).LeftItem.Id);
        }

        [Fact]
        public void ANewComparisonSummary2Converts()
        {
            // A new summary must give an empty DocConversionProfiles list in the core.
            Assert.Empty(new SpaPackageComparisonSummary2().ConvertToCoreModel().DocConversionProfiles);
        }

        [Fact]
        public void ACopiedPackageIsFilledFromTheCore()
        {
            // The copy constructor takes another package, and filling the copy from the core must
            // still add the document conversion profile.
            var copy = new SpaPackageData(new SpaPackageData());
            var core = new DalsaTix.Core.Model.SpaPackages.SpaPackageData();
            core.DocumentConversionProfiles.Add(new DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity { Id = "D1" });

            copy.ConvertFromCoreModel(core);

            Assert.Equal("D1", Assert.Single(copy.DocumentConversionProfiles).Id);
        }
    }
}
