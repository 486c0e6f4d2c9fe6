/*
 * Checks that LicenseBag gives each license info a status from the remaining volumes that the
 * repository fake reports. The Collection attribute groups this test with the others that share
 * the static license provider, so xUnit does not run them in parallel with it.
 */
using DalsaTix.Core.Model.CloudOCR;
using Galtarix.Locator.DocType.Models;
using Galtarix.Locator.DocType.ViewModels;
using Galtarix.Transformation.Licensing;
using Tests.TransformationLicensingTaldeRo;
using Xunit;
using LicenseProviderFactory = Galtarix.Transformation.Licensing.TaldeRo.LicenseProviderFactory;

namespace Tests.LocatorDocType
{
    [Collection("LicenseProvider")]
    public class LicenseBagTests
    {
        [Fact]
        public void DocumentTypeLicencesShowTheirStatus()
        {
            var repository = new RepositoryLicenseProviderTests.Repository { Connected = true };
            repository.Info.Volumes[LicenseData.LICID_TABLE] = new LicenseVolume { VolumeRemaining = 5 };
            repository.Info.Volumes[LicenseData.LICID_PROFESSIONAL] = new LicenseVolume { VolumeRemaining = 0 };
            // The static provider is built over the repository fake, so LicenseBag reads these
            // volumes.
            RecognizingInfoProvider.Initialize(new LicenseProviderFactory().CreateLicenseProvider(repository));
            var licenses = new[]
            {
                new LicenseInfo(0, ""),
                new LicenseInfo(LicenseData.LICID_TABLE, "Table"),
                new LicenseInfo(LicenseData.LICID_PROFESSIONAL, "Professional"),
                new LicenseInfo(LicenseData.LICID_INVOICE_ADD_ON, "Invoice")
            };

            using (new LicenseBag(licenses))
            {
                // Id 0 gives None; Table, with 5 remaining, gives Available; Professional, with 0
                // remaining, gives NoVolume; the invoice add-on has no volume entry and gives
                // NotAvailable. The statuses are read while the bag is still open.
                Assert.Equal(new[] { LicenseStatus.None, LicenseStatus.Available, LicenseStatus.NoVolume, LicenseStatus.NotAvailable }, System.Array.ConvertAll(licenses, l => l.Status));
            }
        }
    }
}
