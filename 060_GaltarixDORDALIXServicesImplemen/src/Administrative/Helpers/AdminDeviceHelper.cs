/*
 * Exposes one shared DeviceHelper for administrative code, built once from the default factory's
 * device DAO; the private constructor makes Instance the only entry point.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataModel.Helpers;

    public class AdminDeviceHelper : DeviceHelper
    {
        public static AdminDeviceHelper Instance = new AdminDeviceHelper();

        private AdminDeviceHelper() : base(DAOClassFactory.DefaultClassFactory.GetDeviceDAO()) { }
    }
}
