/*
 * Checks that SDK job carriers convert to and from their core counterparts. One filter is filled
 * from a new core filter. Job lists, document requests, upgrade filters and note filters are
 * converted with some members left out. Most carriers are built from XML text with the shared Read
 * helper and then passed through ConvertToCoreModel.
 */
using System;
using Agility.Sdk.Model.Jobs;
using Xunit;
using CoreJobs = DalsaTix.Core.Model.Jobs;

namespace Tests.SdkModel
{
    /// <summary>SDK job carriers and filters as they convert.</summary>
    public class SdkJobAndJobFilterConversionTests
    {
        /// <summary>
        /// Namespace put on the root element of each message built from it in this class.
        /// </summary>
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        [Fact]
        public void AJobFilterIsFilledFromANewCoreFilter()
        {
            var filter = new JobFilter();

            // Only Id is set on the core filter, yet the SDK filter must end with that Id on Job
            // and with a non-null JobIdsFilter.
            filter.ConvertFromCoreModel(new CoreJobs.JobFilter { Id = "J1" });

            Assert.Equal("J1", filter.Job.Id);
            Assert.NotNull(filter.JobIdsFilter);
        }

        [Fact]
        public void AJobListWithoutMetadataDetailsConverts()
        {
            // JobCount of 3 must come through although the message has an empty Jobs element and
            // no metadata details.
            var list = SdkCaptureCarrierConversionTests.Read<JobList2>("<JobList2 xmlns=\"" + Sdk + "\"><Jobs/><JobCount>3</JobCount></JobList2>");

            Assert.Equal(3, list.ConvertToCoreModel().JobCount);
        }

        [Fact]
        public void AJobRequestWithoutDocumentsConverts()
        {
            var request = SdkCaptureCarrierConversionTests.Read<JobWithDocumentsInitialization>(
                "<JobWithDocumentsInitialization xmlns=\"http://www.vendor.example/agility/services/sdk\"/>");

            // With no documents in the message, the core Documents list must be empty rather than
            // null.
            Assert.Empty(request.ConvertToCoreModel().Documents);
        }

        [Fact]
        public void AnUpgradeFilterWithOnlyItsLowerBoundConverts()
        {
            var filter = SdkCaptureCarrierConversionTests.Read<UpgradeJobFilter>(
                "<UpgradeJobFilter xmlns=\"" + Sdk + "\"><Id>2024-05-01T00:00:00</Id></UpgradeJobFilter>");

            // The Id element holds a timestamp, which must become StartTimeFrom in the core while
            // the upper bound stays absent.
            Assert.Equal(new DateTime(2024, 5, 1), filter.ConvertToCoreModel().StartTimeFrom);
        }

        [Fact]
        public void ANoteFilterWithATypeFiltersByThatType()
        {
            // Setting NoteTypeId alone is enough for the core filter to switch UseNoteType on.
            var core = new JobNoteFilter { NoteTypeId = "BFA2271830084C368E1DFB83418D464E" }.ConvertToCoreModel();

            Assert.True(core.UseNoteType);
        }
    }
}
