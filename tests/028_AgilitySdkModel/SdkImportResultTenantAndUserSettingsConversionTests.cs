/*
 * Converts SDK package import results, tenant upgrade data, user settings and desktop info, mostly
 * starting from a new or nearly empty object on one side. It checks that the other side gets empty
 * collections, nulls or copied names as each test expects.
 */
using Agility.Sdk.Model.SpaPackages;
using Agility.Sdk.Model.Tenants;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model.Widgets;
using Xunit;

namespace Tests.SdkModel
{
    /// <summary>SDK package import results, tenants, user settings and desktops as they convert.</summary>
    public class SdkImportResultTenantAndUserSettingsConversionTests
    {
        /// <summary>
        /// The shared Read helper needs this namespace on the root element for the upgrade data XML
        /// to bind.
        /// </summary>
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        [Fact]
        public void AnImportResultFromTheCoreKeepsItsDeviceSettingErrors()
        {
            var core = new DalsaTix.Core.Model.SpaPackages.SpaPackageImportResult();
            // One device setting import error, marked duplicate, whose identity name must survive
            // conversion to the SDK.
            core.DeviceSettings.Add(new DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Devices.DeviceOverridableSettings>
            {
                Identity = new DalsaTix.Core.Model.Devices.DeviceOverridableSettings { Name = "ScanDpi" },
                Duplicate = true
            });

            var result = new SpaPackageImportResult();
            result.ConvertFromCoreModel(core);

            var error = Assert.Single(result.DeviceSettings);
            Assert.Equal("ScanDpi", error.Identity.Name);
        }

        [Fact]
        public void ANewImportResultResponseConvertsToTheCore()
        {
            // A freshly constructed response with nothing set; the core result must hold an empty
            // reporting tags list, not null.
            var core = new SpaPackageImportResultResponse().ConvertToCoreModel();

            Assert.Empty(core.ReportingTags);
        }

        [Fact]
        public void UpgradeDataSentWithoutItsTenantConverts()
        {
            // Only DeploymentName is sent; the conversion must not fail on the missing tenant.
            var data = SdkCaptureCarrierConversionTests.Read<TenantUpgradeData>("<TenantUpgradeData xmlns=\"" + Sdk + "\"><DeploymentName>Box1</DeploymentName></TenantUpgradeData>");

            Assert.Equal("Box1", data.ConvertToCoreModel().DeploymentName);
        }

        [Fact]
        public void NewUserSettingsAreFilledFromTheCore()
        {
            var settings = new UserSettings();
            // From a new core user settings object, the SDK side is expected to get an empty
            // desktop list but a null mobile device settings value.
            settings.ConvertFromCoreModel(new DalsaTix.Core.Model.Users.UserSettings());

            Assert.Empty(settings.Desktops);
            Assert.Null(settings.MobileDeviceSettings);
        }

        [Fact]
        public void ANewDesktopIsFilledFromTheCore()
        {
            var desktop = new DesktopInfo();
            desktop.ConvertFromCoreModel(new DalsaTix.Core.Model.Widgets.DesktopInfo { Name = "Home", Description = "Start" });

            Assert.Equal("Home", desktop.Name);
            Assert.Equal("Start", desktop.Description);
        }
    }
}
