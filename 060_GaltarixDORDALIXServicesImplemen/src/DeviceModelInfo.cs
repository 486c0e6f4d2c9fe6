/*
 * Carries a device's vendor and model as two settable strings, null until assigned.
 */
namespace Galtarix.DORDALIX.Services.Implementation
{
    internal class DeviceModelInfo
    {
        #region Properties

        public string Vendor { get; set; }
        public string Model { get; set; }

        #endregion
    }
}
