using System;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.Services.Implementation;
using Xunit;

namespace Tests.GaltarixDORDALIXServicesImplementation
{
    public class DeviceServiceTests
    {
        [Fact]
        public void DeviceRegisteredByMacIsFoundWhenTheClientSendsTheMacAsItsDeviceId()
        {
            var mac = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
            var dao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            var device = dao.CreateNewModelObject();
            device.MacAddress = mac;
            device.DeviceName = "test mfp";
            dao.Insert(device);

            var found = new DeviceService().DeviceLookup(new ClientDevice { DeviceID = mac });

            Assert.NotNull(found);
            Assert.Equal(device.GlobalID, found.GlobalID);
            Assert.Null(new DeviceService().DeviceLookup(new ClientDevice { DeviceID = Guid.NewGuid().ToString("N") }));
        }

        [Fact]
        public void ThinClientLoginLicenceCheckIsRefusedWithoutALicence()
        {
            var response = new DeviceService().CheckLicense();

            Assert.Equal(5, response.ErrorCode);
        }
    }
}
