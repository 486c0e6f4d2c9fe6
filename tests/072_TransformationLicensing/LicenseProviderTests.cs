/*
 * Checks the static LicenseProvider and RecognizingInfoProvider once RecognizingInfoProvider is
 * initialized with a provider that the TaldeRo factory builds over a test repository. Checking a
 * volume raises VolumeAvailabilityChecked, and charging it changes the next check. A second
 * initialization from a JSON string yields no licence facts, and license error codes map to their
 * message text. Both facades hold static state, so the tests share one xUnit collection and do not
 * run in parallel with each other.
 */
using DalsaTix.Core.Model.CloudOCR;
using Galtarix.Transformation.Licensing;
using LicenseProviderFactory = Galtarix.Transformation.Licensing.TaldeRo.LicenseProviderFactory;
using Tests.TransformationLicensingTaldeRo;
using Xunit;

namespace Tests.TransformationLicensing
{
    [Collection("LicenseProvider")]
    public class LicenseProviderTests
    {
        [Fact]
        public void VolumeIsCheckedAndChargedThroughTheProviderSet()
        {
            var repository = new RepositoryLicenseProviderTests.Repository { Connected = true };
            // Two units remain, so charging exactly 2 later uses up the whole volume.
            repository.Info.Volumes[LicenseData.LICID_TABLE] = new LicenseVolume { VolumeRemaining = 2 };
            RecognizingInfoProvider.Initialize(new LicenseProviderFactory().CreateLicenseProvider(repository));
            long checkedId = 0;
            LicenseProvider.VolumeAvailabilityCheckedEventHandler handler = (sender, e) => checkedId = e.VolumeId;
            LicenseProvider.Instance.VolumeAvailabilityChecked += handler;
            try
            {
                // The first element of the tuple is true while the volume has units left; after
                // the charge below it turns false.
                Assert.Equal((true, false), LicenseProvider.Instance.IsVolumeAvailable(LicenseData.LICID_TABLE));
                Assert.Equal(LicenseData.LICID_TABLE, checkedId);

                // The test repository subtracts the charge from the stored volume, so 2 - 2 leaves
                // 0 for the next check.
                LicenseProvider.Instance.ChargeVolume(LicenseData.LICID_TABLE, 2);

                Assert.Equal((false, false), LicenseProvider.Instance.IsVolumeAvailable(LicenseData.LICID_TABLE));
            }
            finally
            {
                // The event lives on a shared static instance, so the handler is removed even if
                // an assertion fails; otherwise later tests would keep writing into this test's
                // local.
                LicenseProvider.Instance.VolumeAvailabilityChecked -= handler;
            }
        }

        [Fact]
        public void LicenceFactsAreTakenOnlyFromProductSignedCode()
        {
            var repository = new RepositoryLicenseProviderTests.Repository { Connected = true };
            repository.Info.DisplayProductSerialNumber = "SN-1";

            RecognizingInfoProvider.Initialize(new LicenseProviderFactory().CreateLicenseProvider(repository));
            // The JSON claims a serial number and a FineReader licence, but the assertions show
            // that neither these values nor the repository's SN-1 are reported after this call.
            RecognizingInfoProvider.Initialize("{\"serial_number\":\"SN-2\",\"finereader_licensed\":true}");

            Assert.Equal(string.Empty, RecognizingInfoProvider.GetSerialNumber());
            Assert.False(RecognizingInfoProvider.IsFineReaderLicensed());
        }

        [Fact]
        public void LicenseErrorsReadTheirMessages()
        {
            // StartsWith is used because the message may carry more text after the quoted words.
            Assert.StartsWith("Image license missing.", Licensing.GetLicenseError(LicenseError.ImageLic));
            Assert.StartsWith("Zone-Recognition license missing.", Licensing.GetLicenseError(LicenseError.ZoneRecogLic));
        }
    }
}
