using System;
using System.ServiceModel;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.TaldeRo;
using Galtarix.DORDALIX.Services.Implementation.Administrative;
using Xunit;

namespace Tests.GaltarixDORDALIXServicesImplementation
{
    // tests/App.config points the SDK services at localhost:18484, where nothing listens: the
    // calls leave through the SDK client and fail there.
    public class TaldeRoPlatformTests
    {
        [Fact]
        public void ScanActivityFormVersionGivesTheActivityAndTheDeviceButtonId()
        {
            const string formVersion = "2:17:Scan: invoices";

            Assert.Equal("Scan: invoices", TaldeRoScanActivityDestination.GetActivityNameFromFormVersion(formVersion));
            Assert.Equal("17", TaldeRoScanActivityDestination.GetNodeIdFromFormVersion(formVersion));
            Assert.Equal(2, TaldeRoScanActivityDestination.GetEmbeddedProcessCountFromFormVersion(formVersion));
            var button = new ClientButton { ButtonID = "0f3c5e8a9b7d4e21a6c4d2b1e0f9a8c7", FormVersion = formVersion };
            Assert.Equal("0f3c5e8a9b7d4e21a6c4d2b1e0f9a8c7-2-17", TaldeRoScanActivityDestination.BuildGlobalIdString(button));
        }

        [Fact]
        public void AdminFormListAsksTheSdkFormService()
        {
            var e = Assert.Throws<EndpointNotFoundException>(() => new AdminFormService().GetAll());
            Assert.Contains("TaldeRo.Sdk.FormService.GetForms", e.StackTrace);
        }

        [Fact]
        public void UsersShortcutsAskTheSdkForTheUsersSession()
        {
            var destination = new TaldeRoDestination(new DordalixDestinationContext { UserID = "jdoe" });
            var e = Assert.Throws<EndpointNotFoundException>(() => destination.GetShortcutsForUserOrderByName(null));
            Assert.Contains("TaldeRo.Sdk.UserService.GetSession", e.StackTrace);
        }

        [Fact]
        public void ScanActivityIsTakenThroughTheSdkActivityService()
        {
            var e = Assert.Throws<EndpointNotFoundException>(() => TaldeRoServiceHelper.TakeActivity("SESSION", "0f3c5e8a9b7d4e21a6c4d2b1e0f9a8c7", "Scan", "17", 2));
            Assert.Contains("TaldeRo.Sdk.ActivityService.TakeActivity", e.StackTrace);
        }
    }
}
